using System;
using UnityEngine;
using UnityEngine.UI;

/*
 * @description 弹窗
 */
public class PopComponent : MonoBehaviour {
	public GameObject rootNode;						//根节点

	public Transform Animation_eject;

    public GameObject cancelBtn;

	public Text content;

    public DialogActionComponent mDialogAction;

	private Action cbOK;
	private Action cbCancel;

    //--------------------------------------------------------------------//
    private static PopComponent gManager;

    public static PopComponent GetInstance()
    {
        return gManager;
    }

    void Awake()
    {
        gManager = this;
    }

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// 显示一个窗口(全局)
    /// </summary>
    /// <param name="content">弹窗内容</param>
    /// <param name="cbOK">回调(第一个参数为OK按钮回调)</param>
    /// <param name="cbCancel">回调(第二个参数为Cancel按钮回调)</param>
    public void AddPopDialog(string content, Action cbOK, Action cbCancel) 
    {
        mDialogAction.DialogIn();

        rootNode.SetActive (true);

        this.content.text = content;

        // If only a cancel callback is given, it becomes the OK action, so a single-button dialog
        // still runs it.
        if (cbOK == null && cbCancel != null) 
        {
            this.cbOK = cbCancel;
            this.cbCancel = cbOK;
        } 
        else 
        {
            this.cbOK = cbOK;
            this.cbCancel = cbCancel;
        }

        // Cancel button visibility follows the stored cancel callback, so a cancel-only call shows
        // just the OK button.
        cancelBtn.SetActive (this.cbCancel != null);
    }

    /// <summary>
    /// 按钮响应事件（用于点击ok和cancel）
    /// </summary>
    /// <param name="content"></param>
    public void ButtonEvent(string content)
    {
        //播放点击音效
        AudioManager.Instance.PlayDefaultClickSound();

        switch (content) {
		case "ok":
				// The dialog is hidden before the callback runs, so the callback can open another
				// dialog.
				rootNode.SetActive (false);
				if (cbOK != null) {
					cbOK ();
				}
				break;
		case "cancel":
				rootNode.SetActive (false);
				if (cbCancel != null) {
					cbCancel ();
				}
				break;
		}
    }
}
