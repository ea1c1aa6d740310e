// Stand-in for the third-party Bugly crash-report plug-in: prints what it is given.
using System;
using UnityEngine;

public static class BuglyAgent
{
	private static bool handlerEnabled;

	public static void ConfigDebugMode(bool enable)
	{
		Debug.Log("[Bugly] ConfigDebugMode " + enable);
	}

	public static void InitWithAppId(string appId)
	{
		Debug.Log("[Bugly] InitWithAppId " + appId);
	}

	public static void EnableExceptionHandler()
	{
		Debug.Log("[Bugly] EnableExceptionHandler");
		if (handlerEnabled)
		{
			return;
		}
		handlerEnabled = true;
		Application.logMessageReceived += OnLogMessage;
	}

	// Console rather than Debug.Log, so the report does not come back through this callback.
	private static void OnLogMessage(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception)
		{
			Console.WriteLine("[Bugly] Report exception: " + condition);
		}
	}
}
