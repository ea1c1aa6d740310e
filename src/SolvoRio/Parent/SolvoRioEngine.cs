/*
 * Static hub between the native bridge and game code: SolvoRio.SolvoRioListener calls the public
 * Result methods, and each raises its matching static event so any number of subscribers can react
 * to one native reply. Instance fetches the SolvoRio singleton on first use and caches it as
 * ISolvoRio for later calls. Because the events are static, handlers stay attached until they
 * remove themselves, as SolvoRioLoginTrigger does in OnDisable.
 */
using UnityEngine;

namespace SolvoRio.Parent
{
	public class SolvoRioEngine
	{
		/// <summary>
		/// Set on the first Instance read and reused afterwards without asking the singleton again.
		/// </summary>
		private static ISolvoRio _basePlatform;

		public delegate void LoginCompleteHandler(int retCode, string json);
		/// <summary>
		/// Raised for several login reply types; SolvoRioLoginTrigger treats retCode 0 as success
		/// and ignores anything else.
		/// </summary>
		public static event LoginCompleteHandler OnLoginComplete;
		
		public delegate void OfflineLoginCompleteHandler(int retCode, string json);
		public static event OfflineLoginCompleteHandler OnOfflineLoginComplete;

		public delegate void CheckActivedCompleteHandler(int retCode);
		public static event CheckActivedCompleteHandler OnCheckActivedComplete;

		public delegate void ActiveResultCompleteHandler(int retCode, string json);
		public static event ActiveResultCompleteHandler OnActiveResultComplete;

		public delegate void SendMobileCodeCompleteHandler(int retCode, string json);
		public static event SendMobileCodeCompleteHandler OnMobileCodeComplete;
		
		public delegate void PayCompleteHandler(int retCode, string orderJson);
		public static event PayCompleteHandler OnPayComplete;

		public delegate void LogoutCompleteHandler(int retCode);
		public static event LogoutCompleteHandler OnLogoutComplete;
		
		public delegate void InitCompleteHandler(int retCode);
		public static event InitCompleteHandler OnInitComplete;
		
		public delegate void QuitGameButtonCompleteHandler(int retCode);
		public static event QuitGameButtonCompleteHandler OnQuitGameButtonComplete;

		public delegate void CallFunctionCompleteHandler(int retCode, string json);
		public static event CallFunctionCompleteHandler OnCallFunctionComplete;

		public delegate void ShareCompleteHandler(int retCode, string json);
		public static event ShareCompleteHandler OnShareComplete;
		
		public delegate void PushCompleteHandler(int retCode, string json);
		public static event PushCompleteHandler OnPushComplete;

		public static ISolvoRio Instance
		{
			get
			{
				if (_basePlatform == null)
				{
					// Reading the singleton creates the persistent "__SolvoRio(Singleton)"
					// GameObject with a SolvoRio component if neither exists yet.
					_basePlatform = SolvoRioSingletonForMono<SolvoRio>.Instance;
				}
				return _basePlatform;
			}
		}

		/// <summary>
		/// Each Result method checks for subscribers first because invoking a null event would
		/// throw NullReferenceException; with no subscribers the reply is silently dropped.
		/// </summary>
		public static void InitResult(int retCode)
		{
			if (OnInitComplete != null)
			{
				OnInitComplete (retCode);
			}
		}

		public static void LoginResult(int retCode,string json)
		{
			if (OnLoginComplete != null)
			{
				OnLoginComplete(retCode, json);
			}
		}
		
		public static void PayResult(int retCode,string orderJson)
		{
			if (OnPayComplete != null)
			{
				OnPayComplete (retCode, orderJson);
			}
		}
		
		/// <summary>
		/// Logout and quit handlers receive the constant the listener passes (7 and 4), not a
		/// native status code.
		/// </summary>
		public static void LogoutResult(int retCode)
		{
			if (OnLogoutComplete != null)
			{
				OnLogoutComplete (retCode);
			}
		}
		
		public static void QuitGameResult(int retCode)
		{
			if (OnQuitGameButtonComplete != null)
			{
				OnQuitGameButtonComplete (retCode);
			}
		}
		
		public static void OfflineLoginResult(int retCode,string json)
		{
			if (OnOfflineLoginComplete != null)
			{
				OnOfflineLoginComplete (retCode, json);
			}
		}
		
		public static void CheckActivedResult(int retCode)
		{
			if (OnCheckActivedComplete != null)
			{
				OnCheckActivedComplete (retCode);
			}
		}
	  
		public static void ActivedResult(int retCode,string json)
		{
			if (OnActiveResultComplete != null)
			{
				OnActiveResultComplete (retCode, json);
			}
		}
		
	    public static void MobileCodeResult(int retCode,string json)
		{
		    if (OnMobileCodeComplete != null)
		    {
		    	OnMobileCodeComplete (retCode, json);
		    }
		}

		public static void CallFunctionResult(int retCode,string json)
		{
			if (OnCallFunctionComplete != null)
			{
				OnCallFunctionComplete (retCode, json);
			}
		}
		
		public static void ShareResult(int retCode,string json)
		{
			if (OnShareComplete != null)
			{
				OnShareComplete (retCode, json);
			}
		}
		
					
		public static void PushResult(int retCode,string json)
		{
			if (OnPushComplete != null)
			{
				OnPushComplete (retCode, json);
			}
		}
	}
}
