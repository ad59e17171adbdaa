/*
 * Plays the reveal after a successful catch. A flat egg icon is placed where the caught egg was on
 * screen, slides to the centre and hands over to CatchEggAnim, and then the caught cock's card,
 * growth stats and talents fade in one after another. Start reads the parameter dictionary built
 * by the catching scene and takes the last UID in "cockUIDs" as the cock to show. mIsCanClose
 * gates ButtonClick, so "ok" is ignored until the fade sequence ends. With three or more UIDs, the
 * first "ok" runs ShowAllCatchCock to lay out the catches side by side, and a second "ok" runs the
 * callback and closes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CatchCockInfoDialog : BaseDialog
{
    public Image mUIBg;
    public CanvasGroup mBgTittleCanvas;
    public CanvasGroup mButtonOkCanvas;
    /// <summary>
    /// Card slots: the last one shows the new cock, and slots 0 and 1 are filled only in the
    /// all-cock view from UID entries 0 and 1.
    /// </summary>
    public CockSampleWidget[] mSampleCockItems;
    public Image mCatchEggIcon;
    public CatchEggAnim mCatchEggAnim;

    public CanvasGroup mCockInfoRoot;
    public Text mCockHpGrowing;
    public Text mCockAttckGrowing;
    public Text mCockDefenseGrowing;
    public Text mCockMomentumGrowing;
    public Image mCockHpGrowingQuality;
    public Image mCockAttackGrowingQuality;
    public Image mCockDefenseGrowingQuality;
    public Image mCockMomentumGrowingQuality;
    /// <summary>
    /// Indexed by GameFunction.GetCockPropertyQuality, so it needs an entry for every value that
    /// function returns.
    /// </summary>
    public Sprite[] mCockGrowingQualitySprites;
    public NumberWidget mCockAllGrowing;
    public List<TalentWidget> mCockTalentInfos;

    /// <summary>
    /// Replaced in Start by the list object taken from the parameters, so its Count is the number
    /// of catches the caller has recorded.
    /// </summary>
    private List<long> mCatchCockUIDs = new List<long>();
    private Action mCallBack;
    /// <summary>
    /// Stays false until the reveal sequence finishes, and is set false again while the all-cock
    /// animation runs.
    /// </summary>
    private bool mIsCanClose = false;
    /// <summary>
    /// Set once the all-cock view is on screen; the next "ok" then closes instead of animating
    /// again.
    /// </summary>
    private bool mIsShowAllCock = false;

    private long mCatchCockUID;
    private int mCockID;

    // Use this for initialization
    void Start()
    {
        // The newest catch is last because CatchDialog appends each UID after a successful catch.
        mCatchCockUIDs = (List<long>)GetParameter("cockUIDs");
        mCatchCockUID = mCatchCockUIDs[mCatchCockUIDs.Count - 1];

        // If the UID is absent from UserModel.Instance.mCocks, the reveal is skipped and
        // mIsCanClose remains false.
        if (!UserModel.Instance.mCocks.ContainsKey(mCatchCockUID))
            return;

        CockInfo cock = UserModel.Instance.mCocks[mCatchCockUID];
        mCallBack = (Action)GetParameter("callBack");

        mCockID = cock.ID;

        // Every card starts invisible; only the last is filled here, and AnimCallBack fades it in.
        for (int i = 0; i < mSampleCockItems.Length; i++)
        {
            mSampleCockItems[i].GetComponent<CanvasGroup>().alpha = 0;
        }

        mSampleCockItems[mSampleCockItems.Length - 1].InitItem(mCockID);
        // Subtracting its own x sets the last card's local x to 0, centring it on its parent;
        // ShowAllCatchCock later moves a card to x 355.
        mSampleCockItems[mSampleCockItems.Length - 1].transform.localPosition -= new Vector3(mSampleCockItems[mSampleCockItems.Length - 1].transform.localPosition.x, 0, 0);

        // Growth values are cast to int, so fractions are truncated before display and quality
        // lookup.
        int cockHpGrowing = (int)cock.propertyGrowingUp[CockPropertyType.Hp];
        int cockAttckGrowing = (int)cock.propertyGrowingUp[CockPropertyType.Attack];
        int cockDefenseGrowing = (int)cock.propertyGrowingUp[CockPropertyType.Defense];
        int cockMomentumGrowing = (int)cock.propertyGrowingUp[CockPropertyType.Momentum];

        mCockHpGrowing.text = string.Format("{0}", cockHpGrowing);
        mCockAttckGrowing.text = string.Format("{0}", cockAttckGrowing);
        mCockDefenseGrowing.text = string.Format("{0}", cockDefenseGrowing);
        mCockMomentumGrowing.text = string.Format("{0}", cockMomentumGrowing);

        mCockHpGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(cockHpGrowing)];
        mCockAttackGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(cockAttckGrowing)];
        mCockDefenseGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(cockDefenseGrowing)];
        mCockMomentumGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(cockMomentumGrowing)];

        int allGrowingUp = GameFunction.GetCockGrowingScore(cock);
        mCockAllGrowing.InitNumber(allGrowingUp);

        // Talent widgets past the cock's talent count get an empty ID and zero stars; each widget
        // also receives its own index.
        for (int i = 0; i < mCockTalentInfos.Count; i++)
        {
            if (i < cock.talents.Count)
            {
                mCockTalentInfos[i].InitItem(cock.talents[i].talentID, cock.talents[i].talentStar,i);
            }
            else
            {
                mCockTalentInfos[i].InitItem("",0,i);

            }

        }

        // The info block stays transparent until AnimCallBack fades it in.
        mCockInfoRoot.alpha = 0;
        mCatchEggAnim.gameObject.SetActive(false);
        float cameraScale = (float)GetParameter("cameraScale");
        int eggID = (int)GetParameter("eggID");
        Vector3 eggScale = (Vector3)GetParameter("eggScale");

        Vector3 eggPos = (Vector3)GetParameter("eggPosition");
        Quaternion eggRotation = (Quaternion)GetParameter("eggRotation");

        mCatchEggIcon.transform.localScale = Vector3.one;
        // The egg's world position becomes a screen point, and that point is then converted into
        // the icon parent's local space, so the icon starts where the egg was drawn.
        eggPos = Camera.main.WorldToScreenPoint(eggPos);
        Vector3 posCamera = mCatchEggIcon.transform.parent.transform.InverseTransformPoint(eggPos);
        mCatchEggIcon.transform.localPosition = posCamera;
        UnityHelper.UpdateSprite("EggIcon/egg_" + eggID, mCatchEggIcon);
        mCatchEggIcon.SetNativeSize();
        // Example: egg scale (1,1,1) with cameraScale 0.8 gives an icon scale of 0.8 after the
        // native-size reset.
        mCatchEggIcon.transform.localScale = new Vector3(eggScale.x, eggScale.y, eggScale.z) * cameraScale;
        int cockQuality = StaticDataInterface.Cocks.GetCock(mCockID).Quality;

        mButtonOkCanvas.alpha = 0;

        // The icon slides to its parent's origin in 0.3s and is then swapped for the animated egg;
        // AnimCallBack is handed over to run when that animation reports completion.
        Sequence s = DOTween.Sequence();
        s.Append(mCatchEggIcon.transform.DOLocalMove(Vector3.zero, 0.3f));
        s.AppendCallback(() =>
        {
            mCatchEggIcon.gameObject.SetActive(false);

            mCatchEggAnim.gameObject.SetActive(true);

            mCatchEggAnim.InitItem(eggID, cockQuality, AnimCallBack);
        });
    }

    /// <summary>
    /// Runs in sequence: the card fades in for 0.3s, then the "showCatchCock" delegate gets the
    /// cock ID, then the info block and the OK button each fade for 0.3s, and only then is closing
    /// allowed.
    /// </summary>
    private void AnimCallBack()
    {
        Action<int> showCatchCockCallBack = (Action<int>)GetParameter("showCatchCock");
        CanvasGroup sampleCockItem = mSampleCockItems[mSampleCockItems.Length - 1].GetComponent<CanvasGroup>();
        Sequence s = DOTween.Sequence();
        s.Append(sampleCockItem.DOFade(1, 0.3f));
        s.AppendCallback(() =>
        {
            if (showCatchCockCallBack != null)
                showCatchCockCallBack(mCockID);
        });
        s.Append(mCockInfoRoot.DOFade(1, 0.3f));
        s.Append(mButtonOkCanvas.DOFade(1, 0.3f));
        s.AppendCallback(() =>
        {
            mIsCanClose = true;
        });
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Maps guide step names to messages; CatchDialog reacts to 107 by adding the third guide egg
    /// and to 809 by clearing its guide flag.
    /// </summary>
    public void EndGuideEvent(string parameter)
    {
        switch (parameter)
        {
            case "guide107":
                MessageManager.Instance.EmitMessage(Constant.MSG_NOTIFY_GUIDE_107);
                break;
            case "guide809":
                MessageManager.Instance.EmitMessage(Constant.MSG_NOTIFY_GUIDE_809);
                break;
        }

    }

    /// <summary>
    /// Fills slots 0 and 1 from the first two UIDs and moves slot 2 to x 355 over 0.5s with an
    /// in-out ease. The info block fades out over the same start, and slots 0 and 1 fade in from
    /// 0.2s.
    /// </summary>
    private void ShowAllCatchCock()
    {
        CanvasGroup sampleCockItem = mSampleCockItems[0].GetComponent<CanvasGroup>();
        CanvasGroup itemTest = mSampleCockItems[1].GetComponent<CanvasGroup>();
        mSampleCockItems[0].InitItem(UserModel.Instance.mCocks[mCatchCockUIDs[0]].ID);
        mSampleCockItems[1].InitItem(UserModel.Instance.mCocks[mCatchCockUIDs[1]].ID);
        Sequence s = DOTween.Sequence();
        // Join starts the info fade together with the move instead of after it.
        s.Append(mSampleCockItems[2].transform.DOLocalMoveX(355, 0.5f).SetEase(Ease.InOutQuad));
        s.Join(mCockInfoRoot.DOFade(0, 0.3f));
        s.Insert(0.2f, sampleCockItem.DOFade(1, 0.3f));
        s.Insert(0.2f, itemTest.DOFade(1, 0.3f));
        s.AppendCallback(() =>
        {
            mIsCanClose = true;
            mIsShowAllCock = true;
        });
    }

    public void ButtonClick(string parameter)
    {
        if (!mIsCanClose)
            return;

        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "ok":
                // Only reached once closing is allowed; with fewer than three catches, a single
                // "ok" runs mCallBack and closes.
                if (mCatchCockUIDs.Count >= 3)
                {
                    if (mIsShowAllCock)
                    {
                        if (mCallBack != null)
                            mCallBack();
                        DialogManager.Instance.DestroyDialog(this);
                    }
                    else
                    {
                        mIsCanClose = false;
                        ShowAllCatchCock();
                    }
                }
                else
                {
                    // CatchDialog passes either the shot's own callback, which resumes shooting,
                    // or OverCatch after the third catch.
                    if (mCallBack != null)
                        mCallBack();
                    DialogManager.Instance.DestroyDialog(this);
                }

                break;
            // Closes every dialog and reloads the catch scene without running mCallBack.
            case "again":
                DialogManager.Instance.DestroyAllDialog();
                UnityHelper.LoadSceneAsync(Constant.CatchScene);
                break;
        }
    }
}
