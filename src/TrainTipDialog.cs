/*
 * A static tip dialog whose button plays a click and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainTipDialog : BaseDialog
{
    void Start()
    {

    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
