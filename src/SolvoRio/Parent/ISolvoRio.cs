/*
 * Declares the call contract an implementing class must provide, split between ISolvoRio and the
 * ISolvoRioExtend base it inherits, together with SolvoRioType, a set of integer codes. Nothing
 * here holds state or runs code, and any implementer of ISolvoRio must also supply every
 * ISolvoRioExtend member. Several actions come as a query and action pair, such as HasOfflineLogin
 * with OfflineLogin or HasRealNameAuth with RealNameAuth, so a caller can test the Has method
 * before making the call.
 */
using System.Collections.Generic;

namespace SolvoRio.Parent
{
	/// <summary>
	/// Every member has an explicit value, and the values are neither contiguous nor in declaration
	/// order: QUIT is 4 but is listed after INIT at 8. Code must therefore cast or compare by name
	/// rather than rely on position; for example, (int)SolvoRioType.NORRAVEL_PAY gives 3.
	/// </summary>
	public enum SolvoRioType
	{
		NORRAVEL_LOGIN = 1,
		NORRAVEL_PAY = 3,
		NORRAVEL_LOGOUT = 7,
		NORRAVEL_INIT = 8,
		NORRAVEL_QUIT = 4,
		NORRAVEL_SCANCODE_LOGIN = 25,
		NORRAVEL_OFFLINE_LOGIN = 32,
		NORRAVEL_ACCOUNT_BIND = 33,
		NORRAVEL_REALNAME_AUTH = 34,
		NORRAVEL_NEED_CHECK_ACTIVED = 48,
		NORRAVEL_ACTIVE_RESULT = 49,
		NORRAVEL_GA_SENDMOBILE_CODE = 53,
		NORRAVEL_CALL_FUNCTION = 81,
		NORRAVEL_SHARE = 82,
		NORRAVEL_XG_PUSH = 97
	}

	/// <summary>
	/// Account, payment, analytics, share and push calls into the service; ISolvoRioExtend adds the
	/// less common calls.
	/// </summary>
	public interface ISolvoRio : ISolvoRioExtend
	{
		void InitGASDK(string gameid, string gameName, bool isLandScape);

		void EnableDebugGA();

		void Login(bool isAutologin, string extra);

		void SwitchUser();

		void UserCenter();

		void ScanCodeLogin();

		bool IsLogined();

		bool HasOfflineLogin();

		void OfflineLogin();

		bool HasRealNameAuth();

		void RealNameAuth();

		string GetUserInfo();

		void Pay(GiantPayInfo payinfo);

		void ShowToolBar();

		void HideToolBar();

		int GetPlatformId();

		void SetZoneId(string id);

		void SetActivity();

		void OnGAEvent(string gameId, string eventType, string eventData, int policyType, bool isCollectBaseData);

		bool HasUserCenter();

		bool HasSwitchUser();

		bool HasQuitDialog();

		void QuitGameBtn();

		/// <summary>
		/// The three role calls take similar strings in different orders. RoleLevelUpNorraVel puts
		/// the level after zoneName, while the other two put roleLevel before zoneId, so arguments
		/// must be matched to each method's own order.
		/// </summary>
		void LoginOkNorraVel(string roleID, string roleName, string roleLevel, string zoneId, string zoneName, Dictionary<string, string> maps);

		void CreateRoleNorraVel(string roleId, string roleName, string roleLevel, string zoneId, string zoneName, Dictionary<string, string> maps);

		void RoleLevelUpNorraVel(string roleId, string roleName, string zoneId, string zoneName, string level, Dictionary<string, string> maps);
	}
	
	public interface ISolvoRioExtend
	{
		/// <summary>
		/// The type is an int, and may carry a SolvoRioType number such as NORRAVEL_OFFLINE_LOGIN.
		/// </summary>
		void LoginExtend(int type, Dictionary<string, string> maps);

		void SendMobileCode(string mobile, Dictionary<string, string> maps);

		string GetGaAccountList();

		void CheckActived(string userId, string channelId, string account);

		void ShowActivieView();

		void CloseActiveView();

		bool CallFunction(string functionName, Dictionary<string, string> maps);

		void Share(int platName, string shareParams, int type);

		void ShareWithUI(string shareParams, int type);

		void PushBindAccount(string openId);

		void FunLogin(Dictionary<string, string> maps);

		void SetLocalLanguage(string language);
	}
}
