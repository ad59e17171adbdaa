/*
 * Builds the daily task list and the point progress bar. It creates one DailyTaskItem per static
 * daily task while summing the reward points of all tasks and of those the user has finished. It
 * then initialises the reward item slots for the reward row of the user's level, stopping at
 * whichever is shorter: the slots or the thresholds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskDialog : BaseDialog
{
    public GameObject mDailyTaskItem;
    public Transform mScrollRoot;
    public DialyTaskRewardItem[] mDailyTaskRewardItems;
    public Text mMyPoint;
    public Image mSlider;
    // Use this for initialization
    void Start()
    {
        int myPoint=0;
        int dailyPoint=0;
        foreach (var kp in StaticDataInterface.DailyTask.GetAllDailyTask())
        {
            GameObject itemObj = Instantiate(mDailyTaskItem);
            itemObj.transform.SetParent(this.mScrollRoot);
            itemObj.transform.localScale = Vector3.one;
            itemObj.GetComponent<DailyTaskItem>().InitItem(kp.Key);

            // A task counts as finished when the user's count for its task type reaches
            // FinishCondition. Example: tasks worth 10, 20 and 30 with only the first two finished
            // give 30 of 60, so the slider fill is 0.5.
            dailyPoint+=kp.Value.RewardPoint;

            if(UserModel.Instance.mDailyTasks.ContainsKey((TaskType)kp.Value.TaskType)&&
            UserModel.Instance.mDailyTasks[(TaskType)kp.Value.TaskType]>=kp.Value.FinishCondition){
                myPoint+=kp.Value.RewardPoint;
            }
        }
        // With no points in the table, the text and slider keep their prefab values and no
        // division by zero happens.
        if (dailyPoint>0) {
            mMyPoint.text=string.Format("{0}",myPoint);
            mSlider.fillAmount=(float)myPoint/(float)dailyPoint;
        }

        Static_DailyTaskReward_t dailyTaskReward= StaticDataInterface.DailyTaskReward.GetDailyTaskReward(UserModel.Instance.mUserLevel);
        List<int> pointNumbers = new List<int>();
        // PointNumber is a ';'-separated list of thresholds. Slots past its count are left
        // untouched.
        Utils.ParseStrings(dailyTaskReward.PointNumber, ref pointNumbers, ';');
        for (int i = 0; i < this.mDailyTaskRewardItems.Length; i++) {
            if (i >= pointNumbers.Count) {
                break;
            }
            this.mDailyTaskRewardItems[i].InitItem(i);
        }
    }

    void OnDestroy()
    {
    }

    public void ButtonClick() {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
