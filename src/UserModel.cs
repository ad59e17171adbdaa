/*
 * Keeps the player's saved state as one lazily created singleton stored through PlayerPrefsEx:
 * currencies, stamina, catch energy, cocks, mating and training slots, daily tasks and guide
 * progress. The Instance getter loads the saved object or builds defaults from static config. Init
 * must run next: it subscribes to messages, repairs empty or dangling collections, rereads daily
 * flags and applies the offline gap measured from mLastReflashTime. Tick methods step their
 * countdowns by one per call, while the OffLine methods apply a whole gap at once. Mutators raise
 * mDataIsChanged, which SaveData checks before writing.
 */
using System;
using System.Collections.Generic;
using Serialization;
using UnityEngine;

/// <summary>
/// 用户全局数据
/// </summary>
[Serializable]
public class UserModel : DataModel, IMessageHandler
{
	/// <summary>
	/// Cached singleton, filled by Load on first access to Instance.
	/// </summary>
	static private UserModel instance;
	/// <summary>
	/// Dirty flag raised by the mutators; only SaveData clears it, and only after a successful
	/// write.
	/// </summary>
	public bool mDataIsChanged = false;

	/// <summary>
	/// 获取User实例
	/// </summary>
	static public UserModel Instance
	{
		get
		{
			if (instance == null)
			{
				// Load runs only while nothing is cached; assigning null through the setter makes
				// the next access reload from PlayerPrefs.
				instance = Load();
			}
			return instance;
		}
		set => instance = value;
	}

	/// <summary>
	/// 从PlayerPrefs中读取用户信息
	/// </summary>
	private static UserModel Load()
	{
		var userModel = PlayerPrefsEx.GetObject<UserModel>(Constant.KEY_USER_SAVE_DATA);
		// A null result means no saved object, so a new user gets config defaults; a loaded save
		// keeps its stored values.
		if (userModel == null)
		{
			userModel = new UserModel();
			userModel.LoadInitData();
		}
		return userModel;
	}

	/// <summary>
	/// 加载初始数据
	/// </summary>
	private void LoadInitData()
	{
		mGold = StaticDataInterface.Configs.GetIntDataById("StartGold");		// 金币
		mPhysicalPower = StaticDataInterface.Configs.GetIntDataById("StartPhysicalPower");		// 体力
		mCockSlotNumber = StaticDataInterface.CockSlot.GetFreeCockSlotNumber();		// 鸡棚数量
		mSignInDayIndex = 1;		// 签到第几天
		mUserLevel = 1;		// 账户级别
		mUserExp = 0;		// 账户当前经验值
		mDiamond = 0;		// 钻石
		mCatchLevel = 1;		// 抓鸡等级
		mCatchEnergy = StaticDataInterface.Catch.GetCatch(mCatchLevel).EnergyLimit;		// 抓鸡能量
		mGameGroupID = 1;		// 闯关GroupID
		mGameLevelID = 1;		// 闯关LevelID
		mMatintLevel = 1;		// 配种等级
		mMatingSlotNumber = StaticDataInterface.CockSlot.GetFreeMatingSlotNumber();		// 配种槽数量
		mTrainLevel = 1;		// 驯养等级
		mTrainSlotNumber = StaticDataInterface.CockSlot.GetFreeTrainSlotNumber();		// 驯养槽数量
		mAdsBoxNumber = 0;		// 广告宝箱数量
		mAdsBoxDownTime = 0;		// 广告宝箱冷却时间
		mAdsBoxStayTime = StaticDataInterface.Configs.GetLongDataById("AdsStayTime");		// 广告宝箱保留时间
		// Starting the reference time at now makes the first offline update see no gap.
		mLastReflashTime = WorldTimeManager.Instance.TimestampNow();		// 上次刷新时间
		// Marked dirty so the defaults are written once SaveData's guide condition is met.
		mDataIsChanged = true;
		Debug.Log("初始化用户数据");
	}

	public void Init()
	{
		MessageManager.Instance.AddListener(Constant.MSG_SAVE_DATA, this);
		MessageManager.Instance.AddListener(CommonEventType.COMMON_EVENT_REFLASH_DATA, this);
		MessageManager.Instance.AddListener(CommonEventType.COMMON_EVENT_TYPE_GAME_SHOW, this);
		// Guide position restarts at zero on every Init; only the finished group list carries over
		// between sessions.
		mGuideGroupID = 0;		// 引导GroupID
		mGuideIndexID = 0;		// 引导IndexID
		// Order matters: the collections must exist before RefreshNextDayData may clear daily
		// tasks and before the offline updates iterate the slot dictionaries.
		CheckSafeData();
		RefreshNextDayData();
		UpdateOffLineData();
	}

	public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
	{
		// Routes are matched by string equality.
		if (route == Constant.MSG_SAVE_DATA)
		{
			SaveData();
		}
		else if (route == CommonEventType.COMMON_EVENT_REFLASH_DATA)
		{
			this.RefreshNextDayData();
		}
	}

	/// <summary>
	/// 检测关键数据是否安全，防止初始时nil
	/// </summary>
	private void CheckSafeData()
	{
		// A deserialized save can be missing these collections, so each null is replaced by an
		// empty dictionary.
		if (mProps == null)
		{
			mProps = new Serialization.SerializableDictionary<int, int>();
		}
		if (mDailyTasks == null)
		{
			mDailyTasks = new SerializableDictionary<TaskType, int>();
		}
		if (mDailyTaskRewards == null)
		{
			mDailyTaskRewards = new SerializableDictionary<int, TaskStatus>();
		}
		if (mSampleCocks == null)
		{
			mSampleCocks = new SerializableDictionary<int, SampleCockInfo>();
		}
		if (mMatingCocks == null)
		{
			mMatingCocks = new SerializableDictionary<long, MatingCockInfo>();
		}
		if (mTrainCocks == null)
		{
			mTrainCocks = new SerializableDictionary<int, TrainCockInfo>();
		}
		if (mCocks == null)
		{
			mCocks = new SerializableDictionary<long, MyCockInfo>();
		}
		// Cocks are checked first, so the mating and training checks compare against the cocks
		// that survived; removing an unknown cock also drops its mating and training entries.
		CheckMyCockData();
		CheckMatingCockData();
		CheckTrainCockData();
		mDataIsChanged = true;
	}

	/// <summary>
	/// 检测鸡只数据
	/// </summary>
	private void CheckMyCockData()
	{
		// Keys are gathered first and removed after the loop, because removing while enumerating a
		// dictionary invalidates its enumerator.
		var possList = new List<long>();
		foreach (var myCockInfo in mCocks)
		{
			// A cock whose species ID is no longer in the static config is dropped.
			if (StaticDataInterface.Cocks.GetCock(myCockInfo.Value.ID) == null)
			{
				possList.Add(myCockInfo.Key);
			}
		}
		for (var i = 0; i < possList.Count; i++)
		{
			mCocks.Remove(possList[i]);
		}
		possList.Clear();
	}

	/// <summary>
	/// 检测配种数据
	/// </summary>
	private void CheckMatingCockData()
	{
		var possList = new List<long>();
		foreach (var matingInfo in mMatingCocks)
		{
			// A mating pair is dropped if either of its two cocks is gone.
			if (!mCocks.ContainsKey(matingInfo.Value.firstCockUID) || !mCocks.ContainsKey(matingInfo.Value.seconeCockUID))
			{
				possList.Add(matingInfo.Key);
			}
		}
		for (var i = 0; i < possList.Count; i++)
		{
			mMatingCocks.Remove(possList[i]);
		}
		possList.Clear();
	}

	/// <summary>
	/// 检测进出数据
	/// </summary>
	private void CheckTrainCockData()
	{
		var possList = new List<int>();
		foreach (var trainCockInfo in mTrainCocks)
		{
			// A training slot is dropped if its cock is gone.
			if (!mCocks.ContainsKey(trainCockInfo.Value.cockUID))
			{
				possList.Add(trainCockInfo.Key);
			}
		}
		for (var i = 0; i < possList.Count; i++)
		{
			mTrainCocks.Remove(possList[i]);
		}
		possList.Clear();
	}

	/// <summary>
	/// 刷新下一天数据
	/// </summary>
	private void RefreshNextDayData()
	{
		// When world time is not trusted, the daily flags are left as they are; UpdateOffLineData
		// uses the same guard.
		if (!WorldTimeManager.Instance.IsWorldTimeSafe())
		{
			return;
		}
		// UpdateSignIn writes this flag to ReflashDataManager, and it is read back here.
		mIsSignIn = ReflashDataManager.Instance.GetBool(Constant.KEY_SIGN_IN);		// 是否签到
		var hasDailyTask = ReflashDataManager.Instance.GetBool(Constant.KEY_DAILY_TASK);	// 每日任务
		// A false flag clears both the task counts and the claimed rewards; UpdateDailyTask sets
		// the flag to true.
		if (!hasDailyTask)
		{
			ClearDailyTask();
		}
	}

	/// <summary>
	/// 更新最近刷新时间
	/// </summary>
	public void UpdateReflashTime()
	{
		mLastReflashTime = WorldTimeManager.Instance.TimestampNow();
		mDataIsChanged = true;
	}

	/// <summary>
	/// 更新离线数据
	/// </summary>
	public void UpdateOffLineData()
	{
		if (!WorldTimeManager.Instance.IsWorldTimeSafe())
		{
			return;
		}
		// The timestamp difference is divided by 1000 into countdown units, so stamps 125000 apart
		// give offTime 125; a zero or negative gap returns without moving mLastReflashTime.
		var offTime = (WorldTimeManager.Instance.TimestampNow() - mLastReflashTime) / 1000;
		if (offTime <= 0)
		{
			return;
		}
		OffLineAdsDownTime(offTime);
		OffLinePhysicalPower(offTime);
		OffLineMatingCock(offTime);
		OffLineCtach(offTime);
		UpdateOffLineTrain(offTime);
		// Moving the reference time to now keeps the same gap from being applied twice.
		UpdateReflashTime();
	}

	#region 账户属性

/// <summary>
/// 添加账户经验
/// </summary>
	public void AddUserExp(int addExp)
	{
		mUserExp += addExp;
		var isUpLevel = false;
		var originalLevel = mUserLevel;
		// Levels up while experience covers the current level's cost. With costs 100 then 150, exp
		// 80 plus 200 gives 280, then level 2 with 180, then level 3 with 30. At max level the
		// loop stops and experience keeps growing.
		while (!StaticDataInterface.Account.IsMaxLevel(mUserLevel))
		{
			var accountData = StaticDataInterface.Account.GetAccount(mUserLevel);
			if (mUserExp < accountData.Exp)
			{
				break;
			}
			mUserLevel += 1;
			mUserExp -= accountData.Exp;
			if (mUserLevel > originalLevel)
			{
				isUpLevel = true;
			}
		}
		if (isUpLevel)
		{
			// Emitted once, however many levels were gained.
			MessageManager.Instance.EmitMessage(Constant.MSG_UPDATE_USER_LEVEL);
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 更新金币
/// </summary>
	public void UpdateGold(long gold)
	{
		mGold += gold;
		if (gold > 0)
		{
			// mOnceGold adds up positive gains only; spending does not reduce it.
			mOnceGold += gold;
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 更新钻石
/// </summary>
	public void UpdateDiamond(long diamond)
	{
		mDiamond += diamond;
		mDataIsChanged = true;
	}

/// <summary>
/// 广告冷却时间
/// </summary>
	public void AdsDownTime()
	{
		// The ads box alternates between a cooldown phase (mAdsBoxDownTime above zero) and a stay
		// window. Each call steps one unit, and reaching zero in one phase refills the other phase
		// from config.
		if (mAdsBoxDownTime > 0)
		{
			mAdsBoxDownTime--;
			if (mAdsBoxDownTime <= 0)
			{
				mAdsBoxStayTime = StaticDataInterface.Configs.GetLongDataById("AdsStayTime");
				// The open-box flag is cleared when the cooldown ends.
				RunningManager.Instance.IsOpenAdsBox = false;
			}
		}
		else
		{
			mAdsBoxStayTime--;
			if (mAdsBoxStayTime <= 0)
			{
				mAdsBoxDownTime = StaticDataInterface.Configs.GetLongDataById("AdsDownTime");				
			}
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 离线广告冷却时间
/// </summary>
	public void OffLineAdsDownTime(long offTime)
	{
		// The offline version crosses at most one phase boundary. Cooldown 50 with offTime 200
		// gives cooldown 0 and a full stay window; the other 150 is not taken from that window.
		if (mAdsBoxDownTime > 0)
		{
			if (offTime > mAdsBoxDownTime)
			{
				mAdsBoxDownTime = 0;
				mAdsBoxStayTime = StaticDataInterface.Configs.GetLongDataById("AdsStayTime");
			}
			else
			{
				mAdsBoxDownTime -= offTime;
			}
		}
		else
		{
			if (offTime > mAdsBoxStayTime)
			{
				mAdsBoxStayTime = 0;
				mAdsBoxDownTime = StaticDataInterface.Configs.GetLongDataById("AdsDownTime");
			}
			else
			{
				mAdsBoxStayTime -= offTime;
			}
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 领取广告奖励
/// </summary>
	public void ReceiveAdsReward()
	{
		// Claiming starts a fresh cooldown and ends the stay window at once.
		mAdsBoxDownTime = StaticDataInterface.Configs.GetLongDataById("AdsDownTime");
		mAdsBoxStayTime = 0;
		mAdsBoxNumber++;
		mDataIsChanged = true;
	}

/// <summary>
/// 体力冷却时间
/// </summary>
	public void PhysicalPowerDownTime()
	{
		// On expiry, one point is added and the interval restarts. At or above the starting
		// stamina it returns early, leaving the countdown at zero or below, so the next call after
		// stamina drops grants a point at once.
		mPhysicalPowerDownTime--;
		if (mPhysicalPowerDownTime <= 0)
		{
			var startPhysicalPower = StaticDataInterface.Configs.GetIntDataById("StartPhysicalPower");
			if (mPhysicalPower >= startPhysicalPower)
			{
				return;
			}
			UpdatePhysicalPower(1);
			mPhysicalPowerDownTime = StaticDataInterface.Configs.GetLongDataById("RecoverPhysicalPowerInterval");
			MessageManager.Instance.EmitMessage(Constant.MSG_UPDATE_PHYSCAL_POWER);
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 离线体力冷却时间
/// </summary>
	private void OffLinePhysicalPower(long offTime)
	{
		// Only a countdown strictly longer than the gap is simply reduced.
		if (mPhysicalPowerDownTime > offTime)
		{
			mPhysicalPowerDownTime -= offTime;
		}
		else
		{
			var recoverPhysicalPowerInterval =
				StaticDataInterface.Configs.GetLongDataById("RecoverPhysicalPowerInterval");
			// Recovery count: one point for finishing the running countdown, plus one per full
			// interval after it. Example: remaining 30, offTime 250, interval 100 gives 1 +
			// 220/100 = 3 points and a new countdown of 100 - 20 = 80.
			offTime -= mPhysicalPowerDownTime;
			var recoverPhysicalPowerNumber = 1L;
			recoverPhysicalPowerNumber += offTime / recoverPhysicalPowerInterval;
			var startPhysicalPower = StaticDataInterface.Configs.GetLongDataById("StartPhysicalPower");
			mPhysicalPower = MathHelper.CompareNumber(0, startPhysicalPower,
				mPhysicalPower + recoverPhysicalPowerNumber);
			// The countdown is the time still to wait for the next point.
			mPhysicalPowerDownTime = recoverPhysicalPowerInterval - offTime % recoverPhysicalPowerInterval;
			MessageManager.Instance.EmitMessage(Constant.MSG_UPDATE_PHYSCAL_POWER);
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 更新体力
/// </summary>
	public void UpdatePhysicalPower(long physicalPower)
	{
		// No bounds are applied here; negative values spend stamina.
		mPhysicalPower += physicalPower;
		mDataIsChanged = true;
	}

/// <summary>
/// 更新道具
/// </summary>
	public void UpdateProps(int propsID, int count)
	{
		// Adds to an existing count or creates the entry; negative counts consume, and an entry
		// left at zero stays in the dictionary.
		if (mProps.ContainsKey(propsID))
		{
			mProps[propsID] += count;
		}
		else
		{
			mProps.Add(propsID, count);
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 签到
/// </summary>
	public void UpdateSignIn()
	{
		// The day index rises on each call with no cap here; the flag is also written to
		// ReflashDataManager so RefreshNextDayData reads it back.
		mSignInDayIndex++;
		mIsSignIn = true;
		ReflashDataManager.Instance.SetBool(Constant.KEY_SIGN_IN, mIsSignIn);
		mDataIsChanged = true;
	}

/// <summary>
/// 更新每日任务
/// </summary>
	public void UpdateDailyTask(TaskType taskType)
	{
		// Progress is encoded as group times 1000 plus level, so group 2 level 15 is 2015; tasks
		// count only when strictly past the unlock level.
		var curGameLevel = mGameGroupID * 1000 + mGameLevelID;
		var minGameLevel = StaticDataInterface.GameLevel.GetUnlockModuelLevel(OpenModuleType.DailyTask);
		if (curGameLevel <= minGameLevel)
		{
			return;
		}
		if (mDailyTasks.ContainsKey(taskType))
		{
			mDailyTasks[taskType]++;
		}
		else
		{
			mDailyTasks.Add(taskType, 1);
		}
		// Setting this flag stops RefreshNextDayData from clearing the tasks.
		ReflashDataManager.Instance.SetBool(Constant.KEY_DAILY_TASK, true);
		mDataIsChanged = true;
	}

/// <summary>
/// 清空每日任务
/// </summary>
	public void ClearDailyTask()
	{
		mDailyTasks.Clear();
		mDailyTaskRewards.Clear();
		mDataIsChanged = true;
	}

/// <summary>
/// 领取每日任务奖励
/// </summary>
	public void ReceiveDialyTaskReward(int rewardIndex)
	{
		mDailyTaskRewards.Add(rewardIndex, TaskStatus.ReceiveReward);
		mDataIsChanged = true;
	}

#endregion

#region 鸡只样本数据

/// <summary>
/// 获得首次获得品种
/// </summary>
	private void UpdateSampleCockByGain(int cockID)
	{
		// Each species' record counts catches; the first gain creates it with every other counter
		// at zero.
		if (mSampleCocks.ContainsKey(cockID))
		{
			mSampleCocks[cockID].catchTimes++;
		}
		else
		{
			var sampleCock = new SampleCockInfo();
			sampleCock.ID = cockID;
			sampleCock.catchTimes = 1;
			sampleCock.winTimes = 0;
			sampleCock.loseTimes = 0;
			sampleCock.continuousWinTimes = 0;
			sampleCock.nurtureTimes = 0;
			sampleCock.onTableTimes = 0;
			mSampleCocks.Add(cockID, sampleCock);
		}
		mDataIsChanged = true;
	}

#endregion

#region 捉鸡

/// <summary>
/// 捉鸡冷却时间
/// </summary>
	public void CatchDownTime()
	{
		// On expiry one energy point is added using the current catch level's limit and the
		// countdown restarts; the dirty flag is set only while the countdown is still running.
		mCatchEnergyDownTime--;
		if (mCatchEnergyDownTime <= 0)
		{
			var catchData = StaticDataInterface.Catch.GetCatch(mCatchLevel);
			if (catchData == null)
			{
				return;
			}
			mCatchEnergy = MathHelper.CompareNumber(0, catchData.EnergyLimit, mCatchEnergy + 1);
			mCatchEnergyDownTime = StaticDataInterface.Configs.GetIntDataById("CatchEnergyRecoverDownTime");
		}
		else
		{
			mDataIsChanged = true;
		}
	}

/// <summary>
/// 离线捉鸡冷却时间
/// </summary>
	public void OffLineCtach(long offTime)
	{
		// Same count as offline stamina. Countdown 10, offTime 35 and interval 20 give 35 - 10 =
		// 25, so 1 + 1 = 2 energy and a new countdown of 20 - 5 = 15.
		if (mCatchEnergyDownTime > offTime)
		{
			mCatchEnergyDownTime -= offTime;
		}
		else
		{
			var catchEnergyDownTime = StaticDataInterface.Configs.GetIntDataById("CatchEnergyRecoverDownTime");
			var catchEnergy = 1L;
			// This uses the same count as offline stamina: one point for the running countdown
			// plus one per full recover interval; the countdown is the time still to wait.
			offTime -= mCatchEnergyDownTime;
			catchEnergy += offTime / catchEnergyDownTime;
			mCatchEnergyDownTime = catchEnergyDownTime - offTime % catchEnergyDownTime;
			// Without config for the level, it returns after the countdown was already updated,
			// leaving energy unchanged and the dirty flag unset.
			var catchData = StaticDataInterface.Catch.GetCatch(mCatchLevel);
			if (catchData == null)
			{
				return;
			}
			mCatchEnergy = MathHelper.CompareNumber(0, catchData.EnergyLimit, mCatchEnergy + catchEnergy);
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 升级捉鸡等级
/// </summary>
	public void UpgradeLevelCatch()
	{
		// No cap is checked here.
		mCatchLevel++;
		mDataIsChanged = true;
	}

/// <summary>
/// 更新捉鸡能量
/// </summary>
	public void UpdateCatchEnergy(long energy)
	{
		// Negative energy spends; nothing changes if the level has no catch config.
		var catchData = StaticDataInterface.Catch.GetCatch(mCatchLevel);
		if (catchData == null)
		{
			return;
		}
		mCatchEnergy = MathHelper.CompareNumber(0, catchData.EnergyLimit, mCatchEnergy + energy);
		mDataIsChanged = true;
	}

#endregion

#region 鸡棚

/// <summary>
/// 解锁鸡棚
/// </summary>
	public void UnlockCockSlot()
	{
		mCockSlotNumber++;
		mDataIsChanged = true;
	}

#endregion

#region 我的鸡只

/// <summary>
/// 我的鸡只冷却时间
/// </summary>
	public void MyCockDownTime()
	{
		if (mCocks == null || mCocks.Count <= 0)
		{
			return;
		}
		// Values are objects, so changing their fields leaves the dictionary's structure untouched
		// during enumeration.
		foreach (var cockInfo in mCocks)
		{
			if (cockInfo.Value.matingCoolTime > 0)
			{
				cockInfo.Value.matingCoolTime--;
			}
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 获得鸡只
/// </summary>
	public void GainCock(MyCockInfo myCock)
	{
		if (myCock == null)
		{
			return;
		}
		mCocks.Add(myCock.UID, myCock);
		// The sample record is keyed by species ID, while mCocks is keyed by unique ID.
		UpdateSampleCockByGain(myCock.ID);
		mDataIsChanged = true;
	}

/// <summary>
/// 增加鸡只经验
/// </summary>
	public void AddCockExp(long cockUID, float addExp, int limitLevel = -1)
	{
		if (!mCocks.ContainsKey(cockUID))
		{
			return;
		}
		// Each pass spends one level's cost; the loop stops on missing level data, the max level,
		// or too little experience.
		mCocks[cockUID].curExp += addExp;
		var originalLevel = mCocks[cockUID].level;
		// Config list of levels that grant talents. With [5, 10, 15], reaching one of them adds a
		// new talent while the cock has fewer than three, and otherwise raises an existing one.
		var upStarLevelRange = StaticDataInterface.Configs.GetIntArrayDataById("GainTalentByCockLvel");
		while (true)
		{
			var cockLevelData = StaticDataInterface.CockLevel.GetCockLevel(mCocks[cockUID].level);
			if (cockLevelData == null || StaticDataInterface.CockLevel.IsCockMaxLevel(mCocks[cockUID].level) ||
			    mCocks[cockUID].curExp < cockLevelData.Exp)
			{
				break;
			}
			mCocks[cockUID].level += 1;
			// Reaching limitLevel zeroes the experience; without a limit (-1) the leftover carries
			// to the next level.
			if (limitLevel != -1 && mCocks[cockUID].level >= limitLevel)
			{
				mCocks[cockUID].curExp = 0;
			}
			else
			{
				mCocks[cockUID].curExp -= cockLevelData.Exp;
			}
			if (upStarLevelRange.IndexOf(mCocks[cockUID].level) != -1)
			{
				if (mCocks[cockUID].talents.Count < upStarLevelRange.Count)
				{
					GainNewTalent(cockUID);
				}
				else
				{
					// 如果鸡身上还有其他3星以下的天赋则随机升级这些3星以下天赋，随机至某条3星以下天赋为止，如果其他天赋为3星则不做节奏
					var talents = RandomHelper.RandomSortList(mCocks[cockUID].talents);
					// Defaults to the first shuffled talent; if all talents are at three stars,
					// CockUpStar leaves them unchanged.
					var talentID = talents[0].talentID;
					for (var i = 0; i < talents.Count; i++)
					{
						if (talents[i].talentStar < 3)
						{
							talentID = talents[i].talentID;
							break;
						}
					}
					CockUpStar(cockUID, talentID);
				}
			}
		}
		if (mCocks[cockUID].level > originalLevel)
		{
			// Cleared only when at least one level was gained.
			mCocks[cockUID].ClearRealData();
		}
		mDataIsChanged = true;
	}

	/// <summary>
	/// 包含该天赋
	/// </summary>
	private bool IsIncludeTalent(List<CockTalentInfo> talents, string talentID)
	{
		for (var i = 0; i < talents.Count; i++)
		{
			if (talents[i].talentID == talentID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 获得新天赋
	/// </summary>
	public void GainNewTalent(long cockUID)
	{
		if (!mCocks.ContainsKey(cockUID))
		{
			return;
		}
		var cockInfo = mCocks[cockUID];
		var cocksData = StaticDataInterface.Cocks.GetCock(cockInfo.ID);
		if (cocksData == null)
		{
			return;
		}
		// 如果 鸡只已经等级够了并且鸡只本底天赋已经解锁 并且存在该天赋就优先该天赋
		// 否则随机一个天赋
		var hasInitTalent = !string.IsNullOrEmpty(cocksData.TalentID);
		var talentUnLockLevel = 0;
		if (hasInitTalent)
		{
			talentUnLockLevel = StaticDataInterface.Talent.GetTalent(cocksData.TalentID).RequireLevel;
		}
		var randomTalents = StaticDataInterface.Talent.GetRandomTalentByType(1);
		// The species' own talent is added at three stars once the cock reaches its required level
		// and lacks it; otherwise a random type-1 talent it does not own is added at one star.
		if (hasInitTalent && !IsIncludeTalent(cockInfo.talents, cocksData.TalentID) && cockInfo.level >= talentUnLockLevel)
		{
			var talent  = new CockTalentInfo();
			talent.talentID = cocksData.TalentID;
			talent.talentStar = 3;
			cockInfo.talents.Add(talent);
		}
		else
		{
			// Talents the cock already owns are filtered out before the random pick.
			randomTalents.RemoveAll(id => IsIncludeTalent(cockInfo.talents, id));
			var talentID = RandomHelper.RandomItem(randomTalents);
			var talent = new CockTalentInfo();
			talent.talentID = talentID;
			talent.talentStar = 1;
			cockInfo.talents.Add(talent);
			randomTalents.Remove(talentID);
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 鸡只天赋升级
/// </summary>
	public void CockUpStar(long cockUID, string talentID)
	{
		if (!mCocks.ContainsKey(cockUID))
		{
			return;
		}
		if (string.IsNullOrEmpty(talentID))
		{
			return;
		}
		var talents = mCocks[cockUID].talents;
		// Only the first talent with a matching ID is raised, and stars stop at three.
		for (var i = 0; i < talents.Count; i++)
		{
			if (talents[i].talentID != talentID)
			{
				continue;
			}
			if (talents[i].talentStar >= 3)
			{
				break;
			}
			talents[i].talentStar++;
			break;
		}
		mDataIsChanged = true;
	}

#endregion

#region 关卡相关

/// <summary>
/// 设置战斗倍速
/// </summary>
	public void SetBattleTimeScale(int timeScale)
	{
		mBattleTimeScale = timeScale;
		mDataIsChanged = true;
	}

/// <summary>
/// 进入战斗
/// </summary>
	public void StartBattle(int groupID, int levelID)
	{
		mFightGameGroupID = groupID;
		mFightGameLevelID = levelID;
		mDataIsChanged = true;
	}

	/// <summary>
	/// 通关关卡
	/// </summary>
	public void PassGameLevel(int groupID, int levelID)
	{
		// Progress advances only when the frontier level is passed; replaying an earlier level
		// leaves it. Analytics gets the encoded frontier either way.
		if (mGameGroupID == groupID && mGameLevelID == levelID)
		{
			var gameLevelConfig = StaticDataInterface.GameLevel;
			if (gameLevelConfig.IsGroupLastLevel(mGameGroupID, mGameLevelID))
			{
				// After the last level of group 1 the frontier becomes group 2 level 1, encoded
				// 2001.
				mGameGroupID += 1;
				mGameLevelID = 1;
			}
			else
			{
				mGameLevelID += 1;
			}
		}
		DataAnalyticsManager.Instance.UnlockLevel(mGameGroupID * 1000 + mGameLevelID);
		mDataIsChanged = true;
	}

	/// <summary>
	/// 出售鸡只
	/// </summary>
	public void SellCock(long uId)
	{
		if (!mCocks.ContainsKey(uId))
		{
			return;
		}
		// Only the cock entry is removed; mating or training entries that point at it are dropped
		// by the checks in the next Init.
		mCocks.Remove(uId);
		mDataIsChanged = true;
	}

#endregion

#region 配种相关

/// <summary>
/// 配种解锁配种槽
/// </summary>
	public void UnlockMatingSlot()
	{
		mMatingSlotNumber++;
		mDataIsChanged = true;
	}

/// <summary>
/// 升级配种等级
/// </summary>
	public void UpgradeLevelMating()
	{
		mMatintLevel++;
		mDataIsChanged = true;
	}

	/// <summary>
	/// 跳过配种冷却时间
	/// </summary>
	public void SkipMatingDoweTime(long matingID)
	{
		if (mMatingCocks == null || !mMatingCocks.ContainsKey(matingID))
		{
			return;
		}
		// A zero cooldown makes the pair ready at once.
		mMatingCocks[matingID].downTime = 0;
		mDataIsChanged = true;
	}

	/// <summary>
	/// 配种冷却时间
	/// </summary>
	public void MatingDownTime()
	{
		if (mMatingCocks == null || mMatingCocks.Count <= 0)
		{
			return;
		}
		// Cooldowns already at zero are skipped, so they never go negative from ticking.
		foreach (var matingInfo in mMatingCocks)
		{
			if (matingInfo.Value.downTime > 0)
			{
				matingInfo.Value.downTime--;
			}
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 离线配种冷却时间
/// </summary>
	public void OffLineMatingCock(long offTime)
	{
		if (mMatingCocks == null || mMatingCocks.Count <= 0)
		{
			return;
		}
		foreach (var matingInfo in mMatingCocks)
		{
			if (matingInfo.Value.downTime > 0)
			{
				// The reduced cooldown is passed to MathHelper.CompareNumber with 0 and its
				// current value.
				matingInfo.Value.downTime = MathHelper.CompareNumber(0, matingInfo.Value.downTime,
					matingInfo.Value.downTime - offTime);
			}
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 添加配种
/// </summary>
	public long AddMatingCock(long cockUID1, long cockUID2, int index)
	{
		if (mMatingCocks == null)
		{
			mMatingCocks = new Serialization.SerializableDictionary<long, MatingCockInfo>();
		}
		var matingCock = new MatingCockInfo();
		matingCock.matingID = IdGenerater.GenerateId();
		matingCock.firstCockUID = cockUID1;
		matingCock.seconeCockUID = cockUID2;
		matingCock.index = index;
		matingCock.downTime = StaticDataInterface.Configs.GetIntDataById("MatingCockDownTime");
		// The entry is keyed by the generated ID, which is also returned to the caller.
		mMatingCocks.Add(matingCock.matingID, matingCock);
		mDataIsChanged = true;
		return matingCock.matingID;
	}

/// <summary>
/// 删除配种
/// </summary>
	public void RemoveMatingCock(long matingID)
	{
		if (mMatingCocks == null || !mMatingCocks.ContainsKey(matingID))
		{
			return;
		}
		mMatingCocks.Remove(matingID);
		mDataIsChanged = true;
	}

/// <summary>
/// 完成配种
/// </summary>
	public void CompleteMatingCock(long matingID)
	{
		// Has the same effect here as RemoveMatingCock.
		if (mMatingCocks == null || !mMatingCocks.ContainsKey(matingID))
		{
			return;
		}
		mMatingCocks.Remove(matingID);
		mDataIsChanged = true;
	}

#endregion

#region 驯养

/// <summary>
/// 驯养解锁进出槽
/// </summary>
	public void UnlockTarinSlot()
	{
		mTrainSlotNumber++;
		mDataIsChanged = true;
	}

/// <summary>
/// 升级驯养等级
/// </summary>
	public void UpgradeLevelTrain()
	{
		mTrainLevel++;
		mDataIsChanged = true;
	}

/// <summary>
/// 更新双倍进出时间
/// </summary>
	public void UpdateDoubleExpTime(int value)
	{
		// Adds to a pool shared by every training slot; negative values shorten it.
		mTrainDoubleDownTime += value;
		mDataIsChanged = true;
	}

	/// <summary>
	/// 进出冷却时间
	/// </summary>
	public void TrainDownTime()
	{
		if (mTrainCocks == null || mTrainCocks.Count <= 0)
		{
			return;
		}
		var maxTime = StaticDataInterface.Configs.GetIntDataById("TrainCockMaxTotalTime");
		foreach (var trainCockInfo in mTrainCocks)
		{
			// While the shared pool lasts, every slot gains uncapped double time. Otherwise normal
			// time grows up to TrainCockMaxTotalTime.
			if (mTrainDoubleDownTime > 0)
			{
				trainCockInfo.Value.doubleSpeedTime++;
			}
			else
			{
				if (trainCockInfo.Value.normalSpeedTime < maxTime)
				{
					trainCockInfo.Value.normalSpeedTime++;
				}
			}
		}
		if (mTrainDoubleDownTime > 0)
		{
			// The pool drops once per call, not once per slot.
			mTrainDoubleDownTime--;
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 更新进出棚进出时间
/// </summary>
	public void UpdateOffLineTrain(long offTime)
	{
		if (mTrainCocks == null || mTrainCocks.Count <= 0)
		{
			return;
		}
		var maxTime = StaticDataInterface.Configs.GetIntDataById("TrainCockMaxTotalTime");
		// The shared double-speed time counts for every cock, as in TrainDownTime; the rest of the
		// gap is normal time.
		long doubleTime = System.Math.Min(mTrainDoubleDownTime, offTime);
		foreach (var trainCockInfo in mTrainCocks)
		{
			trainCockInfo.Value.doubleSpeedTime += doubleTime;
			// The candidate is normal + offTime - doubleTime, so 100 + 500 - 200 = 400, passed to
			// MathHelper.CompareNumber with the current value and maxTime.
			trainCockInfo.Value.normalSpeedTime = MathHelper.CompareNumber(
				trainCockInfo.Value.normalSpeedTime, maxTime, trainCockInfo.Value.normalSpeedTime + offTime - doubleTime);
		}
		// The cast is within int range because doubleTime is no more than the int pool.
		mTrainDoubleDownTime -= (int)doubleTime;
		mDataIsChanged = true;
	}

/// <summary>
/// 添加进出
/// </summary>
	public void PutOnTrainCock(int index, long cockUID)
	{
		if (!mCocks.ContainsKey(cockUID))
		{
			return;
		}
		// A slot that is already used gets the new cock and its times restart from zero.
		if (mTrainCocks.ContainsKey(index))
		{
			mTrainCocks[index].cockUID = cockUID;
			mTrainCocks[index].normalSpeedTime = 0;
			mTrainCocks[index].doubleSpeedTime = 0;
		}
		else
		{
			var trainInfo = new TrainCockInfo();
			trainInfo.cockUID = cockUID;
			trainInfo.normalSpeedTime = 0;
			trainInfo.doubleSpeedTime = 0;
			mTrainCocks.Add(index, trainInfo);
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 移除进出
/// </summary>
	public void PutOffTrainCock(long cockUID)
	{
		foreach (var trainCockInfo in mTrainCocks)
		{
			if (trainCockInfo.Value.cockUID == cockUID)
			{
				// The break right after Remove ends the loop before the enumerator would advance
				// over the changed dictionary.
				mTrainCocks.Remove(trainCockInfo.Key);
				break;
			}
		}
		mDataIsChanged = true;
	}

/// <summary>
/// 领取训练经验
/// </summary>
	public void ReceiveTrainCockExp(long cockUID)
	{
		foreach (var trainCockInfo in mTrainCocks)
		{
			if (trainCockInfo.Value.cockUID == cockUID)
			{
				// Only the stored times are zeroed; the cock stays in its slot.
				trainCockInfo.Value.normalSpeedTime = 0;
				trainCockInfo.Value.doubleSpeedTime = 0;
				break;
			}
		}
		mDataIsChanged = true;
	}

#endregion

#region 引导

/// <summary>
/// 更新引导进度
/// </summary>
	public void UpdateGuide(int groupID, int guideIndx)
	{
		mGuideGroupID = groupID;
		mGuideIndexID = guideIndx;
		mDataIsChanged = true;
	}

/// <summary>
/// 添加完成引导组
/// </summary>
	public void AddFinishedGuideGroupID(int groupID)
	{
		// Duplicate groups are ignored.
		if (mFinishedGuideGroupList.Contains(groupID))
		{
			return;
		}
		mFinishedGuideGroupList.Add(groupID);
		mDataIsChanged = true;
	}

#endregion

	/// <summary>
	/// 保存数据
	/// </summary>
	private void SaveData()
	{
		if (!mDataIsChanged)
		{
			return;
		}
		// Nothing is written until the starting guide group is finished, so leaving during that
		// guide reloads defaults next time; the flag stays set so later save messages try again.
		var groupID = StaticDataInterface.Guide.GetStartGuideGroupID();
		if (!mFinishedGuideGroupList.Contains(groupID))
		{
			return;
		}
		PlayerPrefsEx.SetObject(Constant.KEY_USER_SAVE_DATA, this);
		// Cleared only after the write, so a skipped save is retried on the next save message.
		mDataIsChanged = false;
		Debug.Log("用户信息保存成功");
	}
	
}
