/*
 * Static helpers that turn cock data into scores and UI. GetMyCockFightPower looks up an owned
 * cock by UID in UserModel, takes its computed stats, and scores them with GetCockBaseFightPower,
 * where hp counts one eighth. GetCockGrowingScore applies the same weights to growth times base
 * stats, scaled by the coefficient and the top level. The quality helpers map a stat value to a
 * threshold tier and a quality number to a colour or sprite. SetCockInfo fills whichever widgets
 * are passed in from the static row. ShowRewardAd records the click before the ad plays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//公鸡相关功能
public class GameFunction
{
    //取得我的公鸡战力
    public static int GetMyCockFightPower(long uID)
    {
        // Returns 0 both for an unknown UID and, further on, when the cock's static row is
        // missing.
        if (!UserModel.Instance.mCocks.ContainsKey(uID))
        {
            return 0;
        }
        CockProperty vProperty = UserModel.Instance.mCocks[uID].GetRealData();
        if(vProperty == null)
        {
            return 0;
        }
        // Example: hp 800, attack 100, defense 50 and momentum 30 give 100 + 100 + 50 + 30 = 280.
        return GetCockBaseFightPower(vProperty.hp, vProperty.attack, vProperty.defense, vProperty.momentum);
    }

    //图鉴中培养得分(CA*20%*10+CD*20%*10+CM*20%/8*10+CH*20%*10)*0.01*Status1
    public static int GetCockGrowingScore(CockInfo cockInfo)
    {
        // Ignores cockInfo.level and always uses the table's maximum level. Example: growth 0.5 on
        // all four stats with base attack 100, defense 50, hp 800 and momentum 30 gives 50 + 25 +
        // 50 + 15 = 140. With coefficient 0.1 and max level 50, the score is 140 * 0.1 * 50 = 700.
        Static_Cock_t vCock = StaticDataInterface.Cocks.GetCock(cockInfo.ID);
        if (vCock == null)
        {
            return 0;
        }
        float cockAttr1 = cockInfo.propertyGrowingUp[CockPropertyType.Attack] * vCock.Attack;
        float cockAttr2 = cockInfo.propertyGrowingUp[CockPropertyType.Defense] * vCock.Defense;
        float cockAttr3 = cockInfo.propertyGrowingUp[CockPropertyType.Hp] * vCock.Hp/8;
        float cockAttr4 = cockInfo.propertyGrowingUp[CockPropertyType.Momentum] * vCock.Momentum;
        float coefficient = StaticDataInterface.Configs.GetFloatDataById("CockGrowingUpCoefficient");
        int lv = StaticDataInterface.CockLevel.GetMaxLevel();

        return (int)((cockAttr1 + cockAttr2 + cockAttr3 + cockAttr4) * coefficient * lv);
    }

    //公鸡基础战斗力=（生命/8+攻击+防御+精神）
    public static int GetCockBaseFightPower(float hp, float attack, float defense, float momentum)
    {
        // The int cast drops any fraction, for example 280.9 becomes 280.
        return (int)((hp / 8) + attack + defense + momentum);
    }

    //设置品质显示
    public static void SetCockQuality(int quality, Image img)
    {
        UnityHelper.UpdateSprite($"EggQuality/eggQuality_{quality}", img);
        img.SetNativeSize();
    }

    //根据属性设置品质
    public static int GetCockPropertyQuality(int value)
    {
        // Keeps the last i + 1 whose threshold is strictly exceeded. With ascending thresholds
        // [10, 20, 30], value 25 gives 2, value 10 gives 0 and value 31 gives 3. An empty list
        // always gives 0.
        List<int> vArray = StaticDataInterface.Configs.GetIntArrayDataById("CockPropertyQuality");
        int vQuality = 0;
        for(int i = 0; i < vArray.Count; i++)
        {
            if(value > vArray[i])
            {
                vQuality = i + 1;
            }
        }
        return vQuality;
    }

    //根据品质设置颜色
    public static Color32 GetColorByQuality(int quality)
    {
        // -1 shares the colour of 10. Any value other than -1 and 9 to 15 falls to the default
        // white.
        switch (quality)
        {
            case -1:
                return new Color32(255, 200, 120, 255);
            case 9://SS
                return new Color32(255, 66, 75, 255);
            case 10://S
                return new Color32(255, 200, 120, 255);
            case 11://A
                return new Color32(255, 153, 33, 255);
            case 12://B
                return new Color32(235, 100, 255, 255);
            case 13://C
                return new Color32(42, 227, 255, 255);
            case 14://D
                return new Color32(55, 255, 155, 255);
            case 15://E
                return new Color32(255, 255, 255, 255);
            default://白
                return new Color32(255, 255, 255, 255);
        }
    }

    public static int GetCockQualitySpriteIndex(int quality)
    {
        // Equals 0 when quality matches Constant.Cock_Quality_Min and drops by one for each step
        // quality rises above it.
        return 0 + (Constant.Cock_Quality_Min - quality);
    }

    //设置公鸡信息
    public static void SetCockInfo(int cockID, Image cockBg, Image cockIcon, Text cockName = null, Image cockQuality = null)
    {
        Static_Cock_t vCock = StaticDataInterface.Cocks.GetCock(cockID);
        if(vCock == null)
        {
            return;
        }
        if(cockBg != null)
        {
            // The background sprite name ends with the raw quality number, as does the sprite
            // chosen in SetCockQuality.
            UnityHelper.UpdateSprite(Constant.res_path_cock_bg + "guanzi_" + vCock.Quality.ToString(), cockBg);
            cockBg.SetNativeSize();
        }
        if(cockIcon != null)
        {
            UnityHelper.UpdateSprite(Constant.res_path_cock_icon + vCock.Model, cockIcon);
            cockIcon.SetNativeSize();
        }
        if(cockName != null)
        {
            cockName.text = vCock.Name;
            // The name colour uses the same quality number through GetColorByQuality.
            cockName.color = GetColorByQuality(vCock.Quality);
        }
        if(cockQuality != null)
        {
            SetCockQuality(vCock.Quality, cockQuality);
        }
    }

    public static void ShowRewardAd(string adPosition, System.Action callBack)
    {
        // The analytics event and the AdsOnce task progress are recorded before the ad result is
        // known, so they count even when the ad is not finished.
        DataAnalyticsManager.Instance.OnRewardVideoButtonClick(adPosition);
        UserModel.Instance.UpdateDailyTask(TaskType.AdsOnce);
        AdManager.Instance.ShowRewardAd(adPosition, (adType, closeType) => 
        {
            // The callback runs only when the ad closes as FINISHED; every other close type drops
            // it. A null callback is skipped by the null-conditional call.
            if (closeType == AdCloseType.FINISHED)
            {
                callBack?.Invoke();
            }
        }); 
    }
}
