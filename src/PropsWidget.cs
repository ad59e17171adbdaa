/*
 * Shows one prop icon with a count, either as a plain amount or as owned versus required, with a
 * colour that marks a shortfall. InitProps stores the id and callback and picks the icon. The gold
 * and diamond icons vary with mCount, so both public Show methods set mCount before calling it. A
 * click goes to the stored callback if there is one; otherwise it opens a tip dialog for ordinary
 * props.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropsWidget : MonoBehaviour
{
    public Image mPropsIcon;
    public Text mPropsCount;
    public Image mSelect;

    private int mPropsID = 0;
    private int mCount = 0;

    private bool mIsShowMySelf = false;
    private System.Action<int> mCallBack;

    void Start()
    {
    }

    public void ShowPropNumber(int propsID, int count, System.Action<int> callBack = null)
    {
        // Set before InitProps because the gold and diamond icon variant is chosen from mCount.
        mCount = count;
        InitProps(propsID, callBack);

        mPropsCount.text = string.Format("{0}", count);
    }

    public void ShowMySelfNumber(int propsID, int count, System.Action<int> callBack = null)
    {
        mCount = count;
        InitProps(propsID, callBack);

        int ownCount = 0;
        // Gold and diamond show only the required amount, while other props show owned/required:
        // owning 2 of 5 gives "2/5".
        if (propsID == Constant.Gold_ID)
        {
            ownCount = (int)UserModel.Instance.mGold;
            mPropsCount.text = string.Format("{0}", count);
        }
        else if (propsID == Constant.Diamond_ID)
        {
            ownCount = (int)UserModel.Instance.mDiamond;
            mPropsCount.text = string.Format("{0}", count);
        }
        else
        {
            if (UserModel.Instance.mProps.ContainsKey(propsID))
            {
                ownCount = UserModel.Instance.mProps[propsID];
            }

            mPropsCount.text = string.Format("{0}/{1}", ownCount, count);
        }
        
        // One colour is used when the owned amount covers the requirement and another when it
        // falls short; 2 of 5 gets the shortfall colour.
        if (ownCount >= count)
        {
            mPropsCount.color = new Color32(241, 217, 190, 255);
        }
        else
        {
            mPropsCount.color = new Color32(243, 77, 78, 255);
        }
    }

    private void InitProps(int propsID, System.Action<int> callBack = null)
    {
        mPropsID = propsID;
        mCallBack = callBack;

        Static_Props_t propsConfig = StaticDataInterface.Props.GetProps(propsID);
        // With no config the icon is left unchanged, although the id and callback are already
        // stored.
        if (null == propsConfig)
        {
            Debug.LogError(string.Format("找不到道具ID：{0}", propsID));
            return;
        }

        if (propsID == Constant.Diamond_ID)
        {
            if (mCount <= 10)
            {
                UnityHelper.UpdateSprite("Props/" + propsConfig.Icon + "_1", mPropsIcon);
            }
            else
            {
                UnityHelper.UpdateSprite("Props/" + propsConfig.Icon + "_2", mPropsIcon);
            }
        }
        else if (propsID == Constant.Gold_ID)
        {
            // Gold icon tiers: up to 3000 uses _1, up to 5000 uses _2, and above that _3; 4000
            // picks _2.
            if (mCount <= 3000)
            {
                UnityHelper.UpdateSprite("Props/" + propsConfig.Icon + "_1", mPropsIcon);
            }
            else if (mCount <= 5000)
            {
                UnityHelper.UpdateSprite("Props/" + propsConfig.Icon + "_2", mPropsIcon);
            }
            else
            {
                UnityHelper.UpdateSprite("Props/" + propsConfig.Icon + "_3", mPropsIcon);
            }
        }
        else
        {
            UnityHelper.UpdateSprite("Props/" + propsConfig.Icon, mPropsIcon);
        }

        mPropsIcon.SetNativeSize();
    }

    public void ShowSelect(int propID)
    {
        mSelect.gameObject.SetActive(mPropsID == propID);
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();

        if (null == mCallBack)
        {
            // Without a callback, gold and diamond open no tip dialog.
            if (mPropsID == Constant.Gold_ID || mPropsID == Constant.Diamond_ID)
            {
                return;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("propsID", mPropsID);

            DialogManager.Instance.CreateDialog(Constant.PropsTipDialog, param);
        }
        else
        {
            mCallBack?.Invoke(mPropsID);
        }
    }

    public int GetPropID()
    {
        return mPropsID;
    }
}
