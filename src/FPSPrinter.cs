/*
 * Counts frames over intervals of unscaled time and draws the resulting frame rate as a text box
 * placed by screen fractions.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class FPSPrinter : MonoBehaviour {
    [SerializeField]
    [Range(0, 1)]
    float posX;
    [SerializeField]
    [Range(0, 1)]
    float posY;
    float deltaTime = 0.0f;
    float frames = 0.0f;
    float fps = 0.0f;

    [SerializeField]
    [Range(0.1f, 1)]
    float updateInterval = 0.5f;

    [SerializeField]
    [Range(12, 100)]
    int fontSize = 30;

    [SerializeField]
    Color fontColor = Color.white;

    #region Methods
    private void Update()
    {
        deltaTime += Time.unscaledDeltaTime;
        ++frames;

        if (deltaTime >= updateInterval)
        {
            // For example, 30 frames over 0.5 s gives 60; unscaled time keeps changes to the time
            // scale from skewing the rate.
            fps = frames / deltaTime;
            frames = 0;
            deltaTime = 0;
        }
    }

    private void OnGUI()
    {
        // These settings change the current skin's shared box style, not a private copy.
        GUI.skin.box.fontSize = fontSize;
        GUI.skin.box.normal.textColor = fontColor;
        GUI.skin.box.alignment = TextAnchor.MiddleCenter;
        GUI.skin.box.normal.background = null;

        Rect rect = new Rect();
        // posX 0.5 on a 1920-pixel screen puts the box's left edge at 960.
        rect.position = new Vector2(posX * Screen.width, posY * Screen.height);
        // Sizing from a fixed sample keeps the box steady as the number changes.
        rect.size = GUI.skin.box.CalcSize(new GUIContent("FPS: 00000"));

        // The "####" format rounds to a whole number and prints no digits for zero, as before the
        // first interval ends.
        GUI.Box(rect, String.Format("FPS: {0:####}", fps));

    }
    #endregion
}
