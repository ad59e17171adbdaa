/*
 * One training slot button that shows one of three states: locked with an unlock price, open and
 * empty, or the training creature's icon and level. On click it reports its index and creature UID
 * to the callback. InitFreeSlot redraws it empty with the same index and callback. ShowAddExp
 * spawns a floating number after a delay and refreshes the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TrainSlotItem : BaseDialog
{
    public Image mCockIcon;
    public GameObject mAddRoot;
    public NumberWidget mCockLevel;

    public GameObject mOpenRoot;
    public GameObject mLockRoot;
    public Text mDiamond;

    public ShowNumberWidget mShowNumberWidget;

    private long mCockUid;
    private int mIndex;
    private System.Action<int, long> mCallBack;

    void Start()
    {
        StartScheduler(() =>
        {
        }, 1, -1);
    }

    public void InitItem(long uID, int index, Action<int, long> callBack = null)
    {
        mCockUid = uID;
        mIndex = index;
        mCallBack = callBack;

        // Indexes at or above the open-slot count are locked, and only the one equal to it shows a
        // price; with 2 open slots, slot 2 shows a price and slot 3 does not.
        if (index >= UserModel.Instance.mTrainSlotNumber)
        {
            mOpenRoot.SetActive(false);
            mLockRoot.SetActive(true);
            mDiamond.text = StaticDataInterface.CockSlot.GetTrainSlotPrice(index).ToString();
            mDiamond.transform.parent.gameObject.SetActive(index == UserModel.Instance.mTrainSlotNumber);

        }
        else
        {
            mOpenRoot.SetActive(true);
            mLockRoot.SetActive(false);

            // Any UID not in mCocks, such as the 0 passed for a free slot, draws the empty slot
            // with its add prompt.
            if (!UserModel.Instance.mCocks.ContainsKey(uID))
            {
                mAddRoot.SetActive(true);
                mCockIcon.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                mAddRoot.SetActive(false);
                GameFunction.SetCockInfo(UserModel.Instance.mCocks[uID].ID, null,
                    mCockIcon, null);
                mCockIcon.transform.parent.gameObject.SetActive(true);

                mCockLevel.InitNumber(UserModel.Instance.mCocks[uID].level);
            }
        }

    }
    
    public void ShowAddExp(int addExp, float delayTime = 0)
    {
        StartSchedulerOnce(() =>
        {
            Component numberWidget = Instantiate(mShowNumberWidget);
            numberWidget.transform.SetParent(transform);
            numberWidget.transform.localScale = Vector3.one;

            numberWidget.transform.localPosition = Vector3.zero;
            numberWidget.GetComponent<ShowNumberWidget>().InitItem(addExp, Constant.CockExp_ID);

            // The level is read when the delayed callback runs, so mCockUid must still be in
            // mCocks at that time.
            mCockLevel.InitNumber(UserModel.Instance.mCocks[mCockUid].level);

        }, delayTime);
    }

    public void InitFreeSlot ()
    {
        InitItem(0, mIndex, mCallBack);
    }

    public long GetTrainCockUID()
    {
        return mCockUid;
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();

        if (mCallBack != null)
        {
            mCallBack(mIndex, mCockUid);
        }
    }
}
