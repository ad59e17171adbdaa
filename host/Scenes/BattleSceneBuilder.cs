// BattleScene as Unity's scene file would hold it (the battle root and its context, the manager with its
// start points, config and cock prefab, the battle dialog with its prep and fight parts, the player's
// stick and buttons, the damage numbers, the battle guide steps) and the battle views that need more
// than a blank: the cock prefab, the cock models (each with an Animator and its head/foot attack boxes),
// the effects the code instantiates, the level map dialogs, the result dialog and the normal-attack info.
// World layout: camera at the origin (size 5); the cocks start at x = -4 (self) and 4 (enemy) on
// y = -2, the arena borders are x = -8 and 8 with a solid wall (layer Wall) outside each. Models face
// left (-x); the self model is mirrored. The cock's body box is solid, its head/foot boxes triggers.
using System.Collections.Generic;
using IXNOVIA.Combat;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>
    /// Resource paths the battle views are registered under; the scene loads its prefabs back
    /// through these same paths.
    /// </summary>
    const string BattleCockPath = "Prefab/Battle/BattleCock";
    const string BattleCockItemPath = "Prefab/Battle/CockItem";
    const string BattleDamagePath = "Prefab/Battle/DamageNumber";

    /// <summary>
    /// Runs once, when SceneBuilders' static fields are initialized; &amp;&amp; stops the chain at
    /// the first registration returning false, leaving the later views unregistered. The field's
    /// value only gives the chain a place to run.
    /// </summary>
    static readonly bool mRegisteredBattleScene = Register(Constant.BattleScene, BuildBattleScene)
        && RegisterView(BattleCockPath, MakeBattleCock)
        && RegisterView(BattleCockItemPath, () => MakeCockItem().gameObject)
        && RegisterView(BattleDamagePath, MakeDamageNumber)
        && RegisterView("Prefab/Effect/ShanXian", () => new GameObject("ShanXian"))
        && RegisterView("Prefab/Effect/FeatherBoom/Default", () => new GameObject("FeatherBoom"))
        && RegisterView(Constant.GameLevelGroupDialog, MakeGameLevelGroupDialog)
        && RegisterView(Constant.GameLevelDialog, MakeGameLevelDialog)
        && RegisterView(Constant.GameOverDialog, MakeGameOverDialog)
        && RegisterView(Constant.CockNormalAttackDialog, MakeCockNormalAttackDialog)
        && RegisterCockModels();

    static bool RegisterCockModels()
    {
        // Each lambda captures its own id, since a foreach variable is fresh per iteration, so
        // "1501" builds a model named "Cock_1501". Returns true so the chain above continues.
        foreach (string id in new[] { "1501", "1502", "1401", "1402", "1301", "1302", "1303" })
        {
            RegisterView("Prefab/Cock/Cock_" + id, () => MakeCockModel("Cock_" + id));
        }
        return true;
    }

    static void BuildBattleScene()
    {
        // The world comes first because the player controller built below is handed to its
        // manager.
        BuildBattleWorld(out BattleManager manager);
        GameObject canvasObject = new GameObject("BattleCanvas");
        canvasObject.AddComponent<Canvas>();
        Transform canvas = canvasObject.transform;
        CustomShowBattleInfo info = Node<CustomShowBattleInfo>("ShowBattleInfo", canvas);
        // Loaded through the path registered above, so the damage number comes from
        // MakeDamageNumber.
        info.mDamagePrefab = Resources.Load<GameObject>(BattleDamagePath);

        BattleDialog dialog = Node<BattleDialog>("BattleDialog", canvas);
        Transform t = dialog.transform;
        BattleAnim anim = Node<BattleAnim>("BattleAnim", t);
        dialog.mBattleAnim = anim;
        anim.mReadyRound = Node<Image>("ReadyRound", anim.transform, false);
        anim.mReadyRoundSprite = MainSprites("round_", 3);
        anim.mStartIcon = Node<Image>("StartIcon", anim.transform);

        // The prep part: the cock list, the match button, the morale boost.
        anim.mMatchRoot = Node("MatchRoot", t);
        Transform match = anim.mMatchRoot.transform;
        // Each button forwards a fixed key to the dialog's ButtonClick, the way an inspector
        // OnClick would.
        ButtonNode("StartMatch", match, "开始比赛", () => dialog.ButtonClick("startMatch"));
        dialog.mBoostMoral = ButtonNode("BoostMorale", match, "提升士气", () => dialog.ButtonClick("addFightPower"));
        anim.mCockListRoot = Node("CockListRoot", t);
        dialog.mCockItem = Resources.Load<GameObject>(BattleCockItemPath);
        // The cock list scrolls sideways only.
        dialog.mReuseScrollRectCtrl = MainScroll(anim.mCockListRoot.transform, new Vector2(1000, 220), out dialog.mScrollRoot);
        ScrollRect scroll = dialog.mReuseScrollRectCtrl.GetComponent<ScrollRect>();
        scroll.horizontal = true;
        scroll.vertical = false;

        // Both sides' info (shown in both parts).
        dialog.mSelfCockName = Label("SelfCockName", t);
        dialog.mSelfCockTalents = MainTalents(Node("SelfTalents", t).transform).ToArray();
        dialog.mSelfFightPower = MainDigits("SelfFightPower", t);
        dialog.mSelfFightPowerUp = Node("SelfFightPowerUp", t, false);
        dialog.mEnemyCockName = Label("EnemyCockName", t);
        dialog.mEnemyCockTalents = MainTalents(Node("EnemyTalents", t).transform).ToArray();
        dialog.mEnemyFightPower = MainDigits("EnemyFightPower", t);

        // The fight part: countdown, speed, skill, normal attacks, stick, leave and GM skip.
        anim.mBattleRoot = Node("BattleRoot", t);
        Transform fight = anim.mBattleRoot.transform;
        dialog.mBattleDownTime = Label("BattleDownTime", fight);
        dialog.mBattleScaleImg = ButtonNode("BattleScale", fight, null, () => dialog.ButtonClick("battleScale")).GetComponent<Image>();
        dialog.mBattleScaleSprites = MainSprites("battleScale_", 3);
        dialog.mCloseButton = ButtonNode("Exit", fight, null, () => dialog.ButtonClick("exit"));
        dialog.mSkipButton = ButtonNode("SkipBattle", fight, null, () => dialog.ButtonClick("skipBattle"));
        Button skill = ButtonNode("SkillButton", fight, null, () => dialog.ButtonClick("ReleaseSkill"));
        dialog.mSkillIcon = skill.GetComponent<Image>();
        dialog.mSkillCD = Node<Image>("SkillCD", skill.transform, false);
        dialog.mNumberWidget = MainDigits("SkillCDNumber", dialog.mSkillCD.transform);
        dialog.mSkillLock = Node<Image>("SkillLock", skill.transform);
        Button attack = ButtonNode("NormalAttackButton", fight, null, () => dialog.ButtonClick("NormalAttack"));
        NormalSkillInfo normal = Node<NormalSkillInfo>("NormalSkillInfo", fight);
        dialog.mNormalSkillInfo = normal;
        normal.mSkillIcon1 = ButtonNode("CurAttack", normal.transform, null, () => normal.ButtonClick("CurAttack")).GetComponent<Image>();
        normal.mSkillIcon2 = ButtonNode("NextAttack", normal.transform, null, () => normal.ButtonClick("NextAttack")).GetComponent<Image>();
        normal.mNormalAttackSkill = MainSprites("normalAttack_", 3);
        dialog.mFallGuideMask = Node<Image>("FallGuideMask", fight, false);

        PlayerController player = Node<PlayerController>("Joystick", fight);
        manager.mPlayerController = player;
        player.mJoystickCtrl = player.gameObject.AddComponent<JoystickController>();
        player.mJoystickCtrl.mHandle = Node("Handle", player.transform).transform;
        player.mNormalAttackBtn = attack.gameObject;
        player.mSkillBtn = skill.gameObject;
        player.mSkillPos = Node("SkillPos", fight).transform;
        player.mIsSingleHand = Node<Toggle>("SingleHand", fight);
        player.mIsManualAttack = Node<Toggle>("ManualAttack", fight);
        // Both toggles start off without firing onValueChanged; afterwards any change, on or off,
        // runs the listener, which drops the new value and just calls ToggleClick.
        foreach (Toggle toggle in new[] { player.mIsSingleHand, player.mIsManualAttack })
        {
            toggle.SetIsOnWithoutNotify(false);
            toggle.onValueChanged.AddListener(on => player.ToggleClick());
        }

        // Guide groups 2 (first battle), 9 (skill) and 10 (knock-down); each begins once the match
        // has started (ReleaseSkill is sent then) and its intro has played, or on the enemy's fall.
        GuideCtrl guide = Node<GuideCtrl>("GuideCtrl", canvas);
        // BattleGuide defaults to no trigger and no delay. guide201 and guide901 wait for
        // ReleaseSkill and then 3 s; guide1001 starts on COCK_FALL with no delay; guide206
        // finishes on Drag_Joystick. Group and index come from the id through GuideStep, e.g.
        // "guide1001" gives group 10, index 1.
        guide.mGuideList = new List<GuideItem>
        {
            BattleGuide("guide201", GuideCommand.ReleaseSkill, 3),
            BattleGuide("guide202"),
            BattleGuide("guide203"),
            BattleGuide("guide204", start: () => dialog.StartGuideEvent("guide204")),
            BattleGuide("guide205"),
            BattleGuide("guide206", start: () => dialog.StartGuideEvent("guide206"), finished: GuideCommand.Drag_Joystick),
            BattleGuide("guide207", end: () => dialog.EndGuideEvent("guide207")),
            BattleGuide("guide208", end: () => dialog.EndGuideEvent("guide208")),
            BattleGuide("guide901", GuideCommand.ReleaseSkill, 3, () => dialog.StartGuideEvent("guide901")),
            BattleGuide("guide902", start: () => dialog.StartGuideEvent("guide902"), end: () => dialog.EndGuideEvent("guide902")),
            BattleGuide("guide1001", GuideCommand.COCK_FALL, 0, () => dialog.StartGuideEvent("guide1001"), () => dialog.EndGuideEvent("guide1001")),
            BattleGuide("guide1002", start: () => dialog.StartGuideEvent("guide1002"), end: () => dialog.EndGuideEvent("guide1002")),
        };
    }

    /// <summary>
    /// The camera and the battle root (BattleContext, BattleManager, its config, start points and
    /// borders), shared with TestSkill.
    /// </summary>
    static void BuildBattleWorld(out BattleManager manager)
    {
        // An orthographic size of 5 is half the view's height, so the camera sees y from -5 to 5.
        MainCamera().orthographicSize = 5;
        GameObject root = new GameObject("BattleRoot");
        root.AddComponent<BattleContext>();
        manager = root.AddComponent<BattleManager>();
        manager.mConfigData = root.AddComponent<BattleConfigData>();
        // All four points lie on y = -2, the cocks' ground line.
        manager.mSelfStartPosition = BattlePoint("SelfStart", root.transform, -4);
        manager.mEnemyStartPosition = BattlePoint("EnemyStart", root.transform, 4);
        manager.mConfigData.mBorderLeft = BattlePoint("BorderLeft", root.transform, -8);
        manager.mConfigData.mBorderRight = BattlePoint("BorderRight", root.transform, 8);
        // Each wall is centered one unit outside its border and is two units wide, so its inner
        // face sits on the border: the left wall spans x -10 to -8. Its height of 20 is twice the
        // camera's view.
        BattleWall("WallLeft", manager.mConfigData.mBorderLeft.transform, -1);
        BattleWall("WallRight", manager.mConfigData.mBorderRight.transform, 1);
        // Loaded after registration, so the manager gets the cock built by MakeBattleCock.
        manager.mCockPrefab = Resources.Load<GameObject>(BattleCockPath);
    }

    /// <summary>
    /// Sets the world position, so the point lands at (x, -2) whatever the parent's placement.
    /// </summary>
    static GameObject BattlePoint(string name, Transform parent, float x)
    {
        GameObject point = Node(name, parent);
        point.transform.position = new Vector3(x, -2, 0);
        return point;
    }

    /// <summary>A solid wall on layer "Wall" whose inner face is the border (side -1 left, 1 right).</summary>
    static void BattleWall(string name, Transform border, float side)
    {
        GameObject wall = Node(name, border);
        wall.layer = LayerMask.NameToLayer("Wall");
        wall.transform.localPosition = new Vector3(side, 0, 0);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(2, 20);
    }

    /// <summary>
    /// A Dialogue step from GuideStep with the battle trigger, delay and finishing command added.
    /// </summary>
    static GuideItem BattleGuide(string id, GuideCommand trigger = GuideCommand.None, float delay = 0,
        UnityEngine.Events.UnityAction start = null, UnityEngine.Events.UnityAction end = null, GuideCommand finished = GuideCommand.None)
    {
        GuideItem item = GuideStep(id, GuideType.Dialogue, start, end);
        item.mTriggerCommand = trigger;
        item.mDelayTime = delay;
        item.mFinishedCommand = finished;
        return item;
    }

    static GameObject MakeBattleCock()
    {
        GameObject cock = new GameObject("BattleCock");
        CustomGameUnitView view = cock.AddComponent<CustomGameUnitView>();
        view.mUnitData = Resources.Load<UnitDataObject>("Data/Unit/Unit_Cock");
        BoxCollider2D body = cock.AddComponent<BoxCollider2D>();
        // The body box is 2.1 by 2, raised by 1 so its bottom edge is at the cock's origin: at the
        // start points it spans y -2 to 0.
        body.size = new Vector2(2.1f, 2);
        body.offset = new Vector2(0, 1);
        view.mRigidbody2D = cock.AddComponent<Rigidbody2D>();
        view.mModelRoot = Node("ModelRoot", cock.transform);
        // The fall count and fall time widgets sit above the body, at local heights 3 and 3.5.
        view.mFallNumWidget = Node<FallNumCtrl>("FallNum", cock.transform, false);
        view.mFallNumWidget.transform.localPosition = new Vector3(-1, 3, 0);
        view.mFallTimeAnimator = Node<Animator>("FallTime", cock.transform, false);
        view.mFallTimeAnimator.transform.localPosition = new Vector3(-1, 3.5f, 0);
        return cock;
    }

    static GameObject MakeCockModel(string name)
    {
        GameObject model = new GameObject(name);
        model.AddComponent<Animator>();
        foreach (ColliderType type in new[] { ColliderType.Head, ColliderType.Foot })
        {
            // The child is named after its collider type, "Head" or "Foot".
            AttackListenner listener = Node<AttackListenner>(type.ToString(), model.transform);
            listener.mColliderType = type;
            BoxCollider2D box = listener.gameObject.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            // Boxes lie 1.2 to the left because models face -x; the head box is at height 1.5, the
            // foot box at 0.3.
            box.offset = new Vector2(-1.2f, type == ColliderType.Head ? 1.5f : 0.3f);
        }
        return model;
    }

    static GameObject MakeDamageNumber()
    {
        GameObject number = new GameObject("DamageNumber");
        // The label and crit mark hang under the "Animation" node that carries the Animator.
        GameObject animation = Node("Animation", number.transform);
        animation.AddComponent<Animator>();
        Label("Damage", animation.transform);
        Node("Crit", animation.transform, false);
        return number;
    }

    static GameObject MakeGameLevelGroupDialog()
    {
        GameLevelGroupDialog dialog = Node<GameLevelGroupDialog>("GameLevelGroupDialog", null);
        GameLevelGroupItem item = MainTemplate<GameLevelGroupItem>("GameLevelGroupItem", new Vector2(200, 200));
        item.mLevelName = Label("mLevelName", item.transform);
        item.mPointSprites = MainSprites("groupPoint_", 2);
        item.mNameSprites = MainSprites("groupName_", 2);
        dialog.mGroupItem = item.gameObject;
        dialog.mGroupRoot = Node("GroupRoot", dialog.transform).transform;
        // Four points under GroupRoot, matched by four path images below.
        for (int i = 0; i < 4; i++)
        {
            Node("Point" + i, dialog.mGroupRoot);
        }
        dialog.mGameGroups = MainImages("Path", dialog.transform, 4);
        return dialog.gameObject;
    }

    static GameObject MakeGameLevelDialog()
    {
        GameLevelDialog dialog = Node<GameLevelDialog>("GameLevelDialog", null);
        Transform t = dialog.transform;
        GameLevelItem item = MainTemplate<GameLevelItem>("GameLevelItem", new Vector2(120, 120));
        item.mLevelName = MainWrapped<Text>("mLevelName", item.transform);
        item.mNumberWidget = MainDigits("mNumberWidget", item.transform);
        item.mPointSprites = MainSprites("levelPoint_", 2);
        dialog.mLevelItem = item.gameObject;
        dialog.mLevelRoot = Node("LevelRoot", t).transform;
        // Twelve slots for level items, then two map images and four reward widgets.
        for (int i = 0; i < 12; i++)
        {
            Node("Slot" + i, dialog.mLevelRoot);
        }
        dialog.mMaps = MainImages("Map", t, 2);
        dialog.mChapterName = Label("mChapterName", t);
        dialog.mPropsWidgets = BattlePropsWidgets(t, 4);
        return dialog.gameObject;
    }

    static GameObject MakeGameOverDialog()
    {
        GameOverDialog dialog = Node<GameOverDialog>("GameOverDialog", null);
        Transform t = dialog.transform;
        dialog.mBattleWinRoot = Node("WinRoot", t);
        Label("Title", dialog.mBattleWinRoot.transform, "胜利");
        dialog.mBattleLoseRoot = Node("LoseRoot", t);
        Label("Title", dialog.mBattleLoseRoot.transform, "失败");
        dialog.mBattleCockItem = MakeCockItem();
        // SetParent with false keeps the item's local values rather than its world placement. The
        // five rewards hang under the win root only.
        dialog.mBattleCockItem.transform.SetParent(t, false);
        dialog.mPropsWidgets = BattlePropsWidgets(dialog.mBattleWinRoot.transform, 5);
        return dialog.gameObject;
    }

    /// <summary>The normal-attack info: one panel per AttackType from NormalAttack (1) on.</summary>
    static GameObject MakeCockNormalAttackDialog()
    {
        CockNormalAttackDialog dialog = Node<CockNormalAttackDialog>("CockNormalAttackDialog", null);
        dialog.mAttacks = new GameObject[3];
        for (int i = 0; i < dialog.mAttacks.Length; i++)
        {
            // Slot i holds AttackType i + 1, so mAttacks[0] is named after (AttackType)1 and the
            // three panels cover values 1 to 3.
            dialog.mAttacks[i] = Node(((AttackType)(i + 1)).ToString(), dialog.transform, false);
        }
        return dialog.gameObject;
    }

    /// <summary>
    /// Widgets are named Reward0 up to Reward(count - 1), each with its own count label.
    /// </summary>
    static PropsWidget[] BattlePropsWidgets(Transform parent, int count)
    {
        PropsWidget[] widgets = new PropsWidget[count];
        for (int i = 0; i < count; i++)
        {
            widgets[i] = Node<PropsWidget>("Reward" + i, parent, false);
            widgets[i].mPropsCount = Label("mPropsCount", widgets[i].transform);
        }
        return widgets;
    }
}
