/*
 * Test screen with buttons that start a share, an in-app purchase and a purchase restore through
 * SolvoRioManager, plus a scene reload, while showing the latest log messages. OnEnable and
 * OnDisable pair the subscriptions to the manager's log and purchase events, and each callback
 * moves its button's counter up on true and down on false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class SolvoRioManagerDemo : MonoBehaviour
{
    private int timesShare = 0;
    private int timesIAP = 0;
    private int timesRestorePurcase = 0;

    private List<string> logs = new List<string>();
	private GUIStyle styleLog;
	private GUIStyle styleButton;

    public void Log(string log)
    {
        // Caps the list at 20 lines by dropping the oldest once a 21st arrives.
        logs.Add(log);
        if (logs.Count > 20)
        {
            logs.RemoveAt(0);
        }
    }

    private void OnEnable()
    {
        SolvoRioManager.OnLog += Log;
        SolvoRioManager.OnPurchase += Log;
    }

    private void OnDisable()
    {
        SolvoRioManager.OnLog -= Log;
        SolvoRioManager.OnPurchase -= Log;
    }

    private void OnGUI()
	{
		if (styleLog == null)
		{
			styleLog = new GUIStyle();
			styleLog.fontSize = 25;
			styleLog.margin = new RectOffset(10, 10, 10, 10);
			styleLog.normal.textColor = Color.white;
		}

        foreach (string log in logs)
        {
			GUILayout.Label(log, styleLog);
        }

		// Button area: centered horizontally at 60% width, 25% from the top and half the screen
		// tall.
		GUILayout.BeginArea(new Rect(Screen.width * 0.2f, Screen.height * 0.25f, Screen.width * 0.6f, Screen.height * 0.5f));

		DrawButton(string.Format("Share ({0})", timesShare), () =>
		{
			SolvoRioManager.Share_Facebook("https://www.facebook.com/ExampleGamePage/?modal=admin_todo_tour", (obj) => 
			{
				timesShare += (obj ? 1 : -1);
			});
		});

		DrawButton(string.Format("IAP ({0})", timesIAP), () =>
        {
			SolvoRioManager.IAP("iaptest", 300, (obj) => 
	        {
				timesIAP += (obj ? 1 : -1);
	        });
		});

		DrawButton(string.Format("Restore Purchase ({0})", timesRestorePurcase), () =>
        {
			SolvoRioManager.RestorePurchase((obj) =>
			{
				timesRestorePurcase += (obj ? 1 : -1);
			});
		});

		DrawButton("Reload", () =>
		{
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		});

		GUILayout.EndArea();
    }

	private void DrawButton(string title, Action action=null)
	{
        if (styleButton == null)
        {
            // Built on first use inside OnGUI, since GUI.skin is only available during GUI calls.
            styleButton = new GUIStyle(GUI.skin.button);
            styleButton.stretchHeight = true;
            styleButton.stretchWidth = true;
            styleButton.fontSize = 20;
            styleButton.margin = new RectOffset(10, 10, 10, 10);
        }
		if (GUILayout.Button(title, styleButton, GUILayout.Height(80)) && action != null)
        {
            action();
        }
		// Flexible space after each button spreads the buttons over the area's height.
		GUILayout.FlexibleSpace();
	}
}
