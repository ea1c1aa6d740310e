/// <summary>
/// Story sound effects, played as one-shots from "SFX/" through AudioManager.
/// </summary>
public static class SFXManager
{
    /// <summary>
    /// An empty name stops the sound effect that is playing.
    /// </summary>
    public static void PlaySFX(string sfxName)
    {
        if (string.IsNullOrEmpty(sfxName))
            AudioManager.instance.StopOneShot(AudioTargetName.None);
        else
            AudioManager.instance.PlayOneShot("SFX/" + sfxName);
    }
}
