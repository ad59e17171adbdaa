/*
 * Renders one parent-cock card in the hatching dialog. A UID that is not among the player's cocks
 * gives a dimmed card with an add marker. A known UID gives the cock's icon, generation marker,
 * talents and four growth stats with quality badges. The parent dialog calls InitItem to set or
 * replace the cock, reads the choice back through CockUID, and gets (index, UID) through the
 * callback when the card is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 交配
/// </summary>
public class MatingInfoItem : MonoBehaviour
{
    public Image mCockIcon;
    public Image mAddFlag;
    public CockChildItem mCockChildItem;
    public TalentWidget[] mTalents;
    public Text mCockHpGrowing;
    public Text mCockAttckGrowing;
    public Text mCockDefenseGrowing;
    public Text mCockMomentumGrowing;
    public Image mCockHpGrowingQuality;
    public Image mCockAttackGrowingQuality;
    public Image mCockDefenseGrowingQuality;
    public Image mCockMomentumGrowingQuality;
    public Sprite[] mCockGrowingQualitySprites;
    public NumberWidget mCockAllGrowing;

    /// <summary>
    /// MatingInfoDialog passes null for its result card, so clicking that card only plays the
    /// sound.
    /// </summary>
    System.Action<int, long> mCallBack;
    /// <summary>
    /// The side of the pair this card represents, sent back in the callback.
    /// </summary>
    int mIndex;
    /// <summary>
    /// Kept exactly as passed, even for an unknown cock, so CockUID returns what InitItem received.
    /// </summary>
    long mCockUID;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="index"></param>
    /// <param name="cockUID"></param>
    public void InitItem(int index,long cockUID, System.Action<int,long> callBack = null)
    {
        mIndex = index;
        mCockUID = cockUID;
        mCallBack = callBack;

        if (!UserModel.Instance.mCocks.ContainsKey(cockUID))
        {
            mCockChildItem.gameObject.SetActive(false);
            // Tints the icon black at alpha 100 of 255 so it reads as a dimmed placeholder.
            mCockIcon.color = new Color32(0, 0, 0, 100);
            mAddFlag.gameObject.SetActive(true);

            for (int i = 0; i < mTalents.Length; i++)
            {
                mTalents[i].gameObject.SetActive(false);
            }
            mCockHpGrowing.gameObject.SetActive(false);
            mCockAttckGrowing.gameObject.SetActive(false);
            mCockDefenseGrowing.gameObject.SetActive(false);
            mCockMomentumGrowing.gameObject.SetActive(false);

            mCockHpGrowingQuality.gameObject.SetActive(false);
            mCockAttackGrowingQuality.gameObject.SetActive(false);
            mCockDefenseGrowingQuality.gameObject.SetActive(false);
            mCockMomentumGrowingQuality.gameObject.SetActive(false);

            // The total growth widget is optional on this card, hence the null checks in both
            // branches.
            if (mCockAllGrowing != null)
            {
                mCockAllGrowing.gameObject.SetActive(false);
            }
        }
        else
        {
            var cockInfo = UserModel.Instance.mCocks[cockUID];
            mCockChildItem.gameObject.SetActive(true);
            mCockChildItem.InitItem(cockInfo.childIndex);
            // The colour is reset to opaque white because the empty state may have tinted this
            // same Image.
            mCockIcon.color = new Color32(255, 255,255,255);
            GameFunction.SetCockInfo(cockInfo.ID, null, mCockIcon, null, null);
            mAddFlag.gameObject.SetActive(false);
            for (int i = 0; i < mTalents.Length; i++)
            {
                // Only as many talent widgets as the cock has talents are shown; talents beyond
                // mTalents.Length are not displayed.
                mTalents[i].gameObject.SetActive(i < cockInfo.talents.Count);
                // A widget whose talent ID is missing from static data is activated but not
                // initialised here.
                if (i < cockInfo.talents.Count && StaticDataInterface.Talent.GetTalent(cockInfo.talents[i].talentID)!= null)
                {
                    mTalents[i].InitItem(cockInfo.talents[i].talentID, cockInfo.talents[i].talentStar, 0);
                }
            }

            // Each growth value is cast to int once, so the label and the quality lookup use the
            // same number.
            int hpGrowing = (int)cockInfo.propertyGrowingUp[CockPropertyType.Hp];
            int attckGrowing = (int)cockInfo.propertyGrowingUp[CockPropertyType.Attack];
            int defenseGrowing = (int)cockInfo.propertyGrowingUp[CockPropertyType.Defense];
            int momentumGrowing = (int)cockInfo.propertyGrowingUp[CockPropertyType.Momentum];

            mCockHpGrowing.text = string.Format("{0}", hpGrowing);
            mCockAttckGrowing.text = string.Format("{0}", attckGrowing);
            mCockDefenseGrowing.text = string.Format("{0}", defenseGrowing);
            mCockMomentumGrowing.text = string.Format("{0}", momentumGrowing);

            // GetCockPropertyQuality's result is used as an index into mCockGrowingQualitySprites,
            // so that array must cover every value it can return.
            mCockHpGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(hpGrowing)];
            mCockAttackGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(attckGrowing)];
            mCockDefenseGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(defenseGrowing)];
            mCockMomentumGrowingQuality.sprite = mCockGrowingQualitySprites[GameFunction.GetCockPropertyQuality(momentumGrowing)];

            if (mCockAllGrowing != null)
            {
                int allGrowing = GameFunction.GetCockGrowingScore(cockInfo);
                mCockAllGrowing.InitNumber(allGrowing);
                mCockAllGrowing.gameObject.SetActive(true);
            }

            mCockHpGrowing.gameObject.SetActive(true);
            mCockAttckGrowing.gameObject.SetActive(true);
            mCockDefenseGrowing.gameObject.SetActive(true);
            mCockMomentumGrowing.gameObject.SetActive(true);

            mCockHpGrowingQuality.gameObject.SetActive(true);
            mCockAttackGrowingQuality.gameObject.SetActive(true);
            mCockDefenseGrowingQuality.gameObject.SetActive(true);
            mCockMomentumGrowingQuality.gameObject.SetActive(true);
        }
    }

    public long CockUID()
    {
        return mCockUID;
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();

        if (mCallBack != null)
        {
            mCallBack(mIndex,mCockUID);
        }
    }
}
