/*
 * Fades in the main scene and opens the dialog queued in RunningManager.OpenDialog, clearing it so
 * the dialog opens only once. After 0.2 seconds, unless a guide step is active, it may open the
 * ads reward dialog.
 */
using IXNOVIA.Combat;

using UnityEngine;
using UnityEngine.UI;

public class MainScene : BaseDialog 
{
    void Start()
    {
        TransitionScene.Instance.DoFadeOut();

        if (!string.IsNullOrEmpty(RunningManager.Instance.OpenDialog))
        {
            DialogManager.Instance.CreateDialog(RunningManager.Instance.OpenDialog);

            RunningManager.Instance.OpenDialog = "";
        }

        StartSchedulerOnce(() => {
            if (GuideManager.Instance.GetCurGuideItem() != null)
                return;

            if (!RunningManager.Instance.IsOpenAdsBox)
            {
                if (UserModel.Instance.mAdsBoxStayTime > 0 && UserModel.Instance.mUserLevel >= 10)
                {
                    // Setting the flag first means later visits skip this dialog for as long as
                    // the flag stays true.
                    RunningManager.Instance.IsOpenAdsBox = true;

                    DialogManager.Instance.CreateDialog(Constant.AdsRewardDialog);
                }   
            }

        }, 0.2f);
    }
}
