/*
 * Applies hex colour strings to the scene's ambient sky colour and to the Light of the one
 * registered instance. Calls made before any instance has awakened do nothing, and an empty string
 * leaves that colour unchanged.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class EnvironmentController : MonoBehaviour
{
    private static EnvironmentController instance;

    private Light theLight;

    private void Awake()
    {
        instance = this;
        theLight = GetComponent<Light>();
    }

    public static void SetEnvironment(string hex_Ambient, string hex_Light)
    {
        if (instance != null)
        {
            if (!string.IsNullOrEmpty(hex_Ambient))
                RenderSettings.ambientSkyColor = HexToColor(hex_Ambient);
            if (!string.IsNullOrEmpty(hex_Light))
                instance.theLight.color = HexToColor(hex_Light);
        }
    }

    private static Color HexToColor(string hex)
    {
        // Accepts 6 or 8 hex digits with an optional "#"; 6 digits get full alpha, so "#336699"
        // becomes 51, 102, 153, 255. Any other string logs a message and yields white.
        var r = new Regex("^#?([0-9A-Fa-f]{2}){3,4}$");
        if (!r.IsMatch(hex))
        {
            Debug.Log("Invalid Hex");
            return Color.white;
        }
        hex = hex.Replace("#", string.Empty);
        hex = (hex.Length == 6) ? (hex + "FF") : hex;
        return new Color32(
            System.Convert.ToByte(hex.Substring(0, 2), 16),
            System.Convert.ToByte(hex.Substring(2, 2), 16),
            System.Convert.ToByte(hex.Substring(4, 2), 16),
            System.Convert.ToByte(hex.Substring(6, 2), 16));
    }
}
