using UnityEngine;

/// <summary>
/// 平台相关的帮助类
/// </summary>
public class PlatformHelper
{
	/// <summary>
	/// 去应用权限设置界面
	/// </summary>
	public static void GotoAppPermissionSettings() {
		#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass customplugins = new AndroidJavaClass("com.garvenor.customplugins.PlatformAPI");
		customplugins.CallStatic("GotoAppPermissionSettings", jo, Application.identifier);
		#endif
	}

	public static bool IsNotch() {
		return !(Screen.height==Screen.safeArea.height);
	}

	/// <summary>
	/// 去各个应用商店界面
	/// </summary>
	public static void GotoOtherApp(string url) {
		#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass customplugins = new AndroidJavaClass("com.garvenor.customplugins.PlatformAPI");
		customplugins.CallStatic("GotoOtherApp", jo, url);
		#endif
	}

	public static void AddQQClub(string qqNum, string qqkey) {
		GotoOtherApp ("mqqopensdkapi://bizAgent/qm/qr?url=http%3A%2F%2Fqm.qq.com%2Fcgi-bin%2Fqm%2Fqr%3Ffrom%3Dapp%26p%3Dandroid%26jump_from%3Dwebapi%26k%3D"+qqkey);
	}

	public static void CopyText(string text) {
		#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass customplugins = new AndroidJavaClass("com.garvenor.customplugins.PlatformAPI");
		customplugins.CallStatic("CopyText", jo, text);
		#endif
	}

	/// <summary>
	/// 游戏初始化完成之后做的事情  (有些插件需要游戏初始化完成之后再初始化)
	/// </summary>
	public static void OnAfterGameInited() {
	}
}
