/*
 * Animates a dialog in and out with DOTween: an optional mask Image fades its alpha and an
 * optional action node scales. Start runs DialogIn. DialogIn and DialogOut first kill running
 * tweens through ClearTween, so a new transition replaces the old one. Each tween field is cleared
 * by its own onComplete and again on destroy.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogActionComponent : MonoBehaviour {

    public Image mMaskImage;
    public GameObject mActionNode;
    private Tween mDOFade;
    private Tween mDOScale;

    void Start () {
        if(mMaskImage !=null && PlatformHelper.IsNotch())
        {
            RectTransform tRreTrans = mMaskImage.GetComponent<RectTransform>();
            Vector2 tMin = tRreTrans.offsetMin;
            Vector2 tMax = tRreTrans.offsetMax;

            // On notched devices the mask is stretched 50 below and 70 above to cover the cut-out.
            tRreTrans.offsetMin = new Vector2(tMin.x, tMin.y - 50);
            tRreTrans.offsetMax = new Vector2(tMax.x, tMax.y + 70);
        }
        DialogIn();
    }
    void OnDestroy()
    {
        ClearTween();
    }

    private void ClearTween()
    {
        if (mDOFade != null)
        {
            mDOFade.Kill();
            mDOFade = null;
        }
        if (mDOScale != null)
        {
            mDOScale.Kill();
            mDOScale = null;
        }
    }

    public void DialogIn()
    {
        ClearTween();
        if (mMaskImage != null)
        {
            // The mask starts as transparent black and fades to alpha 0.65 in 0.3 seconds, while
            // the node grows from 0.4 to full scale in 0.2 seconds with an overshoot.
            mMaskImage.color = new Color(0,0,0,0);
            mDOFade = mMaskImage.DOFade(0.65f, 0.3f);
            mDOFade.onComplete = delegate ()
            {
                mDOFade = null;
            };
        }
        if (mActionNode != null)
        {
            mActionNode.transform.localScale = Vector3.one * 0.4f;
            mDOScale = mActionNode.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
            mDOScale.onComplete = delegate ()
            {
                mDOScale = null;
            };
        }
    }

    public void DialogOut(Action cb)
    {
        ClearTween();
        // With neither part present no tween can call back later, so cb runs at once.
        if (mMaskImage == null && mActionNode == null)
        {
            cb?.Invoke();
            return;
        }
        if (mMaskImage != null)
        {
            mDOFade = mMaskImage.DOFade(0, 0.3f);
            mDOFade.onComplete = delegate ()
            {
                mDOFade = null;
                cb?.Invoke();
            };
        }
        if (mActionNode != null)
        {
            mDOScale = mActionNode.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack);
            mDOScale.onComplete = delegate ()
            {
                mDOScale = null;
                // When a mask exists, its 0.3-second fade calls cb, so the 0.2-second scale calls
                // it only without a mask and cb is not called from both tweens.
                if (mMaskImage == null)
                {
                    cb?.Invoke();
                }

            };
        }
    }

}
