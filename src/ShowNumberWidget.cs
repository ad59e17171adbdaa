/*
 * Floating "+count" popup with a prop icon. It rises 100 units over 0.5s, fades out over the next
 * 0.5s, then destroys its own GameObject.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShowNumberWidget : MonoBehaviour
{
    public Text mCount;
    public Image mPropIcon;

    public CanvasGroup mCanvasGroup;

    private Sequence mSeq = null;

    void Start()
    {
    }

    void OnDestroy()
    {
        // Kills a running sequence if the object is destroyed before the tween finishes.
        if (null != mSeq)
        {
            mSeq.Kill();
        }

        mSeq = null;
    }

    public void InitItem(int count, int propsID)
    {
        Static_Props_t propsConfig = StaticDataInterface.Props.GetProps(propsID);
        if (null == propsConfig)
        {
            // Without config no tween is built, so the popup stays and never destroys itself.
            return;
        }

        mCount.text = string.Format("+{0}", count);
        UnityHelper.UpdateSprite("Props/" + propsConfig.Icon, mPropIcon);
        mPropIcon.SetNativeSize();

        mSeq = DOTween.Sequence();
        mSeq.Append(transform.DOLocalMoveY(transform.transform.localPosition.y + 100, 0.5f));
        mSeq.Append(mCanvasGroup.DOFade(0, 0.5f));
        mSeq.AppendCallback(() =>
        {
            Destroy(gameObject);
        });
    }
}
