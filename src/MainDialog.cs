/*
 * Drives the main screen from UserModel and static config data. On start it reads the daily-task
 * unlock level, hides the GM button, sets up the three building widgets and draws the ads box,
 * daily-task lock and red dot once. After that a scheduled callback keeps redrawing the ads box,
 * the sign-in and daily-task red dots and the lock. The lock is always refreshed before the
 * daily-task red dot, because the red-dot check stops early while the lock overlay is active.
 * Button clicks arrive as strings and are routed to DialogManager, which opens the matching
 * dialog.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainDialog : BaseDialog
{
	public Text mGold;
    public Text mDiamond;
    public Text mPhysicalPower;

    public Text mAdsBoxDownTime;
    public GameObject mAdsButton;
	
	public BuildCatch mBuildCatch;
    public BuildMating mBuildMating;
    public BuildTrain mBuildTrain;

    public Image mSignInRed;
    public Image mDailyTaskRed;
    public GameObject mDailyTaskLocked;

    /// <summary>
    /// The level that unlocks daily tasks, in the same group*1000+level form that
    /// UpdateDailyTaskLock builds.
    /// </summary>
    private int mDailyTaskOpenLevel = 0;
    private int mAdsGoldValue = 0;

    public GameObject mGMButton;

    void Start () {
        mAdsGoldValue = StaticDataInterface.Configs.GetIntDataById("AdsAddGold");
        mDailyTaskOpenLevel = StaticDataInterface.GameLevel.GetUnlockModuelLevel(OpenModuleType.DailyTask);

        mGMButton.SetActive(false);
        UpdateAdsBox();
        InitBuilding();
        // The lock must be set before the red dot, which reads the lock's active state.
        UpdateDailyTaskLock();
        UpdateDailyTaskRed();
        StartScheduler(delegate ()
        {
            UpdateAdsBox();
            UpdateSignInRed();
            UpdateDailyTaskLock();
            UpdateDailyTaskRed();
        }, 1);

        AudioManager.Instance.PlayBgMusic("Sound/mainBgm", true);
    }

    void OnDestroy()
    {
    }
    
    void UpdateAdsBox()
    {
        // The ads button shows only while the remaining stay time is positive.
        mAdsBoxDownTime.text = Utils.GetTime(UserModel.Instance.mAdsBoxStayTime);
        mAdsButton.SetActive(UserModel.Instance.mAdsBoxStayTime > 0);
    }

    void UpdateSignInRed()
    {
        // The sign-in red dot shows only when a sign-in entry exists for the current day index and
        // the user has not signed in yet. If there is no entry, the dot stays hidden.
        Static_SignIn_t signInfo = StaticDataInterface.SignIn.GetSignInInfo(UserModel.Instance.mSignInDayIndex);
        if (signInfo != null)
        {
            mSignInRed.gameObject.SetActive(!UserModel.Instance.mIsSignIn);
            return;
        }

        mSignInRed.gameObject.SetActive(false);
    }

    void UpdateDailyTaskLock()
    {
        // The group and level are packed into one number, so group 2, level 15 becomes 2015. The
        // feature stays locked while this is at or below the open level, so the user must pass
        // that level itself.
        int gameLevel = UserModel.Instance.mGameGroupID * 1000 + UserModel.Instance.mGameLevelID;
        mDailyTaskLocked.SetActive(gameLevel <= mDailyTaskOpenLevel);
    }

    void UpdateDailyTaskRed()
    {
        // While the feature is locked, the red dot is left as it was.
        if (mDailyTaskLocked.activeSelf)
        {
            return;
        }

        int taskPoint = 0;
        // Adds up the reward points of each task whose recorded progress reaches its finish
        // condition. A task with no progress entry adds nothing.
        foreach (KeyValuePair<int, Static_DailyTask_t> pair in StaticDataInterface.DailyTask.GetAllDailyTask())
        {
            if (UserModel.Instance.mDailyTasks.ContainsKey((TaskType)pair.Value.TaskType) && UserModel.Instance.mDailyTasks[(TaskType)pair.Value.TaskType] >= pair.Value.FinishCondition)
            {
                taskPoint += pair.Value.RewardPoint;
            }
        }

        Static_DailyTaskReward_t dailyTaskReward = StaticDataInterface.DailyTaskReward.GetDailyTaskReward(UserModel.Instance.mUserLevel);
        if (dailyTaskReward == null)
        {
            return;
        }

        List<int> pointNumbers = new List<int>();
        // The thresholds are a ';'-separated list, so "30;60;100" gives three reward tiers with
        // indices 0 to 2.
        Utils.ParseStrings(dailyTaskReward.PointNumber, ref pointNumbers, ';');

        bool redbool = false;
        for (int i = 0; i < pointNumbers.Count; ++i)
        {
            // A tier is claimable once the points reach it and its index has no recorded reward.
            // For example, 65 points with only tier 0 claimed makes tier 1 (60) claimable, so the
            // dot lights.
            if (taskPoint >= pointNumbers[i] && !UserModel.Instance.mDailyTaskRewards.ContainsKey(i))
            {
                redbool = true;
            }
        }

        mDailyTaskRed.gameObject.SetActive(redbool);
    }

    void InitBuilding()
    {
        mBuildCatch.InitItem();
        mBuildMating.InitItem();
        mBuildTrain.InitItem();
    }

    public void ButtonClick(string param)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        // The click sound plays even for unknown parameters, which fall through and do nothing.
        switch (param)
        {
            case "gameLevel":
                {
                    DialogManager.Instance.CreateDialog(Constant.GameLevelGroupDialog, null);
                }
                break;
            case "task":
                {
                    // While locked, no dialog opens. A tip naming the unlock module is shown
                    // instead.
                    if (mDailyTaskLocked.activeSelf)
                    {
                        string moduleName = StaticDataInterface.GameLevel.GetUnlockModuelName(OpenModuleType.DailyTask);
                        DialogManager.Instance.AddTipDialog("需通过" + moduleName + "关");
                        return;
                    }

                    DialogManager.Instance.CreateDialog(Constant.DailyTaskDialog, null);
                }
                break;
            case "myCocks":
                {
                    DialogManager.Instance.CreateDialog(Constant.MyCocksDialog, null);
                }
                break;
            case "sample":
                {
                    DialogManager.Instance.CreateDialog(Constant.SampleDialog, null);
                }
                break;
            case "signIn":
                {
                    DialogManager.Instance.CreateDialog(Constant.SignInDialog, null);
                }
                break;
            case "GMShop":
                {
                    DialogManager.Instance.CreateDialog(Constant.GMShopDialog, null);
                }
                break;
            case "receiveAdsGold":
                {
                    DialogManager.Instance.CreateDialog(Constant.AdsRewardDialog, null);
                }
                break;
            default:
                break;
        }
    }

}
