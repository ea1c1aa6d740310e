public enum AudioTargetHandle
{
    /// <summary>
    /// 音量, 在[0, 1]范围内
    /// </summary>
    Volume, 
    /// <summary>
    /// 音高
    /// </summary>
    Pitch
}

/// <summary>
/// Called to read the current value that drives an audio target.
/// </summary>
public delegate float AudioTargetHandler();

public enum AudioTargetName
{
    /// <summary>
    /// None comes first, so it is the default value (0) of the enum.
    /// </summary>
    None,
    Demo_1,
    Demo_2,
    Demo_3,
}
