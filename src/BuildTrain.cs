using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Building view for the training ground: hides its name plate until the player's stage has passed the
/// unlock stage and shows a red badge when any training rooster has filled its time.
/// </summary>
public class BuildTrain : MonoBehaviour , IMessageHandler
{
    BuildingType mBuildType = BuildingType.Train;

    public SpriteRenderer mBgName;

    public SpriteRenderer mRed;

    List<string> mTip = new List<string>();

    int mUnlockLevel;

    void Start()
    {
        MessageManager.Instance.AddListener(Constant.MSG_UPDATE_USER_LEVEL, this);
    }

    void OnDestroy()
    {
        MessageManager.Instance.RemoveListenerAll(this);      
    }

    void Update()
    {
        ShowTrainRed();
    }

    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == Constant.MSG_UPDATE_USER_LEVEL)
        {
        }
    }

    public void InitItem()
    {
        // Unlock stage uses the same encoding as curGameLevel below (group * 1000 + level); zero
        // or less means the module has no unlock stage.
        mUnlockLevel = StaticDataInterface.GameLevel.GetUnlockModuelLevel(OpenModuleType.Train);

        mTip = StaticDataInterface.BuildingTip.GetBuildingTip(mBuildType);

        UnlockTrain();
    }

    // 解锁训练场
    void UnlockTrain()
    {
        if (mUnlockLevel <= 0)
        {
            // 未解锁功能
            return;
        }

        // Stage key, e.g. group 3, level 12 gives 3012, so any stage in a later group always
        // compares higher.
        int curGameLevel = UserModel.Instance.mGameGroupID * 1000 + UserModel.Instance.mGameLevelID;

        // Stays hidden until the player's stage is past the unlock stage, as ButtonClick checks.
        mBgName.gameObject.SetActive(curGameLevel > mUnlockLevel);
    }

    void ShowTrainRed()
    {
        bool isRed = false;

        // Checked every frame from Update, so the badge follows training time without any message.
        float time = (float)StaticDataInterface.Configs.GetLongDataById("TrainCockMaxTotalTime");

        foreach (var item in UserModel.Instance.mTrainCocks)
        {
            // A rooster counts as ready once its normal plus double-speed time reaches the
            // configured maximum; one is enough to show the badge.
            if (item.Value.normalSpeedTime + item.Value.doubleSpeedTime >= time)
            {
                isRed = true;

                break;
            }
        }
        
        mRed.gameObject.SetActive(isRed);
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        
        int curGameLevel = UserModel.Instance.mGameGroupID * 1000 + UserModel.Instance.mGameLevelID;

        // Blocks entry up to and including the unlock stage, which must be passed.
        if (curGameLevel <= mUnlockLevel)
        {
            string name = StaticDataInterface.GameLevel.GetUnlockModuelName(OpenModuleType.Train);

            DialogManager.Instance.AddTipDialog("需通过" + name + "关");

            return;
        }

        UnityHelper.LoadSceneAsync(Constant.TrainScene);
    }
}
