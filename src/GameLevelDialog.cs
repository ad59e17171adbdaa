/*
 * Shows the levels of one chapter and the rewards of the selected level, and starts a battle. It
 * reads "groupID" and "levelID" from the dialog parameters, places one GameLevelItem per level on
 * slots under the level root, then selects the given level, which marks it and fills the reward
 * widgets. It also shows the chapter name and the map image for the chapter's city. The "fighting"
 * button checks the level's physical power cost and offers a reward ad when power is short.
 * Otherwise it asks the server to enter the battle and loads the battle scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLevelDialog : BaseDialog
{
    public Image[] mMaps;
    public Text mChapterName;
    public PropsWidget[] mPropsWidgets;
    public GameObject mLevelItem;
    public Transform mLevelRoot;
    private List<GameLevelItem> mLevelItems = new List<GameLevelItem>();
    /// <summary>
    /// Group and level of the current selection; LevelItemClick sets them and StartBattle reads
    /// them.
    /// </summary>
    private int mGroupId;
    private int mLevelId;

    void Start()
    {
        this.InitGameLevel();
    }

    private void InitGameLevel()
    {
        // The casts need both parameters present and boxed as int, as
        // GameLevelGroupDialog.OpenGameLevel supplies them.
        int groupID = (int)this.GetParameter("groupID");
        int levelID = (int)this.GetParameter("levelID");

        List<Transform> levelRoot = new List<Transform>();
        foreach (Transform child in this.mLevelRoot)
        {
            levelRoot.Add(child);
        }

        List<int> levelIds = StaticDataInterface.GameLevel.GetAllLevelIDs(groupID);
        for (int i = 0; i < levelIds.Count; i++)
        {
            // The first level uses slot 0 and level i uses slot 2i+1, so levels land on slots 0,
            // 3, 5, 7 and slots 1, 2, 4, 6 stay empty. Placement stops once the slot index runs
            // past the children.
            int index = i > 0 ? i * 2 + 1 : 0;
            if (index >= levelRoot.Count)
            {
                break;
            }
            GameObject levelObj = Instantiate(this.mLevelItem);

            levelObj.transform.SetParent(levelRoot[index]);
            levelObj.transform.localScale = Vector3.one;
            levelObj.transform.localPosition = Vector3.zero;

            var item = levelObj.GetComponent<GameLevelItem>();
            item.InitItem(groupID, levelIds[i], this.LevelItemClick);
            this.mLevelItems.Add(item);
            // Each new item marks the first level. LevelItemClick below then replaces this with
            // the requested level.
            item.ShowSelectFlag(levelIds[0]);
        }
        this.LevelItemClick(groupID, levelID);

        Static_Chapter_t chapterItem = StaticDataInterface.Chapter.GetChapter(groupID);
        if (chapterItem == null)
        {
            return;
        }
        this.mChapterName.text = chapterItem.ChapterName;
        for (int i=0;i< this.mMaps.Length; i++)
        {
            // CityID is 1-based: CityID 2 shows mMaps[1] and hides every other map.
            this.mMaps[i].gameObject.SetActive(chapterItem.CityID - 1 == i);
        }
    }

    private void LevelItemClick(int groupID, int levelID)
    {
        this.mGroupId = groupID;
        this.mLevelId = levelID;
        for (int i = 0; i < this.mLevelItems.Count; i++)
        {
            this.mLevelItems[i].ShowSelectFlag(levelID);
        }

        Static_Gamelevel_t gameLevelItem = StaticDataInterface.GameLevel.GetGameLevel(groupID, levelID);
        if (gameLevelItem == null)
        {
            return;
        }
        // Counts the reward widgets in use. Gold takes widget 0 when the level gives any, and the
        // props fill the widgets after it.
        int index = 0;
        for (int i = 0; i < this.mPropsWidgets.Length; i++)
        {
            this.mPropsWidgets[i].gameObject.SetActive(false);
        }
        if (gameLevelItem.RewardGold> 0)
        {
            this.mPropsWidgets[0].ShowPropNumber(Constant.Gold_ID, gameLevelItem.RewardGold);
            this.mPropsWidgets[0].gameObject.SetActive(true);
            index = 1;
        }
        List<int> propsIDs = new List<int>();
        Utils.ParseStrings(gameLevelItem.RewardProps, ref propsIDs, ';');
        List<int> propsCounts = new List<int>();
        Utils.ParseStrings(gameLevelItem.RewardPropsCount, ref propsCounts, ';');
        // RewardProps and RewardPropsCount are paired by position, and gold plus the props must
        // fit in mPropsWidgets.
        for (int i= 0; i < propsIDs.Count; i++)
        {
            this.mPropsWidgets[index].ShowPropNumber(propsIDs[i], propsCounts[i]);
            this.mPropsWidgets[index].gameObject.SetActive(true);
            index++;
        }
    }

    private void StartBattle()
    {
        Static_Gamelevel_t gameLevelItem = StaticDataInterface.GameLevel.GetGameLevel(this.mGroupId, this.mLevelId);
        if(gameLevelItem == null)
        {
            DialogManager.Instance.AddTipDialog(string.Format("不存在的关卡数据:groupID:{0},levelID:{1}", this.mGroupId, this.mLevelId));
            return;
        }
        // When power is short the battle is not entered. After the ad, power is raised by the gap
        // to the StartPhysicalPower config value: 3 power against a value of 30 adds 27.
        if (UserModel.Instance.mPhysicalPower < gameLevelItem.CostPhysical)
        {
            DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_RecoverStageEnergy);
            DialogManager.Instance.AddPopDialog("体力不足，是否观看广告恢复体力？", () =>
            {
                GameFunction.ShowRewardAd(DataConstant.AdPosition_RecoverStageEnergy, () =>
                {
                    ApiHelper.UpdatePhysicalPower(StaticDataInterface.Configs.GetLongDataById("StartPhysicalPower") - UserModel.Instance.mPhysicalPower);
                    DialogManager.Instance.AddTipDialog("体力已恢复");
                });
            }, () => { });
            return;
        }

        // The scene changes only after the server accepts the entry, and every dialog is destroyed
        // first.
        ApiHelper.EntryBattle(this.mGroupId, this.mLevelId, (errCode) => {
            if(errCode != (int)ReturnType.SUCCESS)
            {
                return;
            }
            DialogManager.Instance.DestroyAllDialog();
            UnityHelper.LoadSceneAsync(Constant.BattleScene);
        });
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "fighting":
                this.StartBattle();
                break;
            // This button closes every dialog, not just this one.
            case "quite":
                DialogManager.Instance.DestroyAllDialog();
                break;
        }
    }

    public void GM_Buttonclick(string parameter)
    {
    }
}
