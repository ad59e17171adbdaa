// MatingScene as Unity's scene file would hold it: MatingScene and the scene-embedded MatingDialog with
// its slots, and the breeding dialogs' prefabs (the info dialog with its egg animation).
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>
    /// Builds the breeding scene and registers it together with its two dialog factories; the
    /// &amp;&amp; chain stops at the first registration that returns false. BuildMatingScene
    /// creates a MatingScene root and a separate MatingUI root. Its MatingDialog holds three slots,
    /// each with an open part (egg, child index, countdown) and a lock part (price), and each wired
    /// to its own click handler. MakeMatingInfoItem builds the left, right and new-cock panels of
    /// the info dialog, and MatingChildItem supplies the child-index widget that both builders
    /// share.
    /// </summary>
    static readonly bool mRegisteredMatingScene = Register(Constant.MatingScene, BuildMatingScene)
        && RegisterView(Constant.MatingInfoDialog, MakeMatingInfoDialog)
        && RegisterView(Constant.MatingUpgradeLevelDialog, MakeMatingUpgradeLevelDialog);

    static void BuildMatingScene()
    {
        MainCamera();
        // The MatingScene component has its own root, apart from the UI root below.
        new GameObject("MatingScene").AddComponent<MatingScene>();

        GameObject ui = new GameObject("MatingUI");
        MatingDialog dialog = Node<MatingDialog>("MatingDialog", ui.transform);
        Transform root = dialog.transform;
        Transform slots = Node("Slots", root).transform;
        dialog.mMatingItems = new MatingItem[3];
        // Three slots, Slot0 to Slot2; the loop follows the array length.
        for (int i = 0; i < dialog.mMatingItems.Length; i++)
        {
            MatingItem item = Node<MatingItem>("Slot" + i, slots);
            item.mOpenRoot = Node("OpenRoot", item.transform);
            item.mEggIcon = Node<Image>("EggIcon", item.mOpenRoot.transform);
            item.mCockChildItem = MatingChildItem(item.mOpenRoot.transform);
            // The countdown and price labels each sit inside an extra parent node (DownTimeRoot
            // and Price) under the open and lock roots.
            item.mDownTime = Label("SlotDownTime", Node("DownTimeRoot", item.mOpenRoot.transform).transform);
            item.mLockRoot = Node("LockRoot", item.transform);
            item.mDiamond = Label("SlotPrice", Node("Price", item.mLockRoot.transform).transform);
            // A runtime listener bound to this slot's own ButtonClick, so each slot handles its
            // own clicks.
            item.gameObject.AddComponent<Button>().onClick.AddListener(item.ButtonClick);
            dialog.mMatingItems[i] = item;
        }

        // The dialog buttons pass the string keys close, upgrade and tip to
        // MatingDialog.ButtonClick.
        ButtonNode("CloseButton", root, null, () => dialog.ButtonClick("close"));
        ButtonNode("UpgradeButton", root, null, () => dialog.ButtonClick("upgrade"));
        ButtonNode("TipButton", root, null, () => dialog.ButtonClick("tip"));
    }

    static CockChildItem MatingChildItem(Transform parent)
    {
        CockChildItem child = Node<CockChildItem>("ChildIndex", parent);
        child.mChildIndex = Node<Image>("Image", child.transform);
        // Six blank sprites, one more than the child_ arrays in the main screen builders. The loop
        // fills every element, so none is null.
        child.mChildIndxSprites = new Sprite[6];
        for (int i = 0; i < child.mChildIndxSprites.Length; i++)
        {
            child.mChildIndxSprites[i] = new Sprite();
        }
        return child;
    }

    static GameObject MakeMatingInfoDialog()
    {
        // Created with new GameObject and AddComponent rather than Node, so the root has no
        // parent.
        MatingInfoDialog dialog = new GameObject("MatingInfoDialog").AddComponent<MatingInfoDialog>();
        Transform panel = Node("Panel", dialog.transform).transform;
        dialog.mLeftMatingInfoItem = MakeMatingInfoItem("LeftCock", panel);
        dialog.mRightMatingInfoItem = MakeMatingInfoItem("RightCock", panel);
        dialog.mStartMatingRoot = Node("StartRoot", panel);
        // The start, in-progress and complete roots sit side by side under Panel. The latter two
        // are built with false, and the countdown label lives in the in-progress root.
        dialog.mMatingingRoot = Node("MatingRoot", panel, false);
        dialog.mMatingDownTime = Label("MatingDownTime", dialog.mMatingingRoot.transform);
        dialog.mCompleteMatingRoot = Node("CompleteRoot", panel, false);

        // The new-cock panel is a sibling of Panel under the dialog root, is built with false, and
        // reuses the same item layout as the two parent panels.
        GameObject newCock = Node("NewCockRoot", dialog.transform, false);
        dialog.mNewCockMatingInfoItem = MakeMatingInfoItem("NewCock", newCock.transform);

        CatchEggAnim egg = Node<CatchEggAnim>("CatchEggAnim", dialog.transform);
        dialog.mCatchEggAnim = egg;
        // The egg and its open-egg child each get an Animator on their own node.
        egg.gameObject.AddComponent<Animator>();
        egg.mEggIcon = Node<Image>("EggIcon", egg.transform);
        egg.mCricle = Node<Image>("Cricle", egg.transform);
        egg.mOpenEggAnim = Node<OpenEggAnim>("OpenEggAnim", egg.transform);
        egg.mOpenEggAnim.gameObject.AddComponent<Animator>();
        egg.mOpenEggAnim.mLight1 = Node<Image>("Light1", egg.mOpenEggAnim.transform);
        egg.mOpenEggAnim.mLight2 = Node<Image>("Light2", egg.mOpenEggAnim.transform);
        // Seven sprites per light, filled in one loop so both arrays keep the same length.
        egg.mOpenEggAnim.mLight1Sprites = new Sprite[7];
        egg.mOpenEggAnim.mLight2Sprites = new Sprite[7];
        for (int i = 0; i < 7; i++)
        {
            egg.mOpenEggAnim.mLight1Sprites[i] = new Sprite();
            egg.mOpenEggAnim.mLight2Sprites[i] = new Sprite();
        }
        return dialog.gameObject;
    }

    static MatingInfoItem MakeMatingInfoItem(string name, Transform parent)
    {
        MatingInfoItem item = Node<MatingInfoItem>(name, parent);
        Transform root = item.transform;
        item.mCockIcon = Node<Image>("CockIcon", root);
        item.mAddFlag = Node<Image>("AddFlag", root);
        item.mCockChildItem = MatingChildItem(root);
        // Label names are prefixed with the item name, for example LeftCockHpGrowing and
        // RightCockHpGrowing, so the three panels' labels have distinct names.
        item.mCockHpGrowing = Label(name + "HpGrowing", root);
        item.mCockAttckGrowing = Label(name + "AttackGrowing", root);
        item.mCockDefenseGrowing = Label(name + "DefenseGrowing", root);
        item.mCockMomentumGrowing = Label(name + "MomentumGrowing", root);
        // Four quality sprites per item, and four background sprites per talent below.
        item.mCockGrowingQualitySprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        item.mTalents = new TalentWidget[3];
        for (int i = 0; i < item.mTalents.Length; i++)
        {
            TalentWidget talent = Node<TalentWidget>("Talent" + i, root);
            talent.mTalentBgSprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
            talent.mInfoRoot = Node("InfoRoot", talent.transform);
            // Talent name labels follow the same prefix; for example, NewCockTalent2 is the third
            // talent of the new-cock panel. Each talent gets exactly three stars.
            talent.mTalentName = Label(name + "Talent" + i, talent.mInfoRoot.transform);
            talent.mStars = new[] { Node<Image>("Star0", talent.mInfoRoot.transform), Node<Image>("Star1", talent.mInfoRoot.transform), Node<Image>("Star2", talent.mInfoRoot.transform) };
            item.mTalents[i] = talent;
        }
        return item;
    }

    static GameObject MakeMatingUpgradeLevelDialog()
    {
        MatingUpgradeLevelDialog dialog = new GameObject("MatingUpgradeLevelDialog").AddComponent<MatingUpgradeLevelDialog>();
        Transform root = dialog.transform;
        dialog.mCueLevel = Label("CurLevel", root);
        dialog.mCurGroup = Label("CurMaxGrowUp", root);
        dialog.mCurStar = Label("CurUpStarProbability", root);
        // Next-level values go through YardRowLabel, while current values are plain labels.
        // mCostGold is YardCost's result and mPropsWidgets is its out value.
        dialog.mNextLevel = YardRowLabel("NextLevel", root);
        dialog.mNextGroup = YardRowLabel("NextMaxGrowUp", root);
        dialog.mNextStar = YardRowLabel("NextUpStarProbability", root);
        dialog.mCostGold = YardCost(root, out dialog.mPropsWidgets);
        // The upgrade button's Image is a child of an UpLevelButton node, and the dialog holds two
        // button sprites.
        dialog.mButtonUpgradeLevelImage = Node<Image>("Image", Node("UpLevelButton", root).transform);
        dialog.mButtonSprites = new[] { new Sprite(), new Sprite() };
        return dialog.gameObject;
    }
}
