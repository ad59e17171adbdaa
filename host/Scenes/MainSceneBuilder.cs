// MainScene as Unity's scene file would hold it (the hub UI, the header bar and the buildings on the map),
// and the dialog prefabs of the main screen that need more than a blank view: cell templates, wrapper
// parents the code toggles, and the array lengths the code indexes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>
    /// Builds the main hub scene and the main screen's dialog prefabs in code, and registers them
    /// in one static initializer. The &amp;&amp; chain calls each registration in turn and stops at
    /// the first one that returns false. BuildMainScene places the map buildings under MainMap,
    /// then builds a canvas whose MainDialog and HeadWidget get references to those buildings,
    /// badge images and click callbacks. The Main* helpers serve the dialog factories: they fill
    /// sprite and image arrays at fixed lengths, wrap nodes under a Row parent, make cell templates
    /// outside any tree, and set up vertical scroll views.
    /// </summary>
    static readonly bool mRegisteredMainScene = Register(Constant.MainScene, BuildMainScene)
        && RegisterView(Constant.MyCocksDialog, MakeMyCocksDialog)
        && RegisterView(Constant.FeedingCockDialog, MakeFeedingCockDialog)
        && RegisterView(Constant.CockTalentTipDialog, MakeCockTalentTipDialog)
        && RegisterView(Constant.AccountDialog, MakeAccountDialog)
        && RegisterView(Constant.DailyTaskDialog, MakeDailyTaskDialog)
        && RegisterView(Constant.ReceiveRewardDialog, MakeReceiveRewardDialog)
        && RegisterView(Constant.SignInDialog, MakeSignInDialog)
        && RegisterView(Constant.SampleDialog, MakeSampleDialog)
        && RegisterView(Constant.GMShopDialog, MakeGMShopDialog);

    static void BuildMainScene()
    {
        MainCamera();
        // The buildings come first so that the local references exist when MainDialog is wired to
        // them below. MainMap is a separate root from MainCanvas, not a child of it.
        GameObject map = new GameObject("MainMap");
        BuildCatch buildCatch = Node<BuildCatch>("BuildCatch", map.transform);
        // Badge and name sprites are children of their building and are stored on its component,
        // so each building reaches its own nodes directly.
        buildCatch.mRed = Node<SpriteRenderer>("Red", buildCatch.transform, false);
        BuildMating buildMating = Node<BuildMating>("BuildMating", map.transform);
        buildMating.mBgName = Node<SpriteRenderer>("BgName", buildMating.transform, false);
        buildMating.mMatingRed = Node<SpriteRenderer>("Red", buildMating.transform, false);
        BuildTrain buildTrain = Node<BuildTrain>("BuildTrain", map.transform);
        buildTrain.mBgName = Node<SpriteRenderer>("BgName", buildTrain.transform, false);
        buildTrain.mRed = Node<SpriteRenderer>("Red", buildTrain.transform, false);
        // BuildNone gets no sprite children; only its building type is set, to BuildingType.None.
        Node<BuildNone>("BuildNone", map.transform).mBuildType = BuildingType.None;

        GameObject canvasObject = new GameObject("MainCanvas");
        canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<MainScene>();
        // MainDialog sits under the canvas, and t is the parent for every hub button below.
        MainDialog main = Node<MainDialog>("MainDialog", canvasObject.transform);
        Transform t = main.transform;
        HeadWidget head = Node<HeadWidget>("HeadWidget", t);
        // Level is a digit widget (five digit images and ten sprites), while the three currencies
        // are plain labels.
        head.mLevel = MainDigits("Level", head.transform);
        head.mGold = Label("Gold", head.transform);
        head.mDiamond = Label("Diamond", head.transform);
        head.mPhysicalPower = Label("PhysicalPower", head.transform);
        // The lambda captures head, so a click calls this HeadWidget instance with the key "head".
        ButtonNode("HeadButton", head.transform, null, () => head.ButtonClick("head"));
        main.mBuildCatch = buildCatch;
        main.mBuildMating = buildMating;
        main.mBuildTrain = buildTrain;
        // The ads button is kept as a GameObject, and its countdown label is parented to it, so
        // the label lives inside the button's hierarchy.
        main.mAdsButton = ButtonNode("AdsButton", t, null, () => main.ButtonClick("receiveAdsGold")).gameObject;
        main.mAdsBoxDownTime = Label("AdsBoxDownTime", main.mAdsButton.transform);
        // The sign-in and task buttons keep their Transform so that their Red badges, and the
        // task's Locked node, can be parented under them.
        Transform signIn = ButtonNode("SignInButton", t, null, () => main.ButtonClick("signIn")).transform;
        main.mSignInRed = Node<Image>("Red", signIn, false);
        Transform task = ButtonNode("TaskButton", t, null, () => main.ButtonClick("task")).transform;
        main.mDailyTaskRed = Node<Image>("Red", task, false);
        main.mDailyTaskLocked = Node("Locked", task);
        // Each iteration captures its own button variable (C# 5 foreach semantics), so each button
        // passes its own name. For example, the second button calls ButtonClick("myCocks"). The
        // node names double as the click keys.
        foreach (string button in new[] { "gameLevel", "myCocks", "sample" })
        {
            ButtonNode(button, t, null, () => main.ButtonClick(button));
        }
        // The GM button is kept on MainDialog as a GameObject, unlike the three buttons above,
        // which are not stored anywhere.
        main.mGMButton = ButtonNode("GMButton", t, null, () => main.ButtonClick("GMShop")).gameObject;
    }

    /// <summary>
    /// Returns count new sprites named by appending the index. For example, MainSprites("number_",
    /// 10) gives number_0 through number_9, and a count of 0 gives an empty array.
    /// </summary>
    static Sprite[] MainSprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite { name = name + i };
        }
        return sprites;
    }

    /// <summary>
    /// Creates count Image children of parent, in index order, named name plus index; for example,
    /// Digit0 to Digit4 for a count of 5.
    /// </summary>
    static Image[] MainImages(string name, Transform parent, int count)
    {
        Image[] images = new Image[count];
        for (int i = 0; i < count; i++)
        {
            images[i] = Node<Image>(name + i, parent);
        }
        return images;
    }

    /// <summary>
    /// A digit display with five Digit image slots and ten sprites named number_0 to number_9.
    /// </summary>
    static NumberWidget MainDigits(string name, Transform parent)
    {
        NumberWidget number = Node<NumberWidget>(name, parent);
        number.mNumbers = MainImages("Digit", number.transform, 5);
        number.mNumberSprites = MainSprites("number_", 10);
        return number;
    }

    /// <summary>
    /// A component on its own node under a wrapper node, for fields whose parent the code switches.
    /// </summary>
    static T MainWrapped<T>(string name, Transform parent) where T : Component
    {
        // For example, the name mNextHp yields a node mNextHpRow under parent, with the mNextHp
        // component beneath it. Callers that need the wrapper reach it through transform.parent.
        return Node<T>(name, Node(name + "Row", parent).transform);
    }

    /// <summary>
    /// Talent slot: four background sprites, a name label and three star images under InfoRoot,
    /// plus a separate LockRoot, so the info and lock parts sit side by side under the talent.
    /// </summary>
    static TalentWidget MainTalent(string name, Transform parent)
    {
        TalentWidget talent = Node<TalentWidget>(name, parent);
        talent.mTalentBgSprites = MainSprites("talentBg_", 4);
        talent.mInfoRoot = Node("InfoRoot", talent.transform);
        talent.mTalentName = Label("mTalentName", talent.mInfoRoot.transform);
        talent.mStars = MainImages("Star", talent.mInfoRoot.transform, 3);
        talent.mLockRoot = Node("LockRoot", talent.transform, false);
        return talent;
    }

    /// <summary>
    /// Always three talents, Talent0 to Talent2, all directly under parent and in list order.
    /// </summary>
    static List<TalentWidget> MainTalents(Transform parent)
    {
        List<TalentWidget> talents = new List<TalentWidget>();
        for (int i = 0; i < 3; i++)
        {
            talents.Add(MainTalent("Talent" + i, parent));
        }
        return talents;
    }

    /// <summary>
    /// A vertical ScrollRect with its content, carrying the ReuseScrollRectCtrl.
    /// </summary>
    static ReuseScrollRectCtrl MainScroll(Transform parent, Vector2 size, out Transform content)
    {
        GameObject view = Node("ScrollView", parent);
        ScrollRect scroll = view.AddComponent<ScrollRect>();
        scroll.horizontal = false;
        scroll.vertical = true;
        ((RectTransform)view.transform).sizeDelta = size;
        scroll.content = (RectTransform)Node("Content", view.transform).transform;
        // The out parameter hands the caller the same RectTransform that the ScrollRect scrolls,
        // so cells added there move with the scroll.
        content = scroll.content;
        return view.AddComponent<ReuseScrollRectCtrl>();
    }

    /// <summary>
    /// A cell template: a prefab of its own, outside the dialog's tree.
    /// </summary>
    static T MainTemplate<T>(string name, Vector2 size) where T : Component
    {
        // A null parent makes the cell a root object, outside any dialog's tree; the dialog keeps
        // only a reference to it.
        T cell = Node<T>(name, null);
        ((RectTransform)cell.transform).sizeDelta = size;
        return cell;
    }

    /// <summary>
    /// The open dialog of type T: view listeners go to the live copy, as Unity's serialized calls do.
    /// </summary>
    static T MainLive<T>() where T : Component
    {
        // Looks up T under the DialogManager at call time, so a listener added while the prefab is
        // built reaches the open dialog rather than the prefab. GetComponentInChildren returns the
        // first active match, or null if none is open.
        return DialogManager.Instance.GetComponentInChildren<T>();
    }

    static GameObject MakeMyCocksDialog()
    {
        // The dialog root has no parent; the factory returns it as the prefab.
        MyCocksDialog dialog = Node<MyCocksDialog>("MyCocksDialog", null);
        Transform t = dialog.transform;
        // The CockItem cell is a separate template made by MakeCockItem, not a child of this
        // dialog.
        dialog.mCockItem = MakeCockItem().gameObject;
        // A 600x800 vertical scroll; mScrollRoot receives the scroll content through the out
        // parameter.
        dialog.mReuseScrollRectCtrl = MainScroll(t, new Vector2(600, 800), out dialog.mScrollRoot);
        dialog.mCockInfoRoot = Node("mCockInfoRoot", t);
        Transform info = dialog.mCockInfoRoot.transform;
        dialog.mCockName = Label("mCockName", info);
        dialog.mCockLevel = MainDigits("mCockLevel", info);
        dialog.mCockFightPower = MainDigits("mCockFightPower", info);
        dialog.mCockAllGrowing = MainDigits("mCockAllGrowing", info);
        dialog.mCockChildIndex = Node<CockChildItem>("mCockChildIndex", info);
        // Five child_ sprites, named child_0 to child_4.
        dialog.mCockChildIndex.mChildIndxSprites = MainSprites("child_", 5);
        dialog.mCockPropertyRoot = Node("mCockPropertyRoot", info);
        Transform property = dialog.mCockPropertyRoot.transform;
        dialog.mCockHp = Label("mCockHp", property);
        dialog.mCockAttack = Label("mCockAttack", property);
        dialog.mCockDefense = Label("mCockDefense", property);
        dialog.mCockMomentum = Label("mCockMomentum", property);
        // The growth group gets its own root, built with the false argument that the property root
        // does not get, and each group's four labels live under its own root.
        dialog.mCockGrowingRoot = Node("mCockGrowingRoot", info, false);
        Transform growing = dialog.mCockGrowingRoot.transform;
        dialog.mCockHpGrowing = Label("mCockHpGrowing", growing);
        dialog.mCockAttckGrowing = Label("mCockAttckGrowing", growing);
        dialog.mCockDefenseGrowing = Label("mCockDefenseGrowing", growing);
        dialog.mCockMomentumGrowing = Label("mCockMomentumGrowing", growing);
        dialog.mCockTalentInfos = MainTalents(info);
        // The sprite arrays have fixed sizes: four quality sprites, three attack sprites, and two
        // each for page, property and growing.
        dialog.mCockGrowingQualitySprites = MainSprites("growQuality_", 4);
        dialog.mSkillSprites = MainSprites("attack_", 3);
        dialog.mPageButtonSprites = MainSprites("page_", 2);
        dialog.mPropertySprites = MainSprites("property_", 2);
        dialog.mGrowingSprites = MainSprites("growing_", 2);
        // mFeedRoot, mSellRoot, mOnTrainRoot and mOnMatingRoot sit directly under the dialog, each
        // built with false.
        dialog.mFeedRoot = Node("mFeedRoot", t, false);
        dialog.mSellRoot = Node("mSellRoot", t, false);
        dialog.mOnTrainRoot = Node("mOnTrainRoot", t, false);
        dialog.mOnMatingRoot = Node("mOnMatingRoot", t, false);
        return dialog.gameObject;
    }

    static CockItem MakeCockItem()
    {
        // A 180x200 cell, the same size as SampleCockItem in MakeSampleDialog.
        CockItem cell = MainTemplate<CockItem>("CockItem", new Vector2(180, 200));
        Transform t = cell.transform;
        cell.mSelectFrame = Node<Image>("mSelectFrame", t, false);
        cell.mCockBg = Node<Image>("mCockBg", t);
        cell.mCockRoot = Node("mCockRoot", t);
        Transform cock = cell.mCockRoot.transform;
        cell.mCockIcon = Node<Image>("mCockIcon", cock);
        cell.mCockQuality = Node<Image>("mCockQuality", cock);
        // Fight power and mating cool time get Row wrappers, so each Text has its own parent node
        // under mCockRoot.
        cell.mCockFightPower = MainWrapped<Text>("mCockFightPower", cock);
        cell.mMatingCoolTime = MainWrapped<Text>("mMatingCoolTime", cock);
        cell.mCockChildItem = Node<CockChildItem>("mCockChildItem", cock);
        cell.mCockChildItem.mChildIndxSprites = MainSprites("child_", 5);
        // The train and mating roots each hold a fixed caption label and are built with false; the
        // unlock root holds the diamond label.
        cell.mTrainRoot = Node("mTrainRoot", cock, false);
        Label("Text", cell.mTrainRoot.transform, "训练中");
        cell.mMatingRoot = Node("mMatingRoot", cock, false);
        Label("Text", cell.mMatingRoot.transform, "孵化中");
        cell.mUnlockRoot = Node("mUnlockRoot", t, false);
        cell.mDiamond = Label("mDiamond", cell.mUnlockRoot.transform);
        return cell;
    }

    static GameObject MakeFeedingCockDialog()
    {
        FeedingCockDialog dialog = Node<FeedingCockDialog>("FeedingCockDialog", null);
        Transform t = dialog.transform;
        // Three attack_ sprites, as in MyCocksDialog's mSkillSprites.
        dialog.mNormalAttackSprites = MainSprites("attack_", 3);
        dialog.mCockLevel = MainDigits("mCockLevel", t);
        dialog.mFightPower = MainDigits("mFightPower", t);
        // Each next-stat Text is wrapped in its own Row node.
        dialog.mNextAttack = MainWrapped<Text>("mNextAttack", t);
        dialog.mNextDefense = MainWrapped<Text>("mNextDefense", t);
        dialog.mNextHp = MainWrapped<Text>("mNextHp", t);
        dialog.mNextMomentum = MainWrapped<Text>("mNextMomentum", t);
        dialog.mCockTalentInfos = MainTalents(t);
        // Three PropsWidgets, Props0 to Props2. The loop follows the array length, so resizing the
        // array is enough to change the count.
        dialog.mPropsWidgets = new PropsWidget[3];
        for (int i = 0; i < dialog.mPropsWidgets.Length; i++)
        {
            dialog.mPropsWidgets[i] = Node<PropsWidget>("Props" + i, t);
        }
        return dialog.gameObject;
    }

    static GameObject MakeCockTalentTipDialog()
    {
        CockTalentTipDialog dialog = Node<CockTalentTipDialog>("CockTalentTipDialog", null);
        // The tip dialog holds one talent widget, built by the same helper as the dialogs' talent
        // lists.
        dialog.mTalentWidget = MainTalent("mTalentWidget", dialog.transform);
        return dialog.gameObject;
    }

    static GameObject MakeAccountDialog()
    {
        AccountDialog dialog = Node<AccountDialog>("AccountDialog", null);
        Transform t = dialog.transform;
        dialog.mLevelCtrl = MainDigits("mLevelCtrl", t);
        dialog.mSound = Node<Toggle>("mSound", t);
        // The listener goes through MainLive instead of capturing dialog, so a toggle calls
        // SoundEvent on the open AccountDialog, not on this prefab.
        dialog.mSound.onValueChanged.AddPersistentListener(isOn => MainLive<AccountDialog>().SoundEvent(isOn));
        dialog.mMusic = Node<Toggle>("mMusic", t);
        // Music uses the same lookup. If no AccountDialog is open, MainLive returns null and the
        // call throws NullReferenceException.
        dialog.mMusic.onValueChanged.AddPersistentListener(isOn => MainLive<AccountDialog>().MusicEvent(isOn));
        return dialog.gameObject;
    }

    static GameObject MakeDailyTaskDialog()
    {
        DailyTaskDialog dialog = Node<DailyTaskDialog>("DailyTaskDialog", null);
        Transform t = dialog.transform;
        // A 600x100 task cell template, built outside the dialog. Its pending and complete roots
        // each carry a fixed caption.
        DailyTaskItem item = MainTemplate<DailyTaskItem>("DailyTaskItem", new Vector2(600, 100));
        item.mTaskDes = Label("mTaskDes", item.transform);
        item.mProgress = Label("mProgress", item.transform);
        item.mRewardPoint = Label("mRewardPoint", item.transform);
        item.mPending = Node("mPending", item.transform, false);
        Label("Text", item.mPending.transform, "未完成");
        item.mComplete = Node("mComplete", item.transform, false);
        Label("Text", item.mComplete.transform, "已完成");
        dialog.mDailyTaskItem = item.gameObject;
        // The scroll root is a plain node; unlike MyCocksDialog, no ScrollRect is added here.
        dialog.mScrollRoot = Node("mScrollRoot", t).transform;
        dialog.mMyPoint = Label("mMyPoint", t);
        // Three reward tiers, Reward0 to Reward2, each with a point label and receive and complete
        // roots that carry captions.
        dialog.mDailyTaskRewardItems = new DialyTaskRewardItem[3];
        for (int i = 0; i < dialog.mDailyTaskRewardItems.Length; i++)
        {
            DialyTaskRewardItem reward = Node<DialyTaskRewardItem>("Reward" + i, t);
            reward.mPointNumber = Label("mPointNumber", reward.transform);
            reward.mReceiveRoot = Node("mReceiveRoot", reward.transform, false);
            Label("Text", reward.mReceiveRoot.transform, "领取");
            reward.mCompleteRoot = Node("mCompleteRoot", reward.transform, false);
            Label("Text", reward.mCompleteRoot.transform, "已领取");
            dialog.mDailyTaskRewardItems[i] = reward;
        }
        return dialog.gameObject;
    }

    static GameObject MakeReceiveRewardDialog()
    {
        ReceiveRewardDialog dialog = Node<ReceiveRewardDialog>("ReceiveRewardDialog", null);
        Transform t = dialog.transform;
        // Four PropsWidgets, one more than FeedingCockDialog.
        dialog.mPropsWidget = new PropsWidget[4];
        for (int i = 0; i < dialog.mPropsWidget.Length; i++)
        {
            dialog.mPropsWidget[i] = Node<PropsWidget>("Props" + i, t);
        }
        dialog.mCockIcon = MainWrapped<Image>("mCockIcon", t);
        // The name label is parented to the icon's Row wrapper, so the label and the icon share a
        // parent node.
        dialog.mCockName = Label("mCockName", dialog.mCockIcon.transform.parent);
        return dialog.gameObject;
    }

    static GameObject MakeSignInDialog()
    {
        SignInDialog dialog = Node<SignInDialog>("SignInDialog", null);
        // Seven days, named Day1 to Day7 through i + 1, are added to mSignInDays in order. Add
        // assumes the component already holds a list; otherwise it throws NullReferenceException.
        for (int i = 0; i < 7; i++)
        {
            SignInDayItem day = Node<SignInDayItem>("Day" + (i + 1), dialog.transform);
            day.mLight = Node<Image>("mLight", day.transform, false);
            day.mReceiveRoot = Node("mReceiveRoot", day.transform, false);
            Label("Text", day.mReceiveRoot.transform, "已领取");
            dialog.mSignInDays.Add(day);
        }
        return dialog.gameObject;
    }

    static GameObject MakeSampleDialog()
    {
        SampleDialog dialog = Node<SampleDialog>("SampleDialog", null);
        Transform t = dialog.transform;
        // Only the template's root is built; SampleCockItem gets no child nodes here.
        dialog.mCockItem = MainTemplate<SampleCockItem>("SampleCockItem", new Vector2(180, 200)).gameObject;
        dialog.mReuseScrollRectCtrl = MainScroll(t, new Vector2(600, 800), out dialog.mScrollRoot);
        // Three attack_ sprites, as in the other cock dialogs.
        dialog.mAttackSprites = MainSprites("attack_", 3);
        return dialog.gameObject;
    }

    static GameObject MakeGMShopDialog()
    {
        GMShopDialog dialog = Node<GMShopDialog>("GMShopDialog", null);
        // A 120x120 PropsWidget template; the shop's content parent is a plain node with no
        // ScrollRect.
        dialog.mPropsItem = MainTemplate<PropsWidget>("PropsItem", new Vector2(120, 120)).gameObject;
        dialog.mScrollRoot = Node("mScrollRoot", dialog.transform).transform;
        return dialog.gameObject;
    }
}
