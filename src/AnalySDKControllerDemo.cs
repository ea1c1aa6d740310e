/*
 * Draws one centered button whose label counts clicks; each click also sends a parameterless
 * TestEvent through AnalySDKController.
 */
using UnityEngine;

public class AnalySDKControllerDemo : MonoBehaviour
{
    private int count;
    private float height = 0.2f;
    private readonly float width = 0.6f;

    private void OnGUI()
    {
        // On a 1000 by 500 screen the rect starts at 200, 200 and measures 600 by 100.
        if (GUI.Button(
                new Rect(
                    Screen.width * (0.5f - width * 0.5f),
                    Screen.height * (0.5f - height * 0.5f),
                    Screen.width * width,
                    Screen.height * height),
                string.Format("<size=50>Event ({0})</size>", count)
            ))
        {
            count++;
            AnalySDKController.trackEvent("TestEvent", null);
        }
    }
}
