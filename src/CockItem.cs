/*
 * A selectable list slot that shows either one cock or an empty slot that may be for sale.
 * InitCockItem fills the visuals from the given CockInfo and from the player's live entry in
 * UserModel.Instance.mCocks, keyed by UID. A scheduled tick then refreshes the mating cooldown
 * text from that same dictionary, and a level-up message refreshes the fight power. The owner
 * highlights a slot through ShowSelect, and ButtonClick reports the slot's UID and index back
 * through the callback given at init.
 */
using UnityEngine;
using UnityEngine.UI;
public class CockItem : BaseDialog, IMessageHandler
{
    public Image mSelectFrame;
    public Image mCockBg;
    public Image mCockIcon;
    public Text mCockFightPower;
    public Image mCockQuality;
    public CockChildItem mCockChildItem;
    public GameObject mCockRoot;
    public GameObject mUnlockRoot;
    public Text mDiamond;

    public Text mMatingCoolTime;
    public GameObject mTrainRoot;
    public GameObject mMatingRoot;


    /// <summary>
    /// Cock shown by this slot; null marks an empty slot, for which UID reports 0.
    /// </summary>
    CockInfo mCockInfo;
    /// <summary>
    /// Receives (UID, mIndex) from ButtonClick; when it is null, a click only plays the sound.
    /// </summary>
    System.Action<long,int> mCallBack;

    /// <summary>
    /// Returns 0 for an empty slot, so ShowSelect and callers can compare UIDs without a null
    /// check.
    /// </summary>
    public long UID
    {
        get
        {
            if (mCockInfo == null)
            {
                return 0;
            }
            return mCockInfo.UID;
        }
    }

    /// <summary>
    /// Slot position in the owner's list, set by InitCockItem; ShowSelect compares it so that slots
    /// sharing a UID, such as two empty slots with UID 0, are told apart.
    /// </summary>
    public int mIndex { set; get; }

    // Start is called before the first frame update
    void Start()
    {
        // Fight power is re-read when a level-up message arrives; OnDestroy removes this listener.
        MessageManager.Instance.AddListener(Constant.MSG_COCK_IS_UP_LEVEL, this);
        // Registers UpdateCockDownTime with the dialog's scheduler so the mating cooldown label is
        // refreshed over time.
        StartScheduler(()=>UpdateCockDownTime(),1, -1);
    }

    private void OnDestroy()
    {
        MessageManager.Instance.RemoveListenerAll(this);
    }

    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == Constant.MSG_COCK_IS_UP_LEVEL)
        {
            if (mCockInfo == null)
            {
                return;
            }
            // Fight power is fetched by UID rather than cached, so the new level shows.
            mCockFightPower.text = GameFunction.GetMyCockFightPower(mCockInfo.UID).ToString();
        }
    }

    public void InitCockItem(CockInfo cockInfo ,int index = 0 ,System.Action<long,int> callBack = null)
    {
        mCockInfo = cockInfo;
        mIndex = index;
        mCallBack = callBack;
        // Selection is cleared on every init; the owner applies it again through ShowSelect.
        mSelectFrame.gameObject.SetActive(false);

        // The cooldown panel starts hidden; ShowMatingCoolRoot turns it on, and the tick hides it
        // again when the time runs out.
        mMatingCoolTime.transform.parent.gameObject.SetActive(false);

        if (cockInfo == null)
        {                     
            UnityHelper.UpdateSprite(Constant.res_path_cock_bg + "guanzi_16", mCockBg);
            mCockBg.SetNativeSize();
            mCockRoot.SetActive(false);
            // The unlock panel shows only for indices at or beyond the owned slot count: with 3
            // owned slots, index 2 is a plain empty slot and index 3 shows the price.
            mUnlockRoot.SetActive(index >= UserModel.Instance.mCockSlotNumber);
            // The price is looked up for the next slot to buy (the current slot count), not for
            // this index, so every locked slot shows the same price.
            int diamond = StaticDataInterface.CockSlot.GetCockSlotPrice(UserModel.Instance.mCockSlotNumber);
            mDiamond.text = string.Format("{0}", diamond);

            mTrainRoot.SetActive(false);
            mMatingRoot.SetActive(false);
        }
        else
        {
            mCockRoot.SetActive(true);
            mUnlockRoot.SetActive(false);

            GameFunction.SetCockInfo(cockInfo.ID, mCockBg, mCockIcon, null, mCockQuality);
            mCockFightPower.text = GameFunction.GetMyCockFightPower(cockInfo.UID).ToString();

            // The CockInfo may describe a cock that is not in the player's collection; in that
            // case the child, train and mating markers are hidden.
            if (UserModel.Instance.mCocks.ContainsKey(cockInfo.UID))
            {
                int childIndex = UserModel.Instance.mCocks[cockInfo.UID].childIndex;
                mCockChildItem.InitItem(childIndex);

                mTrainRoot.SetActive(ApiHelper.IsCockTrain(cockInfo.UID));
                mMatingRoot.SetActive(ApiHelper.IsCockMating(cockInfo.UID));
                long matingCoolTime = UserModel.Instance.mCocks[cockInfo.UID].matingCoolTime;
                mMatingCoolTime.text = Utils.GetTime(matingCoolTime);
                mCockFightPower.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                mCockChildItem.gameObject.SetActive(false);
                mTrainRoot.SetActive(false);
                mMatingRoot.SetActive(false);
            }
        }
    }

    void UpdateCockDownTime()
    {
        // Nothing is refreshed for an empty slot or for a cock the player does not own.
        if (mCockInfo == null)
        {
            return;
        }
        if (!UserModel.Instance.mCocks.ContainsKey(mCockInfo.UID))
        {
            return;
        }
        long matingCoolTime = UserModel.Instance.mCocks[mCockInfo.UID].matingCoolTime;
        mMatingCoolTime.text = Utils.GetTime(matingCoolTime);
        // At 0 or below, the panel swaps back to fight power; a positive time leaves the
        // visibility as ShowMatingCoolRoot set it.
        if (matingCoolTime <= 0)
        {
            mMatingCoolTime.transform.parent.gameObject.SetActive(false);
            mCockFightPower.transform.parent.gameObject.SetActive(true);
        }
    }

    public void ShowMatingCoolRoot(bool isShow)
    {
        long matingCoolTime = UserModel.Instance.mCocks[mCockInfo.UID].matingCoolTime;
        // The cooldown and fight power panels are mutually exclusive: the cooldown shows only when
        // time remains and isShow is true, so a cooldown of 0 with isShow true still shows fight
        // power.
        mMatingCoolTime.transform.parent.gameObject.SetActive(matingCoolTime > 0 && isShow);
        mCockFightPower.transform.parent.gameObject.SetActive(!(matingCoolTime > 0 && isShow));
    }

    public void ShowCockChild(bool isShow)
    {
        mCockChildItem.gameObject.SetActive(isShow);
    }

    public bool ShowSelect(long uID ,int index)
    {
        // Both the UID and the index must match, and the result is returned so the caller can tell
        // which slot took the selection.
        bool isSelect = UID == uID && index == mIndex;
        mSelectFrame.gameObject.SetActive(isSelect);
        return isSelect;
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        if(mCallBack != null)
        {
            mCallBack(UID, mIndex);
        }
    }
}
