/*
 * A progress bar that follows one training creature on screen and spawns floating experience
 * numbers. InitItem finds the creature's training record by UID. Each frame Update places the bar
 * above the creature and fills it with the share of the maximum total training time already used.
 * While the bar is not full and the creature is below the train level's max level, it emits a tip
 * every 2 seconds, or every 1 second while double time remains.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class TrainCockProgressWidget : MonoBehaviour
{
    public Transform mExpRoot;
    public Image mSlider;
    public Text mExp;

    private TrainCockItem mTrainCockItem;
    private TrainCockInfo mTrainCockInfo;

    private long mMaxTime;

    private float mNormalTime = 2f;
    private float mDoubleTime = 1f;
    private float mIntervalTime;

    private List<Sequence> mSeqList = new List<Sequence>();

    // Use this for initialization
    void Start()
    {

    }

    private void OnDestroy()
    {
        for (int i = 0; i < mSeqList.Count; i++)
        {
            mSeqList[i].Kill();
        }

        mSeqList.Clear();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateItem();
    }

    public void InitItem(TrainCockItem trainCock)
    {
        mTrainCockItem = trainCock;
        long uid = trainCock.GetTrainCockUID();
        mMaxTime = StaticDataInterface.Configs.GetLongDataById("TrainCockMaxTotalTime");
        foreach (KeyValuePair<int, TrainCockInfo> item in UserModel.Instance.mTrainCocks)
        {
            if (item.Value.cockUID == uid)
            {
                mTrainCockInfo = item.Value;
                // If no record matches, mTrainCockInfo stays null and UpdateItem does nothing.
                return;
            }
        }
    }

    public void UpdateItem()
    {
        if (mTrainCockInfo == null)
        {
            return;
        }

        Static_Train_t train = StaticDataInterface.Train.GetTrain(UserModel.Instance.mTrainLevel);
        if (train == null)
        {
            return;
        }

        if (UserModel.Instance.mCocks[mTrainCockInfo.cockUID].level >= train.CockMaxLevel)
        {
            return;
        }

        Vector3 screenPos = new Vector3(mTrainCockItem.transform.position.x,
            mTrainCockItem.transform.position.y, 0);

        // The creature's world position is converted to screen coordinates, then into the parent's
        // local space, and the bar is offset 140 units up.
        screenPos = Camera.main.WorldToScreenPoint(screenPos);

        screenPos = transform.parent.transform.InverseTransformPoint(screenPos);

        transform.localPosition = new Vector3(screenPos.x, screenPos.y + 140, 0);
        // For example, 3000 normal plus 600 double over a maximum of 7200 gives 0.5.
        float fillAmount = (float)(mTrainCockInfo.normalSpeedTime + mTrainCockInfo.doubleSpeedTime) / mMaxTime;
        mSlider.fillAmount = fillAmount;

        if (fillAmount >= 1)
        {
            return;
        }

        mIntervalTime -= Time.deltaTime;

        if (mIntervalTime < 0)
        {
            bool isDoubleTime = UserModel.Instance.mTrainDoubleDownTime > 0;
            // mIntervalTime starts at 0, so the first tip appears on the first frame that passes
            // the checks above.
            mIntervalTime = isDoubleTime ? mDoubleTime : mNormalTime;

            AddExpTip();
        }
    }

    private void AddExpTip()
    {
        float offsetX = RandomHelper.RandomRange(-150, 150);
        Text exp = Instantiate(this.mExp);
        exp.transform.SetParent(mExpRoot);
        exp.transform.localScale = Vector3.one;
        exp.transform.localPosition = new Vector3(offsetX, 0, 0);
        exp.gameObject.SetActive(true);

        Static_Train_t train = StaticDataInterface.Train.GetTrain(UserModel.Instance.mTrainLevel);
        if (train == null)
        {
            return;
        }

        // AddExp is divided by 60 and truncated, so an AddExp of 150 shows "+2".
        float addTime = train.AddExp / 60f;
        exp.text = string.Format("+{0}", (int)addTime);
        Sequence seq = DOTween.Sequence();
        seq.Append(exp.transform.DOLocalMoveY(exp.transform.localPosition.y + 50, 0.5f));
        seq.AppendCallback(() =>
        {
            GameObject.Destroy(exp.gameObject);
        });

        // Sequences are kept so OnDestroy can kill any that are still running; finished ones stay
        // in the list until then.
        mSeqList.Add(seq);
    }
}
