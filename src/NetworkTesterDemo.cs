/*
 * Draws a centered column of buttons, one per connection target, that start a connection test
 * through NetworkTester when clicked and show the outcome in their text. Each NetworkTestInstance
 * holds its target, timeout and state. OnGUI reads that state to label the button and gives
 * NetworkTester a callback that writes Success or Failure back into the same entry. Start
 * separately runs a one-off coroutine that polls a web request for up to five seconds and logs the
 * result.
 */
using System.Collections;
using UnityEngine;

public class NetworkTesterDemo : MonoBehaviour
{
    private GUIStyle style;
    private NetworkTestInstance[] networkTestInstances;

    private void Awake()
    {
        // The targets are fixed here, and each has a five second timeout that is passed to
        // NetworkTester unchanged.
        networkTestInstances = new NetworkTestInstance[]
        {
            new NetworkTestInstance(NetworkTestInstance.Mode.URL, "https://www.baidu.com", 5),
            new NetworkTestInstance(NetworkTestInstance.Mode.URL, "https://www.facebook.com", 5),
            new NetworkTestInstance(NetworkTestInstance.Mode.IP, "127.0.0.1", 5),
            new NetworkTestInstance(NetworkTestInstance.Mode.IP, "1.0.1.0", 5)
        };
    }

    private void OnGUI()
    {
        // The style is built lazily on the first OnGUI call because GUI.skin can only be read from
        // inside OnGUI.
        if (style == null)
        {
            style = new GUIStyle(GUI.skin.button);
            style.stretchHeight = true;
            style.stretchWidth = true;
            style.fontSize = 30;
            style.margin = new RectOffset(30, 30, 30, 30);
        }

        // The area starts 30% in and spans 40% of each screen side, so it is centered: on
        // 1920x1080 it is 768x432 at (576, 324).
        GUILayout.BeginArea(new Rect(Screen.width * 0.3f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.4f));

        for (int i = 0; i < networkTestInstances.Length; i++)
        {
            // Button is evaluated first so that every button is drawn each frame; the state check
            // only stops a second test from starting while one is still running.
            if (GUILayout.Button(networkTestInstances[i].text, style) && networkTestInstances[i].state != NetworkTestInstance.State.Connecting)
            {
                networkTestInstances[i].state = NetworkTestInstance.State.Connecting;
                // The lambda captures a copy because a for loop shares one i across iterations, so
                // capturing i would make a late callback update the wrong entry.
                int tempInt = i;

                switch (networkTestInstances[i].mode)
                {
                    case NetworkTestInstance.Mode.URL:
                        NetworkTester.ConnectToURL(networkTestInstances[i].URLOrIP, networkTestInstances[i].timeout, obj =>
                        {
                            networkTestInstances[tempInt].state = obj ? NetworkTestInstance.State.Success : NetworkTestInstance.State.Failure;
                        });
                        break;
                    default:
                        NetworkTester.ConnectToIP(networkTestInstances[i].URLOrIP, networkTestInstances[i].timeout, obj =>
                        {
                            networkTestInstances[tempInt].state = obj ? NetworkTestInstance.State.Success : NetworkTestInstance.State.Failure;
                        });
                        break;
                }
            }
        }

        GUILayout.EndArea();
    }

    private IEnumerator Start()
    {
        WWW www = new WWW("https://www.facebook.com");
        float timeout = 5;
        bool result = false;

        // Frame time is counted down from five seconds; a request that finishes with an error
        // keeps looping until the time runs out and is reported as a failure.
        while (timeout > 0)
        {
            if (www.isDone && www.error == null)
            {
                result = true;
                break;
            }
            timeout -= Time.deltaTime;
            yield return 0;
        }
        www.Dispose();

        if (result)
        {
            Debug.Log("Success");
        }
        else
        {
            Debug.Log("Failure");
        }
    }

    /// <summary>
    /// 连接到网址：URL，IP
    /// </summary>
    private class NetworkTestInstance
    {
        public enum Mode
        {
            URL,
            IP
        }

        public enum State
        {
            Default,
            Connecting,
            Success,
            Failure
        }

        public Mode mode;
        public State state;
        public string URLOrIP;
        public float timeout;

        public NetworkTestInstance(Mode mode, string URLOrIP, float timeout)
        {
            this.mode = mode;
            state = State.Default;
            this.URLOrIP = URLOrIP;
            this.timeout = timeout;
        }

        public string text
        {
            get
            {
                switch (state)
                {
                    case State.Default:
                        return "Connect to " + URLOrIP;
                    case State.Connecting:
                        return "Connecting......";
                    case State.Success:
                        return "<color=#11AA11FF>Connection Success：" + URLOrIP + "</color>";
                    case State.Failure:
                        return "<color=#AA1111FF>Connection Failure：" + URLOrIP + "</color>";
                }

                // Reached only for a value outside the four declared states.
                return string.Empty;
            }
        }
    }
}
