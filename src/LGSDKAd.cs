/*
 * LGSDKAd.MediationAdService returns the SDK singleton of LGMediationAdService. Its factory
 * methods always build the Android ad implementations, whatever the platform. AdManager gets its
 * rewarded ad object here.
 */
using ByteDance.Union;


public class LGSDKAd 
{
    public static LGMediationAdService MediationAdService
    {
        get
        {
            return ByteDance.Union.Singeton<LGMediationAdService>.Instance;
        }
    }
}

/// <summary>
/// 常用广告服务类
/// </summary>
public class LGMediationAdService : ByteDance.Union.Singeton<LGMediationAdService>
{
    /// <summary>
    /// Empty body, so the consent choice is not passed on.
    /// </summary>
    public void AgreePersonalizedAds(bool agree)
    {

    }
    public LGAbsRewardVideoAd CreateRewardVideoAd()
    {
        // Returns a new object on each call; AdManager calls it once, in Init.
        return new LGAndroidRewardVideoAd();
    }

    public LGAbsFullScreenVideoAd CreateFullScreenVideoAd()
    {
        Log.Debug("CreateFullScreenVideoAd---");
        return new LGAndroidFullScreenVideoAd();
    }
    public LGAbsBannerAd CreateBannerAd()
    {
        Log.Debug("CreateBannerAd---");
        return new LGAndroidBannerAd();
    }

    public LGAbsSplashAd CreateSplashAd()
    {
        Log.Debug("CreateSplashAd---");

        return new LGAndroidSplashAd();
    }
}
