/*
 * Drives the battle screen's tweened transitions with DOTween. InitAnim hides the battle root and
 * resets the start icon and round banner. StartMatch then fades the match panel out, fades the
 * battle root in and pops the start icon before calling back. StartRoundFight slides a round
 * banner through the centre, with one callback at the centre and another at the end. Every
 * sequence built is stored in mSeqs so OnDestroy can kill them all.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class BattleAnim: MonoBehaviour
{
    public Image mReadyRound;
    public Sprite[] mReadyRoundSprite;
    public Image mStartIcon;
    public GameObject mBattleRoot;
    public GameObject mMatchRoot;
    public GameObject mCockListRoot;

    /// <summary>
    /// Sequences are only added here and cleared in OnDestroy, so killing them there stops pending
    /// tweens and callbacks once the screen is gone.
    /// </summary>
    private List<Sequence> mSeqs = new List<Sequence>();

    void Start() {}

    private void OnDestroy()
    {
        for (int i = 0; i < mSeqs.Count; i++)
        {
            mSeqs[i].Kill();
        }
        mSeqs.Clear();
    }

    public void InitAnim()
    {
        // Adds a CanvasGroup so the whole battle root fades as one; StartMatch fetches this same
        // component to fade it in, so InitAnim has to run first.
        CanvasGroup battleCG = mBattleRoot.AddComponent<CanvasGroup>();
        battleCG.alpha = 0;
        mStartIcon.color = new Color(1, 1, 1, 1);
        mStartIcon.transform.localScale = Vector3.zero;
        mReadyRound.transform.localPosition = new Vector3(1050, 0, 0);
        mReadyRound.gameObject.SetActive(false);
    }

    public void StartMatch(System.Action startBattle)
    {
        // The target is 700 units below the list's current height, so the list slides down while
        // the match panel fades.
        float offsetY = mCockListRoot.transform.localPosition.y - 700;
        CanvasGroup buttonMatch = mMatchRoot.AddComponent<CanvasGroup>();
        buttonMatch.alpha = 1;
        mStartIcon.transform.localScale = Vector3.zero;
        Vector3 tarReadyRoundPos = mReadyRound.transform.localPosition - new Vector3(1050, 0, 0);
        CanvasGroup battleCG = mBattleRoot.GetComponent<CanvasGroup>();
        Sequence seq = DOTween.Sequence();
        // C10416130 团队设计 【迎战挑战者】交互，Start界面自动消失，战斗界面出现
        seq.Append(buttonMatch.DOFade(0, 0.5f));
        seq.Join(mCockListRoot.transform.DOLocalMoveY(offsetY, 0.5f));
        seq.AppendCallback(() =>
        {
            buttonMatch.gameObject.SetActive(false);
        });
        seq.Append(battleCG.DOFade(1, 0.5f));
        seq.Append(mStartIcon.transform.DOScale(Vector3.one * 1.2f, 0.7f));
        seq.Append(mStartIcon.transform.DOScale(Vector3.one * 2, 0.3f));
        seq.Join(mStartIcon.DOFade(0, 0.3f));
        seq.AppendCallback(() =>
        {
            startBattle?.Invoke();
        });
        mSeqs.Add(seq);
    }

    public void StartRoundFight(int roundIndex, System.Action callBack1, System.Action callBack2)
    {
        // roundIndex is 1-based: round 1 uses sprite 0.
        mReadyRound.sprite = mReadyRoundSprite[roundIndex - 1];
        mReadyRound.transform.localPosition = Vector3.zero;
        mReadyRound.gameObject.SetActive(true);
        mStartIcon.transform.localScale = Vector3.zero;
        mStartIcon.color = new Color(1, 1, 1, 1);
        // The banner is first placed at the centre and that spot is recorded as the stop point,
        // then it is pushed 1050 to the right. It eases in to the centre, then eases out to 1050
        // left of it, so x goes 1050, 0, -1050.
        Vector3 oriReadyRoundPos = mReadyRound.transform.localPosition;
        Vector3 tarReadyRoundPos = mReadyRound.transform.localPosition - new Vector3(1050, 0, 0);
        mReadyRound.transform.localPosition += new Vector3(1050, 0, 0);
        Sequence seq = DOTween.Sequence();
        seq.Append(mReadyRound.transform.DOLocalMoveX(oriReadyRoundPos.x, 1).SetEase(Ease.OutExpo));
        seq.AppendCallback(() =>
        {
            callBack1?.Invoke();
        });
        seq.Append(mReadyRound.transform.DOLocalMoveX(tarReadyRoundPos.x, 1).SetEase(Ease.InExpo));
        seq.Append(mStartIcon.transform.DOScale(Vector3.one * 2, 0.7f));
        seq.Join(mStartIcon.DOFade(0, 0.7f));
        seq.AppendCallback(() =>
        {
            callBack2?.Invoke();
        });
        mSeqs.Add(seq);
    }
}
