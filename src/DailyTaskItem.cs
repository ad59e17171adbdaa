/*
 * Shows one daily task row: its reward points, the description with the target number filled in,
 * and progress toward the target. It switches between the pending and complete markers.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskItem : MonoBehaviour
{
    /// <summary>
    /// Set by InitItem even when the task is missing from the static table.
    /// </summary>
    public int mDialyTaskId { get; set; }
    public int mDialyPointNumber { get; set; }
    public Text mRewardPoint;
    public Text mTaskDes;
    public Text mProgress;
    public Image mSlider;
    public GameObject mPending;
    public GameObject mComplete;

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    public void InitItem(int dailyTaskID)
    {
        this.mDialyTaskId = dailyTaskID;
        Static_DailyTask_t dailyTaskItem = StaticDataInterface.DailyTask.GetDailyTask(dailyTaskID);
        if (dailyTaskItem == null)
        {
            return;
        }
        this.mDialyPointNumber = dailyTaskItem.RewardPoint;
        this.mRewardPoint.text = dailyTaskItem.RewardPoint.ToString();
        // The "<number>" placeholder is replaced with FinishCondition, so a description containing
        // "<number>" with a condition of 3 reads "3" in its place.
        this.mTaskDes.text = dailyTaskItem.Des.Replace("<number>", string.Format("{0}", dailyTaskItem.FinishCondition));

        // A task type absent from the user's daily task map counts as zero progress.
        int taskNumber=0;
        if (UserModel.Instance.mDailyTasks.ContainsKey((TaskType)dailyTaskItem.TaskType))
        {
            taskNumber = UserModel.Instance.mDailyTasks[(TaskType)dailyTaskItem.TaskType];
        }

        // Finished tasks get the first text colour and the complete marker; unfinished ones get
        // the second colour and the pending marker.
        if (taskNumber>= dailyTaskItem.FinishCondition) {
            this.mTaskDes.color=new Color32(57,77,82,255);
        } else {
            this.mTaskDes.color= new Color32(66, 63, 45,255);
        }
        this.mPending.SetActive(taskNumber<dailyTaskItem.FinishCondition);
        this.mComplete.SetActive(taskNumber>=dailyTaskItem.FinishCondition);

        // Progress is capped at the target: 5 done of 3 shows "3/3" and a full slider.
        if(taskNumber > dailyTaskItem.FinishCondition)
        {
            taskNumber = dailyTaskItem.FinishCondition;
        }
        this.mProgress.text = taskNumber.ToString() + "/" + dailyTaskItem.FinishCondition.ToString();
        this.mSlider.fillAmount = (float)taskNumber / (float)dailyTaskItem.FinishCondition;
    }
}
