/*
 * One day cell of the sign-in calendar. InitItem marks days before the user's current day index as
 * received. On the current day, if the user has not yet signed in, it loops a fading light whose
 * active state also gates clicks. ButtonClick sends a sign-in request. On success the light scales
 * up and fades, the received mark shows, and ShowReward opens ReceiveRewardDialog for item or
 * creature rewards. The sequence held in mSeq is killed on destroy and replaced on success.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SignInDayItem : MonoBehaviour
{
    public Image mLight;
    public GameObject mReceiveRoot;
    public PropsWidget mRewardWidget;
    public Image mCockIcon;
    public Image mCockQuality;

    private bool mIsPlaying;


    private Sequence mSeq;
    private Static_SignIn_t mSignInData;

    // Use this for initialization
    void Start()
    {
    }

    private void OnDestroy()
    {
        if (mSeq != null)
        {
            mSeq.Kill();
        }

        mSeq = null;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitItem(Static_SignIn_t signIn)
    {
        mSignInData = signIn;
        mIsPlaying = false;

        // Only days strictly before mSignInDayIndex count as received; with index 3, days 1 and 2
        // show the mark.
        mReceiveRoot.SetActive(UserModel.Instance.mSignInDayIndex > signIn.DayIndex);

        if (UserModel.Instance.mSignInDayIndex == signIn.DayIndex
           && !UserModel.Instance.mIsSignIn)
        {
            // 第几天领取
            mLight.gameObject.SetActive(true);
            mLight.color = new Color(1, 1, 1, 0);

            mSeq = DOTween.Sequence();
            mSeq.Append(mLight.DOFade(1f, 0.3f));
            mSeq.Append(mLight.DOFade(0f, 0.3f));
            // A loop count of -1 repeats the pulse until the sequence is killed in OnDestroy or
            // ButtonClick.
            mSeq.SetLoops(-1);
        }
        else
        {
            mLight.gameObject.SetActive(false);
        }

        mRewardWidget.gameObject.SetActive(false);
        mCockIcon.gameObject.SetActive(false);

        if (signIn.Gold > 0)
        {
            mRewardWidget.ShowPropNumber(Constant.Gold_ID, signIn.Gold);
            mRewardWidget.gameObject.SetActive(true);
        }

        // Gold and a prop share one widget; when both are set, this call runs last and its display
        // replaces the gold one.
        if (signIn.PropsID > 0)
        {
            mRewardWidget.ShowPropNumber(signIn.PropsID, signIn.PropsCount);
            mRewardWidget.gameObject.SetActive(true);
        }

        if (signIn.CockID > 0)
        {
            mCockIcon.gameObject.SetActive(true);
            GameFunction.SetCockInfo(signIn.CockID, null, mCockIcon, null, mCockQuality);
        } 
    }

    private void ShowReward()
    {
        // Gold or diamond prop rewards open no dialog, and a day with neither a prop nor a
        // creature has nothing to show.
        if (mSignInData.PropsID == Constant.Gold_ID
            || mSignInData.PropsID == Constant.Diamond_ID)
        {
            return;
        }

        if (mSignInData.PropsID <= 0 && mSignInData.CockID <= 0)
        {
            return;
        }

        RewardInfo rewardInfo = new RewardInfo();
        if (mSignInData.PropsID > 0)
        {
            rewardInfo.propsIDs = new List<int>();
            rewardInfo.propsCounts = new List<int>();
            rewardInfo.propsIDs.Add(mSignInData.PropsID);
            rewardInfo.propsCounts.Add(mSignInData.PropsCount);
        }

        rewardInfo.cockID = mSignInData.CockID;

        Dictionary<string, object> parms = new Dictionary<string, object>();
        parms.Add("rewardInfo", rewardInfo);
        DialogManager.Instance.CreateDialog(Constant.ReceiveRewardDialog, parms);
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();

        // The light is active only on the current unsigned day, so clicks on other days do
        // nothing.
        if (mLight.gameObject.activeSelf)
        {
            // mIsPlaying blocks repeat requests while a sign-in is in flight; a refused request
            // clears it, so a later click can try again.
            if (mIsPlaying)
            {
                return;
            }
            mIsPlaying = true;

            ApiHelper.SignIn((int errCode) =>
            {
                if (errCode != (int)ReturnType.SUCCESS)
                {
                    mIsPlaying = false;
                    return;
                }

                if (mSeq != null)
                {
                    mSeq.Kill();
                }

                mSeq = DOTween.Sequence();
                mSeq.Append(mLight.transform.DOScale(2f, 0.5f));
                // The fade starts 0.2s into the 0.5s scale, so both end at 0.5s; the callback runs
                // after that.
                mSeq.Insert(0.2f, mLight.DOFade(0f, 0.3f));
                mSeq.AppendCallback(()=> {
                    mReceiveRoot.SetActive(true);
                    ShowReward();
                });
            });

        }
    }

}
