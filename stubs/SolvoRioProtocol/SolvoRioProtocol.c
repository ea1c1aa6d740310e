// Stand-in for the mobile SDK's native library: prints each call and answers through UnitySendMessage.
// Billing answers unpaid unless a test marked the product paid through SolvoRio_testMarkPaid.
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define TAG "[SolvoRioProtocol] "
#define PLATFORM_ID 0
#define MAX_PAID 64

typedef void (*SendMessageFn)(const char* objectName, const char* methodName, const char* message);

static SendMessageFn sendMessage;
static char* objectName;
static char* methodName;
static char* gameId;
static int logined;
static char* paid[MAX_PAID];
static int paidCount;

static const char* s(const char* text)
{
	return text ? text : "";
}

static char* copy(const char* text)
{
	return strdup(s(text));
}

static void say(const char* format, ...)
{
	va_list args;
	va_start(args, format);
	printf(TAG);
	vprintf(format, args);
	printf("\n");
	fflush(stdout);
	va_end(args);
}

static void answer(int what, int code, const char* msg)
{
	size_t size = strlen(s(msg)) + 64;
	char* message = malloc(size);
	snprintf(message, size, "what=%d&code=%d&msg=%s", what, code, s(msg));
	if (sendMessage)
	{
		sendMessage(s(objectName), s(methodName), message);
	}
	free(message);
}

static char* userJson(void)
{
	size_t size = strlen(s(gameId)) + 64;
	char* json = malloc(size);
	snprintf(json, size, "{\"openid\":\"%s-1-%u\"}", s(gameId), (unsigned)getuid());
	return json;
}

static void signIn(void)
{
	logined = 1;
	char* json = userJson();
	answer(1, 0, json);
	free(json);
}

static int isPaid(const char* productId)
{
	for (int i = 0; i < paidCount; i++)
	{
		if (strcmp(paid[i], s(productId)) == 0)
		{
			return 1;
		}
	}
	return 0;
}

void UnitySetSendMessage(SendMessageFn fn)
{
	sendMessage = fn;
}

void SolvoRio_testMarkPaid(const char* productId)
{
	if (!isPaid(productId) && paidCount < MAX_PAID)
	{
		paid[paidCount++] = copy(productId);
	}
}

void SolvoRio_nativeRegister(const char* unityGameObjectName, const char* unityMethodName)
{
	free(objectName);
	free(methodName);
	objectName = copy(unityGameObjectName);
	methodName = copy(unityMethodName);
	say("Register %s %s", objectName, methodName);
}

void SolvoRio_nativeInit(const char* id, const char* gameName, int isLandScape)
{
	free(gameId);
	gameId = copy(id);
	say("Init %s %s %d", gameId, s(gameName), isLandScape);
	answer(8, 0, "");
}

void SolvoRio_nativeLogin(int isAutologin, const char* other)
{
	say("Login %d %s", isAutologin, s(other));
	signIn();
}

void SolvoRio_nativeLoginExtend(int type, const char* extra)
{
	say("LoginExtend %d %s", type, s(extra));
	signIn();
}

void SolvoRio_nativeOfflineLogin(void)
{
	say("OfflineLogin");
	signIn();
}

int SolvoRio_nativeIsLogined(void)
{
	return logined;
}

char* SolvoRio_nativeGetUserInfo(void)
{
	return logined ? userJson() : strdup("{}");
}

void SolvoRio_nativeSwitchUser(void)
{
	say("SwitchUser");
	logined = 0;
	answer(7, 0, "");
}

void SolvoRio_nativePay(const char* zoneId, const char* productID, const char* productName, int amount, int exchangeRatio, const char* extra)
{
	say("Pay %s %s %s %d %d %s", s(zoneId), s(productID), s(productName), amount, exchangeRatio, s(extra));
	size_t size = strlen(s(productID)) + 32;
	char* msg = malloc(size);
	snprintf(msg, size, "{\"productId\":\"%s\"}", s(productID));
	answer(3, isPaid(productID) ? 0 : 14, msg);
	free(msg);
}

int SolvoRio_nativeCallFunction(const char* functionName, const char* extra)
{
	say("CallFunction %s %s", s(functionName), s(extra));
	if (strcmp(s(functionName), "getPaidList") != 0)
	{
		size_t size = strlen(s(functionName)) + 32;
		char* msg = malloc(size);
		snprintf(msg, size, "unknown function %s", s(functionName));
		answer(81, -1, msg);
		free(msg);
		return 0;
	}
	size_t size = 3;
	for (int i = 0; i < paidCount; i++)
	{
		size += strlen(paid[i]) + 3;
	}
	char* list = malloc(size);
	strcpy(list, "[");
	for (int i = 0; i < paidCount; i++)
	{
		if (i > 0)
		{
			strcat(list, ",");
		}
		strcat(list, "\"");
		strcat(list, paid[i]);
		strcat(list, "\"");
	}
	strcat(list, "]");
	answer(81, 0, list);
	free(list);
	return 1;
}

void SolvoRio_nativeShare(int platName, const char* shareParams, int type)
{
	say("Share %d %s %d", platName, s(shareParams), type);
	answer(82, 0, shareParams);
}

void SolvoRio_nativeShareWithUI(const char* shareParams, int type)
{
	say("ShareWithUI %s %d", s(shareParams), type);
	answer(82, 0, shareParams);
}

void SolvoRio_nativeOnEvent(const char* id, const char* eventType, const char* eventData, int policyType, int isCollectBaseData)
{
	say("Event %s %s %s %d %d", s(eventType), s(eventData), s(id), policyType, isCollectBaseData);
}

void SolvoRio_nativeUserCenter(void)
{
	say("UserCenter");
}

void SolvoRio_nativeDebugMode(void)
{
	say("DebugMode");
}

void SolvoRio_nativeShowToolbar(void)
{
	say("ShowToolbar");
}

void SolvoRio_nativeHideToolbar(void)
{
	say("HideToolbar");
}

void SolvoRio_nativeScanCodeLogin(void)
{
	say("ScanCodeLogin");
}

void SolvoRio_nativeRealNameAuth(void)
{
	say("RealNameAuth");
}

void SolvoRio_nativeQuitGameBtn(void)
{
	say("QuitGameBtn");
}

void SolvoRio_nativeSetActivity(void)
{
	say("SetActivity");
}

void SolvoRio_nativeShowActivieView(void)
{
	say("ShowActivieView");
}

void SolvoRio_nativeCloseActiveView(void)
{
	say("CloseActiveView");
}

int SolvoRio_nativeHasSwitchUser(void)
{
	say("HasSwitchUser");
	return 0;
}

int SolvoRio_nativeHasUserCenter(void)
{
	say("HasUserCenter");
	return 0;
}

int SolvoRio_nativeHasOffelineLogin(void)
{
	say("HasOffelineLogin");
	return 0;
}

int SolvoRio_nativeHasRealNameAuth(void)
{
	say("HasRealNameAuth");
	return 0;
}

int SolvoRio_nativeHasQuitDialog(void)
{
	say("HasQuitDialog");
	return 0;
}

int SolvoRio_nativeGetPlatformId(void)
{
	say("GetPlatformId");
	return PLATFORM_ID;
}

char* SolvoRio_nativeGetGaAccountList(void)
{
	say("GetGaAccountList");
	return strdup("[]");
}

void SolvoRio_nativeSetZoneId(const char* zoneId)
{
	say("SetZoneId %s", s(zoneId));
}

void SolvoRio_nativeLoginOkNorraVel(const char* roleId, const char* roleName, const char* roleLevel, const char* zoneId, const char* zoneName, const char* extra)
{
	say("LoginOkNorraVel %s %s %s %s %s %s", s(roleId), s(roleName), s(roleLevel), s(zoneId), s(zoneName), s(extra));
}

void SolvoRio_nativeCreateRoleNorraVel(const char* roleId, const char* roleName, const char* roleLevel, const char* zoneId, const char* zoneName, const char* extra)
{
	say("CreateRoleNorraVel %s %s %s %s %s %s", s(roleId), s(roleName), s(roleLevel), s(zoneId), s(zoneName), s(extra));
}

void SolvoRio_nativeRoleLevelUpNorraVel(const char* roleId, const char* roleName, const char* zoneId, const char* zoneName, const char* level, const char* extra)
{
	say("RoleLevelUpNorraVel %s %s %s %s %s %s", s(roleId), s(roleName), s(zoneId), s(zoneName), s(level), s(extra));
}

void SolvoRio_nativeSendMobileCode(const char* mobile, const char* extra)
{
	say("SendMobileCode %s %s", s(mobile), s(extra));
}

void SolvoRio_nativeCheckActived(const char* userId, const char* channelId, const char* account)
{
	say("CheckActived %s %s %s", s(userId), s(channelId), s(account));
}

void SolvoRio_nativePushBindAccount(const char* openId)
{
	say("PushBindAccount %s", s(openId));
}

void SolvoRio_nativeFunLogin(const char* paramter)
{
	say("FunLogin %s", s(paramter));
}

void SolvoRio_nativeSetLocalLanguage(const char* language)
{
	say("SetLocalLanguage %s", s(language));
}
