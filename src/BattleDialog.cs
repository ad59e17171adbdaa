/*
 * Runs the pre-battle and in-battle screen for one level. Start prepares the battle through
 * BattleManager and hooks the manager's game-over, knock-down, skill and talent events to this
 * dialog. It then builds the cock list and both fighters and starts a repeating scheduler that
 * ticks the countdown and the skill cooldown. The player picks a cock in the reusable scroll list,
 * which rebuilds its fight data; pressing start asks the server to begin, plays the match
 * animation and then starts the fight. Both the game-over event and the countdown reaching zero go
 * through EndRound, which pauses the battle, reports to the server and, two seconds later, opens
 * the game-over dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using IXNOVIA.Combat;
using System.Collections.Generic;
using Serialization;
using System.Collections;

public class BattleDialog : BaseDialog, IReuseScrollRect
{
    public Text mBattleDownTime;

    public Text mSelfCockName;
    public TalentWidget[] mSelfCockTalents;

    public Text mEnemyCockName;
    public TalentWidget[] mEnemyCockTalents;
    public Image mSkillIcon;
    public Image mSkillCD;
    public NumberWidget mNumberWidget;
    public Image mSkillLock;

    public Sprite[] mBattleScaleSprites;
    public Image mBattleScaleImg;
    /// <summary>
    /// These are the speed multipliers. UpdateBattleTimeScale wraps mBattleScaleIndex by the sprite
    /// count and uses the result for both the button sprite and this list.
    /// </summary>
    private List<float> mBattleScale = new List<float>() { 1, 1.5f, 2 };
    private int mBattleScaleIndex;
    public Button mSkipButton;

    public Button mCloseButton;

    public GameObject mCockItem;
    public Transform mScrollRoot;
    private List<CockItem> mCockItemList = new List<CockItem>();
    private List<CockInfo> mCocks = new List<CockInfo>();
    public BattleAnim mBattleAnim;
    public ReuseScrollRectCtrl mReuseScrollRectCtrl;
    public NumberWidget mSelfFightPower;
    public GameObject mSelfFightPowerUp;
    public NumberWidget mEnemyFightPower;

    public NormalSkillInfo mNormalSkillInfo;

    public Button mBoostMoral;

    /// <summary>
    /// This is set once the reward ad pays out. CreateMyCock copies it into the fight data, and
    /// while it is true the start button skips the ad prompt.
    /// </summary>
    private bool mIsBoostMorale;
    /// <summary>
    /// This is set on the first successful start reply; later replies are ignored, so the match
    /// animation and fight start run once.
    /// </summary>
    private bool mIsStartBattle;
    /// <summary>
    /// Seconds left in the fight. The value is loaded from config and reduced on each tick, and the
    /// label shows its whole-number part.
    /// </summary>
    private float mDownTime;
    private BattleProgressType mBattleProgressType = BattleProgressType.None; //当前战斗进度
    private long mMyCockUid; //玩家鸡的ID
    /// <summary>
    /// Index into the sorted mCocks of the chosen cock; the morale boost reuses it to rebuild that
    /// cock.
    /// </summary>
    private int mSelectCockIndex;
    private FightCockInfo mMyFightCock = new FightCockInfo(); //计算过的玩家鸡数据

    /// <summary>
    /// While this is true the countdown does not run, so a guided battle cannot time out; nothing
    /// in this class sets it back to false.
    /// </summary>
    private bool mIsHasGuide;
    public Image mFallGuideMask;

    private void Start()
    {
        // The battle is initialised and put into its preparation phase before InitReadyUI hands
        // both fighters to the manager.
        BattleManager.Instance.InitBattle(); // 初始化战斗
        BattleManager.Instance.PreBattle(); // 初始化战斗,进入准备阶段
        BattleContext.Instance.OnHpChanged = OnHpChanged;
        BattleManager.Instance.OnGameOverAction = EndRound;
        BattleManager.Instance.OnHitFall = OnHitFall;
        BattleManager.Instance.OnReleaseSkill = OnReleaseSkill;
        BattleManager.Instance.OnTalentStatusChanged = OnTalentStatusChanged;
        InitReadyUI();
        // Both updates return early unless mBattleProgressType is Fighting, so ticks before the
        // match starts change nothing.
        StartScheduler(() =>
        {
            //更新战斗倒计时
            UpdateBattleDownTime();
            //更新技能CD
            UpdatSkillCD();
        });
        // 战斗界面播放背景音乐
        AudioManager.Instance.PlayBgMusic("Sound/BattleBgm", true, 0.5f);

        DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_BoostMorale);
    }
    /// <summary> 触发战斗中的引导 </summary>
    public void StartGuideEvent(string guideID)
    {
        switch (guideID)
        {
            case "guide901":
                // Turns off the battle-wide AI flag. EndGuideEvent turns it back on for guide208,
                // or one second after guide902 ends.
                BattleContext.Instance.mIsAIEnable = false;
                break;
            case "guide902":
                // Marks the first attack as done and zeroes the player's skill cooldown, so the
                // skill can be used at once.
                BattleManager.Instance.mPlayerController.mIsFirstAttackFinished = true;
                (BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent).mSkill.mCooldownTime = 0;
                break;
            case "guide204":
                // Hides the close button and sets mIsHasGuide, which freezes the countdown.
                mIsHasGuide = true;
                mCloseButton.gameObject.SetActive(false);
                BattleContext.Instance.mIsAIEnable = false;
                break;
            case "guide206":
                BattleManager.Instance.mPlayerController.mIsFirstAttackFinished = true;
                BattleContext.Instance.mEnemyTeamList[0].mAIComponent.mAIEnable = false;
                // scheduleID is declared before the call so the lambda can capture it. Once the
                // player long-presses, the lambda completes the joystick-drag guide command and
                // removes its own scheduler.
                long scheduleID = 0;
                scheduleID = StartScheduler(() =>
                {
                    if (BattleManager.Instance.mPlayerController.IsLongPress())
                    {
                        GuideManager.Instance.FinishedCommand(GuideCommand.Drag_Joystick);
                        RemoveScheduler(scheduleID);
                    }
                });
                break;
            case "guide1001":
            case "guide1002":
                // Pauses the battle, moves the fall-guide mask over the player's target in screen
                // space and freezes that unit's fall timer. Ending the same guide resumes the
                // battle and unfreezes the timer.
                BattleManager.Instance.PauseBattle();//战斗暂停
                UnitEntity targetUnit = BattleContext.Instance.mPlayerUnit.mAIComponent.mTargetUnit;
                Vector3 gapPosition = Camera.main.WorldToScreenPoint(targetUnit.mPosition);
                mFallGuideMask.transform.position = gapPosition;
                (targetUnit.mUnitViewComponent.mUnitView as CustomGameUnitView).SetFallTimePause(true);
                break;
            default:
                break;
        }
    }
    /// <summary> 结束战斗中的引导 </summary>
    public void EndGuideEvent(string guideID)
    {
        switch (guideID)
        {
            case "guide207":
                // When guide207 ends, the player's attack is performed for them.
                BattleManager.Instance.mPlayerController.PlayerAttack();
                break;
            case "guide208":
                BattleContext.Instance.mIsAIEnable = true;
                break;
            case "guide902":
                // AI comes back one second after this guide closes.
                StartSchedulerOnce(() =>
                {
                    BattleContext.Instance.mIsAIEnable = true;
                }, 1);
                break;
            case "guide1001":
            case "guide1002":
                BattleContext.Instance.ResumeBattle();//战斗恢复
                UnitEntity targetUnit = BattleContext.Instance.mPlayerUnit.mAIComponent.mTargetUnit;
                (targetUnit.mUnitViewComponent.mUnitView as CustomGameUnitView).SetFallTimePause(false);
                break;
            default:
                break;
        }
    }
    /// <summary> 初始化准备界面 </summary>
    private void InitReadyUI()
    {
        mBattleAnim.InitAnim();
        // The user's cocks are copied into a list so they can be sorted and indexed by the scroll
        // list.
        foreach (var item in UserModel.Instance.mCocks)
        {
            mCocks.Add(item.Value);
        }
        // The list is sorted by fight power before the scroll control reads the count, so
        // CreateMyCock(0) selects the strongest cock.
        SortCock(0);
        mReuseScrollRectCtrl.InitComponent(this);
        CreateMyCock(0);
        CreateEnemyCock();
        mBattleProgressType = BattleProgressType.None;
        mDownTime = StaticDataInterface.Configs.GetIntDataById("BattleDownTime");
        mBattleDownTime.text = string.Format("{0}", (int)mDownTime);
        mSkillCD.gameObject.SetActive(false);
        // The level key is group*1000+level, so group 2 level 15 gives 2015. The skill stays
        // locked up to and including the unlock level.
        int curLevelID = UserModel.Instance.mGameGroupID * 1000 + UserModel.Instance.mGameLevelID;
        int unlockSkillLevelID = StaticDataInterface.GameLevel.GetUnlockModuelLevel(OpenModuleType.Skill);
        mSkillLock.gameObject.SetActive(curLevelID <= unlockSkillLevelID);
    }
    /// <summary> 创建我的鸡 </summary>
    /// <param name="index"></param>
    public void CreateMyCock(int index)
    {
        // Rebuilds the fight data from scratch. ClearRealData wipes the previous values, then the
        // stored fields and the morale flag are copied in and GetRealData computes the stats. The
        // result goes to the manager before the UI shows it.
        mSelectCockIndex = index;
        CockInfo myCockInfo = mCocks[index];
        mMyCockUid = myCockInfo.UID;
        mMyFightCock.ClearRealData();
        mMyFightCock.UID = myCockInfo.UID;
        mMyFightCock.ID = myCockInfo.ID;
        mMyFightCock.level = myCockInfo.level;
        // The flag is copied on every call, so calling again after the ad applies the boost.
        mMyFightCock.mIsBoostMorale = mIsBoostMorale;
        mMyFightCock.talents = myCockInfo.talents;
        mMyFightCock.propertyGrowingUp = myCockInfo.propertyGrowingUp;
        mMyFightCock.GetRealData();
        BattleManager.Instance.UpdateMyCock(mMyFightCock);
        ShowMyCockInfo(mMyFightCock, index);
    }
    /// <summary> 显示计算过的自己鸡数据 </summary>
    /// <param name="cockInfo"></param>
    private void ShowMyCockInfo(FightCockInfo cockInfo, int index)
    {
        GameFunction.SetCockInfo(cockInfo.ID, null, null, mSelfCockName);
        foreach (var cockItem in mCockItemList)
        {
            // Each list item is given the UID and index and decides itself whether to show as
            // selected.
            cockItem.ShowSelect(cockInfo.UID, index);
        }
        for (int i = 0; i < mSelfCockTalents.Length; i++)
        {
            // Widgets beyond the talent count are hidden and reset with an empty ID. For example,
            // 2 talents and 4 widgets leave slots 0 and 1 visible.
            mSelfCockTalents[i].gameObject.SetActive(i < cockInfo.talents.Count);
            if (i < cockInfo.talents.Count)
            {
                mSelfCockTalents[i].InitItem(cockInfo.talents[i].talentID, cockInfo.talents[i].talentStar, i);
            }
            else
            {
                mSelfCockTalents[i].InitItem("", 0, i);
            }
        }
        int fightPower = GameFunction.GetMyCockFightPower(cockInfo.UID);
        mSelfFightPower.InitNumber(fightPower);
        // The morale boost is shown only through this indicator, next to the fight power looked up
        // by UID.
        mSelfFightPowerUp.gameObject.SetActive(mIsBoostMorale);
        Static_Cock_t cockData = StaticDataInterface.Cocks.GetCock(cockInfo.ID);
        // If the static cock or skill data is missing, the previous skill icon stays in place.
        if (cockData == null) return;
        Static_Skill_t skill = StaticDataInterface.Skill.GetSkill(cockData.Skill);
        if (skill == null) return;
        UnityHelper.UpdateSprite("Skill/SkillIcon1/" + skill.Icon, mSkillIcon);
    }
    /// <summary> 创建敌对的鸡 </summary>
    private void CreateEnemyCock()
    {
        // The enemy comes entirely from the level table: its cock, its level and one growth value
        // used for all four properties.
        Static_Gamelevel_t data = StaticDataInterface.GameLevel.GetGameLevel(RunningManager.Instance.GameGroupID, RunningManager.Instance.GameLevelID);
        if (data == null) return;
        CockInfo aiCocks = new CockInfo();
        aiCocks.ID = data.Cocks;
        aiCocks.level = data.CocksLevel;
        aiCocks.propertyGrowingUp = new SerializableDictionary<CockPropertyType, float>();
        aiCocks.propertyGrowingUp.Add(CockPropertyType.Attack, data.Grow);
        aiCocks.propertyGrowingUp.Add(CockPropertyType.Defense, data.Grow);
        aiCocks.propertyGrowingUp.Add(CockPropertyType.Hp, data.Grow);
        aiCocks.propertyGrowingUp.Add(CockPropertyType.Momentum, data.Grow);
        aiCocks.talents = new List<CockTalentInfo>();
        // Each of the six talent slots is added only when its ID is non-empty, so the list holds 0
        // to 6 talents in table order.
        if (!string.IsNullOrEmpty(data.Talent1))
        {
            CockTalentInfo talentInfo1 = new CockTalentInfo();
            talentInfo1.talentID = data.Talent1;
            talentInfo1.talentStar = data.Talent1Level;
            aiCocks.talents.Add(talentInfo1);
        }
        if (!string.IsNullOrEmpty(data.Talent2))
        {
            CockTalentInfo talentInfo2 = new CockTalentInfo();
            talentInfo2.talentID = data.Talent2;
            talentInfo2.talentStar = data.Talent2Level;
            aiCocks.talents.Add(talentInfo2);
        }
        if (!string.IsNullOrEmpty(data.Talent3))
        {
            CockTalentInfo talentInfo3 = new CockTalentInfo();
            talentInfo3.talentID = data.Talent3;
            talentInfo3.talentStar = data.Talent3Level;
            aiCocks.talents.Add(talentInfo3);
        }
        if (!string.IsNullOrEmpty(data.Talent4))
        {
            CockTalentInfo talentInfo1 = new CockTalentInfo();
            talentInfo1.talentID = data.Talent4;
            talentInfo1.talentStar = data.Talent4Level;
            aiCocks.talents.Add(talentInfo1);
        }
        if (!string.IsNullOrEmpty(data.Talent5))
        {
            CockTalentInfo talentInfo2 = new CockTalentInfo();
            talentInfo2.talentID = data.Talent5;
            talentInfo2.talentStar = data.Talent5Level;
            aiCocks.talents.Add(talentInfo2);
        }
        if (!string.IsNullOrEmpty(data.Talent6))
        {
            CockTalentInfo talentInfo3 = new CockTalentInfo();
            talentInfo3.talentID = data.Talent6;
            talentInfo3.talentStar = data.Talent6Level;
            aiCocks.talents.Add(talentInfo3);
        }
        // The computed properties feed the enemy's displayed fight power.
        CockProperty aiCockInfo = aiCocks.GetRealData();
        BattleManager.Instance.CreateEnemyCock(aiCocks);
        GameFunction.SetCockInfo(aiCocks.ID, null, null, mEnemyCockName);
        for (int i = 0; i < mEnemyCockTalents.Length; i++)
        {
            mEnemyCockTalents[i].gameObject.SetActive(i < aiCocks.talents.Count);

            if (i < aiCocks.talents.Count)
            {
                mEnemyCockTalents[i].InitItem(aiCocks.talents[i].talentID, aiCocks.talents[i].talentStar, i);
            }
            else
            {
                mEnemyCockTalents[i].InitItem("", 0, i);
            }
        }
        int fightPower = GameFunction.GetCockBaseFightPower(aiCockInfo.hp, aiCockInfo.attack, aiCockInfo.defense, aiCockInfo.momentum);
        mEnemyFightPower.InitNumber(fightPower);
    }

    /// <summary>排序</summary>
    public void SortCock(int index)
    {
        // Index 0 sorts by fight power, highest first, because the comparison is negated; powers
        // 300 and 500 become 500, 300. Index 1 sorts by quality, lowest first. Any other index
        // leaves the order unchanged.
        switch (index)
        {
            case 0: //按战力排序
                mCocks.Sort(delegate (CockInfo a, CockInfo b)
                {
                    int aFightPower = GameFunction.GetMyCockFightPower(a.UID);
                    int bFightPower = GameFunction.GetMyCockFightPower(b.UID);
                    return -aFightPower.CompareTo(bFightPower);
                });
                break;
            case 1: //按品级排序
                mCocks.Sort(delegate (CockInfo a, CockInfo b)
                {
                    int aQuality = StaticDataInterface.Cocks.GetCock(a.ID).Quality;
                    int bQuality = StaticDataInterface.Cocks.GetCock(b.ID).Quality;
                    return aQuality.CompareTo(bQuality);
                });
                break;
        }
    }

    public Vector2 GetItemSize()
    {
        // The size comes from the template item's RectTransform, so the scroll layout matches the
        // template.
        return mCockItem.GetComponent<RectTransform>().rect.size;
    }

    public Vector2 GetItemGap()
    {
        // A gap of 10 on x and none on y.
        return new Vector2(10, 0);
    }

    public int GetAllDataCount()
    {
        return mCocks.Count;
    }
    /// <summary> 每一排(行/列)显示多少个UI </summary>
    public int GetEachLineCount()
    {
        // One item per line, so the list is a single row or column.
        return 1;
    }
    public List<Transform> CreateUIItems(int count)
    {
        // The list is cleared first, so its indices match the item indices that UpdateItem
        // receives.
        mCockItemList.Clear();
        List<Transform> temps = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            GameObject itemObj = Instantiate(mCockItem);
            itemObj.transform.SetParent(mScrollRoot.transform);
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.localPosition = new Vector3(0, 0, 0);

            CockItem itemScript = itemObj.GetComponent<CockItem>();
            if (itemScript != null)
            {
                mCockItemList.Add(itemScript);
                temps.Add(itemObj.transform);
            }
        }
        return temps;
    }

    public void UpdateItem(int itemIndex, int dataIndex)
    {
        // UI slot itemIndex is reused to display cock dataIndex; a click reports dataIndex back as
        // warIndex.
        mCockItemList[itemIndex].InitCockItem(mCocks[dataIndex], dataIndex, CockItemClickEvent);
    }

    private void CockItemClickEvent(long uId, int warIndex)
    {
        // warIndex is the data index into mCocks, so the click selects that cock.
        CreateMyCock(warIndex);
    }

    /// <summary> 开始比赛 </summary>
    private void StartBattle()
    {
        int groupID = RunningManager.Instance.GameGroupID;
        int levelID = RunningManager.Instance.GameLevelID;
        // Failed replies, and any reply after the first success, are ignored. The speed is
        // restored from the user's saved index, and the match animation calls StartFight when it
        // finishes.
        ApiHelper.StartBattle(groupID, levelID, delegate (int errCode)
        {
            if (errCode != (int)ReturnType.SUCCESS) return;
            if (mIsStartBattle) return;
            mIsStartBattle = true;
            mBattleScaleIndex = UserModel.Instance.mBattleTimeScale;
            UpdateBattleTimeScale();
            GuideManager.Instance.TriggerCommand(GuideCommand.ReleaseSkill);
            mBattleAnim.StartMatch(StartFight);// 战斗开始动画
            // 记录玩家开始战斗的数据
            DataAnalyticsManager.Instance.Level(groupID * 1000 + levelID, 0);
        });
    }

    #region 战斗相关
    /// <summary> 当血量变化时 </summary>
    private void OnHpChanged(UnitEntity unitEntity, int leftHp, int maxHp)
    {

    }
    /// <summary> 开始战斗 </summary>
    private void StartFight()
    {
        // mBattleProgressType becomes Fighting only here, which lets the countdown and cooldown
        // updates run.
        BattleManager.Instance.StartBattle();
        mBattleProgressType = BattleProgressType.Fighting;
        GuideManager.Instance.TriggerCommand(GuideCommand.None);
    }
    /// <summary> 更新战斗倒计时 </summary>
    private void UpdateBattleDownTime()
    {
        if (mIsHasGuide) return;
        if (mBattleProgressType != BattleProgressType.Fighting) return;
        //判断是否还在战斗
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }
        // Frame time is subtracted on each tick and the label truncates, so 59.7 shows 59.
        mDownTime -= Time.deltaTime;
        mBattleDownTime.text = string.Format("{0}", (int)mDownTime);
        if (mDownTime <= 0)
        {
            // The state is set to End before EndRound, so later ticks return early and the timeout
            // is handled once; a timeout counts as a loss.
            mBattleProgressType = BattleProgressType.End;
            //战斗时间结束，做结算处理
            EndRound(false);
        }
    }
    /// <summary> 结束本局战斗 </summary>
    private void EndRound(bool isWin)
    {
        //停止战斗
        BattleManager.Instance.PauseBattle();
        //结束比赛
        int groupID = RunningManager.Instance.GameGroupID;
        // EndRound is reached from the manager's game-over event, the timeout and the skip button.
        // The battle has already been paused, and the result dialog opens only if the server
        // accepts the end request.
        int levelID = RunningManager.Instance.GameLevelID;
        ApiHelper.EndBattle(groupID, levelID, isWin, delegate (int errCode)
        {
            if (errCode != (int)ReturnType.SUCCESS) return;
            // mMyCockUid is read when the reply arrives, then passed to the delayed dialog.
            StartCoroutine(ShowBattleResult(isWin, groupID, levelID, mMyCockUid));
        });
    }
    /// <summary> 击倒一次 </summary>
    private void OnHitFall()
    {
        // A knock-down counts toward the daily task and signals the guide system.
        UserModel.Instance.UpdateDailyTask(TaskType.KnockDownOnce);
        GuideManager.Instance.TriggerCommand(GuideCommand.COCK_FALL);
    }
    /// <summary> 释放一次技能 </summary>
    private void OnReleaseSkill()
    {
        UserModel.Instance.UpdateDailyTask(TaskType.ReleaseSkillOnce);
    }
    /// <summary> 天赋触发状态改变时 </summary>
    private void OnTalentStatusChanged(bool isSelf, string talentID, bool isActive)
    {
        // Every widget whose talent ID matches is lit or dimmed; if none matches, nothing changes.
        TalentWidget[] talents = isSelf ? mSelfCockTalents : mEnemyCockTalents;
        for (int i = 0; i < talents.Length; i++)
        {
            if (talents[i].GetTalentID() != talentID) continue;
            if (isActive)
                talents[i].ActiveTalent();
            else
                talents[i].LazyTalent();
        }
    }
    private IEnumerator ShowBattleResult(bool isWin, int groupID, int levelID, long cockUID)
    {
        // After a two-second wait, the game-over dialog receives group, level, cock UID and result
        // as keyed values.
        yield return new WaitForSeconds(2);
        // 游戏结束弹窗
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("groupID", groupID);
        dict.Add("levelID", levelID);
        dict.Add("cockUID", cockUID);
        dict.Add("isWin", isWin);
        DialogManager.Instance.CreateDialog(Constant.GameOverDialog, dict);

    }
    //战斗时间倍率
    private void UpdateBattleTimeScale()
    {
        // The index wraps by the sprite count, so with three sprites index 3 becomes 0 and
        // repeated presses cycle 1x, 1.5x, 2x.
        mBattleScaleIndex %= mBattleScaleSprites.Length;
        mBattleScaleImg.sprite = mBattleScaleSprites[mBattleScaleIndex];
        BattleContext.Instance.mTimeScale = mBattleScale[mBattleScaleIndex];
    }
    //跳过战斗
    private void SkipBattle()
    {
        // Ends the round as a win without fighting.
        EndRound(true);
        DialogManager.Instance.AddTipDialog("仅GM版本有，直接获胜");
    }
    //士气提升
    private void AddFightPower()
    {
        // The boost applies only in the ad's reward callback: the flag is set, the boost button
        // hidden, and the selected cock rebuilt so its data carries the boost.
        GameFunction.ShowRewardAd(DataConstant.AdPosition_BoostMorale, () =>
        {
            mIsBoostMorale = true;
            mBoostMoral.gameObject.SetActive(!mIsBoostMorale);
            CreateMyCock(mSelectCockIndex);
        });
    }
    /// <summary> 更新技能CD </summary>
    private void UpdatSkillCD()
    {
        //只用战斗过程中才显示CD倒计时
        if (mBattleProgressType != BattleProgressType.Fighting)
        {
            return;
        }
        float skillCD = BattleManager.Instance.GetSkillCoolDown();
        float totalCD = BattleManager.Instance.GetSkillTotalCoolDown();
        // The fill is remaining over total cooldown, so 3 of 10 seconds fills 0.3. The overlay
        // hides at zero, and the number rounds up, so 2.1 shows 3.
        mSkillCD.fillAmount = skillCD / totalCD;
        mSkillCD.gameObject.SetActive(skillCD > 0);
        mNumberWidget.InitNumber(Mathf.CeilToInt(skillCD));
    }
    #endregion
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "startMatch":
                // When not boosted and weaker than the enemy, the player is offered the ad first;
                // declining starts the battle anyway.
                if (!mIsBoostMorale && mSelfFightPower.GetNumber() < mEnemyFightPower.GetNumber())
                {
                    DialogManager.Instance.AddPopDialog("当前战斗力较弱，是否观看广告，提升战斗力？", () =>
                    {
                        AddFightPower();
                    }, () =>
                    {
                        StartBattle();
                    });
                    return;
                }
                StartBattle();
                break;
            case "exit":
                DialogManager.Instance.AddPopDialog("是否退出战斗？", () =>
                {
                    // All dialogs are closed before the main scene loads.
                    DialogManager.Instance.DestroyAllDialog();
                    UnityHelper.LoadSceneAsync(Constant.MainScene);
                }, () =>
                {
                });
                break;
            case "skipBattle":
                SkipBattle();
                break;
            case "battleScale":
                // The incremented index is saved through the API as it is, and
                // UpdateBattleTimeScale then wraps it locally.
                mBattleScaleIndex++;
                ApiHelper.SetBattleTimeScale(mBattleScaleIndex);
                UpdateBattleTimeScale();
                break;
            case "ReleaseSkill":
                // The skill request is ignored while the lock is shown or any cooldown remains.
                if (mSkillLock.gameObject.activeSelf)
                {
                    break;
                }
                if (BattleManager.Instance.GetSkillCoolDown() > 0) break;
                BattleManager.Instance.ReleaseSkill();
                break;
            case "NormalAttack":
                BattleManager.Instance.NormalAttack();
                break;
            case "addFightPower":
                AddFightPower();
                break;
            default:
                break;
        }
    }
}
