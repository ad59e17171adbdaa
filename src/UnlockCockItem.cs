/*
 * One egg entry in the unlock list. It shows the egg icon and background, one quality badge for
 * each distinct quality among the cocks the egg can give, and the star level of the catch level
 * that unlocks the egg. It shows the info content or the lock content depending on whether the
 * user's catch level has reached that level. Clicking shows a tip: either that the egg is unlocked
 * or which star level it needs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockCockItem : MonoBehaviour
{
    public GameObject mEggInfoRoot;
    public GameObject mEggLockRoot;
    public Image mBg;
    public Image mEggIcon;
    public Image[] mQualitys;
    public StarLevelWidget mStarWidget;

    private int mEggID;

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    public void InitItem(int eggID)
    {
        Static_Egg_t eggItem = StaticDataInterface.Egg.GetEgg(eggID);
        if (eggItem == null)
        {
            return;
        }
        // Set only after the egg lookup succeeds, so an unknown egg leaves the earlier id for
        // ButtonCliick.
        mEggID = eggID;
        UnityHelper.UpdateSprite(string.Format("EggIcon/egg_{0}", eggID), this.mEggIcon);
        this.mEggIcon.SetNativeSize();
        UnityHelper.UpdateSprite(string.Format("EggQualityBg/eggBg_{0}", eggID), this.mBg);

        List<int> cocks = new List<int>();
        Utils.ParseStrings(eggItem.Cock, ref cocks, ';');

        List<int> qualitys = new List<int>();
        // Qualities follow the order of the ';'-separated cock list, skipping unknown cocks and
        // repeats: cocks of quality 2, 3, 2 give badges for 2 and 3.
        for (int i = 0; i < cocks.Count; i++)
        {
            Static_Cock_t cockItem = StaticDataInterface.Cocks.GetCock(cocks[i]);
            if (cockItem == null)
            {
                continue;
            }
            if (qualitys.Contains(cockItem.Quality))
            {
                continue;
            }
            qualitys.Add(cockItem.Quality);
        }
        // Badge slots beyond the number of distinct qualities are hidden, and qualities beyond the
        // slot count are not shown.
        for (int i = 0; i < this.mQualitys.Length; i++)
        {
            if (i < qualitys.Count)
            {
                UnityHelper.UpdateSprite(string.Format("EggQuality/eggQuality_{0}", qualitys[i]), this.mQualitys[i]);
                this.mQualitys[i].gameObject.SetActive(true);
            }
            else
            {
                this.mQualitys[i].gameObject.SetActive(false);
            }
        }

        int catchLv = StaticDataInterface.Catch.GetCatchLevelByEggID(eggID);
        var catchItem = StaticDataInterface.Catch.GetCatch(catchLv);
        // With no catch row for the unlock level, the star widget and both roots keep their
        // previous state.
        if (catchItem == null)
        {
            return;
        }
        this.mStarWidget.InitItem(catchItem.Star);

        this.mEggInfoRoot.SetActive(UserModel.Instance.mCatchLevel >= catchLv);
        this.mEggLockRoot.SetActive(UserModel.Instance.mCatchLevel < catchLv);
    }

    public void ButtonCliick()
    {
        int catchLevl = StaticDataInterface.Catch.GetCatchLevelByEggID(this.mEggID);
        Static_Catch_t catchItem = StaticDataInterface.Catch.GetCatch(catchLevl);
        // An unlocked egg gets its tip even when the catch row is missing. For a locked egg, the
        // star count in the tip comes from that row.
        if (UserModel.Instance.mCatchLevel >= catchLevl)
        {
            DialogManager.Instance.AddTipDialog("蛋已解锁，会随机出现在蛋诞山呢~");
            return;
        }
        if (catchItem == null)
        {
            return;
        }
        DialogManager.Instance.AddTipDialog(string.Format("蛋诞山升级到{0}星才会出现哟~", catchItem.Star));
    }
}
