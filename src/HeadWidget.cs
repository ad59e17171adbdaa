/*
 * Top-bar display of the user's level, gold, diamonds and physical power, read from UserModel.
 * Start subscribes to four update messages and fills every field once. MessageCallbackHandler then
 * refreshes only the field that matches each route, and OnDestroy drops all of this object's
 * subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadWidget : MonoBehaviour, IMessageHandler
{
    public NumberWidget mLevel;
    public Text mGold;
    public Text mDiamond;
    public Text mPhysicalPower;

    void Start()
    {
        MessageManager.Instance.AddListener(Constant.MSG_UPDATE_GOLD, this);
        MessageManager.Instance.AddListener(Constant.MSG_UPDATE_DIAMOND, this);
        MessageManager.Instance.AddListener(Constant.MSG_UPDATE_PHYSCAL_POWER, this);
        MessageManager.Instance.AddListener(Constant.MSG_UPDATE_USER_LEVEL, this);

        // Fills the fields immediately rather than waiting for the first update message.
        UpdateLevel();
        UpdateGold();
        UpdateDiamond();
        UpdatePhySicalePower();
    }

    void Update()
    {
    }

    private void OnDestroy()
    {
        MessageManager.Instance.RemoveListenerAll(this);
    }

    /// <summary>
    /// The message arguments are ignored; each handler rereads the current value from UserModel.
    /// </summary>
    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == Constant.MSG_UPDATE_GOLD)
        {
            UpdateGold();
        }
        else if (route == Constant.MSG_UPDATE_DIAMOND)
        {
            UpdateDiamond();
        }
        else if (route == Constant.MSG_UPDATE_PHYSCAL_POWER)
        {
            UpdatePhySicalePower();
        }
        else if (route == Constant.MSG_UPDATE_USER_LEVEL)
        {
            UpdateLevel();
        }
    }

    private void UpdateLevel()
    {
        mLevel.InitNumber(UserModel.Instance.mUserLevel);
    }

    private void UpdateGold()
    {
        mGold.text = UserModel.Instance.mGold.ToString();
    }

    private void UpdateDiamond()
    {
        mDiamond.text = UserModel.Instance.mDiamond.ToString();
    }

    private void UpdatePhySicalePower()
    {
        // The denominator is the configured StartPhysicalPower: 30 current with 100 configured
        // shows "30/100".
        int startPhysicalPower = StaticDataInterface.Configs.GetIntDataById("StartPhysicalPower");
        mPhysicalPower.text = string.Format("{0}/{1}", UserModel.Instance.mPhysicalPower, startPhysicalPower);
    }

    public void ButtonClick(string parameter)
    {
        // Only "head" is handled; other parameters do nothing.
        switch (parameter)
        {
            case "head":
                DialogManager.Instance.CreateDialog(Constant.AccountDialog);
                break;
        }
    }

    public void GMButtonClick(string param)
    {
    }
}
