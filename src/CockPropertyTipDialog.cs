/*
 * Displays the string passed as the tip parameter and closes itself, with the default click sound,
 * when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
public class CockPropertyTipDialog : BaseDialog
{
    public Text mTip;
    private void Start()
    {
        string val = (string)GetParameter("tip");
        mTip.text = val;
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }

}
