/*
 * Draws a hatching slot tile in a list. Locked slots show an unlock price. Open slots show an egg
 * and a countdown when UserModel.Instance.mMatingCocks holds the given ID, and stay empty
 * otherwise. A scheduled tick refreshes the countdown text, and a click reports the slot's mating
 * ID and index to the owner's callback.
 */
using UnityEngine;
using UnityEngine.UI;
public class MatingItem : BaseDialog
{
    public Image mEggIcon;
    public CockChildItem mCockChildItem;
    public Text mDownTime;
    public GameObject mOpenRoot;
    public GameObject mLockRoot;
    public Text mDiamond;

    System.Action<long,int> mCallBack;
    long mMatingUid;
    int mIndex;
    // Start is called before the first frame update
    void Start()
    {
        StartScheduler(() => { RefreshDownTime(); }, 1, -1);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="index"></param>
    public void InitItem(long mattingUID, int index, System.Action<long, int> callBack = null)
    {
        mMatingUid = mattingUID;
        mCallBack = callBack;
        mIndex = index;

        // Slots at or past the owned count are locked, and the price is visible only on the first
        // locked one: with 2 owned slots, index 2 shows its price and index 3 does not.
        if (index >= UserModel.Instance.mMatingSlotNumber)
        {
            mOpenRoot.SetActive(false);
            mLockRoot.SetActive(true);
            mDiamond.text = StaticDataInterface.CockSlot.GetMatingSlotPrice(index).ToString();
            mDiamond.transform.parent.gameObject.SetActive(index == UserModel.Instance.mMatingSlotNumber);
        }
        else
        {
            mOpenRoot.SetActive(true);
            mLockRoot.SetActive(false);
            if (UserModel.Instance.mMatingCocks.ContainsKey(mattingUID))
            {
                MatingCockInfo matingCockInfo = UserModel.Instance.mMatingCocks[mattingUID];
                mEggIcon.gameObject.SetActive(true);
                mCockChildItem.gameObject.SetActive(true);
                mDownTime.transform.parent.gameObject.SetActive(true);

                int firstChildIndex = UserModel.Instance.mCocks[matingCockInfo.firstCockUID].childIndex;
                int seconeChildIndex = UserModel.Instance.mCocks[matingCockInfo.seconeCockUID].childIndex;
                // The egg's generation marker is one more than the larger parent value: parents at
                // 2 and 3 give 4, and parents at 2 and 2 give 3.
                int EggChildIndex = firstChildIndex > seconeChildIndex ? firstChildIndex + 1 : seconeChildIndex + 1;

                mCockChildItem.InitItem(EggChildIndex);

                mDownTime.text = Utils.GetTime(matingCockInfo.downTime);
            }
            else
            {
                mEggIcon.gameObject.SetActive(false);
                mCockChildItem.gameObject.SetActive(false);
                mDownTime.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    void RefreshDownTime()
    {
        // Locked and empty slots have no entry, so the tick leaves them alone.
        if (!UserModel.Instance.mMatingCocks.ContainsKey(mMatingUid))
        {
            return;
        }
        MatingCockInfo matingCockInfo = UserModel.Instance.mMatingCocks[mMatingUid];
        mDownTime.text = Utils.GetTime(matingCockInfo.downTime);
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        if (mCallBack != null)
        {
            mCallBack(mMatingUid, mIndex);
        }
    }
}
