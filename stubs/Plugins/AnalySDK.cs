// Stand-in for the third-party AnalySDK plug-in: prints what it is given.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.analysdk.unity3d
{
	public class AnalySDK : MonoBehaviour
	{
		/// <summary>
		/// Only writes a log line; the real plug-in sends the event and its parameters to its
		/// analytics service.
		/// </summary>
		public static void trackEvent(string eventName, Hashtable customParams)
		{
			Debug.Log("[AnalySDK] trackEvent " + eventName + " " + Format(customParams));
		}

		public static void setLocation(LocationService location)
		{
			Debug.Log("[AnalySDK] setLocation " + (location == null ? "null" : location.GetType().Name));
		}

		public static void trackPayEvent(ALSDKPayEvent payEvent)
		{
			Debug.Log("[AnalySDK] trackPayEvent " + Describe(payEvent));
		}

		public static void userRegist(ALSDKUser user)
		{
			Debug.Log("[AnalySDK] userRegist " + Describe(user));
		}

		public static void userLogin(ALSDKUser user)
		{
			Debug.Log("[AnalySDK] userLogin " + Describe(user));
		}

		public static void userUpdate(ALSDKUser user)
		{
			Debug.Log("[AnalySDK] userUpdate " + Describe(user));
		}

		public static void roleCreate(ALSDKRole role)
		{
			Debug.Log("[AnalySDK] roleCreate " + Describe(role));
		}

		public static void roleLogin(ALSDKRole role)
		{
			Debug.Log("[AnalySDK] roleLogin " + Describe(role));
		}

		public static void roleUpdate(ALSDKRole role)
		{
			Debug.Log("[AnalySDK] roleUpdate " + Describe(role));
		}

		private static string Describe(object value)
		{
			return value == null ? "null" : value.ToString();
		}

		// Entries sorted by key text so the output is stable.
		private static string Format(Hashtable table)
		{
			List<DictionaryEntry> entries = new List<DictionaryEntry>();
			if (table != null)
			{
				foreach (DictionaryEntry entry in table)
				{
					entries.Add(entry);
				}
			}
			entries.Sort((a, b) => string.CompareOrdinal(a.Key.ToString(), b.Key.ToString()));
			List<string> parts = new List<string>();
			foreach (DictionaryEntry entry in entries)
			{
				parts.Add(entry.Key + "=" + entry.Value);
			}
			return "{" + string.Join(", ", parts) + "}";
		}
	}

	public class ALSDKPayEvent
	{
		public string orderId;
		public int payMoney;
		public string payType;

		public override string ToString()
		{
			return "{orderId=" + orderId + ", payMoney=" + payMoney + ", payType=" + payType + "}";
		}
	}

	public class ALSDKUser
	{
		public string id;
		public string name;

		public override string ToString()
		{
			return "{id=" + id + ", name=" + name + "}";
		}
	}

	public class ALSDKRole
	{
		public string id;
		public string name;
		public int level;

		public override string ToString()
		{
			return "{id=" + id + ", name=" + name + ", level=" + level + "}";
		}
	}
}
