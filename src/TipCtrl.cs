/*
 * Shows a text tip at a local position with a 0.2-second fade-in, or hides it at once when the tip
 * is empty; Init and Close each kill any running fade first so fades never overlap.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipCtrl : MonoBehaviour
{
    public Text mText;
    public CanvasGroup mBg;
    Tween mTween;
    public bool mIsVailed { get; private set; }

    private void Start()
    {
    }

    public void Init(string tip, Vector3 position)
    {
        Clear();
        if (string.IsNullOrEmpty(tip))
        {
            gameObject.SetActive(false);
            return;
        }
        mIsVailed = true;
        mText.text = tip;
        transform.localPosition = position;
        gameObject.SetActive(!string.IsNullOrEmpty(tip));
        mTween = mBg.DOFade(1, 0.2F).OnComplete(() => 
        {
            mTween = null;
        });
    }

    void Clear()
    {
        if(mTween!=null)
        {
            mTween.Kill();
            mTween = null;
        }
    }

    /// <summary>
    /// Clears mIsVailed even when already hidden; otherwise the tip deactivates after a 0.05-second
    /// delay and a 0.2-second fade.
    /// </summary>
    public void Close()
    {
        mIsVailed = false;
        if (!gameObject.activeSelf)
        {
            return;
        }
        Clear();
        mTween = mBg.DOFade(0, 0.2F).SetDelay(0.05F).OnComplete(() =>
         {
             gameObject.SetActive(false);
             mTween = null;
         });
    }
}
