/*
 * Dialog whose buttons pass a string: one closes this dialog and clears the running manager's
 * open-dialog name, and the others open further dialogs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginDialog : BaseDialog
{
    void Start()
    {
        
    }

    //按钮点击 Parameter为传进来的参数
    public void ButtonClick(string parameter)
    {
        // Unrecognised parameters do nothing.
        switch (parameter)
        {
            case "enterGame":
                DialogManager.Instance.DestroyDialog(this);
                RunningManager.Instance.OpenDialog = "";  //上轮未关闭窗口为空
                break;
            case "ageTip":
                DialogManager.Instance.CreateDialog(Constant.SuitableAgeDialog);
                break;
            case "questionTip":
                DialogManager.Instance.CreateDialog(Constant.FeedBackQuestionDialog);
                break;
        }
    }
}
