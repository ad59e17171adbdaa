/*
 * Builds one dictionary per tracked game or ad event and passes it to MelravanHelper.ReportEvent,
 * which serializes it to JSON and sends it under the given event name. Instance creates a single
 * shared object on first access. The ad events share ad_type and a rit_id taken from
 * MelravanConfig.AD_ID. GetPositionType turns DataConstant position strings into category labels
 * for them. Numeric steps and enum values become label strings through if/switch chains; an
 * unmatched value keeps the chain's default. Almost every payload also carries growth_deepevent =
 * 1.
 */
using System.Collections.Generic;
using UnityEngine;

//数据埋点
public class DataAnalyticsManager
{
    public void UnlockLevel(int unlockId)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("unlocktype", "关卡解锁");
        data.Add("unlockid", unlockId.ToString());
        data.Add("growth_deepevent", 1);
        MelravanHelper.ReportEvent("melravan_game_unlock", data);
    }
    
    public void OnGameInit(DataGameInitSetp setp)
    {
        // Stays empty if setp matches none of the cases below, and the event is still sent.
        string initName = "";
        switch (setp)
        {
            case DataGameInitSetp.Open:
                initName = "打开App";
                break;
            case DataGameInitSetp.InitTime:
                initName = "初始化时间";
                break;
            case DataGameInitSetp.LoadData:
                initName = "加载配置文件";
                break;
            case DataGameInitSetp.LoadRes:
                initName = "加载资源";
                break;
            case DataGameInitSetp.LoadSaveData:
                initName = "加载用户存档";
                break;
            case DataGameInitSetp.EnterMain:
                initName = "进入主界面";
                break;
        }

        // Stays empty for any reachability value not listed.
        string networkName = "";
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                networkName = "无网络";
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                networkName = "移动网络";
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                networkName = "WiFi";
                break;
        }

        Dictionary<string, object> data = new Dictionary<string, object>();
        // The enum is sent as its integer value next to the readable name.
        data.Add("initid", (int) setp);
        data.Add("initname", initName);
        data.Add("network", networkName);

        MelravanHelper.ReportEvent("melravan_game_init", data);
    }

    public void OnGuideEvent(int groupId, int index, string desc)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Packs both numbers into one id, for example group 3 and index 7 give 3007. Ids stay
        // distinct only while index stays below 1000.
        data.Add("guideid", groupId * 1000 + index);
        data.Add("guidedesc", desc);

        MelravanHelper.ReportEvent("melravan_game_guide", data);
    }

    public void OnRewardVideoRequest()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ad_type", "激励视频");
        // AD_ID equals the Android id, so every platform reports the same rit_id.
        data.Add("rit_id", MelravanConfig.AD_ID);
        data.Add("growth_deepevent", 1);

        MelravanHelper.ReportEvent("melravan_game_request", data);
    }

    public void OnRewardVideoSend(string errCode, bool isSuccess)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ad_type", "激励视频");
        data.Add("rit_id", MelravanConfig.AD_ID);
        // AdManager passes the SDK error code on failure and "2000" on success.
        data.Add("ad_code", errCode);
        data.Add("result", isSuccess ? "成功" : "失败");
        data.Add("growth_deepevent", 1);

        MelravanHelper.ReportEvent("melravan_game_send", data);
    }

    /// <summary>
    /// Matches adPosition by string value against the DataConstant fields. Any unknown position,
    /// including null, falls back to the first label, which three listed positions also map to. For
    /// example, AdPosition_RecoverStageEnergy gives the same label as the other three energy and
    /// speed positions.
    /// </summary>
    string GetPositionType(string adPosition)
    {
        string positionType = "多倍奖励";
        if (adPosition == DataConstant.AdPosition_AdBoxReward)
        {
            positionType = "每日任务";
        }
        else if (adPosition == DataConstant.AdPosition_BoostMorale)
        {
            positionType = "多倍奖励";
        }
        else if (adPosition == DataConstant.AdPosition_CatchAddTime)
        {
            positionType = "解锁物品";
        }
        else if (adPosition == DataConstant.AdPosition_StageReward)
        {
            positionType = "多倍奖励";
        }
        else if (adPosition == DataConstant.AdPosition_CatchGoldEgg)
        {
            positionType = "解锁物品";
        }
        else if (adPosition == DataConstant.AdPosition_RecoverStageEnergy)
        {
            positionType = "加速";
        }
        else if (adPosition == DataConstant.AdPosition_SkipHatchTime)
        {
            positionType = "加速";
        }
        else if (adPosition == DataConstant.AdPosition_TrainSpeed)
        {
            positionType = "加速";
        }
        else if (adPosition == DataConstant.AdPosition_RecoverCatchEnergy)
        {
            positionType = "加速";
        }

        return positionType;
    }

    public void OnRewardVideoButtonShow(string adPosition)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ad_type", "激励视频");
        data.Add("rit_id", MelravanConfig.AD_ID);
        data.Add("ad_position", adPosition);
        data.Add("ad_position_type", GetPositionType(adPosition));
        data.Add("growth_deepevent", 1);

        MelravanHelper.ReportEvent("melravan_game_button_show", data);
    }

    public void OnRewardVideoButtonClick(string adPosition)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ad_type", "激励视频");
        data.Add("rit_id", MelravanConfig.AD_ID);
        data.Add("ad_position", adPosition);
        data.Add("ad_position_type", GetPositionType(adPosition));
        data.Add("growth_deepevent", 1);

        MelravanHelper.ReportEvent("melravan_game_button_click", data);
    }

    public void OnRewardVideoShow(string adPosition)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ad_type", "激励视频");
        data.Add("rit_id", MelravanConfig.AD_ID);
        data.Add("ad_position", adPosition);
        data.Add("ad_position_type", GetPositionType(adPosition));
        // rit_scene is always "0", and rit_scene_describe repeats the position string.
        data.Add("rit_scene", "0");
        data.Add("rit_scene_describe", adPosition);
        data.Add("growth_deepevent", 1);

        MelravanHelper.ReportEvent("melravan_game_show", data);
    }

    public void OnRewardVideoShowEnd(string adPosition, AdCloseType closeType)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ad_type", "激励视频");
        data.Add("rit_id", MelravanConfig.AD_ID);
        data.Add("ad_position", adPosition);
        data.Add("ad_position_type", GetPositionType(adPosition));
        // FINISHED and any unlisted closeType report the success label; CLOSE reports the skip
        // label and LOAD_FAILED the failure label.
        string result = "成功";
        if (closeType == AdCloseType.FINISHED)
        {
            result = "成功";
        }
        else if (closeType == AdCloseType.CLOSE)
        {
            result = "跳过";
        }
        else if (closeType == AdCloseType.LOAD_FAILED)
        {
            result = "失败";
        }

        data.Add("result", result);
        data.Add("growth_deepevent", 1);

        MelravanHelper.ReportEvent("melravan_game_show_end", data);
    }

    private static DataAnalyticsManager instance;

    /// <summary>
    /// Created on first access with no locking, so it assumes single-threaded use.
    /// </summary>
    public static DataAnalyticsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataAnalyticsManager();
            }

            return instance;
        }
    }

    public void Task(string taskId, string taskName)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("tasktype", "每日任务");
        data.Add("taskid", taskId);
        data.Add("taskname", taskName);
        // result is always 1; this event records only completed tasks.
        data.Add("result", 1);
        data.Add("growth_deepevent", 1);
        MelravanHelper.ReportEvent("melravan_game_task", data);
    }

    public void ButtonClick(string buttonName)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("buttonname", buttonName);
        data.Add("buttonresult", 1);
        data.Add("growth_deepevent", 1);
        MelravanHelper.ReportEvent("melravan_game_buttonclick", data);
    }

    public void UpgradeBuild(string buildType, int level)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("buildtype", buildType);
        data.Add("level", level);
        data.Add("growth_deepevent", 1);
        // Uses the custom_event_ prefix instead of melravan_game_, so it appears under a different
        // event family.
        MelravanHelper.ReportEvent("custom_event_upgradebuilding", data);
    }

    public void CatchData(int setp)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Steps 0 to 4 map to enter, throw, caught, missed and exit; any other value is reported
        // as enter.
        string stepName = "进入"; //0--进入、1--抛射、2--成功捕获、3--未捕获、4--退出
        if (setp == 0)
        {
            stepName = "进入";
        }
        else if (setp == 1)
        {
            stepName = "抛射";
        }
        else if (setp == 2)
        {
            stepName = "成功捕获";
        }
        else if (setp == 3)
        {
            stepName = "未捕获";
        }
        else if (setp == 4)
        {
            stepName = "退出";
        }

        data.Add("step", stepName);
        data.Add("growth_deepevent", 1);
        MelravanHelper.ReportEvent("custom_event_catchcricket", data);
    }

    public void Level(int levelId, int setp)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Steps 0, 1 and 2 map to enter, success and fail; any other value is reported as enter.
        string stepName = "进入";
        if (setp == 0)
        {
            stepName = "进入";
        }
        else if (setp == 1)
        {
            stepName = "成功";
        }
        else if (setp == 2)
        {
            stepName = "失败";
        }

        data.Add("step", stepName);
        data.Add("levelid", levelId);
        data.Add("growth_deepevent", 1);
        MelravanHelper.ReportEvent("custom_event_level", data);
    }
}
