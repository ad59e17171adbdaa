/*
 * Drives the pointing-hand hint: either a looping click animation over a guide item's click image,
 * or a repeating drag from the draw start to the draw end along a stretched trail. Each start
 * method first calls EndGuide, which hides the hand and the trail and kills the looping tween, so
 * only one hint runs at a time.
 */
using DG.Tweening;
using UnityEngine;

public class GuideHand : MonoBehaviour
{
    public Animator mHandAnimator;
    public GameObject mDrawTarget;
    public GameObject mHandObject;
    
    Tween mHandTween;

    void Start()
    {
        
    }

    public void StartClickGuide(GuideItem guideItem)
    {
        EndGuide();
        // Items with mIsShowHand false stay hidden, because EndGuide has already deactivated the
        // hand.
        if (!guideItem.mIsShowHand) return;
        mHandObject.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        transform.localEulerAngles = new Vector3(0, 0, guideItem.mHandAngle);
        transform.position = guideItem.mClickImage.transform.position;
        mHandAnimator.Play("ClickLoop");
        
    }

    public void StartDrawGuide(GuideItem guideItem)
    {
        EndGuide();
        gameObject.SetActive(true);
        transform.localEulerAngles = Vector3.zero;
        transform.position = guideItem.mDrawStart.transform.position;
        mHandObject.transform.localPosition = Vector3.zero;
        mDrawTarget.transform.position = guideItem.mDrawStart.transform.position;
        mDrawTarget.SetActive(true);

        var dit = guideItem.mDrawEnd.transform.position - guideItem.mDrawStart.transform.position;
        
        // The trail is rotated along the start-to-end direction, and its height is set to that
        // distance so it spans the whole stroke.
        var angle = MathHelper.GetRotationByDirection(dit);
        mDrawTarget.transform.eulerAngles = new Vector3(0, 0, angle); 
        
        var rectTransfom = mDrawTarget.transform as RectTransform;
        var sizeDelta = rectTransfom.sizeDelta;
        sizeDelta.y = dit.magnitude;
        rectTransfom.sizeDelta = sizeDelta;
        
        mHandAnimator.Play("ClickOnce",0,0);
        var sequence = DOTween.Sequence();
        sequence.AppendInterval(0.6f);
        // The drag moves at 1000 world units per second, so a 500-unit stroke takes 0.5 s.
        var time = Vector2.Distance(guideItem.mDrawStart.transform.position, guideItem.mDrawEnd.transform.position) / 1000f;
        var tween = mHandObject.transform.DOMove(guideItem.mDrawEnd.transform.position, time);
        sequence.Append(tween);
        sequence.AppendInterval(0.2f);
        // Each loop waits 0.6 s, drags the hand, pauses 0.2 s, then snaps it back to the start and
        // replays the press.
        sequence.AppendCallback(() =>
        {
            mHandAnimator.Play("ClickOnce", 0, 0);
            mHandObject.transform.position = guideItem.mDrawStart.transform.position;
        });
        // -1 repeats the sequence indefinitely until EndGuide kills it.
        sequence.SetLoops(-1);
        mHandTween = sequence;
    }

    public void EndGuide()
    {
        gameObject.SetActive(false);
        mDrawTarget.SetActive(false);
        if (mHandTween != null)
        {
            mHandTween.Kill();
            mHandTween = null;
        }
    }
}
