// Stand-in for the LG SDK (ByteDance.Union): ads, analytics, real-name and privacy services.
// Init succeeds at once with a device id, analytics events go to the log, a reward video loads at
// once and, when shown, plays to the end; the anti-addiction callback never fires.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public class Singeton<T> where T : class, new()
    {
        static T sInstance;

        public static T Instance => sInstance ?? (sInstance = new T());
    }

    public class LGInitSuccessInfo
    {
        public string DeviceID;
    }

    public class LGAppLogService
    {
        internal const string DeviceId = "standin-device-0001";

        public string GetDid() => DeviceId;
        public void SetHeaderInfo(Dictionary<string, object> header) { Debug.Log("[LGSDK] header " + string.Join(",", header.Keys)); }
        public void OnEventV3(string eventName, string paramsJson) { Debug.Log("[LGSDK] event " + eventName + " " + paramsJson); }
    }

    public class LGDevKitBaseService
    {
        public string FetchAgeLimitTips() => "本游戏适合8岁以上的用户。";
        public void OpenUserProtocol() { Debug.Log("[LGSDK] OpenUserProtocol"); }
    }

    public class LGRealNameService
    {
        /// <summary>
        /// This stub always reports success with both flags true and never calls fail. The real
        /// service reports the device's actual real-name state.
        /// </summary>
        public void CheckDeviceRealName(Action<bool, bool> success, Action<int, string> fail) { success?.Invoke(true, true); }
    }

    public static class LGSDKCore
    {
        public static LGAppLogService AppLogService { get; } = new LGAppLogService();

        public static void Init(Action<LGInitSuccessInfo> success, Action<int, string> fail)
        {
            success?.Invoke(new LGInitSuccessInfo { DeviceID = LGAppLogService.DeviceId });
        }
    }

    public static class LGSDKDevKit
    {
        public static LGDevKitBaseService DevKitBaseService { get; } = new LGDevKitBaseService();
        public static LGRealNameService RealNameService { get; } = new LGRealNameService();
    }

    public abstract class LGAbsRealName
    {
        public static Action AntiAddictionCallback;
    }

    public class LGBaseAdRequestParams
    {
        public class ExpectedImageSize
        {
            public int width;
            public int height;
            public ExpectedImageSize(int width, int height) { this.width = width; this.height = height; }
        }

        public string android_AdId;
        public string ios_AdId;
        public string userID;
        public int videoPlayOrientation;
        public ExpectedImageSize expectedImageSize;
    }

    public class LGRewardVideoAdRequestParams : LGBaseAdRequestParams
    {
        public string rewardName;
        public int rewardAmount;
        public bool isPopDownLoadWindow;
    }

    public abstract class LGAbsRewardVideoAd
    {
        public Action OnRewardAdLoaded;
        public Action OnRewardAdCached;
        public Action<int, string> OnLoadError;
        public Action OnAdShow_Interaction;
        public Action OnAdClick_Interaction;
        public Action OnAdClose_Interaction;
        public Action OnVideoComplete_Interaction;
        public Action OnVideoError_Interaction;
        public Action OnAdVideoDidSkip;
        public Action<int, string> OnAdShowFail_Interaction;
        public Action<bool, float, string> OnRewardAdVerify_Interaction;

        LGRewardVideoAdRequestParams mRequest;
        bool mReady;

        public void LoadRewardAd(LGRewardVideoAdRequestParams requestParams)
        {
            mRequest = requestParams;
            mReady = true;
            OnRewardAdLoaded?.Invoke();
            OnRewardAdCached?.Invoke();
        }

        public bool IsReady() => mReady;

        public void ShowRewardAd()
        {
            if (!mReady)
            {
                OnAdShowFail_Interaction?.Invoke(-1, "not ready");
                return;
            }
            mReady = false;
            OnAdShow_Interaction?.Invoke();
            OnVideoComplete_Interaction?.Invoke();
            OnRewardAdVerify_Interaction?.Invoke(true, mRequest != null ? mRequest.rewardAmount : 0, mRequest?.rewardName);
            OnAdClose_Interaction?.Invoke();
        }
    }

    public abstract class LGAbsFullScreenVideoAd { }
    public abstract class LGAbsBannerAd { }
    public abstract class LGAbsSplashAd { }

    public class LGAndroidRewardVideoAd : LGAbsRewardVideoAd { }
    public class LGAndroidFullScreenVideoAd : LGAbsFullScreenVideoAd { }
    public class LGAndroidBannerAd : LGAbsBannerAd { }
    public class LGAndroidSplashAd : LGAbsSplashAd { }
}

namespace ByteDance.Union.PersonalPrivacySetting
{
    public class LGPersonalPrivacySettingService
    {
        public void OpenPersonalPrivacySettingsWindow() { UnityEngine.Debug.Log("[LGSDK] OpenPersonalPrivacySettingsWindow"); }
    }
}
