/*
 * Reachability checks run as coroutines on a hidden, scene-persistent object created on first use.
 * Each check polls once per frame until it succeeds or its timeout runs out, then calls the
 * callback, logs the outcome and releases the ping or request.
 */
using UnityEngine;
using System;
using System.Collections;

public class NetworkTester : MonoBehaviour
{
    private const bool isLogEnabled = true;
	private static NetworkTester _instance;

	private static NetworkTester instance
    {
        get
		{
			if (_instance == null)
			{
			    _instance = new GameObject("NetworkTester", typeof(NetworkTester)).GetComponent<NetworkTester>();
				DontDestroyOnLoad(_instance.gameObject);
			}

			return _instance;
		}
	}

	public static void ConnectToIP(string ip, float timeout, Action<bool> callback)
	{
		instance.StartCoroutine(C_ConnectToIP(ip, timeout, callback));
    }
    
	private static IEnumerator C_ConnectToIP(string ip, float timeout, Action<bool> callback)
    {
		var ping = new Ping(ip);

        bool result = false;
        while (timeout > 0)
        {
            if (ping.isDone)
            {
                // Any completed ping counts as reached; its round-trip time is not checked.
                result = true;
                break;
            }
            // The timeout is consumed in Time.deltaTime, so it is measured in seconds of scaled
            // game time.
            timeout -= Time.deltaTime;
            yield return 0;
        }

        if (callback != null)
        {
            callback(result);
        }

        Debug.Log(string.Format("[NetworkTester] Connection {0}：\"{1}\"", (result ? "success" : "failure"), ip));

		ping.DestroyPing();
    }

	public static void ConnectToURL(string url, float timeout, Action<bool> callback)
	{
		instance.StartCoroutine(C_ConnectToURL(url, timeout, callback));
	}
	
	private static IEnumerator C_ConnectToURL(string url, float timeout, Action<bool> callback)
	{
		var www = new WWW(url);
		
		bool result = false;
		while (timeout > 0)
		{
            // A finished request that carries an error is not a success; polling then continues
            // until the timeout expires and reports false.
            if (www.isDone && www.error == null)
			{
				result = true;
				break;
			}
			timeout -= Time.deltaTime;
			yield return 0;
		}
		
		if (callback != null)
		{
			callback(result);
		}
		
		Debug.Log(string.Format("[NetworkTester] Connection {0}：\"{1}\"", (result ? "success" : "failure"), url));
		
		www.Dispose();
	}
}
