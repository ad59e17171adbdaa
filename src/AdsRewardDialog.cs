/*
 * Shows an ad-box reward and counts down the time left. The reward alternates between gold and
 * diamonds with the player's ad-box count, and the diamond case runs an endless fade that
 * OnDestroy kills. Watching the rewarded ad sends a reward request, and a successful reply closes
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AdsRewardDialog : BaseDialog
{
    public Text mDownTime;
    public Text mAddGold;
    public Image mGoldTittle;
    public Image mDiamondTittle;
    public Image mDianondEffect;
    public Image mGoldIcon;
    public Image mDiamondIcon;

    private Sequence mSeq;

    void Start()
    {
        Static_Account_t ac = StaticDataInterface.Account.GetAccount(UserModel.Instance.mUserLevel);
        if (ac == null) return;

        // An even count gives gold and an odd count gives diamonds. A count of 4 shows AdsBoxGold
        // with the gold icon and title; a count of 5 shows AdsBoxDiamond with the diamond ones.
        if (UserModel.Instance.mAdsBoxNumber % 2 == 0)
            mAddGold.text = string.Format("{0}", ac.AdsBoxGold);
        else
            mAddGold.text = string.Format("{0}", ac.AdsBoxDiamond);

        mGoldIcon.gameObject.SetActive(UserModel.Instance.mAdsBoxNumber % 2 == 0);
        mGoldTittle.gameObject.SetActive(UserModel.Instance.mAdsBoxNumber % 2 == 0);

        mDiamondIcon.gameObject.SetActive(UserModel.Instance.mAdsBoxNumber % 2 != 0);
        mDiamondTittle.gameObject.SetActive(UserModel.Instance.mAdsBoxNumber % 2 != 0);
        if (UserModel.Instance.mAdsBoxNumber % 2 != 0)
        {
            // Starting from alpha 0, the effect fades in over 0.5 s and out over 0.5 s, a
            // one-second pulse that repeats without end.
            mDianondEffect.color = new Color(1, 1, 1, 0);
            mSeq = DOTween.Sequence();
            mSeq.Append(mDianondEffect.DOFade(1f, 0.5f));
            mSeq.Append(mDianondEffect.DOFade(0f, 0.5f));
            mSeq.SetLoops(-1);
        }

        // Called once directly so the label is filled before the first scheduled call.
        UpdateDownTime();
        StartScheduler(() =>
         {
             UpdateDownTime();
         }, 1, -1);

        DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_AdBoxReward);
    }

    /// <summary>
    /// Kills the endless sequence so it stops tweening the image once the dialog is gone.
    /// </summary>
    private void OnDestroy()
    {
        if (mSeq != null)
            mSeq.Kill();
        mSeq = null;
    }

    void UpdateDownTime()
    {
        mDownTime.text = Utils.GetTime(UserModel.Instance.mAdsBoxStayTime);
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "getGold":
                GameFunction.ShowRewardAd(DataConstant.AdPosition_AdBoxReward, () =>
                 {
                     ApiHelper.ReceiveAdsReward((errCode) =>
                     {
                         // Any error code other than success leaves the dialog open.
                         if (errCode != (int)ReturnType.SUCCESS) return;

                         DialogManager.Instance.DestroyDialog(this);
                     });
                 });
                break;
            default:
                break;
        }
    }
}
