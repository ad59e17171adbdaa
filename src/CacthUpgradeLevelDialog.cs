/*
 * Shows the player's current catch level and, unless that level is the last one, a preview of the
 * next level's stats and the cost of reaching it, all read from the static catch table. InitUI
 * fills every field from UserModel.Instance.mCatchLevel. It runs at Start and again after a
 * successful upgrade request, so it sets each row's visibility both ways rather than relying on
 * the prefab's initial state. The close button destroys the dialog. The upgrade button calls the
 * server and, on success, redraws and then broadcasts MSG_UPGRADE_LEVEL_CATCH through
 * MessageManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CacthUpgradeLevelDialog : BaseDialog
{
    public Text mCueLevel;
    public Text mNextLevel;
    public Text mCurGroup;
    public Text mNextGroup;
    public Text mCurCockLevel;
    public Text mMaxCockLevel;
    public Text mCurEnergy;
    public Text mAddEnergy;
    public GameObject mUnlockEgg;
    public GameObject mUnlockCock;
    public PropsWidget mCostGold;
    /// <summary>
    /// Fixed pool of slots for the item costs; slots beyond the number of parsed prop IDs are
    /// hidden.
    /// </summary>
    public PropsWidget[] mPropsWidgets;
    public Image mButtonUpgradeLevelImage;
    /// <summary>
    /// Index 1 is used when the next level has a higher Star than the current one, index 0
    /// otherwise.
    /// </summary>
    public Sprite[] mButtonSprites;

    // Use this for initialization
    void Start()
    {
        InitUI();
    }

    private void InitUI()
    {
        int cueLevel = UserModel.Instance.mCatchLevel;
        Static_Catch_t curCatchStatic = StaticDataInterface.Catch.GetCatch(cueLevel);

        mCueLevel.text = string.Format("{0}", cueLevel);
        mCurGroup.text = string.Format("{0}", curCatchStatic.MaxGrowUp);
        mCurEnergy.text = string.Format("{0}", curCatchStatic.EnergyLimit);
        mCurCockLevel.text = string.Format("{0}", curCatchStatic.MaxLevel);


        // At the top level there is no next row to read, so every next-level row, unlock marker,
        // cost widget and the upgrade button's background is hidden. The method then returns
        // before GetCatch(cueLevel + 1) is reached.
        if (StaticDataInterface.Catch.IsMaxLevel(cueLevel))
        {
            // Each Text's parent is its whole row (label plus value), so deactivating the parent
            // removes the row.
            Transform hiddenRow = mNextLevel.transform.parent;
            hiddenRow.gameObject.SetActive(false);
            hiddenRow = mNextGroup.transform.parent;
            hiddenRow.gameObject.SetActive(false);
            hiddenRow = mMaxCockLevel.transform.parent;
            hiddenRow.gameObject.SetActive(false);
            hiddenRow = mAddEnergy.transform.parent;
            hiddenRow.gameObject.SetActive(false);
            mUnlockEgg.SetActive(false);
            mUnlockCock.SetActive(false);
            // The gold widget sits two levels below the object hidden here; the same object is
            // toggled again by the cost check further down.
            GameObject goldIcon = mCostGold.transform.parent.parent.gameObject;
            goldIcon.SetActive(false);
            for (int i = 0; i < mPropsWidgets.Length; i++)
            {
                mPropsWidgets[i].gameObject.SetActive(false);
            }

            GameObject imageBg = mButtonUpgradeLevelImage.transform.parent.gameObject;
            imageBg.SetActive(false);
            return;
        }

        Static_Catch_t nexCatchStatic = StaticDataInterface.Catch.GetCatch(cueLevel + 1);
        Transform nextRow = mNextLevel.transform.parent;
        nextRow.gameObject.SetActive(true);
        mNextLevel.text = string.Format("{0}", cueLevel + 1);

        nextRow = mNextGroup.transform.parent;
        nextRow.gameObject.SetActive(true);
        mNextGroup.text = string.Format("{0}", nexCatchStatic.MaxGrowUp);

        nextRow = mMaxCockLevel.transform.parent;
        nextRow.gameObject.SetActive(true);
        mMaxCockLevel.text = string.Format("{0}", nexCatchStatic.MaxLevel);

        nextRow = mAddEnergy.transform.parent;
        nextRow.gameObject.SetActive(true);
        // Shows only the gain, e.g. current EnergyLimit 100 and next 120 gives "+20".
        mAddEnergy.text = string.Format("+{0}", nexCatchStatic.EnergyLimit - curCatchStatic.EnergyLimit);

        mUnlockEgg.SetActive(!string.IsNullOrEmpty(nexCatchStatic.UnlockEggID));
        // IsUnlockNewCock is asked about the current level, while the egg marker reads the next
        // level's row.
        mUnlockCock.SetActive(StaticDataInterface.Egg.IsUnlockNewCock(cueLevel));

        // The cost comes from the current level's row, so the level 3 row holds the price of
        // moving to level 4.
        mCostGold.ShowMySelfNumber(Constant.Gold_ID, curCatchStatic.CostGold);
        GameObject partGoldIcon = mCostGold.transform.parent.parent.gameObject;
        // A zero gold cost hides the whole gold part.
        partGoldIcon.SetActive( curCatchStatic.CostGold > 0);

        List<int> propsIDs = new List<int>();
        List<int> propsCounts = new List<int>();
        // PropsID and PropsCount are parsed into parallel lists; entry i of both describes one
        // required item.
        Utils.ParseStrings(curCatchStatic.PropsID, ref propsIDs);
        Utils.ParseStrings(curCatchStatic.PropsCount, ref propsCounts);

        for (int i = 0; i < mPropsWidgets.Length; i++)
        {
            // Example: two parsed IDs and three widgets fill and show widgets 0 and 1 and hide
            // widget 2.
            if(i < propsIDs.Count)
            {
                mPropsWidgets[i].ShowMySelfNumber(propsIDs[i], propsCounts[i]);
            }

            mPropsWidgets[i].gameObject.SetActive(i < propsIDs.Count);
        }

        GameObject imagePartBg = mButtonUpgradeLevelImage.transform.parent.gameObject;
        // Shown explicitly because the max-level branch hides this same object.
        imagePartBg.SetActive(true);

        mButtonUpgradeLevelImage.sprite = nexCatchStatic.Star > curCatchStatic.Star ? mButtonSprites[1] : mButtonSprites[0];
        // Resizes the image to whichever sprite was just chosen.
        mButtonUpgradeLevelImage.SetNativeSize();
    }

    /// <summary>
    /// The parameter string comes from the button's setup; an unknown string only plays the click
    /// sound.
    /// </summary>
    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "upgradeLevelCatch":
                ApiHelper.UpgradeLevelCatch((errCode) =>
                {
                    // On any error the dialog stays as it was and no message is sent.
                    if (errCode != (int)ReturnType.SUCCESS)
                        return;

                    // InitUI rereads UserModel.Instance.mCatchLevel, so the redraw shows whatever
                    // level the model holds when this callback runs.
                    InitUI();

                    MessageManager.Instance.EmitMessage(Constant.MSG_UPGRADE_LEVEL_CATCH);
                });
                break;

        }
    }
}
