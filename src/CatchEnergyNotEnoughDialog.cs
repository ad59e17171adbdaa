/*
 * Opens when catch energy runs out and offers two ways to restore it: spending one energy item or
 * watching a reward ad. Start takes the first prop of type CatchEnergy from the static table and
 * shows the owned count against the single item needed. The count is coloured by whether at least
 * one is owned. Both paths close the dialog and show a tip once their action completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CatchEnergyNotEnoughDialog : BaseDialog
{
    /// <summary>
    /// Stays at its default when the table lists no CatchEnergy prop, and then the owned count
    /// reads 0.
    /// </summary>
    private int mPropsID;
    public Text mPropCount;

    // Use this for initialization
    void Start()
    {
        List<Static_Props_t> propsTables = StaticDataInterface.Props.GetPropsByType(PropsType.CatchEnergy);

        if (propsTables.Count > 0)
            mPropsID = propsTables[0].ID;

        int propCount = 0;

        if (UserModel.Instance.mProps.ContainsKey(mPropsID))
        {
            propCount = UserModel.Instance.mProps[mPropsID];
        }

        // Example: owning 3 shows "3/1" in the light colour; owning none shows "0/1" in red.
        mPropCount.text = string.Format("{0}/1", propCount);

        if (propCount >= 1)
            mPropCount.color = new Color32(241, 217, 190,255);
        else
        {
            mPropCount.color = new Color32(243, 77, 78, 255);
        }

        DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_RecoverCatchEnergy);
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "useProps":

                // The dialog closes and the tip appears only when the server reports success.
                ApiHelper.UseCatchEnergyProps(mPropsID,(errCode) =>
                {
                    if (errCode != (int)ReturnType.SUCCESS)
                        return;

                    DialogManager.Instance.DestroyDialog(this);
                    DialogManager.Instance.AddTipDialog("场景能量已恢复");
                });
               
                break;

            case "ads":

                GameFunction.ShowRewardAd(DataConstant.AdPosition_RecoverCatchEnergy, () =>
                {
                    // Unlike the item path, the dialog closes and the tip shows right after
                    // RecoverCatchEnergy is called, without waiting for a result callback.
                    ApiHelper.RecoverCatchEnergy();
                    DialogManager.Instance.DestroyDialog(this);
                    DialogManager.Instance.AddTipDialog("场景能量已恢复");
                });

                break;
        }
    }
}
