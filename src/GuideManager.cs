/*
 * Runs one tutorial step at a time over a UI overlay. Callers can set a trigger command with
 * TriggerCommand, test a candidate step against the user's stored progress with CheckGuide, then
 * start it with AddGuide. AddGuide can wait behind the operation mask before ExecGuid shows the
 * tip, a cut-out highlight, the hand, and click or drag listeners. A step ends through a matching
 * FinishedCommand, a dialogue tap, a click or a close-enough drag. Each of these goes to
 * CurGuideFinished, which hides the UI, saves progress through ApiHelper and clears mCurGuide so
 * another step can start.
 */
using System;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuideManager : CustomBehaviour
{
    /// <summary>
    /// Set in Awake, so other code reaches whichever GuideManager woke last.
    /// </summary>
    public static GuideManager Instance;
    public GuidanceCut mCircleCtrl;
    public GuidanceCut mRectCtrl;
    public TipCtrl mTipCtrl;
    public GuideDialogue mDialogueGuideCtrl;
    public GuideHand mGuideHand;
    public GameObject mOperationMask;
    /// <summary>
    /// The step now running, or null when idle; AddGuide, TriggerCommand and CheckGuide all refuse
    /// to act while it is set.
    /// </summary>
    GuideItem mCurGuide;
    /// <summary>
    /// Copied from the running step in ExecGuid; while it is not None, DialogClickEvent ignores
    /// taps, so such a dialogue step is not closed by a tap.
    /// </summary>
    GuideCommand mGuideFinishedCommand = GuideCommand.None;
    /// <summary>
    /// Last command passed to TriggerCommand while idle; CheckGuide only admits steps whose trigger
    /// command is None or equal to it.
    /// </summary>
    GuideCommand mGuideTriggerCommand = GuideCommand.None;

    /// <summary>
    /// While true, ClickEvent ignores clicks; ExecGuid sets it for the step's mMaskTouchDelayTime.
    /// </summary>
    bool mIsMaskTouch = false;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }

    public void Init()
    {
    }

    public GuideItem GetCurGuideItem()
    {
        return mCurGuide;
    }

    public bool IsGuiding()
    {
        return mCurGuide != null;
    }

    /// <summary>
    /// Checks run in order: busy manager, missing data (logged), group already finished, user
    /// level, stage, prerequisite group, trigger command, stored progress. When the stored progress
    /// is (0,0), only a step with Index 1 or IsBegin passes; otherwise the step must match the
    /// stored group ID and index exactly.
    /// </summary>
    public bool CheckGuide(GuideItem guideItem)
    {
        if (mCurGuide != null)
        {
            return false;
        }

        if (guideItem.mGuideData == null)
        {
            Debug.LogError("引导数据不存在:组=" + guideItem.mGuideGroupID + ",索引=" + guideItem.mGuideInx);
            return false;
        }

        if (UserModel.Instance.mFinishedGuideGroupList.Contains(guideItem.mGuideData.ID))
        {
            return false;
        }

        if (guideItem.mGuideData.RequireLevel > UserModel.Instance.mUserLevel)
        {
            return false;
        }

        // Packs group and level into one number, e.g. group 3 level 5 gives 3005; a step with
        // RequireStage of 3005 or more is rejected, so progress must be strictly past it.
        var clearLevel = UserModel.Instance.mGameGroupID * 1000 + UserModel.Instance.mGameLevelID;
        if (guideItem.mGuideData.RequireStage >= clearLevel)
        {
            return false;
        }

        if (guideItem.mGuideData.RequireGuideGroupID > 0&&!UserModel.Instance.mFinishedGuideGroupList.Contains(guideItem.mGuideData.RequireGuideGroupID))
        {
            return false;
        }
        
        if (guideItem.mTriggerCommand != GuideCommand.None && guideItem.mTriggerCommand != mGuideTriggerCommand)
        {
            return false;
        }

        if (UserModel.Instance.mGuideGroupID == 0 && UserModel.Instance.mGuideIndexID == 0)
        {
            if(guideItem.mGuideData.Index == 1 || guideItem.mGuideData.IsBegin)
            {
                return true;
            }

            return false;
        }

        return guideItem.mGuideData.ID == UserModel.Instance.mGuideGroupID && guideItem.mGuideData.Index == UserModel.Instance.mGuideIndexID;
    }

    /// <summary>
    /// Ends the running step only when com equals that step's mFinishedCommand.
    /// </summary>
    public void FinishedCommand(GuideCommand com)
    {
        if (mCurGuide == null)
        {
            return;
        }

        if (mCurGuide.mFinishedCommand == com)
        {
            CurGuideFinished();
        }
    }

    /// <summary>
    /// Ignored while a step runs, so the stored trigger keeps its earlier value.
    /// </summary>
    public void TriggerCommand(GuideCommand com)
    {
        if (mCurGuide != null)
        {
            return;
        }
        mGuideTriggerCommand = com;
    }

    /// <summary>
    /// Claims the manager before any delay, so a second AddGuide during the delay is dropped; a
    /// step without data is finished at once so its mOnGuideEnd still runs.
    /// </summary>
    public void AddGuide(GuideItem guideItem)
    {
        if (mCurGuide!= null)
        {
            return;
        }

        mCurGuide = guideItem;

        if (guideItem.mGuideData == null)
        {
            Debug.LogError("引导数据不存在，跳过引导：" + guideItem.mGuideGroupID + "," + guideItem.mGuideInx);
            CurGuideFinished();
            return;
        }

        if (guideItem.mDelayTime > 0)
        {
            mOperationMask.SetActive(true);
            StartSchedulerOnce(() =>
            {
                mOperationMask.SetActive(false);
                ExecGuid(guideItem);
            }, guideItem.mDelayTime);
        }
        else
        {
            ExecGuid(guideItem);
        }
    }

    /// <summary>
    /// Reports the step to analytics and runs mOnGuideStart, then builds the UI by step type; Click
    /// and Draw steps rely on mClickImage.
    /// </summary>
    void ExecGuid(GuideItem guideItem)
    {
        DataAnalyticsManager.Instance.OnGuideEvent(guideItem.mGuideData.ID,guideItem.mGuideData.Index, guideItem.mGuideData.Remark);
        guideItem.mOnGuideStart?.Invoke();
        Static_Guide_t s = guideItem.mGuideData;
        mGuideFinishedCommand = guideItem.mFinishedCommand;
        if (guideItem.mMaskTouchDelayTime > 0)
        {
            mIsMaskTouch = true;
            StartSchedulerOnce(() =>
            {
                mIsMaskTouch = false;
            }, guideItem.mMaskTouchDelayTime);
        }
        else
        {
            mIsMaskTouch = false;
        }

        // Tip offset is a fraction of this manager's rect height: with height 1920, Top gives y
        // 576 and Bottom gives -576, and any other value stays centred.
        Vector2 size = (transform as RectTransform).rect.size;
        Vector2 position = Vector2.zero;
        switch (guideItem.mGuideTipsPosition)
        {
            case GuidePosition.Center:
                position = Vector2.zero;
                break;
            case GuidePosition.Top:
                position = new Vector2(0, size.y * 0.3f);
                break;
            case GuidePosition.Bottom:
                position = new Vector2(0, -size.y * 0.3f);
                break;
        }
        mTipCtrl.Init(s.Tip, position);

        switch (guideItem.mGuideType)
        {
            case GuideType.Click:
                mRectCtrl.gameObject.SetActive(guideItem.mGuideShape == GuideShape.Rect);
                mCircleCtrl.gameObject.SetActive(guideItem.mGuideShape == GuideShape.Circle);

                // Moves mClickImage over a scene sprite: world position to screen point through
                // the main camera, then into the image canvas's local space.
                if (guideItem.mIsTempArea && guideItem.mClickImage != null && guideItem.mSceneFixSpriteRenderer != null)
                {
                    Vector3 dis = Camera.main.WorldToScreenPoint(guideItem.mSceneFixSpriteRenderer.transform.position);
                    Vector2 position1 = new Vector2(0, 0);
                    Vector2 screenpos = dis; ;
                    CanvasScaler aScaler = guideItem.mClickImage.canvas.GetComponent<CanvasScaler>();
                    RectTransform myCanvas = guideItem.mClickImage.canvas.GetComponent<RectTransform>();
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas, screenpos, null, out position1);
                    guideItem.mClickImage.rectTransform.anchoredPosition = position1;
                    // Scales the sprite bounds by 100 and by canvas height over reference height:
                    // bounds 1.5 wide with both heights 1920 gives 150; z is dropped.
                    guideItem.mClickImage.rectTransform.sizeDelta = guideItem.mSceneFixSpriteRenderer.bounds.size * 100 * myCanvas.sizeDelta.y / aScaler.referenceResolution.y;
                }

                if (guideItem.mGuideShape == GuideShape.Circle)
                {
                    mCircleCtrl.Init(guideItem.mClickImage, GuideShape.Circle);
                }
                else
                {
                    mRectCtrl.Init(guideItem.mClickImage, GuideShape.Rect);
                }
                mGuideHand.StartClickGuide(guideItem);
                // With a finish command set, no click listener is added, so the step waits for
                // FinishedCommand.
                if (guideItem.mFinishedCommand == GuideCommand.None)
                {
                    if (guideItem.mClickGuideContineType == GuideContinueType.ClickAll)
                    {
                        // ClickEvent removes this listener from the mask itself, because
                        // CurGuideFinished only cleans up mClickImage.
                        mOperationMask.SetActive(true);
                        EventTriggerListener.GetListener(mOperationMask).onClick += ClickEvent;
                    }
                    else if (guideItem.mClickGuideContineType == GuideContinueType.ClickArea)
                    {
                        if (guideItem.mIsTempArea)
                        {
                            guideItem.mClickImage.gameObject.SetActive(true);
                        }

                        EventTriggerListener listener = EventTriggerListener.GetListener(guideItem.mClickImage.gameObject);
                        listener.onClick += ClickEvent;
                        listener.enablePass = guideItem.mEnablePass;
                    }
                }
                break;
            case GuideType.Dialogue:
                mDialogueGuideCtrl.Init(s.Tip, position, guideItem.mIsMaskBlack);
                break;
            case GuideType.Draw:
                mRectCtrl.gameObject.SetActive(guideItem.mGuideShape == GuideShape.Rect);
                mCircleCtrl.gameObject.SetActive(guideItem.mGuideShape == GuideShape.Circle);
                if (guideItem.mGuideShape == GuideShape.Circle)
                {
                    mCircleCtrl.Init(guideItem.mClickImage, GuideShape.Circle, guideItem.mIsMaskBlack);
                }
                else
                {
                    mRectCtrl.Init(guideItem.mClickImage, GuideShape.Rect, guideItem.mIsMaskBlack);
                }
                mGuideHand.StartDrawGuide(guideItem);
                EventTriggerListener.GetListener(guideItem.mClickImage.gameObject).onEndDrag += EndDragEvent;
                break;
        }
    }

    /// <summary>
    /// Hides every guide element even when idle, then for a running step unhooks mClickImage,
    /// records progress and runs mOnGuideEnd. mOnGuideEnd runs while mCurGuide is still set, so an
    /// AddGuide called from it returns without starting a step.
    /// </summary>
    void CurGuideFinished()
    {
        mOperationMask.SetActive(false);
        mCircleCtrl.gameObject.SetActive(false);
        mRectCtrl.gameObject.SetActive(false);
        mTipCtrl.Close();
        mGuideHand.EndGuide();
        mDialogueGuideCtrl.Close();
        RemoveAllScheduler();
        mIsMaskTouch = false;
        if (mCurGuide == null)
        {
            return;
        }
        if (mCurGuide.mClickImage != null)
        {
            var listener = mCurGuide.mClickImage.GetComponent<EventTriggerListener>();
            if (listener != null)
            {
                listener.onEndDrag -= EndDragEvent;
                listener.onClick -= ClickEvent;
                Destroy(listener);
            }

            if (mCurGuide.mIsTempArea)
            {
                mCurGuide.mClickImage.gameObject.SetActive(false);
            }
        }
        // On the group's last step, mark the group (and any skip group) done and reset progress to
        // (0,0). Otherwise advance to the next index. A step without guide data, skipped by
        // AddGuide, changes no progress.
        if (mCurGuide.mGuideData != null && StaticDataInterface.Guide.IsFinishGuide(mCurGuide.mGuideData.ID, mCurGuide.mGuideData.Index))
        {
            ApiHelper.AddFinishedGuideGroupID(mCurGuide.mGuideData.ID);
            if(mCurGuide.mGuideData.SkipGuideGroupID>0)
                ApiHelper.AddFinishedGuideGroupID(mCurGuide.mGuideData.SkipGuideGroupID);
            ApiHelper.RefreshGuide(0, 0);
        }
        else if (mCurGuide.mGuideData != null)
        {
            int nextIndex = mCurGuide.mGuideData.Index + 1;
            ApiHelper.RefreshGuide(mCurGuide.mGuideData.ID, nextIndex);
        }
        mCurGuide.mOnGuideEnd?.Invoke();
        mCurGuide = null;
    }

    /// <summary>
    /// Closes a dialogue step on tap only when it has no finish command and the dialogue control
    /// reports mIsVailed.
    /// </summary>
    public void DialogClickEvent()
    {
        if (mCurGuide == null)
        {
            return;
        }

        if (mGuideFinishedCommand != GuideCommand.None)
        {
            return;
        }

        if (mCurGuide.mGuideType != GuideType.Dialogue)
        {
            return;
        }

        if (!mDialogueGuideCtrl.mIsVailed)
        {
            return;
        }

        AudioManager.Instance.PlayDefaultClickSound();
        CurGuideFinished();
    }

    /// <summary>
    /// Clicks during the mask-touch delay are ignored and the listener is kept; otherwise the
    /// listener is removed from the object actually clicked.
    /// </summary>
    void ClickEvent(GameObject go, BaseEventData eventData)
    {
        if (mIsMaskTouch)
        {
            return;
        }

        {
            var listener = go.GetComponent<EventTriggerListener>();
            if (listener != null)
            {
                listener.onEndDrag -= EndDragEvent;
                listener.onClick -= ClickEvent;
                Destroy(listener);
            }
        }
        
        CurGuideFinished();
        AudioManager.Instance.PlayDefaultClickSound();
    }

    void EndDragEvent(GameObject go, BaseEventData eventData)
    {
        if (mCurGuide == null || mCurGuide.mGuideType != GuideType.Draw)
        {
            return;
        }

        if (mCurGuide.mIsNotCheckDrawLen)
        {
            CurGuideFinished();
            return;
        }

        //距离判定
        PointerEventData pointer = eventData as PointerEventData;
        // Compares the drag in screen pixels, from press to release, with the world-space vector
        // from mDrawStart to mDrawEnd.
        Vector2 v0 = pointer.position - pointer.pressPosition;
        Vector3 v1 = mCurGuide.mDrawEnd.transform.position - mCurGuide.mDrawStart.transform.position;
        RectTransform r = (mCurGuide.mDrawEnd.GetComponentInParent<Canvas>().transform as RectTransform);
        Vector2 size = r.sizeDelta;
        // For a canvas 1080 wide, the target vector is scaled by canvas height over 1920, e.g.
        // height 2340 gives about 1.22.
        if (Mathf.Approximately(size.x, 1080))
        {
            v1 *= size.y / 1920f;
        }
        // Target (300,0) and drag (250,40) differ by about 64, which is under 120, so the step
        // ends; a failed drag leaves the step running for another try.
        float k = Vector2.Distance(v1, v0);
        Debug.Log(k);
        if (k < 120)
        {
            CurGuideFinished();
        }
    }
}
