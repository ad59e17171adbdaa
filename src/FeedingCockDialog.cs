/*
 * Shows the feeding screen for one cock, chosen by the "cockUID" parameter as a key into
 * UserModel. InitUI fills in fight power, the feeding prop choices, level, experience, current and
 * next-level stats, normal attacks, skill icon and talents from that entry and the static tables.
 * A prop click only records the chosen prop ID. The feed button sends that ID and the UID through
 * ApiHelper.FeedingCock. On success InitUI runs again with isShow true, so changed talents play
 * their unlock effect, and a level rise shows a tip and emits MSG_COCK_IS_UP_LEVEL.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
   喂养斗鸡的对话框
*/
public class FeedingCockDialog : BaseDialog
{

	//Ui属性
	public Image mCockIcon;//斗鸡图标
	public Image mCockAttack0;//斗鸡普攻图标
	public Image mCockAttack1;//斗鸡普攻图标
	/// <summary>
	/// Indexed by a cock's Attack1 or Attack2 minus one, so a value of 1 picks the first sprite.
	/// </summary>
	public Sprite[] mNormalAttackSprites;//普攻图标集合
	public NumberWidget mCockLevel;//斗鸡等级
	public Image mExpSlider;//当前斗鸡的经验进度条
	public Text mExpValue;//斗鸡经验值
	public Text mCurAttack;//当前攻击
	public Text mNextAttack;//下级攻击
	public Text mCurDefense;//当前防御
	public Text mNextDefense;//下级防御
	public Text mCurHp;//当前生命
	public Text mNextHp;//下级生命
	public Text mCurMomentum;//当前气势
	public Text mNextMomentum;//下级气势
	public NumberWidget mFightPower;//战力评分	
	public Image mSkillIcon;//必杀技能图片
	public List<TalentWidget> mCockTalentInfos;//天赋集合
	public PropsWidget[] mPropsWidgets;//道具图片集合

	/// <summary>
	/// Set once in Start and used as the key for every refresh and every feed request.
	/// </summary>
	private long mCockUId;//当前要喂养的斗鸡ID
	/// <summary>
	/// Holds the first feeding prop until PropClickEvent changes it; FeedingCock sends whatever is
	/// stored here.
	/// </summary>
	private int mSelectPropId;//当前选择的道具ID
	/// <summary>
	/// Feeding props in table order; entry i drives widget i in mPropsWidgets.
	/// </summary>
	private List<Static_Props_t> mProps;//道具喂养

	void Start()
	{
		//获取传入的参数
		mCockUId = (long)GetParameter("cockUID");

		//初始化数据
		mProps = StaticDataInterface.Props.GetPropsByType(PropsType.Feeding);
		// The first feeding prop is the default selection, so the Feeding type is expected to have
		// at least one entry.
		mSelectPropId = mProps[0].ID;

		// False on opening because nothing has changed yet, so no talent unlock effect plays.
		InitUI(false);
	}

	//初始化
	void InitUI(bool isShow)
	{
		//战力评分
		mFightPower.InitNumber(GameFunction.GetMyCockFightPower(mCockUId));

		//道具
		for (int i = 0; i < mPropsWidgets.Length; i++)
		{
			// Widgets past the prop count are hidden; with four widgets and three props, the
			// fourth is turned off and gets no click handler.
			mPropsWidgets[i].gameObject.SetActive(i < mProps.Count);
			if (i < mProps.Count)
			{
				mPropsWidgets[i].ShowMySelfNumber(mProps[i].ID, 1, (int propID) => 
				{
					PropClickEvent(propID);
				});
				// Every shown widget receives the same selected ID and marks itself against it.
				mPropsWidgets[i].ShowSelect(mSelectPropId);
			}
		}

		//获取斗鸡数据
		MyCockInfo cockInfo = UserModel.Instance.mCocks[mCockUId];
		int curLevel = cockInfo.level;
		Static_CockLevel_t curCockLevel = StaticDataInterface.CockLevel.GetCockLevel(curLevel);
		// Without a level row the method stops here: fight power and the prop row are already
		// drawn, and the rest keeps its previous contents.
		if (curCockLevel == null)
			return;

		//icon
		GameFunction.SetCockInfo(cockInfo.ID, null, mCockIcon, null, null);

		//经验进度
		mExpSlider.fillAmount = cockInfo.curExp / curCockLevel.Exp;
		mExpValue.text = string.Format("{0} / {1}", cockInfo.curExp, curCockLevel.Exp);


		//计算当前的属性
		float cockGrowingUpCoefficient = StaticDataInterface.Configs.GetFloatDataById("CockGrowingUpCoefficient");
		Static_Cock_t cockInfoData = StaticDataInterface.Cocks.GetCock(cockInfo.ID);
		// The stats the rest of the game uses (CockInfo.GetRealData): base * (growth * coefficient + 1)^level.
		CockProperty cockProperty = cockInfo.GetRealData();
		// The int cast truncates, so 133.9 is shown as 133.
		int curAttack = (int)cockProperty.attack;
		int curDefense = (int)cockProperty.defense;
		int curHp = (int)cockProperty.hp;
		int curMomentum = (int)cockProperty.momentum;


		//设置显示
		mCockLevel.InitNumber(curLevel);
		mCurAttack.text = string.Format("{0}", curAttack);
		mCurDefense.text = string.Format("{0}", curDefense);
		mCurHp.text = string.Format("{0}", curHp);
		mCurMomentum.text = string.Format("{0}", curMomentum);


		//普攻按钮
		mCockAttack0.overrideSprite = mNormalAttackSprites[cockInfoData.Attack1 - 1];
		mCockAttack1.overrideSprite = mNormalAttackSprites[cockInfoData.Attack2 - 1];


		//必杀技能图片
		Static_Skill_t skillData = StaticDataInterface.Skill.GetSkill(cockInfoData.Skill);
		if (skillData != null)
			UnityHelper.UpdateSprite("Skill/SkillIcon0/" + skillData.Icon, mSkillIcon);


		//显示天赋信息
		for (int i = 0; i < mCockTalentInfos.Count; i++)
		{
			// Captured before InitItem so the old ID can be compared with the new one.
			string tempTalentID = mCockTalentInfos[i].GetTalentID();
			if (i < cockInfo.talents.Count)
			{
				mCockTalentInfos[i].InitItem(cockInfo.talents[i].talentID, cockInfo.talents[i].talentStar, i);
			}
			else
			{
				// Slots past the cock's talent count get an empty ID and zero stars.
				mCockTalentInfos[i].InitItem("", 0, i);
			}

			//判断天赋信息是否发生改变
			if (mCockTalentInfos[i].GetTalentID() != tempTalentID && isShow)
			{
				// A changed talent plays the unlock effect only after a successful feed (isShow
				// true), never on the first draw.
				mCockTalentInfos[i].ShowUnlock();
			}
		}


		//下一等级的属性
		bool isMaxLevel = StaticDataInterface.CockLevel.IsCockMaxLevel(curLevel);
		// The parent of each next-value text is toggled, so the whole next-level row is hidden at
		// max level.
		mNextAttack.transform.parent.gameObject.SetActive(!isMaxLevel);
		mNextDefense.transform.parent.gameObject.SetActive(!isMaxLevel);
		mNextHp.transform.parent.gameObject.SetActive(!isMaxLevel);
		mNextMomentum.transform.parent.gameObject.SetActive(!isMaxLevel);
		//设置显示
		if (!isMaxLevel)
		{
			// Same formula as the current stats with level + 1.
			int nextLevel = curLevel + 1;
			// Example: growth 10, coefficient 0.01, base attack 100, next level 3 gives (10 × 0.01
			// + 1)^3 × 100 = 133.1, shown as 133.
			int nextAttack = (int)(System.Math.Pow(cockInfo.propertyGrowingUp[CockPropertyType.Attack] * cockGrowingUpCoefficient + 1, nextLevel) * cockInfoData.Attack);
			int nextDefense = (int)(System.Math.Pow(cockInfo.propertyGrowingUp[CockPropertyType.Defense] * cockGrowingUpCoefficient + 1, nextLevel) * cockInfoData.Defense);
			int nextHp = (int)(System.Math.Pow(cockInfo.propertyGrowingUp[CockPropertyType.Hp] * cockGrowingUpCoefficient + 1, nextLevel) * cockInfoData.Hp);
			int nextMomentum = (int)(System.Math.Pow(cockInfo.propertyGrowingUp[CockPropertyType.Momentum] * cockGrowingUpCoefficient + 1, nextLevel) * cockInfoData.Momentum);
			mNextAttack.text = string.Format("{0}", nextAttack);
			mNextDefense.text = string.Format("{0}", nextDefense);
			mNextHp.text = string.Format("{0}", nextHp);
			mNextMomentum.text = string.Format("{0}", nextMomentum);
		}
	}


	//点击道具
	void PropClickEvent(int propID)
	{
		// Passes the chosen ID to every widget, hidden ones included, then stores it for the next
		// feed request.
		for (int i = 0; i < mPropsWidgets.Length; i++)
		{
			mPropsWidgets[i].ShowSelect(propID);
		}
		mSelectPropId = propID;
	}

	//喂养
	void FeedingCock()
	{
		// Read before the request so the level seen in the callback can be compared with it; a
		// feed that crosses several levels still gives one tip and one message.
		int oldLevel = UserModel.Instance.mCocks[mCockUId].level;

		ApiHelper.FeedingCock(mCockUId, mSelectPropId, (int errCode) =>
		{
			// On any error code nothing is redrawn and no tip is shown.
			if (errCode != (int)ReturnType.SUCCESS)
				return;

			//重新设置属性显示
			InitUI(true);

			int newLevel = UserModel.Instance.mCocks[mCockUId].level;
			if (newLevel > oldLevel)
			{
				//显示飘字提示
				DialogManager.Instance.AddTipDialog(string.Format("斗鸡升到{0}级了", newLevel));

				//派发升级的消息
				MessageManager.Instance.EmitMessage(Constant.MSG_COCK_IS_UP_LEVEL);
			}
		});
	}


	//按钮事件
	public void ButtonClick(string parameter)
	{
		AudioManager.Instance.PlayDefaultClickSound();
		// Unrecognised parameters only play the click sound.
		switch (parameter)
		{
			case "close":
				DialogManager.Instance.DestroyDialog(this);
				break;
			case "feedCock":
				FeedingCock();
				break;
			// Both attack cases look up the static cock row by the owned cock's ID; NormalSkill0
			// passes Attack1 and NormalSkill1 passes Attack2 as AttackIndex.
			case "NormalSkill0":
				{
					Static_Cock_t cockInfoData = StaticDataInterface.Cocks.GetCock(UserModel.Instance.mCocks[mCockUId].ID);
					if (cockInfoData == null)
						return;

					Dictionary<string, object> paramsDic = new Dictionary<string, object>();
					paramsDic.Add("AttackIndex", cockInfoData.Attack1);
					DialogManager.Instance.CreateDialog(Constant.CockNormalAttackDialog, paramsDic);
				}
				break;
			case "NormalSkill1":
				{
					Static_Cock_t cockInfoData = StaticDataInterface.Cocks.GetCock(UserModel.Instance.mCocks[mCockUId].ID);
					if (cockInfoData == null)
						return;

					Dictionary<string, object> paramsDic = new Dictionary<string, object>();
					paramsDic.Add("AttackIndex", cockInfoData.Attack2);
					DialogManager.Instance.CreateDialog(Constant.CockNormalAttackDialog, paramsDic);
				}
				break;
		}
	}
}
