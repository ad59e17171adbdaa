/*
 * Placeholder building. A click plays the click sound and shows a random tip for its building
 * type, or a fixed default text when that type has no tips.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildNone : MonoBehaviour 
{

	public BuildingType mBuildType;

	private List<string> mTips = new List<string> ();

	void Start()
	{
		mTips = StaticDataInterface.BuildingTip.GetBuildingTip(mBuildType);
	}
	void Update()
	{

	}

	public void InitItem()
	{
	}

	public void ButtonClick()
	{
        AudioManager.Instance.PlayDefaultClickSound();
        string tip = "暂未开启";
		if (mTips.Count > 0)      
			tip = RandomHelper.RandomItem(mTips);

		DialogManager.Instance.AddTipDialog(tip);
	}
}
