/*
 * Shows one prop's name, description and icon, looked up by the "propsID" parameter. If the prop
 * table has no such ID, the dialog destroys itself at once; any button click plays the click sound
 * and closes it.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * 道具的tip显示
 */
public class PropsTipDialog : BaseDialog
{
	//属性
	public Image mPropsIcon;//图标
	public Text mName;//名称
	public Text mTip;//内容

	private void Start()
	{
		//获取道具的ID
		int propID = (int)GetParameter("propsID");
		Static_Props_t propData = StaticDataInterface.Props.GetProps(propID);
		if (propData == null)
		{
			DialogManager.Instance.DestroyDialog(this);
			return;
		}

		//填充道具的信息
		mName.text = propData.Name;
		mTip.text = propData.Descriotion;
		UnityHelper.UpdateSprite("Props/" + propData.Icon, mPropsIcon);
		mPropsIcon.SetNativeSize();
	}

	//按钮点击
	public void ButtonClick()
	{
		AudioManager.Instance.PlayDefaultClickSound();
		DialogManager.Instance.DestroyDialog(this);
	}
}
