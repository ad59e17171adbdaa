/*
 * Serializable inspector configuration for one guide step. It holds the step's identity, unlock
 * requirements, trigger and finish commands, timing, presentation type and shape, click and draw
 * targets, hand placement, and start and end events. Its static guide record is looked up by
 * mGuideID on first access and then cached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class GuideItem
{
    public string mGuideID;
    public int mGuideGroupID;
    public int mGuideInx;
    public string mRemark;
    public string mTips;
   
    public int mRequireLevel;
    public int mRequireGuideGroupID;
    public int mRequireStage;
    public GuideCommand mTriggerCommand;
    public GuideCommand mFinishedCommand;
    public float mDelayTime;
    public float mMaskTouchDelayTime;

    [Space(height: 20)]
    public GuideType mGuideType;
    public GuideShape mGuideShape;
    public GuidePosition mGuideTipsPosition = GuidePosition.Center;
    public Image mClickImage;
    public bool mIsTempArea;
    public SpriteRenderer mSceneFixSpriteRenderer;

    public bool mEnablePass;
    public bool mIsMaskBlack;
    public GuideContinueType mClickGuideContineType;
    public int mHandAngle;
    public Vector2 mHandOffset;
    public bool mIsNotCheckDrawLen;
    public GameObject mDrawStart;
    public GameObject mDrawEnd;
    public UnityEvent mOnGuideStart;
    public UnityEvent mOnGuideEnd;
    /// <summary>
    /// Click and Draw show the click image, Draw and Dialogue use a black mask, and hand details
    /// apply only to Click with the hand enabled.
    /// </summary>
    bool Is_ShowClickImage => mGuideType == GuideType.Click || mGuideType == GuideType.Draw;
    bool Is_MaskBlack => mGuideType == GuideType.Draw || mGuideType == GuideType.Dialogue;
    bool Is_ShowHandDetail => mGuideType == GuideType.Click && mIsShowHand;

    private Static_Guide_t _guideData;
    public Static_Guide_t mGuideData {
        get {
            // A record is cached only when the lookup returns one; a null result is looked up
            // again on the next access.
            if (_guideData == null)
            {
                _guideData = StaticDataInterface.Guide.GetGuideData(mGuideID);
            }
            return _guideData;
        }
    }

    /// <summary>
    /// Read by GuideHand.StartClickGuide, which leaves the hand hidden when this is false.
    /// </summary>
    public bool mIsShowHand = true;

    IEnumerable<string> SelectGroupType()
    {
        return new List<string>();
    }
    
    public void OnGroupChanged()
    {
        
    }
    
}
