/*
 * Shows the helper's age-limit tip when it is non-empty, otherwise keeps the default text; the
 * button closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuitableAgeDialog : BaseDialog
{
    public Text mText;
    void Start()
    {
        string tips = MelravanHelper.FetchAgeLimitTips();
        if (!string.IsNullOrEmpty(tips))
        {
            mText.text = tips;
        }
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
