// CatchScene as Unity's scene file would hold it (the hub, the round, the slingshot, the runners' points,
// the guide steps of the catch tutorial) and the catch views that need more than a blank: the egg
// prefabs, the runner template, CatchCockInfoDialog (with its guide steps), the upgrade and unlock dialogs.
// World layout: camera at the origin (size 5); the slingshot's force point at (0,-4), so a pouch pulled
// to (x,y) aims at (-1.5x, 2.5 + 1.5*(-4 - y)): with the pouch between the top limit (y -3.2) and the
// screen's bottom the aim reaches y 1.3 to 4. The runners' points and birth band lie in that reach
// (y 1.5 to 3.5), with the guide eggs at (0,1.6) and the gold egg at (0,2.72).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>
    /// Public, unlike the other paths here, so code outside this file can load the runner by it.
    /// </summary>
    public const string CatchCockItemPath = "Prefab/Catch/CatchCockItem";
    const string UnlockCockItemPath = "Prefab/Catch/UnlockCockItem";

    /// <summary>
    /// The four egg prefab paths share one factory; like the battle chain, this runs once when the
    /// static fields are initialized.
    /// </summary>
    static readonly bool mRegisteredCatchScene = Register(Constant.CatchScene, BuildCatchScene)
        && RegisterView(CatchCockItemPath, MakeCatchCockItem)
        && RegisterView(UnlockCockItemPath, () => new GameObject("EggItem").AddComponent<UnlockCockItem>().gameObject)
        && RegisterView("Prefab/Egg/15/Egg15", MakeEgg) && RegisterView("Prefab/Egg/14/Egg14", MakeEgg)
        && RegisterView("Prefab/Egg/13/Egg13", MakeEgg) && RegisterView("Prefab/Egg/GoldEgg/GoldEgg", MakeEgg)
        && RegisterView("Prefab/Effect/ShanXian", () => new GameObject("ShanXian"))
        && RegisterView(Constant.CatchCockInfoDialog, MakeCatchCockInfoDialog)
        && RegisterView(Constant.CacthUpgradeLevelDialog, MakeCacthUpgradeLevelDialog)
        && RegisterView(Constant.CatchUnlockCockDialog, MakeCatchUnlockCockDialog);

    /// <summary>
    /// One guide step as the inspector holds it: guideID names the Guide.csv row ("guide105": group 1,
    /// index 5); onStart/onEnd are the persistent calls of mOnGuideStart/mOnGuideEnd.
    /// </summary>
    public static GuideItem GuideStep(string guideID, GuideType type, UnityAction onStart = null, UnityAction onEnd = null,
        Image clickImage = null)
    {
        // The last two digits are the index and the rest the group: "guide1002" gives "1002",
        // group 10, index 2. An id with fewer than three digits after "guide" makes the parsing
        // throw.
        string number = guideID.Substring("guide".Length);
        // Every step continues on a click in its area and may be passed; both events are created
        // here so listeners have a target.
        GuideItem item = new GuideItem
        {
            mGuideID = guideID,
            mGuideGroupID = int.Parse(number.Substring(0, number.Length - 2)),
            mGuideInx = int.Parse(number.Substring(number.Length - 2)),
            mGuideType = type,
            mClickImage = clickImage,
            mClickGuideContineType = GuideContinueType.ClickArea,
            mEnablePass = true,
            mIsNotCheckDrawLen = true,
            mOnGuideStart = new UnityEvent(),
            mOnGuideEnd = new UnityEvent()
        };
        // A null callback leaves that event with no calls.
        if (onStart != null)
        {
            item.mOnGuideStart.AddPersistentListener(onStart);
        }
        if (onEnd != null)
        {
            item.mOnGuideEnd.AddPersistentListener(onEnd);
        }
        return item;
    }

    static GameObject WorldNode(string name, Transform parent, float x, float y)
    {
        // Sets the world position, so under Leather (itself at (0,-4)) a node placed at (-0.2,-4)
        // lies 0.2 left of the pouch.
        GameObject node = Node(name, parent);
        node.transform.position = new Vector3(x, y, 0);
        return node;
    }

    /// <summary>
    /// Loads name0 to name(count - 1): Sprites("Light1_", 7) gives Light1_0 through Light1_6; a
    /// missing resource leaves null in its place.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Resources.Load<Sprite>(name + i);
        }
        return sprites;
    }

    static void BuildCatchScene()
    {
        Camera camera = MainCamera();
        // At z = -10 the camera looks toward +z, so the world objects at z = 0 lie in front of it.
        camera.transform.position = new Vector3(0, 0, -10);
        // The EventSystem makes EventSystem.current available, which GameHost's pointer data is
        // built on.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("CatchScene").AddComponent<CatchScene>();

        Transform sceneBg = Node("SceneBg", null).transform;
        Transform pointRoot = Node("CockPoints", null).transform;
        // Five runner points: two at y 3.5, two at 1.5 and one centered at 2.5, all within the
        // birth band set below.
        float[,] points = { { -1.8f, 3.5f }, { 1.8f, 3.5f }, { -1.2f, 1.5f }, { 1.2f, 1.5f }, { 0, 2.5f } };
        for (int i = 0; i < points.GetLength(0); i++)
        {
            WorldNode("Point" + i, pointRoot, points[i, 0], points[i, 1]);
        }
        Transform cockItemRoot = Node("CockItems", null).transform;

        GameObject canvasObject = new GameObject("CatchCanvas");
        canvasObject.AddComponent<Canvas>();
        Transform canvas = canvasObject.transform;

        CatchDialog round = Node<CatchDialog>("CatchDialog", canvas);
        round.gameObject.AddComponent<CanvasGroup>();
        round.mRedayCatchUI = Node("ReadyCatch", round.transform);
        round.mCatchProgress = Node<Image>("Bar", Node("Progress", round.transform).transform);
        round.mCatchCockIcons = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            round.mCatchCockIcons[i] = Node<Image>("CatchCockIcon" + i, round.transform);
        }
        round.mCockItem = Resources.Load<GameObject>(CatchCockItemPath);
        // The birth band's ends, y 1.5 and 3.5.
        round.mCockBornMinY = WorldNode("CockBornMinY", null, 0, 1.5f).transform;
        round.mCockBornMaxY = WorldNode("CockBornMaxY", null, 0, 3.5f).transform;
        round.mCockPointRoot = pointRoot;
        round.mCockItemRoot = cockItemRoot;
        round.mSceneBgRoot = sceneBg;
        round.mGuideEggPoint = WorldNode("GuideEggPoint", null, 0, 1.6f).transform;
        round.mButtonClose = ButtonNode("QuitButton", round.transform, "退出", () => round.ButtonClick("quit")).gameObject;
        round.mButtonAdsEgg = ButtonNode("AdsEggButton", round.transform, "金蛋", () => round.ButtonClick("adsEgg")).gameObject;

        // The force point coincides with the slingshot at (0,-4), and the pouch starts there too.
        ShootController shoot = WorldNode("Slingshot", null, 0, -4f).AddComponent<ShootController>();
        Transform sling = shoot.transform;
        shoot.mCatchDialog = round;
        shoot.mInitForcePoint = WorldNode("ForcePoint", sling, 0, -4f);
        shoot.mLeather = WorldNode("Leather", sling, 0, -4f).AddComponent<SpriteRenderer>();
        // With the pouch at rest on the force point (y -4), the aim formula gives y 2.5, where the
        // aim dot sits.
        shoot.mAimDot = WorldNode("AimDot", sling, 0, 2.5f);
        // The left and right limits lie two units to each side, level with the force point.
        shoot.mLeftLimitAngle = WorldNode("LeftLimit", sling, -2f, -4f);
        shoot.mRightLimitAngle = WorldNode("RightLimit", sling, 2f, -4f);
        shoot.mTopLimitAngle = WorldNode("TopLimit", sling, 0, -3.2f);
        Transform lines = Node("Lines", sling).transform;
        // The bands run from fixed starts at x ±0.6, y -3.6 to end points at x ±0.2 that are
        // children of the pouch and so move with it.
        shoot.mLeftLine = WorldNode("LeftLine", lines, -0.6f, -3.6f).AddComponent<SpriteRenderer>();
        shoot.mRightLine = WorldNode("RightLine", lines, 0.6f, -3.6f).AddComponent<SpriteRenderer>();
        shoot.mLeftLineStartPoint = WorldNode("LeftLineStart", sling, -0.6f, -3.6f);
        shoot.mRightLineStartPoint = WorldNode("RightLineStart", sling, 0.6f, -3.6f);
        shoot.mLeftLineEndPoint = WorldNode("LeftLineEnd", shoot.mLeather.transform, -0.2f, -4f);
        shoot.mRightLineEndPoint = WorldNode("RightLineEnd", shoot.mLeather.transform, 0.2f, -4f);

        round.mBulletRoot = WorldNode("BulletRoot", sling, 0, -4f);
        // The bullet root starts inactive, hiding the bullet under it.
        round.mBulletRoot.SetActive(false);
        shoot.mBulletController = Node<BulletController>("Bullet", round.mBulletRoot.transform);
        shoot.mBulletController.mBulletIcon = shoot.mBulletController.gameObject.AddComponent<SpriteRenderer>();

        CatchMainUI hub = Node<CatchMainUI>("CatchMainUI", canvas);
        hub.gameObject.AddComponent<CanvasGroup>();
        hub.mCatchDialog = round;
        hub.mSceneBgRoot = sceneBg;
        hub.mEnergyValue = Label("Energy", hub.transform);
        hub.mEnergySlider = Node<Image>("EnergyBar", hub.transform);
        hub.mCostEnergy = Label("CostEnergy", hub.transform);
        hub.mRecoverEnergy = Node<Image>("RecoverRing", hub.transform);
        ButtonNode("StartButton", hub.transform, "开始抓鸡", () => hub.ButtonClick("startCatch"));
        ButtonNode("UpgradeButton", hub.transform, "升级", () => hub.ButtonClick("upgradeLevelCatch"));
        ButtonNode("UnlockTipButton", hub.transform, "蛋图鉴", () => hub.ButtonClick("unlockTip"));
        ButtonNode("CloseButton", hub.transform, "返回", () => hub.ButtonClick("close"));

        // The catch guide (groups 1 and 8) on this scene; the steps shown on the caught cock are in
        // CatchCockInfoDialog's own GuideCtrl.
        GameObject adsEgg = round.mButtonAdsEgg;
        GuideCtrl guide = Node<GuideCtrl>("GuideCtrl", canvas);
        guide.mGuideList = new List<GuideItem>
        {
            GuideStep("guide101", GuideType.Dialogue, () => round.StartGuideIndex("guide101")),
            GuideStep("guide102", GuideType.Dialogue, null, () => shoot.EndGuideIndex("guide102")),
            GuideStep("guide105", GuideType.Dialogue, () => round.StartGuideIndex("guide105"), () => shoot.EndGuideIndex("guide105")),
            GuideStep("guide806", GuideType.Dialogue, () => { round.StartGuideIndex("guide806"); adsEgg.SetActive(true); }),
            GuideStep("guide807", GuideType.Dialogue, null, () => shoot.EndGuideIndex("guide807"))
        };
    }

    /// <summary>
    /// The runner (CatchDialog.mCockItem): the egg hangs under EggRoot; the four points are its hit box.
    /// </summary>
    static GameObject MakeCatchCockItem()
    {
        // The four points are placed while the new item is still at the origin, so their offsets
        // are local: the hit box spans x -0.6 to 0.6 and y -0.2 to 1.
        CatchCockItem item = new GameObject("CatchCockItem").AddComponent<CatchCockItem>();
        item.mEggRoot = Node("EggRoot", item.transform);
        item.mSelectObj = Node("SelectFlag", item.transform, false);
        item.mLeftPoint = WorldNode("Left", item.transform, -0.6f, 0).transform;
        item.mRightPoint = WorldNode("Right", item.transform, 0.6f, 0).transform;
        item.mTopPoint = WorldNode("Top", item.transform, 0, 1f).transform;
        item.mBottomPoint = WorldNode("Bottom", item.transform, 0, -0.2f).transform;
        return item.gameObject;
    }

    static GameObject MakeEgg()
    {
        // The one factory for all four egg prefabs: an empty root with an animated sprite child.
        GameObject egg = new GameObject("Egg");
        GameObject sprite = Node("Sprite", egg.transform);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        return egg;
    }

    static GameObject MakeCatchCockInfoDialog()
    {
        CatchCockInfoDialog dialog = new GameObject("CatchCockInfoDialog").AddComponent<CatchCockInfoDialog>();
        Transform root = dialog.transform;
        // Three sample widgets, each with its own CanvasGroup.
        dialog.mSampleCockItems = new CockSampleWidget[3];
        for (int i = 0; i < 3; i++)
        {
            dialog.mSampleCockItems[i] = Node<CockSampleWidget>("CatchCock" + i, root);
            dialog.mSampleCockItems[i].gameObject.AddComponent<CanvasGroup>();
        }
        dialog.mCatchEggIcon = Node<Image>("EggIcon", Node("EggIconRoot", root).transform);
        dialog.mCatchEggAnim = Node<CatchEggAnim>("CatchEggAnim", root);
        dialog.mCatchEggAnim.gameObject.AddComponent<Animator>();
        OpenEggAnim open = Node<OpenEggAnim>("OpenEggAnim", dialog.mCatchEggAnim.transform);
        open.gameObject.AddComponent<Animator>();
        // Seven frames each for the two light effects.
        open.mLight1Sprites = Sprites("Light1_", 7);
        open.mLight2Sprites = Sprites("Light2_", 7);
        dialog.mCatchEggAnim.mOpenEggAnim = open;

        dialog.mCockInfoRoot = Node<CanvasGroup>("CockInfo", root);
        Transform info = dialog.mCockInfoRoot.transform;
        dialog.mCockHpGrowing = Label("HpGrowing", info);
        dialog.mCockAttckGrowing = Label("AttackGrowing", info);
        dialog.mCockDefenseGrowing = Label("DefenseGrowing", info);
        dialog.mCockMomentumGrowing = Label("MomentumGrowing", info);
        // Four growth-quality sprites; each of the three talent widgets gets three background
        // sprites and uses its name label's object as its info root.
        dialog.mCockGrowingQualitySprites = Sprites("GrowingQuality", 4);
        dialog.mCockTalentInfos = new List<TalentWidget>();
        for (int i = 0; i < 3; i++)
        {
            TalentWidget talent = Node<TalentWidget>("Talent" + i, info);
            talent.mTalentBgSprites = Sprites("TalentBg", 3);
            talent.mTalentName = Label("TalentName", talent.transform);
            talent.mInfoRoot = talent.mTalentName.gameObject;
            dialog.mCockTalentInfos.Add(talent);
        }

        dialog.mButtonOkCanvas = Node<CanvasGroup>("Buttons", root);
        // The OK button's Image is the click area for guide104, guide107 and guide809.
        Image ok = Node<Image>("OkButton", dialog.mButtonOkCanvas.transform);
        Label("Text", ok.transform, "确定");
        Label("Text", Node<Image>("AgainButton", dialog.mButtonOkCanvas.transform).transform, "再抓一次");

        // EndGuideEvent only sends a message, so the call on the view's own dialog serves every copy.
        GuideCtrl guide = Node<GuideCtrl>("GuideCtrl", root);
        // Steps 103, 104, 106 and 107 belong to group 1 and 808 and 809 to group 8; only the ends
        // of guide107 and guide809 call EndGuideEvent.
        guide.mGuideList = new List<GuideItem>
        {
            GuideStep("guide103", GuideType.Dialogue),
            GuideStep("guide104", GuideType.Dialogue, null, null, ok),
            GuideStep("guide106", GuideType.Dialogue),
            GuideStep("guide107", GuideType.Dialogue, null, () => dialog.EndGuideEvent("guide107"), ok),
            GuideStep("guide808", GuideType.Dialogue),
            GuideStep("guide809", GuideType.Dialogue, null, () => dialog.EndGuideEvent("guide809"), ok)
        };
        return dialog.gameObject;
    }

    static GameObject MakeCacthUpgradeLevelDialog()
    {
        CacthUpgradeLevelDialog dialog = new GameObject("CacthUpgradeLevelDialog").AddComponent<CacthUpgradeLevelDialog>();
        Transform root = dialog.transform;
        dialog.mCueLevel = Label("Level", root);
        dialog.mCurGroup = Label("MaxGrowUp", root);
        dialog.mCurCockLevel = Label("CockLevel", root);
        dialog.mCurEnergy = Label("EnergyLimit", root);
        dialog.mNextLevel = Label("NextLevel", Node("NextLevelRow", root).transform);
        dialog.mNextGroup = Label("NextMaxGrowUp", Node("NextMaxGrowUpRow", root).transform);
        dialog.mMaxCockLevel = Label("NextCockLevel", Node("NextCockLevelRow", root).transform);
        dialog.mAddEnergy = Label("AddEnergy", Node("AddEnergyRow", root).transform);
        dialog.mUnlockEgg = Label("UnlockEgg", root, "解锁新蛋").gameObject;
        dialog.mUnlockCock = Label("UnlockCock", root, "解锁新斗鸡").gameObject;
        Transform cost = Node("Cost", root).transform;
        dialog.mCostGold = Node<PropsWidget>("CostGold", Node("CostGoldRow", Node("CostGoldPart", cost).transform).transform);
        dialog.mCostGold.mPropsCount = Label("Count", dialog.mCostGold.transform);
        // Two item-cost widgets, CostProps0 and CostProps1, each with a Count label.
        dialog.mPropsWidgets = new PropsWidget[2];
        for (int i = 0; i < 2; i++)
        {
            dialog.mPropsWidgets[i] = Node<PropsWidget>("CostProps" + i, cost);
            dialog.mPropsWidgets[i].mPropsCount = Label("Count", dialog.mPropsWidgets[i].transform);
        }
        dialog.mButtonUpgradeLevelImage = Node<Image>("UpgradeButton", Node("UpgradeButtonPart", root).transform);
        Label("Text", dialog.mButtonUpgradeLevelImage.transform, "升级");
        // Holds UpgradeButton0 and UpgradeButton1, loaded by Sprites.
        dialog.mButtonSprites = Sprites("UpgradeButton", 2);
        return dialog.gameObject;
    }

    static GameObject MakeCatchUnlockCockDialog()
    {
        CatchUnlockCockDialog dialog = new GameObject("CatchUnlockCockDialog").AddComponent<CatchUnlockCockDialog>();
        // Items go under Scroll/Content; the item template comes from the path registered above.
        dialog.mScrollRoot = Node("Content", Node("Scroll", dialog.transform).transform).transform;
        dialog.mCockItem = Resources.Load<GameObject>(UnlockCockItemPath);
        return dialog.gameObject;
    }
}
