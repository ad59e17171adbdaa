/*
 * RunningManager is a scene-surviving singleton that holds session flags such as the selected
 * stage and sweep mode. After Init, it ticks UserModel's countdowns through a scheduled callback.
 * Every later class is opt-in JSON data. DataModel gathers the user's currencies, timers, facility
 * levels and guide progress, along with dictionaries of mating slots, training slots and owned
 * cocks. MyCockInfo entries there carry the saved cock fields. DialyTask, MatingCockInfo,
 * TrainCockInfo and SampleCockInfo are the saved records that make up those collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Serialization;

//挂机数据
public class RunningManager : BaseDialog
{
    //单例
    public static RunningManager Instance;

    public string OpenDialog { get; set; }

    //广告箱点击关闭信息
    public bool IsOpenAdsBox { get; set; }

    //当前游戏大关ID
    public int GameGroupID { get; set; }

    //当前游戏小关ID
    public int GameLevelID { get; set; }

    //进度条状态
    public CatchProgressType mCatchProgressType;

    //一键扫荡
    public bool IsFightSweep { get; set; }

    private void Awake()
    {
        // Each Awake overwrites Instance, so if several copies exist the most recently awakened
        // one is referenced.
        Instance = this;
        // Keeps the object across scene loads, so Instance stays valid after a scene change.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        
    }

    public void Init()
    {
        // Init must be called for any countdown to advance; it hands this callback to
        // StartScheduler.
        StartScheduler(() => 
        {
            // Skips the tick while WorldTimeManager reports its time as unsafe, so no countdown
            // moves on an untrusted clock.
            if (!WorldTimeManager.Instance.IsWorldTimeSafe())
            {
                return;
            }
            // A gap of more than 5000 timestamp units since the last refresh is treated as a
            // return from the background. That tick then runs the offline update instead of the
            // per-tick countdowns.
            if (WorldTimeManager.Instance.TimestampNow() - UserModel.Instance.mLastReflashTime > 5000)//可能后台回来
            {
                UserModel.Instance.UpdateOffLineData();
                return;
            }
            // The countdowns tick one after another in this order, with UpdateReflashTime last.
            UserModel.Instance.AdsDownTime();
            UserModel.Instance.PhysicalPowerDownTime();
            UserModel.Instance.MatingDownTime();
            UserModel.Instance.TrainDownTime();
            UserModel.Instance.CatchDownTime();
            UserModel.Instance.MyCockDownTime();
            // Saves the refresh timestamp after the countdowns, so the next tick measures its gap
            // from this point.
            UserModel.Instance.UpdateReflashTime();
        }, 1, -1);
    }
}

//王国本地数据
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class DataModel
{
    ///////////////////////////////////////用户数据/////////////////////////////////////////
    //编辑器保存时间
    [JsonProperty]
    public long mLastReflashTime;

    //用户等级
    [JsonProperty]
    public int mUserLevel;
    //用户经验
    [JsonProperty]
    public int mUserExp;
    //用户金币
    [JsonProperty]
    public long mGold;
    //取得一次扔金币的数目
    [JsonProperty]
    public long mOnceGold;
    //用户钻石
    [JsonProperty]
    public long mDiamond;
    //用户实际拥有的鸡舍格子数
    [JsonProperty]
    public int mCockSlotNumber;
    //体力
    [JsonProperty]
    public long mPhysicalPower;
    //获取一个体力的时间
    [JsonProperty]
    public long mPhysicalPowerDownTime;
    //广告箱数目
    [JsonProperty]
    public long mAdsBoxNumber;
    //广告箱倒计时时间
    [JsonProperty]
    public long mAdsBoxDownTime;
    //广告箱停留时间
    [JsonProperty]
    public long mAdsBoxStayTime;
    //道具
    [JsonProperty]
    public SerializableDictionary<int, int> mProps;
    //签到序号
    [JsonProperty]
    public int mSignInDayIndex;
    //是否已签到
    [JsonProperty]
    public bool mIsSignIn;
    //每日任务
    [JsonProperty]
    public SerializableDictionary<TaskType, int> mDailyTasks;
    //每日任务奖励
    [JsonProperty]
    public SerializableDictionary<int, TaskStatus> mDailyTaskRewards;

    ///////////////////////////////////////展示架/////////////////////////////////////////
    //展示架奖励CD
    [JsonProperty]
    public int mSampleRewardID;
    //展示架中鸡抓鸡次数
    [JsonProperty]
    public SerializableDictionary<int, SampleCockInfo> mSampleCocks;

    ///////////////////////////////////////赛鸡场/////////////////////////////////////////
    //赛鸡场等级
    [JsonProperty]
    public int mCatchLevel;
    //赛鸡场倒计CD
    [JsonProperty]
    public long mCatchEnergyDownTime;
    //赛鸡场现有CD
    [JsonProperty]
    public long mCatchEnergy;

    ///////////////////////////////////////交配场/////////////////////////////////////////
    //繁殖场大厅等级
    [JsonProperty]
    public int mMatintLevel;
    //繁殖场大厅实际格子数
    [JsonProperty]
    public int mMatingSlotNumber;

    ///////////////////////////////////////训练场/////////////////////////////////////////
    //训练场等级
    [JsonProperty]
    public int mTrainLevel;
    //训练场使用双倍训练券剩余的时间
    [JsonProperty]
    public int mTrainDoubleDownTime;
    //训练场实际格子数
    [JsonProperty]
    public int mTrainSlotNumber;

    ///////////////////////////////////////格斗场///////////////////////////////////////
    //实际所处战斗关卡
    //当前游戏大关ID
    [JsonProperty]
    public int mGameGroupID;
    //当前游戏小关ID
    [JsonProperty]
    public int mGameLevelID;

    //格斗场实际所处关卡
    //当前游戏大关ID
    [JsonProperty]
    public int mFightGameGroupID;
    //当前游戏小关ID
    [JsonProperty]
    public int mFightGameLevelID;
    //格斗场倍速
    [JsonProperty]
    public int mBattleTimeScale;

    ///////////////////////////////////////新手引导///////////////////////////////////////
    //完成引导大组
    [JsonProperty]
    public List<int> mFinishedGuideGroupList = new List<int>();
    //当前引导大组
    [JsonProperty]
    public int mGuideGroupID;
    //当前引导小组
    [JsonProperty]
    public int mGuideIndexID;

    ///////////////////////////////////////交配场/////////////////////////////////////////
    //交配场中鸡棚数据
    [JsonProperty]
    public SerializableDictionary<long, MatingCockInfo> mMatingCocks = new SerializableDictionary<long, MatingCockInfo>();

    ///////////////////////////////////////训练场/////////////////////////////////////////
    //训练场中鸡棚数据
    [JsonProperty]
    public SerializableDictionary<int, TrainCockInfo> mTrainCocks = new SerializableDictionary<int, TrainCockInfo>();

    ///////////////////////////////////////公鸡/////////////////////////////////////////
    //玩家实际拥有的公鸡
    [JsonProperty]
    public SerializableDictionary<long, MyCockInfo> mCocks = new SerializableDictionary<long, MyCockInfo>();
}

//每日任务
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class DialyTask
{
    //任务类型
    [JsonProperty]
    public TaskType taskType;
    //任务进度
    [JsonProperty]
    public int curTimes;
    //任务状态
    [JsonProperty]
    public TaskStatus taskStatus;
}

//交配场中鸡的数据
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class MatingCockInfo
{
    //当前交配的场次ID
    [JsonProperty]
    public long matingID;
    //当前交配中的公鸡1
    [JsonProperty]
    public long firstCockUID;
    //当前交配中的公鸡2
    [JsonProperty]
    public long seconeCockUID;
    //当前交配中的孵蛋序号
    [JsonProperty]
    public int index;
    //交配倒计时
    [JsonProperty]
    public long downTime;
}

//训练场中鸡的数据
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class TrainCockInfo
{
    //当前训练中的公鸡UID
    [JsonProperty]
    public long cockUID;
    //训练倒计时
    [JsonProperty]
    public long normalSpeedTime;
    //加速训练倒计时
    [JsonProperty]
    public long doubleSpeedTime;
}

//赛鸡场展示架里的公鸡
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class SampleCockInfo
{
    //公鸡ID
    [JsonProperty]
    public int ID;
    //公鸡抓住次数
    [JsonProperty]
    public int catchTimes;
    //公鸡胜利次数
    [JsonProperty]
    public int winTimes;
    //公鸡失败次数
    [JsonProperty]
    public int loseTimes;
    //公鸡连胜次数
    [JsonProperty]
    public int continuousWinTimes;
    //公鸡上桌次数
    [JsonProperty]
    public int onTableTimes;
    //喂食公鸡次数
    [JsonProperty]
    public int nurtureTimes;
}

/// <summary>
/// Has no Serializable or JsonObject attribute, unlike the record classes above.
/// </summary>
public class RewardInfo
{
    public List<int> propsIDs;
    public List<int> propsCounts;
    public int cockID;
}
