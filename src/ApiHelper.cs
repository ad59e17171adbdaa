/*
 * Gameplay actions check a request against the player's live state in UserModel.Instance and the
 * static tables in StaticDataInterface, apply the change through UserModel, and report the outcome
 * through an optional callback. Most refusals show a tip dialog and pass 10 to the callback, while
 * successful paths pass ReturnType.SUCCESS; a few paths pass a literal 0. Every callback runs
 * synchronously, before the method returns. Costs go through UpdateGold, UpdateDiamond or
 * UpdatePhysicalPower, and for slot unlocks and battle starts the follow-up step runs inside that
 * helper's callback, so it happens only after the spend succeeds. The building upgrades check
 * every cost first and only then deduct, so a refusal leaves the balances untouched.
 */
using Serialization;
using System.Collections.Generic;
using TB.OwnCreate;
using UnityEngine;

/// <summary>
/// Has no fields: every member is static and works on the shared UserModel.Instance and the static
/// data tables, so calls from anywhere act on the same player state.
/// </summary>
public class ApiHelper
{
    #region 玩家
    public static void AddUserExp(int addExp, System.Action<int> callBack = null)
    {
        // Experience is added with no check on sign or size, and the callback always receives
        // SUCCESS.
        UserModel.Instance.AddUserExp(addExp);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    #endregion

    #region  虚拟道具

    #region 铜币
    /// <summary>
    /// 检查铜币是否充足
    /// </summary>
    /// <param name="gold"></param>
    /// <returns></returns>
    public static bool GoldIsEnough(long gold)
    {
        // Takes a signed change rather than a price: a spend is passed as a negative number. For
        // example, a balance of 100 with gold -150 gives -50 and returns false, while any gain
        // passes as long as the balance is not negative.
        return UserModel.Instance.mGold + gold >= 0;
    }
    /// <summary>
    /// A negative gold spends and a positive one grants. On success the model is updated first,
    /// then a pickup popup for gains, then the callback, and then MSG_UPDATE_GOLD, so the callback
    /// runs before any listener hears the message. A zero change passes, shows no popup and still
    /// broadcasts.
    /// </summary>
    public static void UpdateGold(long gold, System.Action<int> callBack = null)
    {
        if (!GoldIsEnough(gold))
        {
            if (callBack != null)
            {
                // On a shortfall the callback fires before the tip dialog is queued, and nothing
                // is changed or broadcast.
                callBack(10);
            }
            DialogManager.Instance.AddTipDialog("铜币不足");
            return;
        }
        UserModel.Instance.UpdateGold(gold);
        // Only gains get the reward popup; spends and zero changes do not.
        if (gold > 0)
        {
            ShowRewardComponent.Instance.ShowGoldGet(gold);
        }
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }

        MessageManager.Instance.EmitMessage(Constant.MSG_UPDATE_GOLD);
    }
    #endregion

    #region 玉石
    /// <summary>
    /// 检查玉石是否充足
    /// </summary>
    /// <param name="diamond"></param>
    /// <returns></returns>
    public static bool DiamondIsEnough(long diamond)
    {
        // Same signed-change rule as GoldIsEnough, applied to the diamond balance.
        return UserModel.Instance.mDiamond + diamond >= 0;
    }
    /// <summary>
    /// Mirrors UpdateGold step for step: check, update, popup for gains only, callback, then
    /// MSG_UPDATE_DIAMOND.
    /// </summary>
    public static void UpdateDiamond(long diamond, System.Action<int> callBack = null)
    {
        if (!DiamondIsEnough(diamond))
        {
            if (callBack != null)
            {
                callBack(10);
            }
            DialogManager.Instance.AddTipDialog("玉石不足");
            return;
        }
        UserModel.Instance.UpdateDiamond(diamond);
        if (diamond > 0)
        {
            ShowRewardComponent.Instance.ShowDiamondGet(diamond);
        }
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }

        MessageManager.Instance.EmitMessage(Constant.MSG_UPDATE_DIAMOND);
    }
    #endregion

    #region 体力
    public static bool PhysicalIsEnough(long physical)
    {
        // Same signed-change rule, applied to mPhysicalPower.
        return UserModel.Instance.mPhysicalPower + physical >= 0;
    }
    /// <summary>
    /// Like UpdateGold, but a gain shows no popup; the message MSG_UPDATE_PHYSCAL_POWER is emitted
    /// after the callback.
    /// </summary>
    public static void UpdatePhysicalPower(long physical, System.Action<int> callBack = null)
    {
        if (!PhysicalIsEnough(physical))
        {
            if (callBack != null)
            {
                callBack(10);
            }
            DialogManager.Instance.AddTipDialog("体力不足");
            return;
        }
        UserModel.Instance.UpdatePhysicalPower(physical);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
        MessageManager.Instance.EmitMessage(Constant.MSG_UPDATE_PHYSCAL_POWER);
    }
    #endregion

    #endregion

    #region 道具
    /// <summary>
    /// 检查道具是否充足
    /// </summary>
    /// <param name="propsID"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static bool PropsIsEnough(int propsID, int count)
    {
        // A prop the player has never held counts as not enough, even when count is 0 or negative.
        if (!UserModel.Instance.mProps.ContainsKey(propsID))
        {
            return false;
        }
        return UserModel.Instance.mProps[propsID] >= count;
    }
    /// <summary>
    /// Prop IDs that stand for gold or diamond are sent to the currency helpers, so they get the
    /// balance check, popup and broadcast. Every other ID needs a row in the props table and then
    /// changes the stored count.
    /// </summary>
    public static void UpdateProps(int propsID, int count, System.Action<int> callBack = null)
    {
        if (propsID == Constant.Gold_ID)
        {
            // The currency helper is given no callback of its own; this method's callback receives
            // SUCCESS right after it.
            UpdateGold(count, null);
            if (callBack != null)
            {
                callBack((int)ReturnType.SUCCESS);
            }
            return;
        }
        if (propsID == Constant.Diamond_ID)
        {
            UpdateDiamond(count, null);
            if (callBack != null)
            {
                callBack((int)ReturnType.SUCCESS);
            }
            return;
        }
        Static_Props_t staticProps = StaticDataInterface.Props.GetProps(propsID);
        if (staticProps == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("道具不存在id:{0}", propsID));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // The shortfall check only matters for a negative count. For example, holding 2 and
        // passing -3 is refused, while passing +5 is applied even for a prop never held before.
        if (!PropsIsEnough(propsID, count) && count < 0)
        {
            DialogManager.Instance.AddTipDialog(staticProps.Name + "数量不足");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        UserModel.Instance.UpdateProps(propsID, count);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    /// <summary>
    /// 领取观看广告宝箱
    /// </summary>
    /// <param name="callBack"></param>
    public static void ReceiveAdsReward(System.Action<int> callBack = null)
    {
        // The ad reward amounts come from the account row for the player's current level; without
        // a row nothing is granted.
        Static_Account_t staticAcount = StaticDataInterface.Account.GetAccount(UserModel.Instance.mUserLevel);
        if (staticAcount == null)
        {
            if (callBack != null)
            {
                callBack(10);
            }
            DialogManager.Instance.AddTipDialog(string.Format("当前等级不存在：{0}", UserModel.Instance.mUserLevel));
            return;
        }

        // The parity of mAdsBoxNumber alternates the reward: an even count grants AdsBoxGold and
        // an odd count grants AdsBoxDiamond, so counts 0, 1, 2 give gold, diamond, gold.
        if (UserModel.Instance.mAdsBoxNumber % 2 == 0)
        {
            UpdateGold(staticAcount.AdsBoxGold, null);
        }
        else
        {
            UpdateDiamond(staticAcount.AdsBoxDiamond, null);
        }
        // Recorded after the grant, so the parity read above is the one held before this claim.
        UserModel.Instance.ReceiveAdsReward();

        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }

    #endregion

    #region 鸡舍
    /// <summary>
    /// 解锁鸡舍插槽
    /// </summary>
    /// <param name="callBack"></param>
    public static void UnlcokCockSlot(System.Action<int> callBack = null)
    {
        // The price is looked up by how many cock slots are already unlocked; a price of zero or
        // less is how the table signals that no further slot can be bought.
        int price = StaticDataInterface.CockSlot.GetCockSlotPrice(UserModel.Instance.mCockSlotNumber);
        if (price <= 0)
        {
            if (callBack != null) { callBack(10); }
            DialogManager.Instance.AddTipDialog("已达到最大的解锁数量");
            return;
        }
        // The diamonds are spent through UpdateDiamond, and the slot is unlocked only inside its
        // callback, which runs synchronously. A refusal code from UpdateDiamond is passed on
        // unchanged rather than replaced by 10.
        ApiHelper.UpdateDiamond(-price, errCode =>
        {
            if (errCode != (int)ReturnType.SUCCESS)
            {
                if (callBack != null) { callBack(errCode); }
                return;
            }
            UserModel.Instance.UnlockCockSlot();
            if (callBack != null) { callBack((int)ReturnType.SUCCESS); }
        });
    }
    /// <summary>
    /// 喂养斗鸡
    /// </summary>
    /// <param name="cockUID"></param>
    /// <param name="propsID"></param>
    /// <param name="callBack"></param>
    public static void FeedingCock(long cockUID, int propsID, System.Action<int> callBack = null)
    {
        // Checks run in a fixed order: the cock exists, it is not at the global level cap, the
        // prop is in the table, one of it is held, and the cock's level is below the player's. The
        // first one that fails decides the tip.
        if (!UserModel.Instance.mCocks.ContainsKey(cockUID))
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在斗鸡id：{0}", cockUID));
            if (callBack != null) { callBack(10); }
            return;
        }
        if (StaticDataInterface.CockLevel.IsCockMaxLevel(UserModel.Instance.mCocks[cockUID].level))
        {
            DialogManager.Instance.AddTipDialog("已达到最大等级");
            if (callBack != null) { callBack(10); }
            return;
        }
        Static_Props_t staticProps = StaticDataInterface.Props.GetProps(propsID);
        if (staticProps == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在道具id：{0}", propsID));
            if (callBack != null) { callBack(10); }
            return;
        }
        if (!ApiHelper.PropsIsEnough(propsID, 1))
        {
            DialogManager.Instance.AddTipDialog(staticProps.Name + "数量不足");
            if (callBack != null) { callBack(10); }
            return;
        }
        //喂养斗鸡，不能超过用户等级
        if (UserModel.Instance.mCocks[cockUID].level >= UserModel.Instance.mUserLevel)
        {
            DialogManager.Instance.AddTipDialog("斗鸡等级不能超过玩家等级");
            if (callBack != null) { callBack(10); }
            return;
        }
        // The prop's Parameter is the amount of experience. The third argument is the player
        // level, the same bound as the check above; training passes its own CockMaxLevel in that
        // position.
        UserModel.Instance.AddCockExp(cockUID, staticProps.Parameter, UserModel.Instance.mUserLevel);
        // One item is removed directly through UserModel, since the checks above have already
        // confirmed it is held.
        UserModel.Instance.UpdateProps(propsID, -1);

        //更新每日任务
        UserModel.Instance.UpdateDailyTask(TaskType.FeedingCookOnce);

        if (callBack != null) { callBack((int)ReturnType.SUCCESS); }
    }
    /// <summary>
    /// 出售斗鸡
    /// </summary>
    /// <param name="cockUId"></param>
    /// <param name="callBack"></param>
    public static void SellCock(long cockUId, System.Action<int> callBack = null)
    {
        // Selling is refused for an unknown UID, a missing table row, a cock in a mating pair, or
        // a cock in a training slot.
        if (!UserModel.Instance.mCocks.ContainsKey(cockUId))
        {
            if (callBack != null) { callBack(10); }
            DialogManager.Instance.AddTipDialog(string.Format("斗鸡不存在：{0}", cockUId));
            return;
        }
        int cockID = UserModel.Instance.mCocks[cockUId].ID;
        Static_Cock_t staticData = StaticDataInterface.Cocks.GetCock(cockID);
        if (staticData == null)
        {
            if (callBack != null) { callBack(10); }
            DialogManager.Instance.AddTipDialog(string.Format("斗鸡数据不存在：{0}", cockID));
            return;
        }
        if (ApiHelper.IsCockMating(cockUId))
        {
            if (callBack != null) { callBack(10); }
            DialogManager.Instance.AddTipDialog("孵化中的斗鸡不能出售");
            return;
        }
        if (ApiHelper.IsCockTrain(cockUId))
        {
            if (callBack != null) { callBack(10); }
            DialogManager.Instance.AddTipDialog("训练中的斗鸡不能出售");
            return;
        }
        // The table's Price is granted as gold through UpdateGold, so it gets the popup and
        // broadcast, and then the cock is removed from the model.
        UpdateGold(staticData.Price, null);
        UserModel.Instance.SellCock(cockUId);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    #endregion

    #region 历练场
    /// <summary>
    /// 进入战斗
    /// </summary>
    /// <param name="groupID"></param>
    /// <param name="levelID"></param>
    /// <param name="callBack"></param>
    public static void EntryBattle(int groupID, int levelID, System.Action<int> callBack = null)
    {
        // Entry is refused for a later group, or a later level of the reached group (as EndBattle).
        if (UserModel.Instance.mGameGroupID < groupID || UserModel.Instance.mGameGroupID == groupID && UserModel.Instance.mGameLevelID < levelID)
        {
            DialogManager.Instance.AddTipDialog("请先通关前面关卡");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // The progress check runs before the level lookup, so a locked level is reported as locked
        // even if it has no table row.
        Static_Gamelevel_t staticData = StaticDataInterface.GameLevel.GetGameLevel(groupID, levelID);
        if (staticData == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的关卡数据:groupID:{0},levelID:{1}", groupID, levelID));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        if (UserModel.Instance.mCocks.Count <= 0)
        {
            DialogManager.Instance.AddTipDialog("请先抓捕斗鸡");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // The chosen group and level are stored on RunningManager for the battle scene; no
        // physical power is spent here, as that happens in StartBattle.
        RunningManager.Instance.GameGroupID = groupID;
        RunningManager.Instance.GameLevelID = levelID;
        // Past the progress check, only three cases remain. An earlier group, or an earlier level
        // of the current group, is a sweep; only the frontier level is a real fight. With progress
        // at group 2 level 5, entering (1,9) or (2,3) sets sweep, and (2,5) clears it.
        if (groupID < UserModel.Instance.mGameGroupID)
        {
            RunningManager.Instance.IsFightSweep = true;
        }
        else if (groupID == UserModel.Instance.mGameGroupID)
        {
            RunningManager.Instance.IsFightSweep = levelID != UserModel.Instance.mGameLevelID;
        }

        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    /// <summary>
    /// 设置战斗速度
    /// </summary>
    /// <param name="timeScale"></param>
    /// <param name="callBack"></param>
    public static void SetBattleTimeScale(int timeScale, System.Action<int> callBack = null)
    {
        // The speed is stored with no range check, and the callback receives a literal 0.
        UserModel.Instance.SetBattleTimeScale(timeScale);
        if (callBack != null)
        {
            callBack.Invoke(0);
        }
    }
    /// <summary>
    /// 开始战斗
    /// </summary>
    /// <param name="groupID"></param>
    /// <param name="levelID"></param>
    /// <param name="callBack"></param>
    public static void StartBattle(int groupID, int levelID, System.Action<int> callBack = null)
    {
        // Unlike EntryBattle, no progress check is made here; only the level row and the physical
        // cost gate the start.
        Static_Gamelevel_t staticData = StaticDataInterface.GameLevel.GetGameLevel(groupID, levelID);
        if (staticData == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的关卡数据:groupID:{0},levelID:{1}", groupID, levelID));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // The level's CostPhysical is deducted first. UserModel.StartBattle runs only inside the
        // success branch of that callback, and any refusal is reported as 10.
        ApiHelper.UpdatePhysicalPower(-staticData.CostPhysical, errCode =>
        {
            if (errCode != (int)ReturnType.SUCCESS)
            {
                if (callBack != null)
                {
                    callBack(10);
                }
                return;
            }
            UserModel.Instance.StartBattle(groupID, levelID);
            if (callBack != null)
            {
                callBack((int)ReturnType.SUCCESS);
            }
        });
    }
    /// <summary>
    /// 战斗结束
    /// </summary>
    /// <param name="groupID"></param>
    /// <param name="levelID"></param>
    /// <param name="isWin"></param>
    /// <param name="callBack"></param>
    public static void EndBattle(int groupID, int levelID, bool isWin, System.Action<int> callBack = null)
    {
        // A loss changes nothing and reports a literal 0.
        if (!isWin)
        {
            if (callBack != null)
            {
                callBack.Invoke(0);
            }
            return;
        }
        // Same progress rule as EntryBattle, split into two checks: a later group, or a later
        // level in the current group, is refused.
        if (UserModel.Instance.mGameGroupID < groupID)
        {
            DialogManager.Instance.AddTipDialog("请先通关前面关卡");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        if (UserModel.Instance.mGameGroupID == groupID && UserModel.Instance.mGameLevelID < levelID)
        {
            DialogManager.Instance.AddTipDialog("请先通关前面关卡");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // Replays of levels already cleared also reach PassGameLevel; how progress moves is left
        // to the model.
        UserModel.Instance.PassGameLevel(groupID, levelID);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }

    /// <summary>
    /// Grants experience, gold and random prop drops for a level. An ads claim triples the gold and
    /// each dropped count, but not the experience.
    /// </summary>
    public static void ReciveGameLevelReward(int groupID, int levelID, bool isAdsReward, System.Action<int> callBack = null)
    {
        Static_Gamelevel_t staticData = StaticDataInterface.GameLevel.GetGameLevel(groupID, levelID);
        if (staticData == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的关卡数据:groupID:{0},levelID:{1}", UserModel.Instance.mGameGroupID, UserModel.Instance.mGameLevelID));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        //添加经验
        AddUserExp(StaticDataInterface.Configs.GetIntDataById("PhysicalConvertExp") * staticData.CostPhysical, null);
        //加铜币
        long gold = staticData.RewardGold;
        // For example, RewardGold 200 becomes 600 for an ads claim; it is then granted through
        // UpdateGold, so the popup and broadcast apply.
        if (isAdsReward) { gold *= 3; }
        UpdateGold(gold, null);

        //加道具
        List<int> props = new List<int>();
        // RewardProps and RewardPropsCount are parallel lists: entry i of one pairs with entry i
        // of the other, so the count list must be at least as long as the ID list.
        Utils.ParseStrings(staticData.RewardProps, ref props);
        List<int> propsCount = new List<int>();
        Utils.ParseStrings(staticData.RewardPropsCount, ref propsCount);

        for (int i = 0; i < props.Count; i++)
        {
            // Each prop is rolled on its own and kept when the roll is at or below
            // DropProbability, which is used as a fraction from 0 to 1. At 0.3, each prop drops
            // about three times in ten.
            if (UnityHelper.RandomRange(0f, 1f) > staticData.DropProbability)
            {
                continue;
            }
            int count = propsCount[i];
            if (isAdsReward) { count *= 3; }
            // This goes straight to UserModel.UpdateProps, so there is no gold or diamond routing,
            // popup or broadcast for these drops.
            UserModel.Instance.UpdateProps(props[i], count);
        }
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    #endregion

    #region 签到
    public static void SignIn(System.Action<int> callBack = null)
    {
        // mIsSignIn blocks a second claim on the same day.
        if (UserModel.Instance.mIsSignIn)
        {
            DialogManager.Instance.AddTipDialog("今日已签到");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // The row for the current day index holds that day's reward; no row means the sign-in
        // sequence is finished.
        Static_SignIn_t signInfo = StaticDataInterface.SignIn.GetSignInInfo(UserModel.Instance.mSignInDayIndex);
        if (signInfo == null)
        {
            DialogManager.Instance.AddTipDialog("已完成签到");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // A free pen slot is needed only when the day's reward includes a cock. For example, 10
        // cocks in 10 slots is refused, while a gold-only day still passes.
        if (UserModel.Instance.mCocks.Count + 1 > UserModel.Instance.mCockSlotNumber && signInfo.CockID > 0)
        {
            DialogManager.Instance.AddTipDialog("鸡圈空位不足，无法领取~");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        if (signInfo.Gold > 0)
        {
            UpdateGold(signInfo.Gold, null);
        }
        if (signInfo.PropsID > 0)
        {
            // UpdateProps sends gold or diamond IDs on to the currency helpers, and applies any
            // other ID as a stored prop.
            UpdateProps(signInfo.PropsID, signInfo.PropsCount, null);
        }
        if (signInfo.CockID > 0)
        {
            // A sign-in cock is created with maxGrowingCount 0, so all of its growth values are
            // random; its result code and UID are ignored.
            ReceiveCatchCock(signInfo.CockID, 0, (errCode, cockUID) =>
            {

            });
        }
        // The sign-in is marked only after every grant has been issued.
        UserModel.Instance.UpdateSignIn();
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }

    #endregion

    #region 任务
    public static void ReceiveDialyTaskReward(int rewardIndex, System.Action<int> callBack = null)
    {
        // The reward tiers depend on the account level, so the same rewardIndex can mean different
        // thresholds and rewards at different levels.
        int accountLevel = UserModel.Instance.mUserLevel;
        Static_DailyTaskReward_t taskReward = StaticDataInterface.DailyTaskReward.GetDailyTaskReward(accountLevel);
        if (taskReward == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的任务奖励id,当前账号等级：{0}", accountLevel));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }

        List<int> rewardPoints = new List<int>();
        // PointNumber is parsed into point thresholds, one for each reward tier. rewardIndex picks
        // one of them, and an index past the end of the list throws ArgumentOutOfRangeException.
        Utils.ParseStrings(taskReward.PointNumber, ref rewardPoints);
        int curEctivationValue = rewardPoints[rewardIndex];
        var allDaylTask = StaticDataInterface.DailyTask.GetAllDailyTask();
        int gainPoint = 0;
        // Points are summed over the static task list, adding each task's RewardPoint when the
        // player's progress for its TaskType reaches FinishCondition. For example, finished tasks
        // worth 20 and 30 give 50, which meets a threshold of 40.
        foreach (var item in allDaylTask)
        {
            if (UserModel.Instance.mDailyTasks.ContainsKey((TaskType)item.Value.TaskType) && UserModel.Instance.mDailyTasks[(TaskType)item.Value.TaskType] >= item.Value.FinishCondition)
            {
                gainPoint += item.Value.RewardPoint;
            }
        }
        if (gainPoint < curEctivationValue)
        {
            DialogManager.Instance.AddTipDialog("未达到奖励条件");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // The already-claimed check comes after the points check, so a claimed tier whose
        // threshold is no longer met reports the points tip instead.
        if (UserModel.Instance.mDailyTaskRewards.ContainsKey(rewardIndex) && UserModel.Instance.mDailyTaskRewards[rewardIndex] == TaskStatus.ReceiveReward)
        {
            DialogManager.Instance.AddTipDialog("该任务已经领取");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // Tier 0 grants props, tier 1 gold and tier 2 diamond. Any other index grants nothing but
        // is still marked as received below.
        if (rewardIndex == 0)
        {
            List<int> propsIDs = new List<int>();
            Utils.ParseStrings(taskReward.PropsIds, ref propsIDs);
            List<int> propsCount = new List<int>();
            Utils.ParseStrings(taskReward.PropsNumber, ref propsCount);

            for (int i = 0; i < propsIDs.Count; i++)
            {
                // Each ID is paired with the count at the same position in PropsNumber and goes
                // through UpdateProps.
                UpdateProps(propsIDs[i], propsCount[i], null);
            }
        }
        else if (rewardIndex == 1)
        {
            UpdateGold(taskReward.Gold, null);
        }
        else if (rewardIndex == 2)
        {
            UpdateDiamond(taskReward.Diamond, null);
        }
        UserModel.Instance.ReceiveDialyTaskReward(rewardIndex);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    #endregion
    #region 捕捉
    public static void UpgradeLevelCatch(System.Action<int> callBack = null)
    {
        // The cost of an upgrade is read from the row of the current level, and the row for the
        // next level only has to exist for the upgrade to be allowed.
        int curLevel = UserModel.Instance.mCatchLevel;
        Static_Catch_t curCatch = StaticDataInterface.Catch.GetCatch(curLevel);
        if (curCatch == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("找不到当前抓捕等级{0}", curLevel));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        Static_Catch_t nextCatch = StaticDataInterface.Catch.GetCatch(curLevel + 1);
        if (nextCatch == null)
        {
            DialogManager.Instance.AddTipDialog("已达到最大等级");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        int needGold = curCatch.CostGold;
        // The price is negated because GoldIsEnough takes a signed change.
        if (!GoldIsEnough(-needGold))
        {
            DialogManager.Instance.AddTipDialog("铜币不足");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }

        List<int> needPropsIds = new List<int>();
        Utils.ParseStrings(curCatch.PropsID, ref needPropsIds);
        List<int> needPropsCount = new List<int>();
        Utils.ParseStrings(curCatch.PropsCount, ref needPropsCount);

        // Every prop cost is checked before anything is deducted, so a refusal at any entry leaves
        // gold and props untouched.
        for (int i = 0; i < needPropsIds.Count; i++)
        {
            if (!PropsIsEnough(needPropsIds[i], needPropsCount[i]))
            {
                // The table lookup serves only the tip text; a missing row yields the "does not
                // exist" tip instead of the shortage tip.
                Static_Props_t tempProps = StaticDataInterface.Props.GetProps(needPropsIds[i]);
                if (tempProps == null)
                {
                    DialogManager.Instance.AddTipDialog(string.Format("道具不存在id:{0}", needPropsIds[i]));
                    if (callBack != null)
                    {
                        callBack(10);
                    }
                    return;
                }
                DialogManager.Instance.AddTipDialog(tempProps.Name + "数量不足");
                if (callBack != null)
                {
                    callBack(10);
                }
                return;
            }
        }
        // Gold and props are deducted only now, with negated counts, through the same helpers that
        // grant them.
        UpdateGold(-needGold, null);
        for (int i = 0; i < needPropsIds.Count; i++)
        {
            UpdateProps(needPropsIds[i], -needPropsCount[i], null);
        }
        UserModel.Instance.UpgradeLevelCatch();
        // The analytics event reads mCatchLevel after UpgradeLevelCatch, so it records the new
        // level.
        DataAnalyticsManager.Instance.UpgradeBuild(DataConstant.BuildType_Catch, UserModel.Instance.mCatchLevel);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    public static void EntryCatch(System.Action<int> callBack = null)
    {
        // The energy cost is a single config value, the same for every catch.
        long costEnergy = StaticDataInterface.Configs.GetLongDataById("CatchCockCostEnergy");
        if (UserModel.Instance.mCatchEnergy < costEnergy)
        {
            DialogManager.Instance.AddTipDialog(string.Format("能量不足，需要{0}点能量", costEnergy));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // Entry needs three free pen slots. For example, 18 cocks in 20 slots gives 21, which is
        // more than 20, so entry is refused.
        if (UserModel.Instance.mCocks.Count + 3 > UserModel.Instance.mCockSlotNumber)
        {
            DialogManager.Instance.AddTipDialog("鸡圈空位不足3个，出售几只再来吧~");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // Energy is deducted once on entry; CatchEgg does not check or spend energy again.
        UserModel.Instance.UpdateCatchEnergy(-costEnergy);
        DataAnalyticsManager.Instance.CatchData(0);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    /// <summary>
    /// 使用回复能量道具
    /// </summary>
    /// <param name="callBack"></param>
    public static void UseCatchEnergyProps(int propsID, System.Action<int> callBack = null)
    {
        // Any held prop ID is accepted; one is consumed and energy is then restored by
        // RecoverCatchEnergy.
        if (!PropsIsEnough(propsID, 1))
        {
            DialogManager.Instance.AddTipDialog("道具不足");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        UserModel.Instance.UpdateProps(propsID, -1);
        RecoverCatchEnergy();
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    /// <summary>
    /// 恢复捕捉能量
    /// </summary>
    public static void RecoverCatchEnergy()
    {
        // Adds the current catch level's EnergyLimit to the stored energy. If that level has no
        // row, nothing changes.
        Static_Catch_t curCatch = StaticDataInterface.Catch.GetCatch(UserModel.Instance.mCatchLevel);
        if (curCatch == null)
        {
            return;
        }
        UserModel.Instance.UpdateCatchEnergy(curCatch.EnergyLimit);
    }
    public static void CatchEgg(int eggID, bool isHasGuide, System.Action<int, long> callBack = null)
    {
        // The egg ID decides which cock is hatched and how many growth properties are fixed at the
        // maximum (maxGrowingCount).
        int cockID = 0;
        int maxGrowingCount = 0;
        if (eggID == Constant.Gold_Egg_ID)
        {
            if (isHasGuide)
            {
                // A guided gold egg always yields the fourth GuideCock entry, so that step of the
                // guide is predictable; an unguided one picks at random from the top-quality pool
                // for the catch level.
                cockID = StaticDataInterface.Configs.GetIntArrayDataById("GuideCock")[3];
                maxGrowingCount = 2;
            }
            else
            {
                cockID = RandomHelper.RandomItem<int>(StaticDataInterface.Egg.GetCanCatchMaxQualityCocks(UserModel.Instance.mCatchLevel));
                maxGrowingCount = 2;
            }
        }
        else if (eggID == Constant.Guide_First_Egg_ID)
        {
            // The three guide eggs map to the first three GuideCock entries, and none of their
            // growth values is fixed at the maximum.
            cockID = StaticDataInterface.Configs.GetIntArrayDataById("GuideCock")[0];
            maxGrowingCount = 0;
        }
        else if (eggID == Constant.Guide_Second_Egg_ID)
        {
            cockID = StaticDataInterface.Configs.GetIntArrayDataById("GuideCock")[1];
            maxGrowingCount = 0;
        }
        else if (eggID == Constant.Guide_Third_Egg_ID)
        {
            cockID = StaticDataInterface.Configs.GetIntArrayDataById("GuideCock")[2];
            maxGrowingCount = 0;
        }
        else
        {
            // Any other egg ID picks at random from that egg's own cock pool.
            cockID = RandomHelper.RandomItem<int>(StaticDataInterface.Egg.GetCatchCocks(eggID));
            maxGrowingCount = 0;
        }
        DataAnalyticsManager.Instance.CatchData(2);
        // The daily CatchCockOnce task advances only when ReceiveCatchCock succeeds, and the
        // caller gets its code and UID, which is 0 on failure.
        ReceiveCatchCock(cockID, maxGrowingCount, (errCode, cockUID) =>
        {
            if (errCode == (int)ReturnType.SUCCESS)
            {
                UserModel.Instance.UpdateDailyTask(TaskType.CatchCockOnce);
            }
            if (callBack != null)
            {
                callBack(errCode, cockUID);
            }
        });
    }
    /// <summary>
    /// Matches by talentID with a linear scan; stars are ignored.
    /// </summary>
    public static bool IsIncludeTalent(List<CockTalentInfo> talents, string talentID)
    {
        for (int i = 0; i < talents.Count; i++)
        {
            if (talents[i].talentID == talentID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a new cock at the catch level's MaxLevel, with random growth values, and stores it
    /// with GainCock. It then grants one talent for each threshold in GainTalentByCockLvel that the
    /// level reaches.
    /// </summary>
    public static void ReceiveCatchCock(int cockID, int maxGrowingCount, System.Action<int, long> callBack = null)
    {
        Static_Catch_t curLevel = StaticDataInterface.Catch.GetCatch(UserModel.Instance.mCatchLevel);
        if (curLevel == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("Catch.csv不存在等级：{0}", UserModel.Instance.mCatchLevel));
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        Static_Cock_t staticCock = StaticDataInterface.Cocks.GetCock(cockID);
        if (staticCock == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("Cock.csv不存在斗鸡id：{0}", cockID));
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        //赋值
        MyCockInfo info = new MyCockInfo();
        // The UID comes from IdGenerater and is the key the model and the callback use; ID is the
        // table row of the cock kind.
        info.UID = IdGenerater.GenerateId();
        info.ID = cockID;
        info.childIndex = 0;
        info.curExp = 0;
        info.matingCoolTime = 0;
        info.level = curLevel.MaxLevel;
        //随机获取几条属性
        List<CockPropertyType> types = new List<CockPropertyType>();
        // Every CockPropertyType value is collected, and then typeCount minus maxGrowingCount of
        // them are removed at random, leaving exactly maxGrowingCount. For example, with 4 types
        // and maxGrowingCount 2, two are removed and two remain; with 0, all are removed.
        foreach (CockPropertyType item in System.Enum.GetValues(typeof(CockPropertyType)))
        {
            types.Add(item);
        }
        int typeCount = types.Count;
        for (int i = 0; i < typeCount - maxGrowingCount; i++)
        {
            CockPropertyType detType = RandomHelper.RandomItem<CockPropertyType>(types);
            types.Remove(detType);
        }
        //进化值赋值
        info.propertyGrowingUp = new SerializableDictionary<CockPropertyType, float>();
        // The property types left in the list get MaxGrowUp outright, and every other type gets a
        // random value between MinGrowUp and MaxGrowUp.
        foreach (CockPropertyType item in System.Enum.GetValues(typeof(CockPropertyType)))
        {
            if (types.Contains(item))
            {
                info.propertyGrowingUp.Add(item, curLevel.MaxGrowUp);
            }
            else
            {
                info.propertyGrowingUp.Add(item, UnityHelper.RandomRange(curLevel.MinGrowUp, curLevel.MaxGrowUp));
            }
        }
        //赋值技能
        info.talents = new List<CockTalentInfo>();
        // The cock is stored before the talent loop, because GainNewTalent works on a cock by UID.
        UserModel.Instance.GainCock(info);
        //解锁技能
        List<int> gainTalentLevel = StaticDataInterface.Configs.GetIntArrayDataById("GainTalentByCockLvel");
        // The loop stops at the first threshold above the cock's level, so the list is read in
        // order. For example, with thresholds 5, 10 and 20, a level 12 cock gets two GainNewTalent
        // calls.
        for (int i = 0; i < gainTalentLevel.Count; i++)
        {
            if (info.level < gainTalentLevel[i])
            {
                break;
            }
            UserModel.Instance.GainNewTalent(info.UID);
        }

        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS, info.UID);
        }
    }

    #endregion

    #region 孵化
    /// <summary>
    /// 解锁孵化插槽
    /// </summary>
    /// <param name="callBack"></param>
    public static void UnlockMatingSlot(System.Action<int> callBack = null)
    {
        // Same pattern as UnlcokCockSlot, priced by the mating slot count, except that a failed
        // diamond spend is always reported as 10.
        int price = StaticDataInterface.CockSlot.GetMatingSlotPrice(UserModel.Instance.mMatingSlotNumber);
        if (price <= 0)
        {
            if (callBack != null) { callBack(10); }
            DialogManager.Instance.AddTipDialog("已达到最大的解锁数量");
            return;
        }
        ApiHelper.UpdateDiamond(-price, errCode =>
        {
            if (errCode != (int)ReturnType.SUCCESS)
            {
                if (callBack != null) { callBack(10); }
                return;
            }
            UserModel.Instance.UnlockMatingSlot();
            if (callBack != null) { callBack((int)ReturnType.SUCCESS); }
        });
    }

    /// <summary>
    /// 提升孵化等级
    /// </summary>
    /// <param name="callBack"></param>
    public static void UpgradeMating(System.Action<int> callBack = null)
    {
        // Follows the same check-then-spend pattern as UpgradeLevelCatch, using the mating tables
        // CostProps and CostPropsCount.
        int curLevel = UserModel.Instance.mMatintLevel;
        Static_Mating_t curMating = StaticDataInterface.Mating.GetMating(curLevel);
        if (curMating == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("找不到当前孵化等级{0}", curLevel));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        Static_Mating_t nextMating = StaticDataInterface.Mating.GetMating(curLevel + 1);
        if (nextMating == null)
        {
            DialogManager.Instance.AddTipDialog("已达到最大等级");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        int needGold = curMating.CostGold;
        if (!GoldIsEnough(-needGold))
        {
            DialogManager.Instance.AddTipDialog("铜币不足");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }


        List<int> needPropsIds = new List<int>();
        Utils.ParseStrings(curMating.CostProps, ref needPropsIds);
        List<int> needPropsCount = new List<int>();
        Utils.ParseStrings(curMating.CostPropsCount, ref needPropsCount);

        for (int i = 0; i < needPropsIds.Count; i++)
        {
            if (!PropsIsEnough(needPropsIds[i], needPropsCount[i]))
            {
                Static_Props_t tempProps = StaticDataInterface.Props.GetProps(needPropsIds[i]);
                if (tempProps == null)
                {
                    DialogManager.Instance.AddTipDialog(string.Format("道具不存在id:{0}", needPropsIds[i]));
                    if (callBack != null)
                    {
                        callBack(10);
                    }
                    return;
                }
                DialogManager.Instance.AddTipDialog(tempProps.Name + "数量不足");
                if (callBack != null)
                {
                    callBack(10);
                }
                return;
            }
        }
        UpdateGold(-needGold, null);
        for (int i = 0; i < needPropsIds.Count; i++)
        {
            UpdateProps(needPropsIds[i], -needPropsCount[i], null);
        }
        UserModel.Instance.UpgradeLevelMating();
        DataAnalyticsManager.Instance.UpgradeBuild(DataConstant.BuildType_Mating, UserModel.Instance.mMatintLevel);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }

    /// <summary>
    /// 斗鸡是否在孵化
    /// </summary>
    /// <param name="cockUID"></param>
    /// <returns></returns>
    public static bool IsCockMating(long cockUID)
    {
        // A null or empty mating table means no cock is mating; otherwise both members of every
        // pair are compared.
        if (UserModel.Instance.mMatingCocks == null || UserModel.Instance.mMatingCocks.Count <= 0)
        {
            return false;
        }
        foreach (var item in UserModel.Instance.mMatingCocks)
        {
            if (item.Value.firstCockUID == cockUID)
            {
                return true;
            }
            if (item.Value.seconeCockUID == cockUID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 开始孵化
    /// </summary>
    /// <param name="cockUID1"></param>
    /// <param name="cockUID2"></param>
    /// <param name="callBack"></param>
    public static void StartMating(long cockUID1, long cockUID2, int index, System.Action<int, long> callBack = null)
    {
        // Both cocks must exist, neither may already be in a pair, and neither may have a mating
        // cooldown left.
        if (!UserModel.Instance.mCocks.ContainsKey(cockUID1) || !UserModel.Instance.mCocks.ContainsKey(cockUID2))
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的斗鸡:{0} 或者{1}", cockUID1, cockUID2));
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        if (IsCockMating(cockUID1) || IsCockMating(cockUID2))
        {
            DialogManager.Instance.AddTipDialog(string.Format("不能重复添加{0}和{1}", cockUID1, cockUID2));
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        if (UserModel.Instance.mCocks[cockUID1].matingCoolTime > 0 || UserModel.Instance.mCocks[cockUID2].matingCoolTime > 0)
        {
            DialogManager.Instance.AddTipDialog("斗鸡正在休息");
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        // The model creates the pair in the given slot index and returns its mating ID, which
        // CancleMating, CompleteMating and SkipMatingTime take.
        long matingID = UserModel.Instance.AddMatingCock(cockUID1, cockUID2, index);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS, matingID);
        }
    }
    /// <summary>
    /// 取消孵化
    /// </summary>
    /// <param name="matingID"></param>
    /// <param name="callBack"></param>
    public static void CancleMating(long matingID, System.Action<int> callBack = null)
    {
        if (UserModel.Instance.mMatingCocks == null || !UserModel.Instance.mMatingCocks.ContainsKey(matingID))
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的孵化ID:{0}", matingID));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // Only the pair is removed; no cooldown is set and nothing is returned or refunded.
        UserModel.Instance.RemoveMatingCock(matingID);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    public static void CompleteMating(long matingID, System.Action<int, long> callBack = null)
    {
        if (UserModel.Instance.mMatingCocks == null || !UserModel.Instance.mMatingCocks.ContainsKey(matingID))
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的孵化ID:{0}", matingID));
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        // The child needs one free pen slot; the parents keep theirs.
        if (UserModel.Instance.mCocks.Count + 1 > UserModel.Instance.mCockSlotNumber)
        {
            DialogManager.Instance.AddTipDialog("鸡圈空位不足，出售几只再来吧~");
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }

        long cockUID1 = UserModel.Instance.mMatingCocks[matingID].firstCockUID;
        long cockUID2 = UserModel.Instance.mMatingCocks[matingID].seconeCockUID;
        // childIndex counts generations: caught cocks start at 0, and each child is one step past
        // its older parent.
        int index1 = UserModel.Instance.mCocks[cockUID1].childIndex;
        int index2 = UserModel.Instance.mCocks[cockUID2].childIndex;
        long coolTime = StaticDataInterface.Configs.GetLongDataById("MatingCockCoolTime");
        // Each parent's cooldown is the base times 2 to the power of childIndex minus 1, truncated
        // to a long. With a base of 600, index 0 gives 300, index 1 gives 600 and index 2 gives
        // 1200.
        UserModel.Instance.mCocks[cockUID1].matingCoolTime = (long)(coolTime * Mathf.Pow(2f, index1 - 1));
        UserModel.Instance.mCocks[cockUID2].matingCoolTime = (long)(coolTime * Mathf.Pow(2f, index2 - 1));

        MyCockInfo newCockInfo = new MyCockInfo();
        newCockInfo.UID = IdGenerater.GenerateId();
        newCockInfo.level = 1;
        newCockInfo.curExp = 0f;
        newCockInfo.matingCoolTime = 0;
        // The child's generation is one past the larger parent index. For example, parents at 0
        // and 2 give a child at 3.
        newCockInfo.childIndex = index1 > index2 ? index1 + 1 : index2 + 1;
        // A roll of 50 or more takes the first parent's kind, and anything lower takes the
        // second's.
        newCockInfo.ID = RandomHelper.RandomRange(0, 101) >= 50 ? UserModel.Instance.mCocks[cockUID1].ID : UserModel.Instance.mCocks[cockUID2].ID;
        //赋值成长值
        Static_Mating_t curMating = StaticDataInterface.Mating.GetMating(UserModel.Instance.mMatintLevel);
        newCockInfo.propertyGrowingUp = new SerializableDictionary<CockPropertyType, float>();
        // All four growth values start as fresh rolls between the current mating level's MinGrowUp
        // and MaxGrowUp.
        newCockInfo.propertyGrowingUp.Add(CockPropertyType.Attack, RandomHelper.RandomRange(curMating.MinGrowUp, curMating.MaxGrowUp));
        newCockInfo.propertyGrowingUp.Add(CockPropertyType.Defense, RandomHelper.RandomRange(curMating.MinGrowUp, curMating.MaxGrowUp));
        newCockInfo.propertyGrowingUp.Add(CockPropertyType.Hp, RandomHelper.RandomRange(curMating.MinGrowUp, curMating.MaxGrowUp));
        newCockInfo.propertyGrowingUp.Add(CockPropertyType.Momentum, RandomHelper.RandomRange(curMating.MinGrowUp, curMating.MaxGrowUp));

        //赋值强化属性
        //1.先收集
        List<CockPropertyType> types = new List<CockPropertyType>();
        // Two distinct property types are then chosen, and each copies the value of one parent
        // picked by its own roll. Removing the chosen type keeps the second pick from repeating
        // it, and both parents must hold every type in propertyGrowingUp.
        foreach (CockPropertyType item in System.Enum.GetValues(typeof(CockPropertyType)))
        {
            types.Add(item);
        }
        int count = 2;
        for (int i = 0; i < count; i++)
        {
            //2.随机生成
            CockPropertyType detType = RandomHelper.RandomItem<CockPropertyType>(types);
            //3.属性赋值
            if (RandomHelper.RandomRange(0, 101) >= 50)
            {
                newCockInfo.propertyGrowingUp[detType] = UserModel.Instance.mCocks[cockUID1].propertyGrowingUp[detType];
            }
            else
            {
                newCockInfo.propertyGrowingUp[detType] = UserModel.Instance.mCocks[cockUID2].propertyGrowingUp[detType];
            }
            types.Remove(detType);
        }
        //赋值技能数量
        int talentCount = RandomHelper.RandomRange(0, curMating.MaxTelentCount + 1);
        List<CockTalentInfo> telents = new List<CockTalentInfo>();
        // The pool is every talent of the first parent, followed by those of the second parent
        // whose talentID is not already in it. For example, parents holding {A,B} and {B,C} give
        // the pool A, B, C.
        for (int i = 0; i < UserModel.Instance.mCocks[cockUID1].talents.Count; i++)
        {
            telents.Add(UserModel.Instance.mCocks[cockUID1].talents[i]);
        }
        for (int i = 0; i < UserModel.Instance.mCocks[cockUID2].talents.Count; i++)
        {
            CockTalentInfo tempInfo = UserModel.Instance.mCocks[cockUID2].talents[i];
            bool inList = false;
            for (int j = 0; j < telents.Count; j++)
            {
                if (telents[j].talentID == tempInfo.talentID)
                {
                    inList = true;
                    break;
                }
            }
            if (!inList)
            {
                telents.Add(tempInfo);
            }
        }
        if (talentCount > telents.Count)
        {
            talentCount = telents.Count;
        }
        newCockInfo.talents = new List<CockTalentInfo>();
        // Distinct talents are drawn from the pool. A talent exclusive to the child's kind starts
        // at 3 stars, and any other starts at 1.
        for (int i = 0; i < talentCount; i++)
        {
            CockTalentInfo telent = RandomHelper.RandomItem<CockTalentInfo>(telents);
            bool isExclusive = StaticDataInterface.Cocks.IsExclusiveTalent(newCockInfo.ID, telent.talentID);
            // The child gets its own copy, so the parents' talents keep their stars.
            newCockInfo.talents.Add(new CockTalentInfo { talentID = telent.talentID, talentStar = isExclusive ? 3 : 1 });
            // Removing each drawn talent keeps later draws from repeating it.
            telents.Remove(telent);
        }
        //随机抽星
        List<CockTalentInfo> sortList = RandomHelper.RandomSortList<CockTalentInfo>(newCockInfo.talents);
        float upStarProbability = curMating.TalentUpStarProbability;
        for (int i = 0; i < sortList.Count; i++)
        {
            // Each talent below 3 stars gains one star with a chance of about TalentUpStarProbability
            // percent, and never goes past 3.
            if (sortList[i].talentStar < 3 && RandomHelper.RandomRange(0, 101) <= upStarProbability)
            {
                sortList[i].talentStar++;
            }
        }
        newCockInfo.talents = sortList;
        //新增到列表
        UserModel.Instance.GainCock(newCockInfo);
        //清理验证列表
        UserModel.Instance.CompleteMatingCock(matingID);

        // By this point the child has been stored and the pair cleared, so the daily MatingOnce
        // task advances only after a finished mating.
        UserModel.Instance.UpdateDailyTask(TaskType.MatingOnce);

        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS, newCockInfo.UID);
        }
    }

    public static void SkipMatingTime(long matingID, System.Action<int> callBack = null)
    {
        if (UserModel.Instance.mMatingCocks == null || !UserModel.Instance.mMatingCocks.ContainsKey(matingID))
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的孵化ID:{0}", matingID));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        // Existence of the pair is the only check; what skipping the countdown does is up to the
        // model. The callback receives a literal 0.
        UserModel.Instance.SkipMatingDoweTime(matingID);
        if (callBack != null)
        {
            callBack.Invoke(0);
        }
    }
    #endregion

    #region 训练场
    /// <summary>
    /// 解锁训练场插槽
    /// </summary>
    /// <param name="callBack"></param>
    public static void UnlockTarinSlot(System.Action<int> callBack = null)
    {
        // Same pattern as UnlockMatingSlot, priced by the training slot count.
        int price = StaticDataInterface.CockSlot.GetTrainSlotPrice(UserModel.Instance.mTrainSlotNumber);
        if (price <= 0)
        {
            if (callBack != null) { callBack(10); }
            DialogManager.Instance.AddTipDialog("已达到最大的解锁数量");
            return;
        }
        ApiHelper.UpdateDiamond(-price, errCode =>
        {
            if (errCode != (int)ReturnType.SUCCESS)
            {
                if (callBack != null) { callBack(10); }
                return;
            }
            UserModel.Instance.UnlockTarinSlot();
            if (callBack != null) { callBack((int)ReturnType.SUCCESS); }
        });
    }
    /// <summary>
    /// 提升训练等级
    /// </summary>
    /// <param name="callBack"></param>
    public static void UpgradeLevelTrain(System.Action<int> callBack = null)
    {
        // Follows the same check-then-spend pattern as UpgradeLevelCatch, using the training
        // tables CostPropsIDs and CostPropsCount.
        int curLevel = UserModel.Instance.mTrainLevel;
        Static_Train_t curTrain = StaticDataInterface.Train.GetTrain(curLevel);
        if (curTrain == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("找不到训练等级{0}", curLevel));
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        Static_Train_t nextTrain = StaticDataInterface.Train.GetTrain(curLevel + 1);
        if (nextTrain == null)
        {
            DialogManager.Instance.AddTipDialog("已达到最大等级");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        int needGold = curTrain.CostGold;
        if (!GoldIsEnough(-needGold))
        {
            DialogManager.Instance.AddTipDialog("铜币不足");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }

        List<int> needPropsIds = new List<int>();
        Utils.ParseStrings(curTrain.CostPropsIDs, ref needPropsIds);
        List<int> needPropsCount = new List<int>();
        Utils.ParseStrings(curTrain.CostPropsCount, ref needPropsCount);

        for (int i = 0; i < needPropsIds.Count; i++)
        {
            if (!PropsIsEnough(needPropsIds[i], needPropsCount[i]))
            {
                Static_Props_t tempProps = StaticDataInterface.Props.GetProps(needPropsIds[i]);
                if (tempProps == null)
                {
                    DialogManager.Instance.AddTipDialog(string.Format("道具不存在id:{0}", needPropsIds[i]));
                    if (callBack != null)
                    {
                        callBack(10);
                    }
                    return;
                }
                DialogManager.Instance.AddTipDialog(tempProps.Name + "数量不足");
                if (callBack != null)
                {
                    callBack(10);
                }
                return;
            }
        }
        UpdateGold(-needGold, null);
        for (int i = 0; i < needPropsIds.Count; i++)
        {
            UpdateProps(needPropsIds[i], -needPropsCount[i], null);
        }
        UserModel.Instance.UpgradeLevelTrain();
        DataAnalyticsManager.Instance.UpgradeBuild(DataConstant.BuildType_Train, UserModel.Instance.mTrainLevel);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    /// <summary>
    /// 斗鸡是否在训练
    /// </summary>
    /// <param name="cockUID"></param>
    /// <returns></returns>
    public static bool IsCockTrain(long cockUID)
    {
        // Scans every training slot for the UID; a cock can be found in at most one slot, since
        // PutOnTrainCock refuses a repeat.
        foreach (var item in UserModel.Instance.mTrainCocks)
        {
            if (item.Value.cockUID == cockUID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Puts a cock into a training slot. If the slot is already taken, the previous cock's
    /// experience is collected and that cock removed first, and its UID is passed to the callback;
    /// an empty slot passes 0.
    /// </summary>
    public static void PutOnTrainCock(int index, long cockUID, System.Action<int, long> callBack = null)
    {
        if (!UserModel.Instance.mCocks.ContainsKey(cockUID))
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的斗鸡Uid{0}", cockUID));
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        if (IsCockTrain(cockUID))
        {
            DialogManager.Instance.AddTipDialog(string.Format("训练场：重复上架，斗鸡id{0}", cockUID));
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        long detCockUID = 0;
        if (UserModel.Instance.mTrainCocks.ContainsKey(index))
        {
            detCockUID = UserModel.Instance.mTrainCocks[index].cockUID;
            // This collection has no callback, so if it is refused (for example, for a cock
            // already at the training cap) the swap still goes ahead.
            ReceiveTrainCockExp(detCockUID, null);
            UserModel.Instance.PutOffTrainCock(detCockUID);
        }
        UserModel.Instance.PutOnTrainCock(index, cockUID);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS, detCockUID);
        }
    }

    public static void ReceiveTrainCockExp(long cockUID, System.Action<int, int> callBack = null)
    {
        if (!UserModel.Instance.mCocks.ContainsKey(cockUID))
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的斗鸡Uid{0}", cockUID));
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        if (!IsCockTrain(cockUID))
        {
            DialogManager.Instance.AddTipDialog(string.Format("训练场：不存在的斗鸡id{0}", cockUID));
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        // The global level cap is checked before the training row is read.
        if (StaticDataInterface.CockLevel.IsCockMaxLevel(UserModel.Instance.mCocks[cockUID].level))
        {
            DialogManager.Instance.AddTipDialog("已达到最大等级");
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }
        Static_Train_t curTrain = StaticDataInterface.Train.GetTrain(UserModel.Instance.mTrainLevel);
        if (curTrain == null)
        {
            // A missing training row ends the call here without invoking the callback.
            return;
        }

        // The cap set by the training level stops collection once a cock's level reaches that
        // level's CockMaxLevel.
        if (UserModel.Instance.mCocks[cockUID].level >= curTrain.CockMaxLevel)
        {
            DialogManager.Instance.AddTipDialog("已达到最大训练等级");
            if (callBack != null)
            {
                callBack(10, 0);
            }
            return;
        }

        // AddExp is experience per minute, turned into a rate per second.
        float eachSecondExp = (curTrain.AddExp / 60.0f);
        int addExp = 0;
        foreach (var item in UserModel.Instance.mTrainCocks)
        {
            if (item.Value.cockUID == cockUID)
            {
                // Time at double speed counts twice, and the total is truncated to an int. For
                // example, AddExp 120 gives 2 per second, so 300 normal seconds plus 60 double
                // seconds gives 600 + 240 = 840.
                addExp = (int)(item.Value.normalSpeedTime * eachSecondExp + item.Value.doubleSpeedTime * 2 * eachSecondExp);
                UserModel.Instance.AddCockExp(cockUID, addExp, curTrain.CockMaxLevel);
                // After the experience is added, the model records the collection for this cock
                // and the daily TrainCockOnce task advances; the loop stops at the first slot that
                // matches.
                UserModel.Instance.ReceiveTrainCockExp(cockUID);
                UserModel.Instance.UpdateDailyTask(TaskType.TrainCockOnce);
                break;
            }
        }

        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS, addExp);
        }
    }
    /// <summary>
    /// 训练场专注增加time
    /// </summary>
    /// <param name="callBack"></param>
    public static void TrainCockDoubleExp(System.Action<int> callBack = null)
    {
        int maxTime = StaticDataInterface.Configs.GetIntDataById("TrainCockDoubleExpMaxTIme");
        // The only check is whether the current double time has already reached the maximum. The
        // added time is not clamped, so with a maximum of 3600, a current 3000 and a step of 1800
        // the result is 4800.
        if (UserModel.Instance.mTrainDoubleDownTime >= maxTime)
        {
            DialogManager.Instance.AddTipDialog("专注时间已达最大值");
            if (callBack != null)
            {
                callBack(10);
            }
            return;
        }
        int time = StaticDataInterface.Configs.GetIntDataById("TrainCockDoubleExpTime");
        UserModel.Instance.UpdateDoubleExpTime(time);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    #endregion

    #region 引导

    /// <summary>
    /// 引导数据刷新接口
    /// </summary>
    /// <param name="groupID"></param>
    public static void RefreshGuide(int groupID, int guideIndx, System.Action<int> callBack = null)
    {
        // The guide group and step are passed straight to the model with no check, and the
        // callback always receives SUCCESS.
        UserModel.Instance.UpdateGuide(groupID, guideIndx);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }
    public static void AddFinishedGuideGroupID(int groupId, System.Action<int> callBack = null)
    {
        // The group ID is handed to the model with no check for repeats, and the callback always
        // receives SUCCESS.
        UserModel.Instance.AddFinishedGuideGroupID(groupId);
        if (callBack != null)
        {
            callBack((int)ReturnType.SUCCESS);
        }
    }

    #endregion
}
