/*
 * Shows a talent's widget and its star-dependent description, both driven by the talentID and
 * talentStar parameters, and closes on click.
 */
using UnityEngine;
using UnityEngine.UI;
public class CockTalentTipDialog : BaseDialog
{
    public TalentWidget mTalentWidget;
    public Text mDescription;
    private void Start()
    {
        string talentID = (string)GetParameter("talentID");
        // The value is unboxed straight to int, so the caller must store a boxed int, not another
        // numeric type.
        int talentStar = (int)GetParameter("talentStar");

        mDescription.text = StaticDataInterface.Talent.GetTalentDescription(talentID, talentStar);
        mTalentWidget.InitItem(talentID, talentStar, -1);               
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
