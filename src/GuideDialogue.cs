/*
 * Shows a guide dialogue line at a given position, with an optional half-transparent black mask.
 * Close fades the mask out and then deactivates the object. mTween holds the running close
 * sequence, so both Init and Close kill it before changing state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuideDialogue : CustomBehaviour
{
    public Text mText;
    public Animator mRootAnimator;
    public Image mMask;
    public bool mIsVailed { get; private set; }
    public Tween mTween;
    void Start()
    {

    }

    public void Init(string dialogue, Vector2 bgPosition, bool isMaskBlack)
    {
        RemoveAllScheduler();
        gameObject.SetActive(true);
        mIsVailed = true;
        mText.text = dialogue;
        mRootAnimator.transform.localPosition = bgPosition;
        mRootAnimator.gameObject.SetActive(true);
        mMask.color = new Color(0, 0, 0, isMaskBlack ? 0.5f : 0);
        // Killing a pending close here stops its completion callback from deactivating the
        // dialogue that was just shown.
        Clear();
    }


    void Clear()
    {
        if (mTween != null)
        {
            mTween.Kill();
            mTween = null;
        }
        
    }
    
    public void Close()
    {
        // An inactive dialogue is left alone. mIsVailed turns false at once, before the 0.2 s fade
        // has finished.
        if (!gameObject.activeSelf) return;
        Clear();
        mIsVailed = false;
        
        var sequence = DOTween.Sequence();
        var tweenMask = mMask.DOFade(0, 0.2f);
        sequence.Append(tweenMask).SetDelay(0.05f);
        sequence.onComplete = () =>
        {
            gameObject.SetActive(false);
            mTween = null;
        };
        mTween = sequence;
    }
}
