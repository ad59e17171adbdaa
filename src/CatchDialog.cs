/*
 * Runs the timed egg-shooting round of the catch scene. StartCatchCock sets a 30-second countdown
 * and marks the shared RunningManager state as Playing. Update then spawns eggs at even intervals
 * until 4 seconds remain, and at zero it pauses the round and offers an ad to refill the timer or
 * else ends it. Shots arrive through ShootCallBack, which picks the nearest egg in range, asks the
 * server to catch it and opens CatchCockInfoDialog with the accumulated UID list; after the third
 * catch, closing that dialog returns to the main scene. While mIsHasGuide is set, the timer and
 * spawning stay frozen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CatchDialog : MonoBehaviour,IMessageHandler
{
    public GameObject mRedayCatchUI;
    public Image mCatchProgress;
    public Image[] mCatchCockIcons;

    public GameObject mCockItem;
    public Transform mCockBornMinY;
    public Transform mCockBornMaxY;
    public Transform mCockPointRoot;
    public Transform mCockItemRoot;
    public Transform mSceneBgRoot;
    public GameObject mBulletRoot;

    /// <summary>
    /// Every cock caught this round, in order. The same list object goes to CatchCockInfoDialog,
    /// and its Count picks the icon slot in ShowCatchCockIcon.
    /// </summary>
    private List<long> mCatchCockUIDs = new List<long>();

    /// <summary>
    /// Seconds left in the round, counting down from mAllDownTime.
    /// </summary>
    private float mCurDownTime;
    private float mAllDownTime = 30;
    /// <summary>
    /// No new eggs spawn once fewer than this many seconds remain.
    /// </summary>
    private float mEndOffTime = 4;
    /// <summary>
    /// Default count, replaced by the config value in StartCatchCock.
    /// </summary>
    private int mAppearCockNumber = 20;
    /// <summary>
    /// Example with the defaults: (30 - 4) / 20 = 1.3 seconds between spawns.
    /// </summary>
    private float mAppearCockInterval;
    /// <summary>
    /// While true, Update does nothing, the catch request is flagged as a guide catch, and the ad
    /// egg is given without an ad.
    /// </summary>
    private bool mIsHasGuide;

    public GameObject mButtonClose;
    public GameObject mButtonAdsEgg;
    public Transform mGuideEggPoint;

    // Use this for initialization
    void Start()
    {
        // Both listeners are removed in OnDestroy through RemoveListenerAll.
        MessageManager.Instance.AddListener(Constant.MSG_NOTIFY_GUIDE_107, this);
        MessageManager.Instance.AddListener(Constant.MSG_NOTIFY_GUIDE_809, this);
        DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_CatchGoldEgg);
    }

    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if(route == Constant.MSG_NOTIFY_GUIDE_107)
        {
           AddGuideEgg(Constant.Guide_Third_Egg_ID, Constant.Guide_Third_Egg_Show_ID);
        }
        else if (route == Constant.MSG_NOTIFY_GUIDE_809)
        {
            // Clearing the flag lets Update resume the countdown and spawning.
            mIsHasGuide = false;
        }
    }

    private void OnDestroy()
    {
        MessageManager.Instance.RemoveListenerAll(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (mIsHasGuide)
            return;

        if (RunningManager.Instance.mCatchProgressType != CatchProgressType.Playing)
            return;

        mCurDownTime -= Time.deltaTime;

        // The clamp keeps the bar at empty. EndCatch switches the state to Pause, so later frames
        // stop at the state check; in this frame the spawn check fails because 0 is below
        // mEndOffTime.
        if (mCurDownTime <= 0)
        {
            mCurDownTime = 0;
            EndCatch();
        }

        // The first egg appears only after one full interval has elapsed, not at the start.
        if (mCurDownTime >= mEndOffTime)
        {
            mAppearCockInterval -= Time.deltaTime;

            if (mAppearCockInterval <= 0)
            {
                // The interval is reset rather than carried over, so any overshoot past zero is
                // dropped.
                mAppearCockInterval = (mAllDownTime - mEndOffTime) / mAppearCockNumber;
                AddEgg();
            }
        }

        // Example: 15 seconds left out of 30 gives a fill of 0.5.
        mCatchProgress.fillAmount = mCurDownTime / mAllDownTime;
    }

    public void StartGuideIndex(string guideId)
    {
        switch (guideId)
        {
            // Starts the round with the timer frozen, hides the close and ad buttons and the
            // progress bar, lifts the background by 4 units and spawns the first guide egg.
            case "guide101":
                mIsHasGuide = true;
                gameObject.GetComponent<CanvasGroup>().alpha = 1;
                mRedayCatchUI.SetActive(false);

                StartCatchCock();
                mSceneBgRoot.position += new Vector3(0, 4, 0);
                mButtonClose.SetActive(false);
                mButtonAdsEgg.SetActive(false);
                mCatchProgress.transform.parent.gameObject.SetActive(false);
                AddGuideEgg(Constant.Guide_First_Egg_ID, Constant.Guide_First_Egg_Show_ID);
                break;
            case "guide105":
                AddGuideEgg(Constant.Guide_Second_Egg_ID, Constant.Guide_Second_Egg_Show_ID);
                break;
            // Freezes the round and hides the close button without starting anything.
            case "guide806":
                mIsHasGuide = true;
                mButtonClose.SetActive(false);
                break;
        }
    }

    public void StartCatchCock()
    {
        mAppearCockNumber = StaticDataInterface.Configs.GetIntDataById("CatchCockAppearNumber");

        // Must follow the config read so that the interval uses the loaded count.
        mAppearCockInterval = (mAllDownTime - mEndOffTime) / mAppearCockNumber;
        mCurDownTime = mAllDownTime;
        mBulletRoot.SetActive(true);
        RunningManager.Instance.mCatchProgressType = CatchProgressType.Playing;
        AudioManager.Instance.PlayBgMusic("Sound/CatchSceneBg", true, 0.5f);
    }

    /// <summary>
    /// Pauses the round and tells every egg item to pause, then asks whether to watch an ad. A
    /// rewarded ad refills the full 30 seconds and resumes without rerunning StartCatchCock, so the
    /// spawn interval keeps its value. Declining ends the round.
    /// </summary>
    private void EndCatch()
    {
        RunningManager.Instance.mCatchProgressType = CatchProgressType.Pause;
        MessageManager.Instance.EmitMessage(Constant.MSG_NOFITY_CATCH_COCK_ITEM_PAUSE);

        DataAnalyticsManager.Instance.OnRewardVideoButtonShow(DataConstant.AdPosition_CatchAddTime);

        DialogManager.Instance.AddPopDialog("斗鸡还没抓够，是否观看广告延长时间？", () =>
        {
            GameFunction.ShowRewardAd(DataConstant.AdPosition_CatchAddTime, () =>
            {
                mCurDownTime = mAllDownTime;
                RunningManager.Instance.mCatchProgressType = CatchProgressType.Playing;
                MessageManager.Instance.EmitMessage(Constant.MSG_NOFITY_CATCH_COCK_ITEM_PLAY);
            });
        }, () =>
        {
            OverCatch();
        });
    }

    /// <summary>
    /// Marks the round ended before closing dialogs and loading the main scene.
    /// </summary>
    private void OverCatch()
    {
        RunningManager.Instance.mCatchProgressType = CatchProgressType.End;
        DialogManager.Instance.DestroyAllDialog();
        UnityHelper.LoadSceneAsync(Constant.MainScene);
    }

    private void AddEgg()
    {
        // Caps live eggs at one fewer than the spawn points, e.g. 8 points allow 7 eggs. Ad and
        // guide eggs are also children of mCockItemRoot and count toward the cap.
        if (mCockItemRoot.childCount >= mCockPointRoot.childCount - 1)
            return;

        GameObject cockItem = GameObject.Instantiate(mCockItem);
        cockItem.transform.SetParent(mCockItemRoot);
        cockItem.transform.localScale = Vector3.one;
        cockItem.transform.localPosition = Vector3.zero;

        // Placement is left to InitCockItem, which gets the point and item roots and the world Y
        // range between the two marker transforms.
        cockItem.GetComponent<CatchCockItem>().InitCockItem(mCockPointRoot, mCockItemRoot, mCockBornMinY.position.y, mCockBornMaxY.position.y);
    }

    /// <summary>
    /// Skips the live-egg cap, places the egg at the guide point with z 0 and hides the ad button
    /// afterwards.
    /// </summary>
    private void AddAdsEgg()
    {
        GameObject cockItem = GameObject.Instantiate(mCockItem);
        cockItem.transform.SetParent(mCockItemRoot);
        cockItem.transform.localScale = Vector3.one;
        cockItem.transform.position = new Vector3(mGuideEggPoint.position.x, mGuideEggPoint.position.y, 0);

        cockItem.GetComponent<CatchCockItem>().InitAdsEgg();

        mButtonAdsEgg.SetActive(false);
    }

    /// <summary>
    /// The egg is created with the hidden guide ID, and the display ID is passed first to
    /// InitGuideEgg.
    /// </summary>
    private void AddGuideEgg(int guideEggID,int showEggID)
    {
        GameObject cockItem = GameObject.Instantiate(mCockItem);
        cockItem.transform.SetParent(mCockItemRoot);
        cockItem.transform.localScale = Vector3.one;
        cockItem.transform.position = new Vector3(mGuideEggPoint.position.x, mGuideEggPoint.position.y, 0);
        cockItem.GetComponent<CatchCockItem>().InitGuideEgg(showEggID, guideEggID);
    }

    /// <summary>
    /// Scans every child for eggs whose hit range contains the shot and keeps the nearest one
    /// within 100 units. Ties go to the later child because the comparison uses &gt;=.
    /// </summary>
    public void ShootCallBack(Vector3 pos, float cameraScale, Action callBack)
    {
        float nearstDis = 100;

        CatchCockItem hitCock = null;

        foreach (Transform item in mCockItemRoot)
        {
            CatchCockItem catchCockItem = item.gameObject.GetComponent<CatchCockItem>();

            if (catchCockItem == null)
                continue;

            if (!catchCockItem.IsHitRange(pos))
                continue;

            float dis = Vector3.Distance(pos, catchCockItem.transform.position);

            if (nearstDis >= dis)
            {
                nearstDis = dis;
                hitCock = catchCockItem;
            }
        }

        // A miss runs the shot's callback at once and records analytics code 3.
        if (hitCock == null)
        {
            if (callBack != null)
                callBack();

            DataAnalyticsManager.Instance.CatchData(3);

            return;
        }

        // Transform values are read before the server call, so the dialog gets the egg's pose at
        // the moment it was hit.
        Vector3 eggPosition = hitCock.transform.position;
        Vector3 eggScale = hitCock.transform.localScale;
        Quaternion eggRotation = hitCock.mCockRotation;

        ApiHelper.CatchEgg(hitCock.EggID, mIsHasGuide, (errCode, cockUID) =>
         {
             // On a failed catch the shot's callBack still runs, so shooting resumes.
             if (errCode != (int)ReturnType.SUCCESS)
             {
                 if (callBack != null)
                     callBack();
                 return;
             }

             // The hit animation starts only after the server confirms the catch.
             StartCoroutine(hitCock.Hited());

             mCatchCockUIDs.Add(cockUID);

             int eggID = hitCock.EggID;

             // Guide egg IDs are mapped to their display IDs so that the dialog draws the visible
             // egg art.
             if(eggID == Constant.Guide_First_Egg_ID)
             {
                 eggID = Constant.Guide_First_Egg_Show_ID;
             }
             else if (eggID == Constant.Guide_Second_Egg_ID)
             {
                 eggID = Constant.Guide_Second_Egg_Show_ID;
             }
             else if (eggID == Constant.Guide_Third_Egg_ID)
             {
                 eggID = Constant.Guide_Third_Egg_Show_ID;
             }

             OpenCatchUI(cameraScale, eggID, eggScale, eggPosition, eggRotation, callBack);
         });
    }

    /// <summary>
    /// The dictionary keys must match the names CatchCockInfoDialog reads through GetParameter.
    /// </summary>
    private void OpenCatchUI(float cameraScale, int eggID, Vector3 eggScale, Vector3 eggPos, Quaternion eggRotation, Action callBack)
    {
        Dictionary<string, object> dialogParam = new Dictionary<string, object>();
        dialogParam.Add("cockUIDs", mCatchCockUIDs);
        dialogParam.Add("cameraScale", cameraScale);
        dialogParam.Add("eggID", eggID);
        dialogParam.Add("eggScale", eggScale);
        dialogParam.Add("eggPosition", eggPos);
        dialogParam.Add("eggRotation", eggRotation);
        dialogParam.Add("showCatchCock", new Action<int>(ShowCatchCockIcon));

        // The third catch makes closing the dialog end the round instead of resuming shooting.
        if (mCatchCockUIDs.Count >= 3)
        {
            dialogParam.Add("callBack", new Action(OverCatch));
        }
        else
        {
            dialogParam.Add("callBack", callBack);
        }

        DialogManager.Instance.CreateDialog(Constant.CatchCockInfoDialog, dialogParam);
    }

    /// <summary>
    /// Runs from the dialog's AnimCallBack after the UID was added, so the first catch fills icon
    /// 0, the second icon 1 and so on; an unknown cock ID changes nothing.
    /// </summary>
    private void ShowCatchCockIcon(int cockID)
    {
        Static_Cock_t cockTable = StaticDataInterface.Cocks.GetCock(cockID);

        if (cockTable == null)
            return;

        GameFunction.SetCockInfo(cockID, null, mCatchCockIcons[mCatchCockUIDs.Count - 1]);
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "quit":

                // Confirming records analytics code 4 and ends the round; cancelling does nothing.
                DialogManager.Instance.AddPopDialog("确定要退出吗?", () =>
                {
                    DataAnalyticsManager.Instance.CatchData(4);

                    OverCatch();
                }, () =>
                      {
                      });
                break;

            case "adsEgg":

                // During a guide the ad egg is spawned without showing an ad.
                if (mIsHasGuide)
                {
                    AddAdsEgg();
                    break;
                }

                GameFunction.ShowRewardAd(DataConstant.AdPosition_CatchGoldEgg, () =>
                {
                    AddAdsEgg();
                });

                break;
        }
    }
}
