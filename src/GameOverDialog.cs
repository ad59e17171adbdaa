/*
 * Builds the end-of-level result dialog. Start reads the dialog parameters, switches between the
 * win and lose roots, shows the cock used, reports the outcome to analytics and, on a win, fills
 * reward widgets from the level's static data. ButtonClick requests the level reward, passing true
 * only after a reward ad's callback, then closes all dialogs and loads the main scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameOverDialog : BaseDialog
{
    public GameObject mBattleWinRoot;
    public GameObject mBattleLoseRoot;
    public CockItem mBattleCockItem;
    public PropsWidget[] mPropsWidgets;

    int mGroupID;
    int mLevelID;
    // Use this for initialization
    void Start()
    {
        InitUI();
    }

    void InitUI()
    {
        var isWin = (bool)base.GetParameter("isWin");
        mBattleWinRoot.SetActive(isWin);
        mBattleLoseRoot.SetActive(!isWin);

        mGroupID = (int)base.GetParameter("groupID");
        mLevelID = (int)base.GetParameter("levelID");
        var cockUID = (long)base.GetParameter("cockUID");
        mBattleCockItem.InitCockItem(UserModel.Instance.mCocks[cockUID], 0, null);

        //数据统计
        DataAnalyticsManager.Instance.Level(mGroupID * 1000 + mLevelID, isWin ? 1 : 2);

        if (!isWin)
            return;

        var levelData = StaticDataInterface.GameLevel.GetGameLevel(mGroupID, mLevelID);
        if (levelData == null)
            return;

        //显示奖励
        int index = 0;
        //隐藏之前奖励
        for (int i = 0; i < mPropsWidgets.Length; i++)
        {
            mPropsWidgets[i].gameObject.SetActive(false);
        }

        if (levelData.RewardGold > 0)
        {
            mPropsWidgets[index].ShowPropNumber(Constant.Gold_ID, levelData.RewardGold);
            mPropsWidgets[index].gameObject.SetActive(true);
            index++;
        }

        // The experience shown is the configured factor times the level's physical cost: a factor
        // of 5 and a cost of 6 shows 30.
        var userExpConvert = StaticDataInterface.Configs.GetIntDataById("PhysicalConvertExp");
        mPropsWidgets[index].ShowPropNumber(Constant.UserExp_ID, userExpConvert * levelData.CostPhysical);
        mPropsWidgets[index].gameObject.SetActive(true);
        index++;

        var rewardIDs = new List<int>();
        Utils.ParseStrings(levelData.RewardProps, ref rewardIDs);
        var rewardCounts = new List<int>();
        Utils.ParseStrings(levelData.RewardPropsCount, ref rewardCounts);
        // Reward IDs and counts are paired by list position.
        for (int i = 0; i < rewardIDs.Count; i++)
        {
            mPropsWidgets[index].ShowPropNumber(rewardIDs[i], rewardCounts[i]);
            mPropsWidgets[index].gameObject.SetActive(true);
            index++;
        }

        //胜利之后显示双倍领取按钮
        if (isWin)
        {
            DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_StageReward);
        }
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        if (parameter == "oneGold")
        {
            ApiHelper.ReciveGameLevelReward(mGroupID, mLevelID, false);
        }
        else if (parameter == "threeGold")
        {
            //显示广告
            GameFunction.ShowRewardAd(DataConstant.AdPosition_StageReward, () =>
            {
                ApiHelper.ReciveGameLevelReward(mGroupID, mLevelID, true);
            });
        }

        // Every parameter, including an unrecognised one, ends here. All dialogs close, the main
        // scene loads, and the group dialog is recorded as the one to open.
        DialogManager.Instance.DestroyAllDialog(null, false);
        UnityHelper.LoadSceneAsync(Constant.MainScene);
        RunningManager.Instance.OpenDialog = Constant.GameLevelGroupDialog;
    }
}
