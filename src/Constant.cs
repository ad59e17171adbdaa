/*
 * Gathers the shared names and numbers that the game refers to by field rather than by literal:
 * storage keys, message names, scene names, dialog paths, resource folder prefixes and item ids.
 * Every member is a public static field, so callers read it as Constant.Name with no instance.
 * None is const or readonly, so an assignment anywhere changes the value that every later reader
 * sees.
 */
using UnityEngine;
/// <summary>
/// Holds no instance state and has no methods; every member is a static field.
/// </summary>
public class Constant {
	public static string KEY_VERSION_LANGUARE = "KEY_VERSION_LANGUARE";  //语言
	/// <summary>
	/// The stored key carries a "_Cock" suffix that the field name lacks, so only this field gives
	/// the key actually used. A key rebuilt from the field name would point at a different slot.
	/// </summary>
	public static string KEY_USER_SAVE_DATA = "KEY_USER_SAVE_DATA_Cock";  //用户数据
	public static string KEY_RANK_SAVE_DATA = "KEY_RANK_SAVE_DATA";      //排行数据
	public static string KEY_MY_LAST_RANK_DATA = "KEY_MY_LAST_RANK_DATA";//上次排行数据
	public static string KEY_GAME_SAVE_DATA = "KEY_GAME_SAVE_DATA";      //游戏过关数据 
	public static string KEY_SIGN_IN = "KEY_SIGN_IN";                    //用户签到数据（id,天数，时间）
	public static string KEY_DAILY_TASK = "KEY_DAILY_TASK";              //每日任务数据

    /// <summary>
    /// Each message value equals its own field name, so the strings stay distinct as long as the
    /// field names do. A new message keeps that property by following the same pattern.
    /// </summary>
    public static string MSG_SAVE_DATA = "MSG_SAVE_DATA";               //保存数据
	public static string MSG_CHANGE_LANGUAGE = "MSG_CHANGE_LANGUAGE";   //修改语言
	public static string MSG_UPDATE_GOLD = "MSG_UPDATE_GOLD";           //更新金币
	public static string MSG_UPDATE_DIAMOND = "MSG_UPDATE_DIAMOND";     //更新钻石
	public static string MSG_UPDATE_PHYSCAL_POWER = "MSG_UPDATE_PHYSCAL_POWER";  //更新体力
	public static string MSG_UPDATE_USER_LEVEL = "MSG_UPDATE_USER_LEVEL";    //更新玩家等级
    public static string MSG_UPGRADE_LEVEL_CATCH = "MSG_UPGRADE_LEVEL_CATCH";//更新抓鸡等级
	public static string MSG_UPGRADE_LEVEL_MATING = "MSG_UPGRADE_LEVEL_MATING";//更新配种中心等级
	public static string MSG_UPDATE_MATING = "MSG_UPDATE_MATING";            //更新配种列表
	public static string MSG_UPGRADE_LEVEL_TRAIN = "MSG_UPGRADE_LEVEL_TRAIN";   //更新培训馆等级
	public static string MSG_COCK_IS_UP_LEVEL = "MSG_COCK_IS_UP_LEVEL";      //鸡技能升级成功
	public static string MSG_ADD_COCK_EXP_NOTIFY = "MSG_ADD_COCK_EXP_NOTIFY";  //喂食鸡经验吸入特效MSG_ADD_COCK_EXP_NOTIFY
	public static string MSG_NOFITY_CATCH_COCK_ITEM_PAUSE = "MSG_NOFITY_CATCH_COCK_ITEM_PAUSE";  //抓鸡项暂停
	public static string MSG_NOFITY_CATCH_COCK_ITEM_PLAY = "MSG_NOFITY_CATCH_COCK_ITEM_PLAY";  //抓鸡项播放
    public static string MSG_NOTIFY_GUIDE_107 = "MSG_NOTIFY_GUIDE_107";          //测试新手引导
    public static string MSG_NOTIFY_GUIDE_809 = "MSG_NOTIFY_GUIDE_809";


    /// <summary>
    /// Each scene value repeats its field name as a literal, so renaming the field does not change
    /// the string.
    /// </summary>
    public static string StartScene = "StartScene";
	public static string MainScene = "MainScene";
	public static string BattleScene = "BattleScene";
	public static string CatchScene = "CatchScene";
	public static string TrainScene = "TrainScene";
	public static string MatingScene = "MatingScene";
	/// <summary>
	/// Dialog values are slash-separated paths. Each starts with "UI/", then a folder per feature,
	/// then the dialog name, with no file extension.
	/// </summary>
	public static string AppraiseDialog = "UI/FiveStarAppraise/AppraiseDialog";
	public static string SettingDialog = "UI/Setting/SettingDialog";
	public static string SuitableAgeDialog = "UI/SuitableAge/SuitableAgeDialog";
	public static string FeedBackQuestionDialog = "UI/FeedBackQuestion/FeedBackQuestionDialog";
	public static string LoginDialog = "UI/Login/LoginDialog";
	public static string CatchEnergyNotEnoughDialog = "UI/Catch/CatchEnergyNotEnoughDialog";
	public static string CacthUpgradeLevelDialog = "UI/Catch/CacthUpgradeLevelDialog";
	public static string CatchUnlockCockDialog = "UI/Catch/CatchUnlockCockDialog";
	public static string CatchCockInfoDialog = "UI/Catch/CatchCockInfoDialog";
	public static string GameLevelGroupDialog = "UI/GameLevel/GameLevelGroupDialog";
	public static string GameLevelDialog = "UI/GameLevel/GameLevelDialog";
	public static string GameOverDialog = "UI/GameOver/GameOverDialog";
	public static string MapDialog = "UI/Map/MapDialog";
	public static string MyCocksDialog = "UI/MyCocks/MyCocksDialog";
	public static string CockInfoDialog = "UI/MyCocks/CockInfoDialog";
	public static string CockPropertyTipDialog = "UI/MyCocks/CockPropertyTipDialog";
	public static string FeedingCockDialog = "UI/MyCocks/FeedingCockDialog";
	public static string CockTalentTipDialog = "UI/MyCocks/CockTalentTipDialog";
	public static string CockSkillTipDialog = "UI/MyCocks/CockSkillTipDialog";
    public static string CockNormalAttackDialog = "UI/MyCocks/CockNormalAttackDialog";
	public static string MatingTipDialog = "UI/Mating/MatingTipDialog";
	public static string MatingUpgradeLevelDialog = "UI/Mating/MatingUpgradeLevelDialog";
	public static string MatingInfoDialog = "UI/Mating/MatingInfoDialog";
	public static string MatingResultDialog = "UI/Matting/MatingResultDialog";
	public static string TrainUpgradeLevelDialog = "UI/Train/TrainUpgradeLevelDialog";
	public static string TrainTipDialog = "UI/Train/TrainTipDialog";
	public static string DailyTaskDialog = "UI/DailyTask/DailyTaskDialog";
	public static string SampleDialog = "UI/Sample/SampleDialog";
	public static string SignInDialog = "UI/SignIn/SignInDialog";
	public static string AccountDialog = "UI/Account/AccountDialog";
	public static string AdsRewardDialog = "UI/AdsReward/AdsRewardDialog";
	public static string ReceiveRewardDialog = "UI/ReceiveReward/ReceiveRewardDialog";
    public static string PropsTipDialog = "UI/Props/PropsTipDialog";
    public static string GMShopDialog = "UI/GMTool/GMShopDialog";      //buy


    /// <summary>
    /// These prefixes end in "/" so that a name can be appended directly: "Cocks/" plus "12" gives
    /// "Cocks/12".
    /// </summary>
    public static string res_path_cock_bg = "QualityBg/";
	public static string res_path_cock_icon = "Cocks/";
	public static string res_path_cock_quality = "CockQuality/";
	public static int Cock_Quality_Min = 15;
	public static int Cock_Quality_Max = 13; 

	/// <summary>
	/// The item ids here are positive, from 101 to 104, while the egg ids below are negative, from
	/// -1 to -4, so no value appears in both groups.
	/// </summary>
	public static int Gold_ID = 101; //金币道具ID
	public static int Diamond_ID = 102; //钻石道具ID
	public static int UserExp_ID = 103; //用户经验ID
	public static int CockExp_ID = 104; //鸡经验ID 
	public static int Gold_Egg_ID = -1; //金蛋ID
    public static int Guide_First_Egg_ID= -2;//初始化金蛋ID 
	public static int Guide_Second_Egg_ID= -3;//初始化银蛋ID 
	public static int Guide_Third_Egg_ID= -4;//初始化铜蛋ID

	/// <summary>
	/// These show ids are kept apart from the negative egg ids above. Each one pairs by name
	/// (First, Second or Third) with the egg id of the same name.
	/// </summary>
	public static int Guide_First_Egg_Show_ID= 15;//初始化金蛋显示ID 
	public static int Guide_Second_Egg_Show_ID= 14;//初始化银蛋显示ID 
	public static int Guide_Third_Egg_Show_ID= 15;//初始化铜蛋显示ID


}
