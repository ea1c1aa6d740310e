/*
 * Debug screen that lists recent log lines and draws a column of buttons for a share, an in-app
 * purchase, a purchase restore, a tracked event sent through AnalySDKController, a thrown
 * IOException and a scene reload. Messages arriving through SolvoRioManager.OnLog and OnPurchase
 * go into a rolling list that OnGUI redraws every frame. Each asynchronous button passes a
 * callback that adds 1 to its counter on true and subtracts 1 on false, so a label shows successes
 * minus failures.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.IO;

public class GiantXAnalyXBugly_Demo : MonoBehaviour
{
    private int timesShare = 0;
    private int timesIAP = 0;
    private int timesRestorePurcase = 0;
	private int timesEvent = 0;

    private List<string> logs = new List<string>();
    private GUIStyle styleLog;
    private GUIStyle styleButton;

    public void Log(string log)
    {
        // Keeps only the newest 20 lines: the 21st Add raises the count to 21, and the oldest
        // entry at index 0 is dropped.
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
        // Unsubscribing here matches OnEnable, so the static events stop calling into a disabled
        // or destroyed component.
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

        // Buttons are laid out in a box 60% of the screen wide and 80% tall, inset 20% from the
        // left and 10% from the top; the log labels drawn above sit outside this area.
        GUILayout.BeginArea(new Rect(Screen.width * 0.2f, Screen.height * 0.1f, Screen.width * 0.6f, Screen.height * 0.8f));

        DrawButton(string.Format ("Share ({0})", timesShare), () =>
        {
            SolvoRioManager.Share_Facebook("https://www.facebook.com/ExampleGamePage/?modal=admin_todo_tour", (obj) =>
                {
                    timesShare += (obj ? 1 : -1);
                });
        });
            
        DrawButton(string.Format ("IAP ({0})", timesIAP), () =>
            {
                SolvoRioManager.IAP("iaptest", 300, (obj) =>
                    {
                        timesIAP += (obj ? 1 : -1);
                    });
            });
            
        DrawButton(string.Format ("Restore Purchase ({0})", timesRestorePurcase), () =>
            {
                SolvoRioManager.RestorePurchase((obj) =>
                    {
                        timesRestorePurcase += (obj ? 1 : -1);
                    });
            });
            
        DrawButton(string.Format ("Event ({0})", timesEvent), () =>
            {
				Log("Test Event");
				timesEvent++;
				AnalySDKController.trackEvent("TestEvent",null);
            });
        // bugly 异常测试
        DrawButton("IOException", () =>
            {
                Log("IOException");
                // Opening a file that does not exist throws, and rethrowing lets the exception
                // leave the button handler uncaught.
                try
                {
                    FileStream file = File.Open("none.txt", FileMode.Open);
                }
                catch(IOException ex)
                {
                    Console.WriteLine("IO");
                    throw ex;
                }
            });

        DrawButton("Reload", () =>
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            });

        GUILayout.EndArea();
    }

    private void DrawButton(string title, Action action = null)
    {
        if (styleButton == null)
        {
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
        GUILayout.FlexibleSpace();
    }
}
