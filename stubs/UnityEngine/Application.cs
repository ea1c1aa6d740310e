// Engine stand-in: time on a fixed frame, the application's settings, the log and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		Japanese = 22,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public class LocationService
	{
	}

	public static class Time
	{
		internal const double frameLength = 1.0 / 60;
		static double scaledTime;
		static double unscaled;

		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get { return (float)(frameLength * timeScale); } }
		/// <summary>
		/// Fixed at one sixtieth of a second; Unity gives the real time since the last frame.
		/// </summary>
		public static float unscaledDeltaTime { get { return (float)frameLength; } }
		public static float time { get { return (float)scaledTime; } }
		public static double timeAsDouble { get { return scaledTime; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		public static float realtimeSinceStartup { get { return (float)unscaled; } }

		internal static void Advance()
		{
			frameCount++;
			scaledTime += frameLength * timeScale;
			unscaled += frameLength;
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		internal static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
		internal static bool paused;

		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;

		public static bool isMobilePlatform
		{
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
		}

		public static bool isFocused
		{
			get { return !paused; }
		}

		public static NetworkReachability internetReachability
		{
			// Always reports a local network; Unity reports the device's actual connection.
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				// Read from the LANG environment variable; Unity asks the operating system for its
				// language.
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).ToLowerInvariant();
				if (lang.StartsWith("zh_tw") || lang.StartsWith("zh_hk") || lang.StartsWith("zh-hant"))
					return SystemLanguage.ChineseTraditional;
				if (lang.StartsWith("zh"))
					return SystemLanguage.ChineseSimplified;
				if (lang.StartsWith("ja"))
					return SystemLanguage.Japanese;
				if (lang.StartsWith("en") || lang == "c" || lang.StartsWith("c.") || lang == "posix" || lang == string.Empty)
					return SystemLanguage.English;
				return SystemLanguage.Unknown;
			}
		}

		public static void Quit()
		{
			// Only sets a flag and returns; Unity's Quit ends the player, and is ignored in the
			// editor.
			Runtime.quitRequested = true;
		}

		internal static void Report(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
	}

	public static class Debug
	{
		static void Write(LogType type, string text, string stackTrace)
		{
			Console.Out.WriteLine("[" + type + "] " + (text ?? "Null").Replace("\r", string.Empty).Replace("\n", " | "));
			Console.Out.Flush();
			Application.Report(text, stackTrace ?? string.Empty, type);
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message?.ToString(), null);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message?.ToString(), null);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message?.ToString(), null);
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
		}
	}

	/// <summary>
	/// Kept in a JSON file in persistentDataPath, written on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
						: new Dictionary<string, object>();
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// The whole file is rewritten on every Set, while Unity writes PlayerPrefs to disk on
			// Save or on quit.
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
		}

		public static void SetInt(string key, int value) { Set(key, (long)value); }
		public static void SetFloat(string key, float value) { Set(key, (double)value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is long l ? (int)l : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is double d ? (float)d : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
	}
}
