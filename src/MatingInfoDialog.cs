/*
 * Drives one hatching slot through three stages: picking two cocks, waiting on a countdown, and
 * collecting the new cock. The slot is keyed by mMatingID, taken from the matingID parameter.
 * Whether that ID is present in UserModel.Instance.mMatingCocks decides which of the start,
 * in-progress and complete panels is visible, and a scheduled tick re-reads its downTime. Cock
 * picking goes through MatingInfoItem clicks, which open the cocks list dialog and write the
 * chosen UID back into the left or right item. ApiHelper results change state only on success, and
 * start, cancel and complete emit MSG_UPDATE_MATING.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 交配
/// </summary>
public class MatingInfoDialog : BaseDialog
{
    public MatingInfoItem mLeftMatingInfoItem;
    public MatingInfoItem mRightMatingInfoItem;
    public MatingInfoItem mNewCockMatingInfoItem;
    public GameObject mStartMatingRoot;
    public GameObject mMatingingRoot;
    public GameObject mCompleteMatingRoot;
    public Text mMatingDownTime;
    public CatchEggAnim mCatchEggAnim;
    public Image mEggIcon;
    /// <summary>
    /// Set to 0 after a cancel or a completion; while the ID is absent from mMatingCocks, the tick
    /// does nothing.
    /// </summary>
    long mMatingID;
    private void Start()
    {
        mMatingID = (long)GetParameter("matingID");
        InitUI();
        StartScheduler(()=> 
        {
            UpdateMatingDownTime();
        }, 1, -1);
    }

    void InitUI()
    {
        // An existing hatch shows its two parent cocks and leaves the panel choice to
        // UpdateMatingDownTime; otherwise the start panel shows with both sides set to UID 0.
        if (UserModel.Instance.mMatingCocks.ContainsKey(mMatingID))
        {
            MatingCockInfo info = UserModel.Instance.mMatingCocks[mMatingID];
            mLeftMatingInfoItem.InitItem(0, info.firstCockUID, MatingInfoItemEvent);
            mRightMatingInfoItem.InitItem(1, info.seconeCockUID, MatingInfoItemEvent);
            UpdateMatingDownTime();
        }
        else
        {
            mStartMatingRoot.SetActive(true);
            mMatingingRoot.SetActive(false);
            mCompleteMatingRoot.SetActive(false);
            mLeftMatingInfoItem.InitItem(0, 0,MatingInfoItemEvent);
            mRightMatingInfoItem.InitItem(1, 0, MatingInfoItemEvent);
        }
        // The egg animation is shown only during CompleteMating.
        mCatchEggAnim.gameObject.SetActive(false);
    }

    void UpdateMatingDownTime()
    {
        if (!UserModel.Instance.mMatingCocks.ContainsKey(mMatingID))
        {
            return;
        }

        MatingCockInfo info = UserModel.Instance.mMatingCocks[mMatingID];
        mMatingDownTime.text = Utils.GetTime(info.downTime);

        mStartMatingRoot.SetActive(false);
        // A downTime above 0 shows the in-progress panel with the countdown; 0 or below shows the
        // complete panel, so a downTime of 0 allows collection.
        mMatingingRoot.SetActive(info.downTime > 0);
        mCompleteMatingRoot.SetActive(info.downTime <= 0);

    }


    void StartMating()
    {      
        // Both sides must hold a UID present in the player's cocks; if either does not, a tip is
        // shown and nothing is sent.
        if (!UserModel.Instance.mCocks.ContainsKey(mLeftMatingInfoItem.CockUID()) || !UserModel.Instance.mCocks.ContainsKey(mRightMatingInfoItem.CockUID()))
        {
            DialogManager.Instance.AddTipDialog("请先选择需要孵化的斗鸡");
            return;
        }

        // The slot position comes from the dialog parameters and is forwarded with the start
        // request.
        int index = (int)GetParameter("index");
        ApiHelper.StartMating(mLeftMatingInfoItem.CockUID(), mRightMatingInfoItem.CockUID(), index, (errCode,matingID)=> 
        {
            if (errCode != (int)ReturnType.SUCCESS)
            {
                return;
            }
            // The ID returned by the server replaces the local one, so the tick follows the new
            // hatch.
            mMatingID = matingID;
            UpdateMatingDownTime();
            MessageManager.Instance.EmitMessage(Constant.MSG_UPDATE_MATING);
            DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_SkipHatchTime);
        });
    }

    void CancleMating()
    {
        // A confirmation comes first; the second callback is empty, so declining leaves the hatch
        // running.
        DialogManager.Instance.AddPopDialog("确定要中断孵化吗？",()=> 
        {
            ApiHelper.CancleMating(mMatingID, (errCode) =>
            {
                if (errCode != (int)ReturnType.SUCCESS)
                {
                    return;
                }

                // The panels are reset directly because UpdateMatingDownTime returns early once
                // the ID is no longer in mMatingCocks.
                mMatingID = 0;
                mStartMatingRoot.SetActive(true);
                mMatingingRoot.SetActive(false);
                mCompleteMatingRoot.SetActive(false);

                MessageManager.Instance.EmitMessage(Constant.MSG_UPDATE_MATING);
            });
        }, () => { });
    }

    void CompleteMating()
    {
        ApiHelper.CompleteMating(mMatingID, (errCode,cockUID)=> 
        {
            if (errCode != (int)ReturnType.SUCCESS)
            {
                return;
            }

            mMatingID = 0;

            // The returned UID is looked up in mCocks to get the new cock's static quality for the
            // egg animation.
            MyCockInfo myCockInfo = UserModel.Instance.mCocks[cockUID];
            Static_Cock_t staticCockInfo = StaticDataInterface.Cocks.GetCock(myCockInfo.ID);
            if (staticCockInfo == null)
            {
                return;
            }

            mCatchEggAnim.gameObject.SetActive(true);
            // Hides the whole stage container, the parent of the start panel, while the egg plays.
            mStartMatingRoot.transform.parent.gameObject.SetActive(false);

            // When the animation ends, the new cock's card is shown, other views are told to
            // refresh and the animation is hidden.
            mCatchEggAnim.InitItem(-2, staticCockInfo.Quality, () => 
            {
                mNewCockMatingInfoItem.InitItem(0, cockUID, null);
                mNewCockMatingInfoItem.transform.parent.gameObject.SetActive(true);

                MessageManager.Instance.EmitMessage(Constant.MSG_UPDATE_MATING);

                mCatchEggAnim.gameObject.SetActive(false);
            });         
        });
    }

    void FinishMating()
    {
        DialogManager.Instance.DestroyDialog(this);
    }

    /// <summary>
    /// The clicked item's own UID argument goes unused; the list dialog gets both sides' current
    /// picks plus the side index that OnMatingCock later uses.
    /// </summary>
    void MatingInfoItemEvent(int index, long cockUID)
    {
        List<long> cocksUIDList = new List<long>();
        if (UserModel.Instance.mCocks.ContainsKey(mLeftMatingInfoItem.CockUID()))
        {
            cocksUIDList.Add(mLeftMatingInfoItem.CockUID());
        }
        if (UserModel.Instance.mCocks.ContainsKey(mRightMatingInfoItem.CockUID()))
        {
            cocksUIDList.Add(mRightMatingInfoItem.CockUID());
        }

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("tittle", "Mating");
        param.Add("cocksUIDList", cocksUIDList);
        param.Add("index", index);
        // A method group has no type of its own, so the explicit delegate type is needed to store
        // it as an object in the dictionary.
        param.Add("callBack", (System.Action<int, long>)OnMatingCock);

        DialogManager.Instance.CreateDialog(Constant.MyCocksDialog, param);
    }

    /// <summary>
    /// Index 0 fills the left side and 1 fills the right; any other value is ignored.
    /// </summary>
    void OnMatingCock(int index, long cockUID)
    {
        if (index == 0)
        {
            mLeftMatingInfoItem.InitItem(0, cockUID, MatingInfoItemEvent);
        }
        else if (index == 1)
        {
            mRightMatingInfoItem.InitItem(1, cockUID, MatingInfoItemEvent);
        }
    }



    /// <summary>
    /// The parameter is the string bound on the button; an unrecognised string only plays the click
    /// sound.
    /// </summary>
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "StartMating":
                StartMating();
                break;
            case "CancleMating":
                CancleMating();
                break;
            case "CompleteMating":
                CompleteMating();
                break;
            case "finishMating":
                    FinishMating(); break;
            case "skipDownTime":
                // Skipping requires a reward ad first; on a successful skip call only a tip is
                // shown here.
                GameFunction.ShowRewardAd(DataConstant.AdPosition_SkipHatchTime, () =>
                {
                    ApiHelper.SkipMatingTime(mMatingID, (errCode) => 
                    {
                        if (errCode != (int)ReturnType.SUCCESS)
                        {
                            return;
                        }
                        DialogManager.Instance.AddTipDialog("已完成孵化");
                    });                   
                });
                break;
        }


    }
}
