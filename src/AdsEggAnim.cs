/*
 * Makes the light image pulse endlessly: it starts fully transparent, fades in over half a second,
 * fades out over half a second, and repeats until destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AdsEggAnim: MonoBehaviour
{
    public Image mLight;
    private Sequence mSeq;

    void Start()
    {
        mLight.color = new Color(1, 1, 1, 0);
        mSeq = DOTween.Sequence();
        mSeq.Append(mLight.DOFade(1, 0.5f));
        mSeq.Append(mLight.DOFade(0, 0.5f));
        mSeq.SetLoops(-1);
    }

    void Update()
    {

    }

    private void OnDestroy()
    {
        mSeq?.Kill();
        mSeq = null;
    }
}
