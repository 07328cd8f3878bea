// Stand-in for the channel platform SDKs (91, TBT, AS, iTools, KY, XY, PP, HW, WDJ, UC: sign-in, user centre, billing).
// No sign-in or billing service is rebuilt here. The platform comes from the setting GAME_PLATFORM (environment variable,
// a PlatformType name; Test by default, which the login screens treat as account and password login).
// Login signs in this machine's account at once on a channel platform: isLogin turns true and OnLogin is raised with the
// account, as an SDK's sign-in callback would be; the game hooks it to tell its screens (GE_Login). The Test platform has
// no channel SDK: Login signs nobody in there, and the game's own account login (the typed account) is used.
// Purchase never takes money: it answers not paid through OnPurchase, unless a test has set TestPaid.
using System;
using UnityEngine;

public static class PlatformSDK
{
	public static PlatformType mPlatform = Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), true, out PlatformType p) ? p : PlatformType.Test;
}

public class SDKService
{
	public static readonly SDKService Instance = new SDKService();
	public static bool TestPaid;

	public bool isLogin { get; private set; }
	public event Action<string> OnLogin;
	public event Action<bool> OnPurchase;

	public void Login()
	{
		if (PlatformSDK.mPlatform == PlatformType.Test)
		{
			Debug.Log("SDKService Login: no channel SDK on Test");
			return;
		}
		string account = Environment.UserName;
		isLogin = true;
		Debug.Log("SDKService Login " + PlatformSDK.mPlatform + ": " + account);
		if (OnLogin != null) OnLogin(account);
	}

	public void Purchase(string name, float price, string order)
	{
		Debug.Log("SDKService Purchase " + name + " " + price + " order " + order + (TestPaid ? ": paid" : ": not paid"));
		if (OnPurchase != null) OnPurchase(TestPaid);
	}

	public void ShowCenter()
	{
		Debug.Log("SDKService ShowCenter: no user centre on " + PlatformSDK.mPlatform);
	}

	public void SubmitExtendData(string userId, string roleName, string level, string srvId, string srvName)
	{
		Debug.Log("SDKService SubmitExtendData " + userId + " " + roleName + " " + level + " " + srvId + " " + srvName);
	}
}
