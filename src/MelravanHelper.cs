/*
 * Wraps the platform SDK: startup, anti-addiction and real-name checks, privacy and protocol
 * windows, and event reporting. The Init coroutine runs InitSDK repeatedly, waiting one second
 * after each failure, until the success callback sets mIsInited. Only then does it install the
 * anti-addiction handler. DeviceId stays empty until that success. ReportEvent serializes the
 * payload with Newtonsoft.Json and sends it through OnEventV3; all DataAnalyticsManager events
 * pass through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ByteDance.Union;
using Newtonsoft.Json;
using UnityEngine;

public class MelravanHelper
{
    private static string DeviceId = "";
    private static bool mIsInited = false;

    private static IEnumerator InitSDK()
    {
        // Set by either callback, so the coroutine ends after one attempt whatever its outcome.
        bool boolFinished = false;
        LGSDKCore.Init(
            (lgInitSuccessInfo) =>
            {
                Debug.Log("melravan 初始化成功");
                boolFinished = true;
                DeviceId = lgInitSuccessInfo.DeviceID;
                Debug.Log($"did:{DeviceId}");
                mIsInited = true;

                Dictionary<string, object> header = new Dictionary<string, object>();
                header.Add("aid", MelravanConfig.AD_ID);
                // The header aid uses the same AD_ID that analytics sends as rit_id.
                ByteDance.Union.LGSDKCore.AppLogService.SetHeaderInfo(header);
            },
            (errCode, errMsg) =>
            {
                Debug.Log("melravan 初始化失败：" + errMsg);
                boolFinished = true;
            });

        yield return new WaitUntil(() => boolFinished);
    }


    public static IEnumerator Init()
    {
        while (!mIsInited)
        {
            yield return InitSDK();
            if (!mIsInited)
            {
                // The one-second pause comes only after a failed attempt.
                yield return new WaitForSeconds(1f);
            }
        }

        // Reached only after a successful init, because the loop exits only when mIsInited is
        // true.
        AntiAddiction();
    }


    public static string GetDeviceId()
    {
        return DeviceId;
    }

    /// <summary>
    /// 防沉迷回调
    /// </summary>
    public static void AntiAddiction()
    {
        LGAbsRealName.AntiAddictionCallback = () =>
        {
            Application.Quit();
            Debug.Log("防沉迷弹窗已自动弹出，游戏可关闭应用");
        };
    }


    /// <summary>
    /// 实名认证
    /// </summary>
    public static void CheckDeviceRealName(Action<bool> cb)
    {
        LGSDKDevKit.RealNameService.CheckDeviceRealName(
            (bool isRealNameVerified, bool isAdult) =>
            {
                // Only the verification flag is passed on; isAdult is dropped.
                cb?.Invoke(isRealNameVerified);
            },
            (Errno, ErrMsg) =>
            {
                // Any error is reported to the caller as not verified.
                cb?.Invoke(false);
            }
        );
    }

    /// <summary>
    /// 隐私设置
    /// </summary>
    public static void OpenPersonalPrivacySettingWindow()
    {
        Singeton<ByteDance.Union.PersonalPrivacySetting.LGPersonalPrivacySettingService>.Instance.OpenPersonalPrivacySettingsWindow();
    }


    /// <summary>
    /// 游戏防沉迷提示
    /// </summary>
    public static string FetchAgeLimitTips()
    {
        return LGSDKDevKit.DevKitBaseService.FetchAgeLimitTips();
    }

    public static void OpenUserProtocol()
    {
        LGSDKDevKit.DevKitBaseService.OpenUserProtocol();
    }


    public static void ReportEvent(string eventName, Dictionary<string, object> data)
    {
        // Every value in data must be serializable by JsonConvert.
        string info = JsonConvert.SerializeObject(data);
        ByteDance.Union.LGSDKCore.AppLogService.OnEventV3(eventName, info);
        Debug.Log(eventName + ":" + info);
    }

    public static void InAppRating()
    {
        Debug.Log("当前平台不支持应用内评分");
    }
}
