/*
 * Static information dialog that plays the click sound and closes itself when its button is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 交配
/// </summary>
public class MatingTipDialog : BaseDialog
{
    private void Start()
    {

    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
