/*
 * Lists the player's cocks in a reusable scroll grid of three per row and shows the selected
 * cock's stats, growth, skills and talents. The "tittle" parameter picks the mode. Mating hides
 * cocks already listed or mating, Train keeps only cocks under the camp's level cap that are not
 * training, and any other value shows every cock with sell and feed buttons. ReuseScrollRectCtrl
 * calls back through GetAllDataCount, CreateUIItems and UpdateItem, which map cells onto mCocks
 * sorted by fight power. In Mating and Train mode the confirm button hands the selected UID to the
 * caller's callBack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * 我的斗鸡养成界面
 */
public class MyCocksDialog : BaseDialog, IReuseScrollRect, IMessageHandler
{
	//属性
	public Image mCockIcon;//斗鸡图标
	public Text mCockName;//斗鸡名称
	public NumberWidget mCockLevel;//斗鸡等级
	public CockChildItem mCockChildIndex;//斗鸡幼苗等级
	
	public GameObject mCockInfoRoot;//斗鸡信息节点
	public GameObject mCockPropertyRoot;//斗鸡属性根节点
	public Text mCockHp;//生命
	public Text mCockAttack;//攻击
	public Text mCockMomentum;//气势
	public Text mCockDefense;//防御
	public NumberWidget mCockFightPower;//战力评分

	public GameObject mCockGrowingRoot;//天赋根节点
	public Text mCockHpGrowing;//耐力
	public Text mCockAttckGrowing;//攻击
	public Text mCockDefenseGrowing;//防御
	public Text mCockMomentumGrowing;//气势
	public NumberWidget mCockAllGrowing;//总资质评分
	public Image mCockHpGrowingQuality;//耐力的资质图片
	public Image mCockAttackGrowingQuality;//攻击的资质图片
	public Image mCockDefenseGrowingQuality;//防御的资质图片
	public Image mCockMomentumGrowingQuality;//气势的资质图片
	/// <summary>
	/// Indexed by GameFunction.GetCockPropertyQuality of a truncated growth value.
	/// </summary>
	public Sprite[] mCockGrowingQualitySprites;//资质的图片集合

	public Image mSkillIcon;//技能的图片
	public Image mSkillAttack0;//斗鸡的普攻图片
	public Image mSkillAttack1;//斗鸡的普攻图片
	public Sprite[] mSkillSprites;//普攻的图片集合
	public List<TalentWidget> mCockTalentInfos;//天赋集合

	public GameObject mCockItem;//斗鸡的预设
	public Transform mScrollRoot;//滚动根节点
	/// <summary>
	/// Views made by CreateUIItems, indexed by the scroll controller's itemIndex and cleared on
	/// each creation.
	/// </summary>
	private List<CockItem> mCockItemList = new List<CockItem>();//所有的斗鸡集合
	/// <summary>
	/// Filtered and sorted cock data that the grid's dataIndex points into; cells at or past its
	/// count are empty or locked slots.
	/// </summary>
	private List<MyCockInfo> mCocks = new List<MyCockInfo>();//所有的斗鸡数据
	/// <summary>
	/// Reset to zero after a sale until another cock is chosen; ShowCricketInfo and SellCock check
	/// UserModel for it before use.
	/// </summary>
	private long mSelectCockUID;//选择的斗鸡ID
	/// <summary>
	/// Compared with "Mating" and "Train" to choose the filtering, the buttons, the starting tab
	/// and the cell contents.
	/// </summary>
	private string mCurTittle = "";//当前的标题

	public GameObject mFeedRoot;
	public GameObject mOnTrainRoot;//上阵节点
	public GameObject mOnMatingRoot;//配种节点
	public GameObject mSellRoot;//出售节点
	/// <summary>
	/// In this sprite array and the two below, index 1 is the active tab look and 0 the inactive
	/// one, as ShowCockProperty uses them.
	/// </summary>
	public Sprite[] mPageButtonSprites;//左右标签的图片集合
	public Sprite[] mPropertySprites;//属性与成长的图片集合
	public Sprite[] mGrowingSprites;//成长与属性的图片集合
	public Image mPropertyButtonBg;//属性pageButton的背景
	public Image mGrowingButtonBg;//成长pageButton的背景
	public Image mPropertyButtonTittle;//属性pageButton标签
	public Image mGrowingButtonTittle;//成长pageButton的标签

	public ReuseScrollRectCtrl mReuseScrollRectCtrl;

	void Start()
	{
		//添加消息监听
		MessageManager.Instance.AddListener(Constant.MSG_COCK_IS_UP_LEVEL, this);

		//筛选需要显示在右侧的斗鸡
		mCocks.Clear();
		object temp = GetParameter("tittle");
		// A missing title becomes empty, which falls through to the branch that lists every cock.
		if (temp == null)
			temp = "";
		mCurTittle = (string)temp;

		if (mCurTittle == "Mating")//配种
		{
			// Mating mode needs the caller to pass cocksUIDList; OnMatingCock checks the same list
			// again on confirm.
			List<long> cocksUIDList = (List<long>)GetParameter("cocksUIDList");
			foreach (KeyValuePair<long, MyCockInfo> keyValue in UserModel.Instance.mCocks)
			{
				if (!cocksUIDList.Contains(keyValue.Key) && !ApiHelper.IsCockMating(keyValue.Key))
					mCocks.Add(keyValue.Value);
			}
			mOnMatingRoot.SetActive(true);
		}
		else if (mCurTittle == "Train")//训练
		{
			//只能放等级低于训练营配置表的斗鸡
			Static_Train_t curTrainInfo = StaticDataInterface.Train.GetTrain(UserModel.Instance.mTrainLevel);
			// Without a training row the method returns before sorting and InitUI, so the grid is
			// never initialised.
			if (curTrainInfo == null)
				return;

			foreach (KeyValuePair<long, MyCockInfo> keyValue in UserModel.Instance.mCocks)
			{
				// The cap is exclusive: with CockMaxLevel 10, a level 9 cock is listed and a level
				// 10 one is not.
				if (keyValue.Value.level < curTrainInfo.CockMaxLevel && !ApiHelper.IsCockTrain(keyValue.Key))
					mCocks.Add(keyValue.Value);
			}
			mOnTrainRoot.SetActive(true);
		}
		else
		{
			foreach (KeyValuePair<long, MyCockInfo> keyValue in UserModel.Instance.mCocks)
			{
				mCocks.Add(keyValue.Value);
			}
			mSellRoot.SetActive(true);
			mFeedRoot.SetActive(true);
		}

		//按照战力从高到低排序
		SortCock(0);


		//初始化ui
		InitUI();

		//显示的信息内容
		if (mCurTittle == "Mating")
		{
			// Mating opens on the growth tab; the other modes open on the stats tab.
			ShowCockProperty(1);
		}
		else
		{
			ShowCockProperty(0);
		}
	}

	/// <summary>
	/// Drops the level-up listener added in Start, so a destroyed dialog gets no more messages.
	/// </summary>
	private void OnDestroy()
	{

		//消息监听的移除
		MessageManager.Instance.RemoveListenerAll(this);
	}

	//初始化ui
	void InitUI()
	{
		//初始化滚动列表
		mReuseScrollRectCtrl.InitComponent(this);


		//设置默认选中的斗鸡
		if (mCocks.Count > 0)
		{
			mSelectCockUID = mCocks[0].UID;
			// Index 0 counts as a cock only while mCockSlotNumber is above zero; otherwise
			// UpdateSelectItem offers to unlock a slot.
			UpdateSelectItem(mSelectCockUID, 0);
		}
		// With no cocks, the whole detail panel stays hidden.
		mCockInfoRoot.SetActive(mCocks.Count > 0);
	}

	//按钮点击
	public void ButtonClick(string pamameter)
	{
		AudioManager.Instance.PlayDefaultClickSound();
		switch (pamameter)
		{
			case "close":
				DialogManager.Instance.DestroyDialog(this);
				break;
			case "onMating":
				OnMatingCock();
				break;
			case "onTrain":
				OnTrainCock();
				break;
			case "sellCock":
				SellCock();
				break;
			case "feedingCock":
				//检查是否解锁
				int gameLevelId = UserModel.Instance.mGameGroupID * 1000 + UserModel.Instance.mGameLevelID;
				int unlockModuelLevelId = StaticDataInterface.GameLevel.GetUnlockModuelLevel(OpenModuleType.FeedCock);
				if (gameLevelId <= unlockModuelLevelId)
				{
					string moduleName = StaticDataInterface.GameLevel.GetUnlockModuelName(OpenModuleType.FeedCock);
					DialogManager.Instance.AddTipDialog("需通过" + moduleName + "关");
					return;
				}

				//检查是否有斗鸡
				if (mCocks.Count <= 0)
				{
					DialogManager.Instance.AddTipDialog("没有可喂养的斗鸡");
					return;
				}


				//喂养界面
				Dictionary<string, object> paramsDic = new Dictionary<string, object>();
				// The feeding dialog reads the selection under the key cockUID.
				paramsDic.Add("cockUID", mSelectCockUID);
				DialogManager.Instance.CreateDialog(Constant.FeedingCockDialog, paramsDic);
				break;
			case "skill":
				//必杀技能
				Static_Cock_t cockInfoData = StaticDataInterface.Cocks.GetCock(UserModel.Instance.mCocks[mSelectCockUID].ID);
				if (cockInfoData == null)
					return;

				Dictionary<string, object> skillParamsDic = new Dictionary<string, object>();
				skillParamsDic.Add("skillID", cockInfoData.Skill);
				DialogManager.Instance.CreateDialog(Constant.CockSkillTipDialog, skillParamsDic);
				break;
			case "property":
				ShowCockProperty(0);
				break;
			case "grow":
				ShowCockProperty(1);
				break;
			case "talent":
				ShowCockProperty(2);
				break;
			case "NormalSkill0":
				{
					Static_Cock_t cockInfo = StaticDataInterface.Cocks.GetCock(UserModel.Instance.mCocks[mSelectCockUID].ID);
					if (cockInfo == null)
						return;

					Dictionary<string, object> paramsDic0 = new Dictionary<string, object>();
					paramsDic0.Add("AttackIndex", cockInfo.Attack1);
					DialogManager.Instance.CreateDialog(Constant.CockNormalAttackDialog, paramsDic0);
				}
				break;
			case "NormalSkill1":
				{
					Static_Cock_t cockInfo = StaticDataInterface.Cocks.GetCock(UserModel.Instance.mCocks[mSelectCockUID].ID);
					if (cockInfo == null)
						return;

					Dictionary<string, object> paramsDic1 = new Dictionary<string, object>();
					paramsDic1.Add("AttackIndex", cockInfo.Attack2);
					DialogManager.Instance.CreateDialog(Constant.CockNormalAttackDialog, paramsDic1);
				}
				break;
		}
	}

	/// <summary>
	/// 显示斗鸡的属性信息
	/// </summary>
	/// <param name="index">0-属性 1-成长 2-天赋</param>
	void ShowCockProperty(int index)
	{
		// Tab 2 hides both panels and leaves both tab buttons in the inactive look.
		mCockPropertyRoot.SetActive(index == 0);
		mCockGrowingRoot.SetActive(index == 1);

		mPropertyButtonBg.sprite = mPageButtonSprites[index == 0 ? 1 : 0];
		mGrowingButtonBg.sprite = mPageButtonSprites[index == 1 ? 1 : 0];

		mPropertyButtonTittle.sprite = mPropertySprites[index == 0 ? 1 : 0];
		mGrowingButtonTittle.sprite = mGrowingSprites[index == 1 ? 1 : 0];
	}

	//消息回调
	public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
	{
		if (route == Constant.MSG_COCK_IS_UP_LEVEL)
		{
			// Redraws only the detail panel for the current selection; the grid cells stay as they
			// are.
			ShowCricketInfo(mSelectCockUID);
		}
	}

	//获取子item的大小
	public Vector2 GetItemSize()
	{
		return mCockItem.GetComponent<RectTransform>().rect.size;
	}

	//获取子item的间距
	public Vector2 GetItemGap()
	{
		return new Vector2(10, 10);
	}

	//获取数据的个数
	public int GetAllDataCount()
	{
		// One cell more than the owned slots shows the next locked slot, capped at the table size:
		// 6 slots out of 10 give 7 cells, and 10 slots give 10.
		int count = UserModel.Instance.mCockSlotNumber + 1;
		if (count > StaticDataInterface.CockSlot.GetCount())
			count = StaticDataInterface.CockSlot.GetCount();

		return count;
	}

	//获取每行的个数
	public int GetEachLineCount()
	{
		return 3;
	}

	//根据创建的item的个数创建ui预设
	public List<Transform> CreateUIItems(int count)
	{
		List<Transform> transforms = new List<Transform>();
		// Cleared so that item indices match the transforms returned, in creation order.
		mCockItemList.Clear();

		for (int i = 0; i < count; i++)
		{
			GameObject go = GameObject.Instantiate(mCockItem);
			go.transform.SetParent(mScrollRoot.transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0, 0, 0);
			CockItem cockItem = go.GetComponent<CockItem>();
			mCockItemList.Add(cockItem);

			transforms.Add(go.transform);
		}

		return transforms;
	}

	//刷新数据
	public void UpdateItem(int itemIndex, int dataIndex)
	{
		// Data indices past mCocks get null, which the item shows as an empty or locked slot; the
		// mode flags are set only for real cocks.
		if (dataIndex < mCocks.Count)
		{
			//斗鸡数据
			mCockItemList[itemIndex].InitCockItem(mCocks[dataIndex], dataIndex, CockItemEvent);

			//根据传进来的标题类型去判断内容
			mCockItemList[itemIndex].ShowCockChild(mCurTittle == "Mating");
			mCockItemList[itemIndex].ShowMatingCoolRoot(mCurTittle == "Mating");

		}
		else
		{
			//解锁数据
			mCockItemList[itemIndex].InitCockItem(null, dataIndex, CockItemEvent);
		}
	}

	//点击斗鸡item
	void CockItemEvent(long cockUID, int index)
	{
		// Clicks on every cell, locked or not, go through UpdateSelectItem.
		UpdateSelectItem(cockUID, index);
	}

	//配种
	void OnMatingCock()
	{
		//检查当前是否有斗鸡
		if (mCocks.Count <= 0)
		{
			DialogManager.Instance.AddTipDialog("当前没有可上阵的公鸡");
			return;
		}

		//检查当前斗鸡是否在孵化
		if (ApiHelper.IsCockMating(mSelectCockUID))
		{
			DialogManager.Instance.AddTipDialog("该斗鸡已经在孵化了");
			return;
		}

		//检查是否是重复的斗鸡
		List<long> cocksUIDList = (List<long>)GetParameter("cocksUIDList");
		if (cocksUIDList.Contains(mSelectCockUID))
		{
			DialogManager.Instance.AddTipDialog("不能重复上架同一只斗鸡");
			return;
		}

		//检查冷却时间
		if (UserModel.Instance.mCocks[mSelectCockUID].matingCoolTime > 0)
		{
			DialogManager.Instance.AddTipDialog("斗鸡正在休息");
			return;
		}

		//回调配种界面
		int index = (int)GetParameter("index");
		System.Action<int, long> callBack = (System.Action<int, long>)GetParameter("callBack");
		if (callBack != null)
			callBack(index, mSelectCockUID);
		DialogManager.Instance.DestroyDialog(this);
	}

	//上阵
	void OnTrainCock()
	{
		//检查当前是否有斗鸡
		if (mCocks.Count <= 0)
		{
			DialogManager.Instance.AddTipDialog("当前没有可上阵的公鸡");
			return;
		}

		//检查当前斗鸡是否在训练中
		if (ApiHelper.IsCockTrain(mSelectCockUID))
		{
			DialogManager.Instance.AddTipDialog("该斗鸡已经在训练了");
			return;
		}


		//回调训练界面
		int index = (int)GetParameter("index");
		System.Action<int, long> callBack = (System.Action<int, long>)GetParameter("callBack");
		if (callBack != null)
			callBack(index, mSelectCockUID);
		DialogManager.Instance.DestroyDialog(this);
	}

	//排序斗鸡 index-0 战力 1-品质
	void SortCock(int index)
	{
		switch (index)
		{
			case 0:
				// Fight power is recomputed on each comparison, and negating the result sorts high
				// to low: powers 500 and 800 give CompareTo -1, negated to 1, so 800 comes first.
				mCocks.Sort((MyCockInfo a, MyCockInfo b) =>
				{
					int fightPowerA = GameFunction.GetMyCockFightPower(a.UID);
					int fightPowerB = GameFunction.GetMyCockFightPower(b.UID);
					return -fightPowerA.CompareTo(fightPowerB);
				});
				break;
			case 1:
				// Sorts ascending by the static table's Quality.
				mCocks.Sort((MyCockInfo a, MyCockInfo b) =>
				{
					int qualityA = StaticDataInterface.Cocks.GetCock(a.ID).Quality;
					int qualityB = StaticDataInterface.Cocks.GetCock(b.ID).Quality;
					return qualityA.CompareTo(qualityB);
				});
				break;
		}
	}

	//更新选择的item
	void UpdateSelectItem(long uId, int index)
	{
		// Cells at or past the owned slot count are locked. Clicking one asks the player to pay
		// the next slot's price, looked up by the current slot count, and leaves the selection
		// unchanged.
		if (index >= UserModel.Instance.mCockSlotNumber)
		{
			//解锁新的斗鸡欄位
			int cockSlotPrice = StaticDataInterface.CockSlot.GetCockSlotPrice(UserModel.Instance.mCockSlotNumber);
			DialogManager.Instance.AddPopDialog(string.Format("是否要花费{0}钻石解锁改槽位？", cockSlotPrice), () =>
			{
				ApiHelper.UnlcokCockSlot((int errCode) =>
				{
					if (errCode != (int)ReturnType.SUCCESS)
						return;

					DialogManager.Instance.AddTipDialog("已解锁该槽位");
					// Reloading asks GetAllDataCount again, which now gives one more cell.
					mReuseScrollRectCtrl.ReloadScroll();
				});
			}, () =>
			{

			});

			return;
		}

		//更新选择状态
		mSelectCockUID = uId;
		foreach (CockItem cockItem in mCockItemList)
		{
			// Every item gets the UID and the index and decides its own highlight.
			cockItem.ShowSelect(uId, index);
		}

		//更新属性
		ShowCricketInfo(uId);
	}

	//显示
	void ShowCricketInfo(long uID)
	{
		// An unknown UID, such as zero after a sale, leaves the panel unchanged.
		if (!UserModel.Instance.mCocks.ContainsKey(uID))
			return;

		//获取斗鸡的数据
		MyCockInfo cockInfo = UserModel.Instance.mCocks[uID];
		Static_Cock_t cockData = StaticDataInterface.Cocks.GetCock(cockInfo.ID);
		if (cockData == null)
			return;


		//斗鸡图标
		GameFunction.SetCockInfo(cockInfo.ID, null, mCockIcon, null, null);
		mCockLevel.InitNumber(cockInfo.level);
		mCockChildIndex.InitItem(cockInfo.childIndex);


		//斗鸡名称
		mCockName.text = cockData.Name;


		//斗鸡属性
		CockProperty cockProperty = cockInfo.GetRealData();
		mCockHp.text = string.Format("{0}", (int)cockProperty.hp);
		mCockAttack.text = string.Format("{0}", (int)cockProperty.attack);
		mCockMomentum.text = string.Format("{0}", (int)cockProperty.momentum);
		mCockDefense.text = string.Format("{0}", (int)cockProperty.defense);

		//战力评分
		int fightPower = GameFunction.GetMyCockFightPower(uID);
		mCockFightPower.InitNumber(fightPower);


		//斗鸡资质
		int hp = (int)cockInfo.propertyGrowingUp[CockPropertyType.Hp];
		int atk = (int)cockInfo.propertyGrowingUp[CockPropertyType.Attack];
		int def = (int)cockInfo.propertyGrowingUp[CockPropertyType.Defense];
		int moment = (int)cockInfo.propertyGrowingUp[CockPropertyType.Momentum];

		//资质评分
		mCockHpGrowing.text = string.Format("{0}", hp);
		mCockAttckGrowing.text = string.Format("{0}", atk);
		mCockDefenseGrowing.text = string.Format("{0}", def);
		mCockMomentumGrowing.text = string.Format("{0}", moment);

		//资质品质
		mCockHpGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(hp)];
		mCockAttackGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(atk)];
		mCockDefenseGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(def)];
		mCockMomentumGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(moment)];

		//总资质评分
		int allGrowingScore = GameFunction.GetCockGrowingScore(cockInfo);
		mCockAllGrowing.InitNumber(allGrowingScore);


		//显示必杀技能的图片
		Static_Skill_t skillData = StaticDataInterface.Skill.GetSkill(cockData.Skill);
		if (skillData != null)
			UnityHelper.UpdateSprite("Skill/SkillIcon0/" + skillData.Icon, mSkillIcon);


		//显示斗鸡的普攻
		mSkillAttack0.sprite = mSkillSprites[cockData.Attack1 - 1];
		mSkillAttack1.sprite = mSkillSprites[cockData.Attack2 - 1];


		//显示天赋信息
		for (int i = 0; i < mCockTalentInfos.Count; i++)
		{
			// Talent widgets past the cock's talent count are reset to an empty entry with zero
			// stars.
			if (i < cockInfo.talents.Count)
			{
				mCockTalentInfos[i].InitItem( cockInfo.talents[i].talentID, cockInfo.talents[i].talentStar, i );
			}
			else
			{
				mCockTalentInfos[i].InitItem("", 0, i);
			}
		}

	}

	//出售
	void SellCock()
	{
		//是否有选择要出售的斗鸡
		if (!UserModel.Instance.mCocks.ContainsKey(mSelectCockUID))
		{
			DialogManager.Instance.AddTipDialog("请先选择需要出售的斗鸡");
			return;
		}

		//检查当前斗鸡是否在孵化
		if (ApiHelper.IsCockMating(mSelectCockUID))
		{
			DialogManager.Instance.AddTipDialog("孵化中的斗鸡不能出售");
			return;
		}

		//检查当前斗鸡是否在训练
		if (ApiHelper.IsCockTrain(mSelectCockUID))
		{
			DialogManager.Instance.AddTipDialog("训练中的斗鸡不能出售");
			return;
		}


		//获取出售的价格
		int cockID = UserModel.Instance.mCocks[mSelectCockUID].ID;
		Static_Cock_t cockInfo = StaticDataInterface.Cocks.GetCock(cockID);
		if (cockInfo == null)
			return;

		string tip = string.Format("确定要以{0}铜币出售该斗鸡吗？", cockInfo.Price);
		DialogManager.Instance.AddPopDialog(tip, () =>
		{
			// The sold UID is removed from mCocks, the list is reloaded (InitComponent only once), and
			// the first remaining cock is selected, or none and the info panel hidden.
			ApiHelper.SellCock(mSelectCockUID, (int errCode) =>
			{
				if (errCode != (int)ReturnType.SUCCESS)
					return;

				//出售成功，把这只斗鸡移除
				for (int i = 0; i < mCocks.Count; i++)
				{
					// Stops at the first matching UID, so only one entry is removed.
					if (mCocks[i].UID == mSelectCockUID)
					{
						mCocks.RemoveAt(i);
						break;
					}
				}

				//重新设置ui
				mReuseScrollRectCtrl.ReloadScroll();
				mSelectCockUID = 0;
				if (mCocks.Count > 0)
					UpdateSelectItem(mCocks[0].UID, 0);
				mCockInfoRoot.SetActive(mCocks.Count > 0);

			});
		}, () =>
		{

		});
	}
	//斗鸡属性的提示
	public void PropertyClick(string parameter)
	{
		AudioManager.Instance.PlayDefaultClickSound();

		// Unknown parameters leave the tip empty, and the tip dialog still opens.
		string tip = "";
		switch (parameter)
		{
			case "attack":
				tip = "攻击越高，对敌人造成的伤害就越高";
				break;
			case "hp":
				tip = "耐力越高，自身能承受的伤害总量就越高";
				break;
			case "momentum":
				tip = "气势越高，被击倒的概率就越低，起身概率也会更高";
				break;
			case "defense":
				tip = "防御越高，自身受到的伤害就越低";
				break;
			case "fightPower":
				tip = "当前等级下四种属性的综合评分";
				break;
			case "attackGrowing":
				tip = "攻击资质越高，升级时攻击的提升幅度就越高";
				break;
			case "defenseGrowing":
				tip = "防御资质越高，升级时防御的提升幅度就越高";
				break;
			case "hpGrowing":
				tip = "耐力资质越高，升级时耐力的提升幅度就越高";
				break;
			case "momentumGrowing":
				tip = "气势资质越高，升级时气势的提升幅度就越高";
				break;
			case "allGrowing":
				tip = "资质评分越高，则越值得培养";
				break;
			default:
				break;
		}
		Dictionary<string, object> paramsDic = new Dictionary<string, object>
		{
			{ "tip", tip }
		};
		DialogManager.Instance.CreateDialog(Constant.CockPropertyTipDialog, paramsDic);
	}
}
