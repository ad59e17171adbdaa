/*
 * Shows one reward box of the daily task point row, chosen by an index into the reward row for the
 * user's level. InitItem reads the point threshold at that index and shows the prop for it. It
 * then shows either the claimed marker or, when the user's finished task points reach the
 * threshold, the receive marker. ButtonClick asks the server to claim the reward, then re-runs
 * InitItem and, for index 0 only, opens the reward dialog listing the props.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialyTaskRewardItem : MonoBehaviour
{
    public PropsWidget mPropsWidget;
    public Text mPointNumber;
    public GameObject mCompleteRoot;
    public GameObject mReceiveRoot;

    /// <summary>
    /// Position of the threshold in PointNumber; it is also the id sent to the server when
    /// claiming.
    /// </summary>
    private int mIndex;
    /// <summary>
    /// Looked up by InitItem and read by ShowReward, so InitItem must run before any claim.
    /// </summary>
    private Static_DailyTaskReward_t mDailyTaskReward;

    // Use this for initialization
    void Start ()
    {
		
	}

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void InitItem(int index)
    {
        this.mIndex = index;
        this.mDailyTaskReward = StaticDataInterface.DailyTaskReward.GetDailyTaskReward(UserModel.Instance.mUserLevel);
        if(this.mDailyTaskReward == null)
        {
            return;
        }
        List<int> pointNumber = new List<int>();
        Utils.ParseStrings(this.mDailyTaskReward.PointNumber, ref pointNumber, ';');
        // The index must lie inside the PointNumber list; DailyTaskDialog only passes indexes
        // below its count.
        int needPointNumber = pointNumber[index];
        this.mPointNumber.text = string.Format("{0}", needPointNumber);
        // Index 0 shows the first prop of the row, index 1 shows gold and index 2 shows diamond.
        // Other indexes leave the widget as it was, and all show a count of 0.
        if (index == 0)
        {
            // The first prop id of the list is shown, with a display count of 0.
            List<int> propsIDs = new List<int>();
            Utils.ParseStrings(this.mDailyTaskReward.PropsIds, ref propsIDs, ';');
            this.mPropsWidget.ShowPropNumber(propsIDs.Count > 0 ? propsIDs[0] : 0, 0);
        }
        else if (index == 1)
        {
            this.mPropsWidget.ShowPropNumber(Constant.Gold_ID, 0);
        }
        else if (index == 2)
        {
            this.mPropsWidget.ShowPropNumber(Constant.Diamond_ID, 0);
        }

        // Both markers are cleared first, so a refresh never leaves a stale marker on.
        this.mCompleteRoot.SetActive(false);
        this.mReceiveRoot.SetActive(false);
        // A key equal to this index in mDailyTaskRewards marks the box as claimed.
        if (UserModel.Instance.mDailyTaskRewards.ContainsKey(index))
        {
            this.mCompleteRoot.SetActive(true);
        }
        else
        {
            // Same sum as in DailyTaskDialog: 40 finished points against a threshold of 30 turns
            // the receive marker on.
            int Point=0;
            foreach (var kp in StaticDataInterface.DailyTask.GetAllDailyTask())
            {
                if (UserModel.Instance.mDailyTasks.ContainsKey((TaskType)kp.Value.TaskType) &&
                    UserModel.Instance.mDailyTasks[(TaskType)kp.Value.TaskType] >= kp.Value.FinishCondition)
                {
                    Point+= kp.Value.RewardPoint;
                }                
            }
            this.mReceiveRoot.SetActive(Point >= needPointNumber);
        }
    }

    private void ShowReward()
    {
        // Only the first box opens the reward dialog; the gold and diamond boxes return without
        // showing anything.
        if(this.mIndex != 0)
        {
            return;
        }
        RewardInfo rewardInfo = new RewardInfo();
        rewardInfo.propsIDs = new List<int>();
        rewardInfo.propsCounts = new List<int>();
 
        List<int> propsIDs = new List<int>();
        Utils.ParseStrings(this.mDailyTaskReward.PropsIds, ref propsIDs, ';');
        List<int> propsCounts = new List<int>();
        Utils.ParseStrings(this.mDailyTaskReward.PropsNumber, ref propsCounts, ';');
        // PropsIds and PropsNumber are paired by position, so PropsNumber needs at least as many
        // entries as PropsIds.
        for(int i = 0; i < propsIDs.Count; i++)
        {
            rewardInfo.propsIDs.Add(propsIDs[i]);
            rewardInfo.propsCounts.Add(propsCounts[i]);
        }
        var parameters = new Dictionary<string, object>();
        parameters.Add("rewardInfo", rewardInfo);
        DialogManager.Instance.CreateDialog(Constant.ReceiveRewardDialog, parameters);
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        ApiHelper.ReceiveDialyTaskReward(this.mIndex, (errCode) => {
            if (errCode != (int)ReturnType.SUCCESS)
            {
                return;
            }
            // The box is redrawn from the user model before the reward dialog opens.
            this.InitItem(this.mIndex);
            this.ShowReward();
        });
    }
}
