/*
 * Building button for the mating module. Each frame it lights a red marker when any mating entry's
 * down time has reached zero. It also blocks entry until the player is past the level that unlocks
 * the module. InitItem must run before clicks, because it loads the unlock value that both the
 * name badge and the click check compare against.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildMating : MonoBehaviour, IMessageHandler
{
    public SpriteRenderer mBgName;
    public SpriteRenderer mMatingRed;

    private int mUnlockLevel;

	private BuildingType mBuildType = BuildingType.Mating;

	private List<string> mTip = new List<string> ();

    void Start ()
    {
        MessageManager.Instance.AddListener(Constant.MSG_UPDATE_USER_LEVEL, this);
    }

    void OnDestroy()
    {
        MessageManager.Instance.RemoveListenerAll(this);
    }

	void Update () 
	{
        ShowMatingRed();
	}

    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
    }

    private void ShowMatingRed()
    {
        bool isRed = false;
        foreach (KeyValuePair<long, MatingCockInfo> pair in UserModel.Instance.mMatingCocks)
        {
            if (pair.Value.downTime <= 0)
                isRed = true;
        }

        mMatingRed.gameObject.SetActive(isRed);
    }

	private void UnlockMating()
	{
        // A zero or negative unlock value leaves the badge untouched.
        if (mUnlockLevel <= 0)
            return;

        // Group and level are packed as group*1000+level and compared directly with the unlock
        // value; for example, group 2 level 15 gives 2015.
        int sxLevel = UserModel.Instance.mGameGroupID * 1000 + UserModel.Instance.mGameLevelID;
        mBgName.gameObject.SetActive(sxLevel > mUnlockLevel);
	}

    public void InitItem()
    {
        mUnlockLevel = StaticDataInterface.GameLevel.GetUnlockModuelLevel(OpenModuleType.Mating);
        mTip = StaticDataInterface.BuildingTip.GetBuildingTip(mBuildType);
        UnlockMating();
    }

	public void ButtonClick()
	{
        AudioManager.Instance.PlayDefaultClickSound();
		// Uses the same packing as UnlockMating. While the packed value is at or below the unlock
		// value, a tip naming the unlocking level is shown and the scene is not loaded.
		if (UserModel.Instance.mGameGroupID * 1000 + UserModel.Instance.mGameLevelID <= mUnlockLevel)
		{
			string groupName = StaticDataInterface.GameLevel.GetUnlockModuelName(OpenModuleType.Mating);
			DialogManager.Instance.AddTipDialog("需通过" + groupName + "关");
			return;
		}
        UnityHelper.LoadSceneAsync(Constant.MatingScene);
    }

}
