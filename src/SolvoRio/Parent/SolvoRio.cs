/*
 * Forwards game requests to the native SolvoRioProtocol library and turns the library's replies
 * into engine events. InitGASDK registers this object's GameObject name with a listener method
 * name and then initializes the library. Replies arrive later as encoded strings at
 * SolvoRioListener, which parses them with SolvoRioUtil.stringToDictionary and dispatches on the
 * "what" value to a static SolvoRioEngine result method. Methods that take a Dictionary flatten it
 * with SolvoRioUtil.dictionaryToString into a key=value&key=value string before the native call.
 * The instance lives on the persistent singleton GameObject made by SolvoRioSingletonForMono, so
 * that object's name is the one registered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;



namespace SolvoRio.Parent
{
	/// <summary>
	/// Bridge between the game and the native "SolvoRioProtocol" library; every call forwards
	/// straight to a native export, and results come back asynchronously through SolvoRioListener.
	/// </summary>
	public class SolvoRio : SolvoRioSingletonForMono<SolvoRio>,ISolvoRio,ISolvoRioExtend
	{
		#region dllimmport
		/// <summary>
		/// Each import binds by its exact C# name to an export of the library named by
		/// SolvoRioUtil.SOLVORIO_PLATFORM, because no EntryPoint is given; renaming a declaration
		/// here changes the export it looks for.
		/// </summary>
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeRegister(string unityGameObjectName,string unityMethodName);

		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeInit(string gameId,string gameName,bool isLandScape);
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeLogin(bool isAutologin, string other);
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeSwitchUser();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeUserCenter();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeDebugMode();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativePay(string zoneId, string productID, string productName, int amount, int exchangeRatio, string extra);
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeShowToolbar();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeHideToolbar();

		/// <summary>
		/// Bool-returning imports use default P/Invoke bool marshalling, a 4-byte BOOL, so the
		/// native side must return a 4-byte value for these to read correctly.
		/// </summary>
		[DllImport("SolvoRioProtocol")]
		private static extern bool SolvoRio_nativeHasSwitchUser();

		[DllImport("SolvoRioProtocol")]
		private static extern bool SolvoRio_nativeHasUserCenter();

        [DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeScanCodeLogin();
		
		[DllImport("SolvoRioProtocol")]
		private static extern bool SolvoRio_nativeHasOffelineLogin();
		
		[DllImport("SolvoRioProtocol")]
		private static extern bool SolvoRio_nativeHasRealNameAuth();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeRealNameAuth();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeOfflineLogin();
		
		[DllImport("SolvoRioProtocol")]
		private static extern bool SolvoRio_nativeIsLogined();
		
		[DllImport("SolvoRioProtocol")]
		private static extern int SolvoRio_nativeGetPlatformId();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeSetZoneId(string zoneId);
		
		[DllImport("SolvoRioProtocol")]
		private static extern bool SolvoRio_nativeHasQuitDialog();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeQuitGameBtn();

		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeSetActivity();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeLoginOkNorraVel(string roleId, string roleName, string roleLevel, string zoneId, string zoneName, string extra);
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeCreateRoleNorraVel(string roleId, string roleName, string roleLevel, string zoneId, string zoneName, string extra);
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeRoleLevelUpNorraVel(string roleId, string roleName, string zoneId, string zoneName, string level, string extra);
		
		[DllImport("SolvoRioProtocol")]
		private static extern string SolvoRio_nativeGetUserInfo();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeOnEvent(string gameId,string eventType,string eventData,int policyType,bool isCollectBaseData);

		#region extended
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeLoginExtend(int type,string extra);

		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeSendMobileCode(string mobile,string extra);

		[DllImport("SolvoRioProtocol")]
		private static extern string SolvoRio_nativeGetGaAccountList();
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeCheckActived(string userId,string channelId,string account);
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeShowActivieView();

		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeCloseActiveView();
		
		[DllImport("SolvoRioProtocol")]
		private static extern bool SolvoRio_nativeCallFunction(string functionName,string extra);
		
		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeShare(int platName,string shareParams,int type);

		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeShareWithUI(string shareParams,int type);

		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativePushBindAccount(string openId);

		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeFunLogin(string paramter);

		[DllImport("SolvoRioProtocol")]
		private static extern void SolvoRio_nativeSetLocalLanguage(string language);

		#endregion extended
		#endregion dllimport

		/// <summary>
		/// The method name passed here must stay in step with a real method on this component;
		/// InitGASDK passes "SolvoRioListener", which is the private parser below.
		/// </summary>
		public void SetListener(string functionName)
		{
			SolvoRio_nativeRegister(this.gameObject.name,functionName);
		}

		public void InitGASDK(string gameId,string gameName,bool isLandScape)
		{
			// Registration happens before init so the listener target is already set when init
			// starts; the init reply comes back with what=8 and is routed to
			// SolvoRioEngine.InitResult.
			SetListener("SolvoRioListener");
			SolvoRio_nativeInit(gameId,gameName, isLandScape);
		}
		
		/// <summary>
		/// No result is returned here; the outcome arrives later through SolvoRioListener as what
		/// 1, 25, 33 or 34 and is raised as SolvoRioEngine.OnLoginComplete.
		/// </summary>
		public void Login(bool isAutologin, string extra)
		{
			SolvoRio_nativeLogin(isAutologin,extra);
		}
		
		/// <summary>
		/// productPrice goes to the native amount and exchangeRate to exchangeRatio; a null payinfo
		/// throws here before native is reached, and the pay outcome arrives later as what=3.
		/// </summary>
		public void Pay(GiantPayInfo payinfo)
		{
			SolvoRio_nativePay(payinfo.zoneId, payinfo.productId, payinfo.productName, payinfo.productPrice,payinfo.exchangeRate,payinfo.extra);
		}
		
		public void SwitchUser()
		{
			SolvoRio_nativeSwitchUser();
		}
		
		public void UserCenter()
		{
			SolvoRio_nativeUserCenter();
		}
		
		public void EnableDebugGA()
		{
			SolvoRio_nativeDebugMode();
		}
		
		public void ShowToolBar()
		{
			SolvoRio_nativeShowToolbar();
		}
		
		public void HideToolBar()
		{
			SolvoRio_nativeHideToolbar();
		}

		public void ScanCodeLogin()
		{
			SolvoRio_nativeScanCodeLogin();
		}

		public bool HasUserCenter()
		{
			return SolvoRio_nativeHasUserCenter();
		}
		
		public bool HasSwitchUser()
		{
			return SolvoRio_nativeHasSwitchUser();
		}
		
		public bool HasQuitDialog()
		{
			return SolvoRio_nativeHasQuitDialog();
		}
		
		public void QuitGameBtn()
		{
			SolvoRio_nativeQuitGameBtn();
		}
		
		/// <summary>
		/// A null or empty maps becomes an empty string rather than null, so the native extra
		/// argument is never null for this and the other map-taking calls.
		/// </summary>
		public void LoginOkNorraVel(string roleId,string roleName,string roleLevel,string zoneId,string zoneName,Dictionary<String, String> maps)
		{
			string extra = SolvoRioUtil.dictionaryToString(maps);
			SolvoRio_nativeLoginOkNorraVel(roleId,roleName,roleLevel,zoneId,zoneName,extra);
		}
		
		public void CreateRoleNorraVel(string roleId,string roleName,string roleLevel,string zoneId,string zoneName,Dictionary<String, String> maps)
		{
			string extra = SolvoRioUtil.dictionaryToString(maps);
			SolvoRio_nativeCreateRoleNorraVel(roleId,roleName,roleLevel,zoneId,zoneName,extra);
		}
		
		/// <summary>
		/// Argument order differs from the two calls above: level comes after zoneName here, and
		/// the native call keeps that same order.
		/// </summary>
		public void RoleLevelUpNorraVel(string roleId,string roleName,string zoneId,string zoneName,string level,Dictionary<String, String> maps)
		{
			string extra = SolvoRioUtil.dictionaryToString(maps);
			SolvoRio_nativeRoleLevelUpNorraVel(roleId,roleName,zoneId,zoneName,level,extra);
		}
		
		public int GetPlatformId()
		{
			return SolvoRio_nativeGetPlatformId();
		}
		
		public void SetZoneId(string id)
		{
			SolvoRio_nativeSetZoneId(id);
		}
		
		public void SetActivity()
		{
			SolvoRio_nativeSetActivity();
		}
		
		/// <summary>
		/// Synchronous query answered by native; SolvoRioLoginTrigger polls it every five seconds
		/// to decide whether to stop retrying login.
		/// </summary>
		public bool IsLogined()
		{
			return SolvoRio_nativeIsLogined();
		}
		
		public bool HasOfflineLogin()
		{
			return SolvoRio_nativeHasOffelineLogin();
		}
		
		public void OfflineLogin()
		{
			SolvoRio_nativeOfflineLogin();
		}
		
		public bool HasRealNameAuth()
		{
			return SolvoRio_nativeHasRealNameAuth();
		}
		
		public void RealNameAuth()
		{
			SolvoRio_nativeRealNameAuth();
		}
		
		public string GetUserInfo()
		{
			return SolvoRio_nativeGetUserInfo();
		}
		
		/// <summary>
		/// eventData may be null; SolvoRioManager passes null for its startup events and the openid
		/// JSON for its login events.
		/// </summary>
		public void OnGAEvent(string gameId, string eventType, string eventData,int policyType,bool isCollectBaseData)
		{
			SolvoRio_nativeOnEvent(gameId,eventType,eventData,policyType,isCollectBaseData);
		}
		

		#region extended

		/// <summary>
		/// Extended members are implemented explicitly, so they are only reachable through an
		/// ISolvoRioExtend reference, not through the class.
		/// </summary>
		void ISolvoRioExtend.LoginExtend(int type, Dictionary<String, String> maps)
		{
			string extra = SolvoRioUtil.dictionaryToString(maps);
			SolvoRio_nativeLoginExtend(type,extra);
		}

		void ISolvoRioExtend.SendMobileCode(string mobile,Dictionary<String, String> maps)
		{
		    string extra = SolvoRioUtil.dictionaryToString(maps); 
			SolvoRio_nativeSendMobileCode(mobile,extra);
		}
		
   		string ISolvoRioExtend.GetGaAccountList()
		{
			return SolvoRio_nativeGetGaAccountList();
		}
   		
		void ISolvoRioExtend.CheckActived(string userId,string channelId,string account)
		{
			SolvoRio_nativeCheckActived(userId,channelId,account);
		}
		
		void ISolvoRioExtend.ShowActivieView()
		{
			SolvoRio_nativeShowActivieView();
		}
		
		void ISolvoRioExtend.CloseActiveView()
		{
			SolvoRio_nativeCloseActiveView();
		}
		
		/// <summary>
		/// The bool is only the immediate native answer; the actual outcome arrives later as
		/// what=81 and is raised through SolvoRioEngine.OnCallFunctionComplete.
		/// </summary>
		bool ISolvoRioExtend.CallFunction(string functionName,Dictionary<String, String> maps)
		{
			string extra = SolvoRioUtil.dictionaryToString(maps);
			return SolvoRio_nativeCallFunction(functionName,extra);
		}
		
		/// <summary>
		/// Unlike the explicitly implemented members around it, Share and ShareWithUI are public
		/// and callable on the class; their outcome arrives as what=82.
		/// </summary>
		public void Share(int platName,string shareParams, int type)
		{
			SolvoRio_nativeShare(platName, shareParams, type);	
		}
		
		public void ShareWithUI(string shareParams,int type)
		{
			SolvoRio_nativeShareWithUI(shareParams,type);	
		}
		
		/// <summary>
		/// A null or empty openId is logged and the native call is skipped, so the native bind call
		/// never receives an empty account from here.
		/// </summary>
		void ISolvoRioExtend.PushBindAccount(string openId)
		{
			if (string.IsNullOrEmpty(openId))
			{
				Debug.Log ("openId is null ");
				return;
			}
			SolvoRio_nativePushBindAccount(openId);	
		}
		
		void ISolvoRioExtend.FunLogin(Dictionary<String, String> maps)
		{
			string extra = SolvoRioUtil.dictionaryToString(maps);
			SolvoRio_nativeFunLogin(extra);
		}

	    void ISolvoRioExtend.SetLocalLanguage(string language)
	    {
	        SolvoRio_nativeSetLocalLanguage(language);
	    }

	    #endregion extended

		/// <summary>
		/// Example: "what=3&amp;code=0&amp;msg=ok" parses to what 3, code 0 and msg "ok", and calls
		/// SolvoRioEngine.PayResult(0, "ok"). A what value with no case, including the 1000 that
		/// stringToDictionary substitutes on a parse failure, falls to default and is dropped.
		/// </summary>
		private void SolvoRioListener(string message)
		{
			Dictionary<String, String> retMap = SolvoRioUtil.stringToDictionary(message);
			int code = Convert.ToInt32(retMap["code"]);
			int what = Convert.ToInt32(retMap["what"]);
			String msg = retMap["msg"];
			switch (what)
			{
			// Four different what values all report a login outcome and share one engine handler.
			case 1:
			case 33:
			case 34:
			case 25:
				SolvoRioEngine.LoginResult(code, msg);
				break;
			case 7:
				// Logout and quit pass their own what value (7 and 4) as the retCode, so
				// subscribers to these two never see the native code.
				SolvoRioEngine.LogoutResult(7);
				break;
			case 3:
				SolvoRioEngine.PayResult(code, msg);
				break;
			case 8:
				// Init forwards only code; msg is discarded for this reply.
				SolvoRioEngine.InitResult(code);
				break;
			case 4:
				SolvoRioEngine.QuitGameResult(4);
				break;
			case 32:
				SolvoRioEngine.OfflineLoginResult(code, msg);
				break;
			case 48:
				SolvoRioEngine.CheckActivedResult (code);
				break;
			case 49:
				SolvoRioEngine.ActivedResult(code, msg);
				break;
			case 53:
				SolvoRioEngine.MobileCodeResult(code,msg);
				break;
			case 81:
				SolvoRioEngine.CallFunctionResult(code,msg);
				break;
			case 82:
				SolvoRioEngine.ShareResult(code,msg);
				break;
			case 97:
				SolvoRioEngine.PushResult(code,msg);
				break;

			default:
				break;
			}
		}
	}
}
