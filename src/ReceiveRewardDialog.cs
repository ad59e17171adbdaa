/*
 * Shows a reward dialog built from the "rewardInfo" parameter: all prop widgets and the creature
 * panel start hidden. One widget is then shown for each prop ID with its matching count, and the
 * creature panel appears only for a positive cockID. The button plays a click and destroys the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReceiveRewardDialog : BaseDialog
{
    public PropsWidget[] mPropsWidget;
    public Image mCockIcon;
    public Text mCockName;
    void Start()
    {
        RewardInfo rewardInfo = (RewardInfo)GetParameter("rewardInfo");
        if (rewardInfo == null)
        {
            return;
        }

        for (int i = 0; i < mPropsWidget.Length; i++)
        {
            mPropsWidget[i].gameObject.SetActive(false);
        }

        // The icon's parent is the whole creature panel, so hiding it hides the icon and the name
        // together.
        mCockIcon.transform.parent.gameObject.SetActive(false);

        if (rewardInfo.propsIDs != null)
        {
            for (int i = 0; i < rewardInfo.propsIDs.Count; i++)
            {
                mPropsWidget[i].gameObject.SetActive(true);
                mPropsWidget[i].ShowPropNumber(rewardInfo.propsIDs[i], rewardInfo.propsCounts[i]);
            }
        }

        if (rewardInfo.cockID > 0)
        {
            GameFunction.SetCockInfo(rewardInfo.cockID, null, mCockIcon, mCockName);
            mCockIcon.transform.parent.gameObject.SetActive(true);
        }
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
