/*
 * Displays one talent slot. An empty id shows the locked view; otherwise the slot shows the name,
 * the stars and a background picked by talent type from static config. ShowUnlock and ActiveTalent
 * animate the frame with DOTween sequences that collect in mSeqs until OnDestroy kills them, while
 * LazyTalent hides the frame directly without a tween. Clicking a locked slot shows a tip with the
 * cock level at which it opens; clicking a filled slot opens the talent tip dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class TalentWidget : MonoBehaviour
{
    public Image mTalentBg;
    public Sprite[] mTalentBgSprites;
    public Text mTalentName;
    public Image[] mStars;

    public GameObject mInfoRoot;
    public GameObject mLockRoot;

    public Image mTalentFrame;

    private string mTalentID = "";
    private int mTalentStar;
    /// <summary>
    /// Slot position, which ButtonClick uses to look up the unlocking cock level for a locked slot.
    /// </summary>
    private int mIndex;

    private List<Sequence> mSeqs = new List<Sequence>();

    void Start()
    {
    }

    void Update()
    {
    }

    private void OnDestroy()
    {
        for (int i = 0; i < mSeqs.Count; ++i)
        {
            mSeqs[i].Kill();
        }

        mSeqs.Clear();
    }

    public void InitItem(string talentID, int star, int index)
    {
        mTalentID = talentID;
        mTalentStar = star;
        mIndex = index;

        // The last background sprite is the default, kept for locked slots and when the talent
        // config is missing.
        mTalentBg.sprite = mTalentBgSprites[mTalentBgSprites.Length - 1];
        if (string.IsNullOrEmpty(talentID))
        {
            mInfoRoot.SetActive(false);
            mLockRoot.SetActive(true);
        }
        else
        {
            mInfoRoot.SetActive(true);
            mLockRoot.SetActive(false);

            Static_Talent_t talentConfig = StaticDataInterface.Talent.GetTalent(talentID);
            if (null == talentConfig)
            {
                Debug.LogWarning("找不到天赋：" + talentID);
                return;
            }

            // TalentType is 1-based: type 1 takes mTalentBgSprites[0].
            mTalentBg.sprite = mTalentBgSprites[talentConfig.TalentType - 1];
            mTalentBg.SetAllDirty();

            mTalentName.text = talentConfig.Name;

            for (int i = 0; i < mStars.Length; ++i)
            {
                mStars[i].gameObject.SetActive(i < star);
            }
        }
    }

    /// <summary>
    /// The frame grows to full size while fading in over 0.2s, then fades out over 0.3s. The
    /// sequence is kept so OnDestroy can kill it.
    /// </summary>
    public void ShowUnlock()
    {
        mTalentFrame.transform.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(mTalentFrame.DOFade(1, 0.2f));
        seq.Join(mTalentFrame.transform.DOScale(Vector3.one * 1, 0.2f));
        seq.Append(mTalentFrame.DOFade(0, 0.3f));

        mSeqs.Add(seq);
    }

    public void ActiveTalent()
    {
        mTalentFrame.transform.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(mTalentFrame.DOFade(1, 0.2f));
        // The frame pops in to 1.2 scale while fading in over 0.2s, then settles to 1 over another
        // 0.2s, 0.4s in all.
        seq.Join(mTalentFrame.transform.DOScale(Vector3.one * 1.2f, 0.2f));
        seq.Append(mTalentFrame.transform.DOScale(Vector3.one, 0.2f));

        mSeqs.Add(seq);
    }

    public void LazyTalent()
    {
        mTalentFrame.transform.localScale = Vector3.zero;
        mTalentFrame.color = new Color(1, 1, 1, 0);
    }

    public string GetTalentID()
    {
        return mTalentID;
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();

        if (string.IsNullOrEmpty(mTalentID))
        {
            List<int> gainTalentLevel = StaticDataInterface.Configs.GetIntArrayDataById("GainTalentByCockLvel");
            // GainTalentByCockLvel holds one cock level per slot index; an index outside the list
            // shows no tip.
            if (mIndex < 0 || mIndex >= gainTalentLevel.Count)
            {
                return;
            }

            // With levels [10, 20], the slot at index 1 reports level 20.
            DialogManager.Instance.AddTipDialog(string.Format("斗鸡{0}级开启", gainTalentLevel[mIndex]));
        }
        else
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("talentID", mTalentID);
            param.Add("talentStar", mTalentStar);
            DialogManager.Instance.CreateDialog(Constant.CockTalentTipDialog, param);
        }
    }
}
