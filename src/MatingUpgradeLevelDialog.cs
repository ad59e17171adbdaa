/*
 * Compares the player's current hatching level with the next one, using static Mating rows for max
 * growth and talent star-up chance, and lists the upgrade cost. The costs come from the current
 * level's row, while the next row supplies only the preview values. At the last level, the
 * next-level fields, the cost section and the upgrade button are hidden. A successful upgrade call
 * rebuilds the view and emits MSG_UPGRADE_LEVEL_MATING.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 交配
/// </summary>
public class MatingUpgradeLevelDialog : BaseDialog
{
    public Text mCueLevel;
    public Text mNextLevel;
    public Text mCurGroup;
    public Text mNextGroup;
    public Text mCurStar;
    public Text mNextStar;
    public PropsWidget mCostGold;
    public PropsWidget[] mPropsWidgets;
    public Image mButtonUpgradeLevelImage;
    public Sprite[] mButtonSprites;

    // Start is called before the first frame update
    void Start()
    {
        InitUI();
    }

    void InitUI()
    {
        int curLevel = UserModel.Instance.mMatintLevel;
        Static_Mating_t cur = StaticDataInterface.Mating.GetMating(curLevel);
        mCueLevel.text = string.Format("{0}", curLevel);
        mCurGroup.text = string.Format("{0}", cur.MaxGrowUp);
        // The stored value is shown with a percent sign appended, so 15 displays as 15%.
        mCurStar.text = string.Format("{0}%", cur.TalentUpStarProbability);
        if (StaticDataInterface.Mating.IsMaxLevel(curLevel))
        {
            mNextLevel.transform.parent.gameObject.SetActive(false);
            mNextGroup.transform.parent.gameObject.SetActive(false);
            mNextStar.transform.parent.gameObject.SetActive(false);
            // Hides the object two levels above the gold widget, which takes the whole cost
            // section with it.
            mCostGold.transform.parent.parent.gameObject.SetActive(false);
            mButtonUpgradeLevelImage.transform.parent.transform.gameObject.SetActive(false);
        }
        else
        {
            Static_Mating_t next = StaticDataInterface.Mating.GetMating(curLevel + 1);
            mNextLevel.transform.parent.gameObject.SetActive(true);
            mNextLevel.text = string.Format("{0}", curLevel + 1);
            mNextGroup.transform.parent.gameObject.SetActive(true);
            mNextGroup.text = string.Format("{0}", next.MaxGrowUp);
            mNextStar.transform.parent.gameObject.SetActive(true);
            mNextStar.text = string.Format("{0}%", next.TalentUpStarProbability);

            mCostGold.ShowMySelfNumber(Constant.Gold_ID, cur.CostGold);
            // The gold entry shows only when the current row charges a positive amount of gold.
            mCostGold.transform.parent.parent.gameObject.SetActive(cur.CostGold > 0);
            List<int> costPropIDs = new List<int>();
            List<int> costPropCounts = new List<int>();
            // CostProps and CostPropsCount are parallel semicolon-separated lists: IDs 101;102
            // with counts 3;5 mean 3 of item 101 and 5 of item 102.
            Utils.ParseStrings(cur.CostProps, ref costPropIDs, ';');
            Utils.ParseStrings(cur.CostPropsCount, ref costPropCounts, ';');
            // Widgets past the number of cost items are hidden, and cost items beyond the widget
            // count are not shown.
            for (int i = 0; i < mPropsWidgets.Length; i++)
            {
                if (i < costPropIDs.Count)
                {
                    mPropsWidgets[i].ShowMySelfNumber(costPropIDs[i], costPropCounts[i]);
                }
                mPropsWidgets[i].gameObject.SetActive(i < costPropIDs.Count);
            }
            mButtonUpgradeLevelImage.transform.parent.transform.gameObject.SetActive(true);
            // The second sprite is used when the next level has a higher Star than the current
            // one; otherwise the first is used.
            mButtonUpgradeLevelImage.sprite = mButtonSprites[next.Star > cur.Star ? 1 : 0];
            mButtonUpgradeLevelImage.SetNativeSize();
        }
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
                ApiHelper.UpgradeMating((errCode) =>
                {
                    if (errCode != (int)ReturnType.SUCCESS)
                    {
                        return;
                    }
                    // InitUI reads the level from UserModel again, so the view is rebuilt from the
                    // model's current state.
                    InitUI();
                    MessageManager.Instance.EmitMessage(Constant.MSG_UPGRADE_LEVEL_MATING);
                });
                break;
        }
    }
}
