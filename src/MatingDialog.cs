/*
 * Shows the mating slots and the star rating of the current mating level. It keeps both current
 * through two MessageManager routes: a level upgrade redraws the stars, and a mating update
 * rebuilds every slot. A rebuild first resets each slot to empty, then fills the slots held by the
 * cocks in UserModel.mMatingCocks at their stored index. Clicking a slot does one of three things:
 * it offers to unlock it, it ignores it if it lies beyond the next unlockable slot, or it opens
 * the info dialog for that slot. All listeners are dropped when the dialog is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatingDialog : BaseDialog, IMessageHandler
{
    public MatingItem[] mMatingItems;
    public StarLevelWidget mStarLevelWidget;

    void Start()
    {
        MessageManager.Instance.AddListener(Constant.MSG_UPGRADE_LEVEL_MATING, this);
        MessageManager.Instance.AddListener(Constant.MSG_UPDATE_MATING, this);
        UdpateMatingStar();
        InitMating();
    }

    void OnDestroy()
    {
        // Unregisters both routes, so callbacks stop reaching this destroyed dialog.
        MessageManager.Instance.RemoveListenerAll(this);
    }

    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == Constant.MSG_UPGRADE_LEVEL_MATING)
        {
            UdpateMatingStar();
            return;
        }
        //更新交配栏位
        if (route == Constant.MSG_UPDATE_MATING)
        {
            InitMating();
        }
    }

    void InitMating()
    {
        //初始化默认栏位
        for (int i = 0; i < mMatingItems.Length; i++)
        {
            // A UID of 0 marks a slot as empty. Resetting every slot first clears any cock that
            // has left mating.
            mMatingItems[i].InitItem(0, i, MatingItemEvent);
        }

        int count = 0;
        //初始化交配公鸡
        foreach (KeyValuePair<long, MatingCockInfo> pair in UserModel.Instance.mMatingCocks)
        {
            // The stored index picks the slot, so it must lie inside mMatingItems.
            mMatingItems[pair.Value.index].InitItem(pair.Key, pair.Value.index, MatingItemEvent);
            ++count;
        }
    }
    #region 事件回调
    void UdpateMatingStar()
    {
        Static_Mating_t info = StaticDataInterface.Mating.GetMating(UserModel.Instance.mMatintLevel);
        if (info != null)
        {
            mStarLevelWidget.InitItem(info.Star);
        }
    }

    //交配栏事件
    void MatingItemEvent(long matinUID, int index)
    {
        // Slots 0 to N-1 are open, so index N is the next one to buy. With 3 open slots, index 3
        // asks for an unlock and index 4 or higher is ignored.
        if (index == UserModel.Instance.mMatingSlotNumber)
        {
            //玉石解锁
            int price = StaticDataInterface.CockSlot.GetMatingSlotPrice(index);
            string msg = string.Format("是否花费{0}玉石解锁？", price);
            DialogManager.Instance.AddPopDialog(msg, delegate ()
            {
                // After a successful unlock, the slots from this index onward are rebuilt so each
                // one re-checks itself against the new slot count. Any other error code returns
                // without feedback.
                ApiHelper.UnlockMatingSlot(delegate (int errCode)
                {
                    if (errCode != (int)ReturnType.SUCCESS) { return; }
                    DialogManager.Instance.AddTipDialog("解锁成功");
                    for (int i = index; i < mMatingItems.Length; i++)
                    {
                        mMatingItems[i].InitItem(0, i, MatingItemEvent);
                    }
                });
            }, delegate()
            {
            });
            return;
        }

        if (index > UserModel.Instance.mMatingSlotNumber)
        {
            return;
        }

        // An empty slot passes matingID 0 along with its index.
        Dictionary<string, object> dialogParameter = new Dictionary<string, object>();
        dialogParameter.Add("matingID", matinUID);
        dialogParameter.Add("index", index);
        DialogManager.Instance.CreateDialog(Constant.MatingInfoDialog, dialogParameter);
    }
    #endregion
    
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                {
                    // Closing tears down every open dialog before returning to the main scene.
                    DialogManager.Instance.DestroyAllDialog();
                    UnityHelper.LoadSceneAsync(Constant.MainScene);
                }
                break;
            case "upgrade":
                {
                    DialogManager.Instance.CreateDialog(Constant.MatingUpgradeLevelDialog);
                }
                break;
            case "tip":
                {
                    DialogManager.Instance.CreateDialog(Constant.MatingTipDialog);
                }
                break;
            default:
                break;
        }
    }
}
