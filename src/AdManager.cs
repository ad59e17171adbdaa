/*
 * Runs one rewarded video ad through its whole cycle of loading, showing and paying out. Init
 * creates the ad object, wires the SDK load and interaction callbacks, starts a load and registers
 * a scheduled check (given 5f) that calls LoadAd only while no load is pending and no ad is ready.
 * The flags mIsLoadingAd and mIsAdReady are shared by all callbacks. Showing pauses game time and
 * music. Close and failure paths go through Invoke, which clears both flags so the scheduled check
 * loads again. The reward reaches the caller through RewardSend at most once per ShowRewardAd.
 * Init must run before LoadAd or ShowRewardAd, because it creates mLGAbsRewardVideoAd.
 */
using System;
using ByteDance.Union;
using UnityEngine;

//广告管理
public class AdManager : CustomBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened instance.
    /// </summary>
    public static AdManager Instance;
    private void Awake()
    {
        Instance = this;
        // Keeps the manager and its scheduled reload alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
    
    /// <summary>
    /// 广告初始化
    /// </summary>
    public void Init()
    {
        mLGAbsRewardVideoAd = LGSDKAd.MediationAdService.CreateRewardVideoAd();
        //创建广告监听
        //===========================================================关于广告加载============================================================

        mLGAbsRewardVideoAd.OnLoadError = (code, msg) =>
        {
            Debug.LogWarning("【AdManager】OnLoadError:" + msg);
            // Clearing the flag lets the scheduled check start a new load.
            mIsLoadingAd = false;
            DataAnalyticsManager.Instance.OnRewardVideoSend(code.ToString(), false);
        };

        mLGAbsRewardVideoAd.OnRewardAdLoaded = () =>
        {
            Debug.Log("【AdManager】OnRewardAdLoaded");
            mIsLoadingAd = false;
            // While this is true the scheduled check skips loading, until ReleaseAdObject clears
            // it after a show ends.
            mIsAdReady = true;
            // The success report sends the code "2000" in place of an SDK error code.
            DataAnalyticsManager.Instance.OnRewardVideoSend("2000", true);
        };
        mLGAbsRewardVideoAd.OnRewardAdCached = () =>
        {
            Debug.Log("【AdManager】OnRewardAdCached");
            // Only clears the loading flag and leaves mIsAdReady unchanged.
            mIsLoadingAd = false;
        };
//======================================================= 关于广告交互 =========================================================== //
        mLGAbsRewardVideoAd.OnAdShow_Interaction = OnRewardedAdShow;
        mLGAbsRewardVideoAd.OnAdClose_Interaction = OnRewardedAdClosed;
        mLGAbsRewardVideoAd.OnRewardAdVerify_Interaction = OnRewardVerify;
        mLGAbsRewardVideoAd.OnVideoError_Interaction = OnVideoError;
        mLGAbsRewardVideoAd.OnVideoComplete_Interaction = OnVideoComplete;
        mLGAbsRewardVideoAd.OnAdClick_Interaction = OnRewardClick;
        mLGAbsRewardVideoAd.OnAdVideoDidSkip = OnAdVideoDidSkip;
        mLGAbsRewardVideoAd.OnAdShowFail_Interaction = OnAdShowFail;

        // The first load starts at once; later loads come only from the scheduled check or direct
        // LoadAd calls.
        LoadAd();

        StartScheduler(() =>
        {
            // Both flags must be false for a reload, so at most one request is in flight and a
            // ready ad is not replaced.
            if (mIsLoadingAd || mIsAdReady)
            {
                return;
            }

            LoadAd();
        }, 5f, -1);
    }

    private void ReleaseAdObject()
    {
        mIsLoadingAd = false;
        mIsAdReady = false;
    }

    public void LoadAd()
    {
        // Set before the request so the scheduled check does not issue a second one while this one
        // is pending.
        mIsLoadingAd = true;
        LGRewardVideoAdRequestParams requestParams = new LGRewardVideoAdRequestParams();
        requestParams.android_AdId = MelravanConfig.ANDROID_AD_ID;
        requestParams.ios_AdId = MelravanConfig.IOS_AD_ID;
        requestParams.userID = LGSDKCore.AppLogService.GetDid();
        requestParams.videoPlayOrientation = 1;
        requestParams.expectedImageSize = new LGBaseAdRequestParams.ExpectedImageSize(1080, 1920);;
        // The reward name and the amount 5 are sent with the request; RewardSend does not use
        // them.
        requestParams.rewardName = "金币";
        requestParams.rewardAmount = 5;
        requestParams.isPopDownLoadWindow = false;
        mLGAbsRewardVideoAd.LoadRewardAd(requestParams);
        DataAnalyticsManager.Instance.OnRewardVideoRequest();
    }

    public void ShowRewardAd(string adPosition, Action<AdType,AdCloseType> callback)
    {
        mRewardAdCallback = callback;
        mAdPosition = adPosition;
        // Requires both the local flag and the SDK's own IsReady.
        if (!mIsAdReady||!mLGAbsRewardVideoAd.IsReady())
        {
            // Invoke also clears the flags, so the scheduled check reloads; the stored callback is
            // not called on this path.
            mIsAdReady = false;
            Invoke(AdCloseType.LOAD_FAILED);
            DialogManager.Instance.AddTipDialog("广告正在加载中...");
            return;
        }
        
        mLGAbsRewardVideoAd.ShowRewardAd();
        Debug.Log("【AdManager】ShowRewardAd");
    }

    /// <summary>
    /// Ends a show: resets both load flags, restores Time.timeScale to 1 and resumes audio, undoing
    /// OnRewardedAdShow. closeType is only logged.
    /// </summary>
    private void Invoke(AdCloseType closeType)
    {
        ReleaseAdObject();
        Time.timeScale = 1f;
        AudioManager.Instance.ResumePause();
        Debug.Log("【AdManager】Invoke:"+closeType);
    }
    
    void OnRewardedAdShow()
    {
        Debug.Log("【AdManager】OnRewardedAdShow");
        // A timeScale of 0 freezes time-scaled gameplay while the ad is on screen; Invoke sets it
        // back to 1.
        Time.timeScale = 0f;
        AudioManager.Instance.PauseMusic();
        //广告开始报表
        DataAnalyticsManager.Instance.OnRewardVideoShow(mAdPosition);
    }
    
    void OnRewardClick()
    {
        Debug.Log("【AdManager】OnRewardClick");
    }

    void OnAdVideoDidSkip()
    {
        Debug.Log("【AdManager】OnAdVideoDidSkip~");
        // Only reports a skip; the time and audio restore waits for the close callback.
        DataAnalyticsManager.Instance.OnRewardVideoShowEnd(mAdPosition, AdCloseType.CLOSE);
    }
    
    void OnAdShowFail(int errCode, string msg)
    {
        Debug.Log($"【AdManager】OnAdShowFail : errCode={errCode}--msg={msg}");
        Invoke(AdCloseType.LOAD_FAILED);
        DataAnalyticsManager.Instance.OnRewardVideoShowEnd(mAdPosition, AdCloseType.LOAD_FAILED);
    }

    void OnRewardedAdClosed()
    {
        Debug.Log("【AdManager】OnRewardedAdClosed");
        // The close itself sends no end report; the finished report comes from RewardSend and the
        // failure reports from the error handlers.
        Invoke(AdCloseType.CLOSE);
    }

    void OnVideoError()
    {
        Debug.Log("【AdManager】OnVideoError");
        Invoke(AdCloseType.LOAD_FAILED);
        //报表
        DataAnalyticsManager.Instance.OnRewardVideoShowEnd(mAdPosition, AdCloseType.LOAD_FAILED);
    }

    void OnVideoComplete()
    {
        Debug.Log("【AdManager】OnVideoComplete");
        // Both completion and verification call RewardSend, and its null guard makes sure only the
        // first one pays out.
        RewardSend();
    }

    /// <summary>
    /// 下发奖励
    /// </summary>
    /// <param name="rewardVerify">是否下发奖励，需SSP联系达成可选</param> 
    /// <param name="rewardAmount">下发奖励数量</param>
    /// <param name="rewardName">下发奖励名称</param>
    void OnRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
    {
        Debug.Log("【AdManager】OnRewardVerify : rewardVerify = " + rewardVerify.ToString() + "--rewardAmount = " +
                  rewardAmount.ToString() + "--rewardName = " + rewardName);
        // rewardVerify, rewardAmount and rewardName are only logged; the payout happens whatever
        // their values.
        RewardSend();
    }

    void RewardSend()
    {
        if (mRewardAdCallback == null)
        {
            // 防止回调收到多次发奖消息
            return;
        }

        Debug.Log("【AdManager】RewardSend");
        mRewardAdCallback?.Invoke(AdType.REWARD, AdCloseType.FINISHED);
        // Cleared after the call so a later complete or verify callback for the same show is
        // ignored.
        mRewardAdCallback = null;
        DataAnalyticsManager.Instance.OnRewardVideoShowEnd(mAdPosition,AdCloseType.FINISHED);
    }

    private LGAbsRewardVideoAd mLGAbsRewardVideoAd;
    private string mAdPosition;
    private bool mIsLoadingAd = false;
    private bool mIsAdReady = false;

    private Action<AdType, AdCloseType> mRewardAdCallback;
}
