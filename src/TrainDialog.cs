/*
 * Runs the training screen. It places each training creature in the scene with a progress widget,
 * fills the slot buttons, shows the star level, and refreshes the double-experience bar every
 * second. It listens for level-up and experience messages. An experience message animates the
 * matching slot; if the creature has reached the train level's max level, it is removed from the
 * scene and model and its slot is freed two seconds later. Slot clicks either offer to unlock the
 * next slot, are ignored for further locked slots, or open MyCocksDialog to pick a creature, whose
 * result goes through OnTrainCock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TrainDialog : BaseDialog , IMessageHandler
{
    public TrainScene mTrainScene;
    public GameObject mCockItem;
    public TrainSlotItem[] mTarinSlotItems;
    public StarLevelWidget mStarLevelWidget;

    private int mMaxDoubleExpTime;
    public Image mDoubeleExpTime;
    public Text mMaxDownTime;

    public Transform mTrainEffect;
    public GameObject mTrainCockSlider;
    /// <summary>
    /// Progress widgets keyed by creature UID, used to find and destroy a widget when its creature
    /// leaves a slot.
    /// </summary>
    private Dictionary<long, TrainCockProgressWidget> mTrainCockSliders = new Dictionary<long, TrainCockProgressWidget>();


    void Start()
    {
        MessageManager.Instance.AddListener(Constant.MSG_UPGRADE_LEVEL_TRAIN, this);
        MessageManager.Instance.AddListener(Constant.MSG_ADD_COCK_EXP_NOTIFY, this);
        // Serves as the denominator for the double-experience bar fill in RefresgDoubleTime.
        mMaxDoubleExpTime = StaticDataInterface.Configs.GetIntDataById("TrainCockDoubleExpMaxTIme");

        foreach (KeyValuePair<int, TrainCockInfo> item in UserModel.Instance.mTrainCocks)
        {
            if (item.Value == null)
            {
                continue;
            }

            TrainCockItem tmp = mTrainScene.AddTrainCock(item.Value.cockUID);
            AddTrainCockEffect(tmp);
        }

        InitStarLevel();

        InitTrainCock();

        RefresgDoubleTime();
        StartScheduler(() =>
        {
            RefresgDoubleTime();
        }, 1, -1);

        DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_TrainSpeed);
    }

    void OnDestroy()
    {
        // Removes both listeners added in Start so that messages stop reaching a destroyed dialog.
        MessageManager.Instance.RemoveListenerAll(this);
    }

    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == Constant.MSG_UPGRADE_LEVEL_TRAIN)
        {
            InitStarLevel();
        }
        else if (route == Constant.MSG_ADD_COCK_EXP_NOTIFY)
        {
            // msg0 must be the creature UID as a long and msg1 the gained experience as an int, or
            // these casts throw.
            long cockUID = (long)msg0;
            int changeExp = (int)msg1;
            for (int i = 0; i < mTarinSlotItems.Length; i++)
            {
                TrainSlotItem tmp = mTarinSlotItems[i];
                if (cockUID == tmp.GetTrainCockUID())
                {
                    // 增加经验
                    ShowRewardComponent.Instance.ShowCockExpGet(changeExp, tmp.transform.position);

                    tmp.ShowAddExp(changeExp, 0.8f);

                    Static_Train_t train = StaticDataInterface.Train.GetTrain(UserModel.Instance.mTrainLevel);
                    if (train == null)
                    {
                        return;
                    }

                    GameObject sliderObj = null;
                    GameObject cockObj = null;

                    // At max level, the slider and scene item are taken out of their collections
                    // now, but their objects are destroyed only in the delayed callback below.
                    if (UserModel.Instance.mCocks[cockUID].level >= train.CockMaxLevel)
                    {
                        // 等级满了
                        if (mTrainCockSliders.ContainsKey(cockUID))
                        {
                            sliderObj = mTrainCockSliders[cockUID].gameObject;
                            mTrainCockSliders.Remove(cockUID);
                        }

                        for (int j = 0; j < mTrainScene.mTrainCockItems.Count; j++)
                        {
                            if (mTrainScene.mTrainCockItems[j].GetTrainCockUID() == cockUID)
                            {
                                mTrainScene.mTrainCockItems[j].SetIsInvalid();
                                cockObj = mTrainScene.mTrainCockItems[j].gameObject;
                                mTrainScene.mTrainCockItems.RemoveAt(j);
                                break;
                            }
                        }

                        UserModel.Instance.PutOffTrainCock(cockUID);

                    }

                    // After 2 seconds both objects are destroyed and the slot freed, but only if
                    // both were found; below max level both stay null and the callback does
                    // nothing.
                    StartSchedulerOnce(() =>
                    {
                        if (sliderObj != null && cockObj != null)
                        {
                            GameObject.Destroy(sliderObj);
                            GameObject.Destroy(cockObj);
                            tmp.InitFreeSlot();
                            DialogManager.Instance.AddTipDialog("已达到最大训练等级,自动离场");
                        }

                    }, 2f);

                    break;
                }
            }
        }
    }

    private void RefresgDoubleTime()
    {
        // For example, 1800 seconds left of a 3600 maximum fills half the bar.
        mDoubeleExpTime.fillAmount = (float)UserModel.Instance.mTrainDoubleDownTime / mMaxDoubleExpTime;
        mMaxDownTime.text = Utils.GetTime(UserModel.Instance.mTrainDoubleDownTime);
    }

    private void InitTrainCock()
    {
        // Every slot is first reset to empty, then the occupied ones are filled from mTrainCocks,
        // whose keys are slot indexes.
        for (int i = 0; i < mTarinSlotItems.Length; i++)
        {
            mTarinSlotItems[i].InitItem(0, i, CockItemEvent);
        }

        foreach (KeyValuePair<int, TrainCockInfo> item in UserModel.Instance.mTrainCocks)
        {
            mTarinSlotItems[item.Key].InitItem(item.Value.cockUID, item.Key, CockItemEvent);
        }
    }

    private void InitStarLevel()
    {
        Static_Train_t train = StaticDataInterface.Train.GetTrain(UserModel.Instance.mTrainLevel);

        if (train == null)
        {
            return;
        }

        mStarLevelWidget.InitItem(train.Star);
    }

    private void CockItemEvent(int index, long cockUID)
    {
        // mTrainSlotNumber is the count of open slots, so the index equal to it is the first
        // locked slot and the only one offered for purchase; higher indexes are ignored.
        if (index == UserModel.Instance.mTrainSlotNumber)
        {
            int price = StaticDataInterface.CockSlot.GetTrainSlotPrice(index);
            string tips = string.Format("是否花费{0}玉石解锁？", price);
            DialogManager.Instance.AddPopDialog(tips, () =>
            {
                ApiHelper.UnlockTarinSlot((int errCode) =>
                {
                    if (errCode != (int)ReturnType.SUCCESS)
                    {
                        return;
                    }

                    DialogManager.Instance.AddTipDialog("解锁成功");

                    // Re-initializing the slots from index onward redraws their open or locked
                    // state, and which one shows a price, from the current slot count.
                    for (int i = index; i < mTarinSlotItems.Length; i++)
                    {
                        mTarinSlotItems[i].InitItem(0, i, CockItemEvent);
                    }
                });

            }, () =>
            {
            });

        }
        else if (index > UserModel.Instance.mTrainSlotNumber)
        {
            return;
        }
        else
        {
            // 可以放入斗鸡
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("tittle", "Train");
            parms.Add("index", index);
            // The picker receives the slot index and OnTrainCock as the callback for the creature
            // it picks.
            parms.Add("callBack", (System.Action<int, long>)OnTrainCock);
            DialogManager.Instance.CreateDialog(Constant.MyCocksDialog, parms);
        }
    }

    private void OnTrainCock(int index, long cockUID)
    {
        ApiHelper.PutOnTrainCock(index, cockUID, (int errCode, long removeCockUID) =>
        {
            if (errCode != (int)ReturnType.SUCCESS)
            {
                return;
            }

            // removeCockUID names the creature the server replaced in this slot. Its widget is
            // destroyed, the new creature gets a scene item and widget, and then the old scene
            // item is removed.
            if (mTrainCockSliders.ContainsKey(removeCockUID))
            {
                GameObject.Destroy(mTrainCockSliders[removeCockUID].gameObject);
                mTrainCockSliders.Remove(removeCockUID);
            }

            TrainCockItem trainCockItem = mTrainScene.AddTrainCock(cockUID);
            AddTrainCockEffect(trainCockItem);
            mTrainScene.RemovetrainCock(removeCockUID);
            mTarinSlotItems[index].InitItem(cockUID, index, CockItemEvent);

        });
    }

    private void AddTrainCockEffect(TrainCockItem trainCock)
    {
        GameObject effect = GameObject.Instantiate(mTrainCockSlider);
        effect.transform.SetParent(mTrainEffect);
        effect.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        TrainCockProgressWidget tmp = effect.GetComponent<TrainCockProgressWidget>();
        tmp.InitItem(trainCock);
        // Keyed by creature UID; Dictionary.Add throws if that UID already has a widget.
        mTrainCockSliders.Add(trainCock.GetTrainCockUID(), tmp);
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        if (parameter == "close")
        {
            // Closing tears down all dialogs and loads the main scene, rather than destroying only
            // this dialog.
            DialogManager.Instance.DestroyAllDialog();
            UnityHelper.LoadSceneAsync(Constant.MainScene, null);
        }
        else if (parameter == "upgrade")
        {
            DialogManager.Instance.CreateDialog(Constant.TrainUpgradeLevelDialog);
        }
        else if (parameter == "doubleExp")
        {
            // The double-experience request is sent only from the reward-ad callback; on success
            // each creature in the scene is activated.
            GameFunction.ShowRewardAd(DataConstant.AdPosition_TrainSpeed, () =>
            {
                ApiHelper.TrainCockDoubleExp((int errCode) =>
                {
                    if (errCode != (int)ReturnType.SUCCESS)
                    {
                        return;
                    }

                    for (int i = 0; i < mTrainScene.mTrainCockItems.Count; i++)
                    {
                        mTrainScene.mTrainCockItems[i].ActiveCock();
                    }

                    DialogManager.Instance.AddTipDialog("训练场内斗鸡更有精神了");
                });

            });
        }
        else if (parameter == "tip")
        {
            DialogManager.Instance.CreateDialog(Constant.TrainTipDialog);
        }
    }

}
