/*
 * Shows the current training level beside the next one, with their cock level caps and added
 * experience, plus the cost and the upgrade button. InitUI runs at Start and again after each
 * successful upgrade. A missing config row for the next level is treated as the top level. The
 * cost comes from the current level's row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainUpgradeLevelDialog : BaseDialog
{
    public Text mCueLevel;
    public Text mNextLevel;

    public Text mCurLimitLevel;
    public Text mNextLimitLevel;

    public Text mCurAddExp;
    public Text mNextAddExp;

    public PropsWidget mCostGold;
    public PropsWidget[] mPropsWidgets;

    public Image mButtonUpgradeLevelImage;

    public Sprite[] mButtonSprites;

    void Start()
    {
        InitUI();
    }

    private void InitUI()
    {
        int curLevel = UserModel.Instance.mTrainLevel;
        Static_Train_t curTrain = StaticDataInterface.Train.GetTrain(curLevel);

        mCueLevel.text = string.Format("{0}", curLevel);
        mCurLimitLevel.text = string.Format("{0}", curTrain.CockMaxLevel);
        mCurAddExp.text = string.Format("{0}", curTrain.AddExp);

        // No row for curLevel + 1 means the top level, so the next-level values, the cost and the
        // upgrade button are hidden.
        if (StaticDataInterface.Train.GetTrain(curLevel + 1) == null)
        {
            mNextLevel.transform.parent.gameObject.SetActive(false);
            mNextLimitLevel.transform.parent.gameObject.SetActive(false);
            mNextAddExp.transform.parent.gameObject.SetActive(false);

            mCostGold.transform.parent.gameObject.SetActive(false);

            mButtonUpgradeLevelImage.transform.parent.gameObject.SetActive(false);

            return;
        }

        Static_Train_t nextTrain = StaticDataInterface.Train.GetTrain(curLevel + 1);
        mNextLevel.transform.parent.gameObject.SetActive(true);
        mNextLevel.text = string.Format("{0}", curLevel + 1);

        mNextLimitLevel.transform.parent.gameObject.SetActive(true);
        mNextLimitLevel.text = string.Format("{0}", nextTrain.CockMaxLevel);

        mNextAddExp.transform.parent.gameObject.SetActive(true);
        mNextAddExp.text = string.Format("{0}", nextTrain.AddExp);

        // Shows the gold needed, coloured by whether the user's gold covers it; the group is
        // hidden when the cost is 0.
        mCostGold.ShowMySelfNumber(Constant.Gold_ID, curTrain.CostGold);
        mCostGold.transform.parent.parent.gameObject.SetActive(curTrain.CostGold > 0);

        List<int> propsIDs = new List<int>();
        List<int> count = new List<int>();
        // Ids and counts are parallel ';'-separated lists. "101;102" with "3;5" fills widget 0
        // with prop 101 needing 3 and widget 1 with prop 102 needing 5, and hides the rest. Ids
        // beyond the widget count are not shown.
        Utils.ParseStrings(curTrain.CostPropsIDs, ref propsIDs, ';');
        Utils.ParseStrings(curTrain.CostPropsCount, ref count, ';');
        for (int i = 0; i < mPropsWidgets.Length; ++i)
        {
            if (i < propsIDs.Count)
            {
                mPropsWidgets[i].ShowMySelfNumber(propsIDs[i], count[i]);
            }

            mPropsWidgets[i].gameObject.SetActive(i < propsIDs.Count);
        }

        mButtonUpgradeLevelImage.transform.parent.gameObject.SetActive(true);
        // Sprite 1 is used when the next level has a higher Star than the current one, otherwise
        // sprite 0.
        mButtonUpgradeLevelImage.sprite = mButtonSprites[nextTrain.Star > curTrain.Star ? 1 : 0];
        mButtonUpgradeLevelImage.SetNativeSize();
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "upLevel":
                ApiHelper.UpgradeLevelTrain((int errCode) =>
                {
                    // A failed upgrade leaves the dialog as it was; on success InitUI redraws it
                    // for the new level before the message is emitted.
                    if (errCode != (int)ReturnType.SUCCESS)
                    {
                        return;
                    }

                    InitUI();

                    MessageManager.Instance.EmitMessage(Constant.MSG_UPGRADE_LEVEL_TRAIN);
                });
                break;
        }
    }
}
