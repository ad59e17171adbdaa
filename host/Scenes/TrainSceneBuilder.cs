// TrainScene as Unity's scene file would hold it: TrainScene with its cock root, roaming box and bird
// template, the scene-embedded TrainDialog with its slots, and the training dialogs' prefabs.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    const string TrainCockItemView = "Scene/TrainScene/TrainCockItem";
    const string TrainCockSliderView = "Scene/TrainScene/TrainCockSlider";

    /// <summary>
    /// Each Register and RegisterView call returns true, so the &amp;&amp; chain runs all four
    /// registrations.
    /// </summary>
    static readonly bool mRegisteredTrainScene = Register(Constant.TrainScene, BuildTrainScene)
        && RegisterView(TrainCockItemView, MakeTrainCockItem)
        && RegisterView(TrainCockSliderView, MakeTrainCockSlider)
        && RegisterView(Constant.TrainUpgradeLevelDialog, MakeTrainUpgradeLevelDialog);

    /// <summary>
    /// Builds the training world (TrainScene with its cock root and four border markers) and a
    /// separate TrainUI object holding TrainDialog, its four slots and four buttons.
    /// </summary>
    static void BuildTrainScene()
    {
        MainCamera();

        TrainScene scene = new GameObject("TrainScene").AddComponent<TrainScene>();
        Transform world = scene.transform;
        scene.mCockRoot = Node("CockRoot", world).transform;
        // Loads the GameObject at TrainCockItemView, the path that MakeTrainCockItem is registered
        // under above.
        scene.mTrainCockItem = Resources.Load<GameObject>(TrainCockItemView);
        // The borders sit at x = -2 and x = 2, and at y = 1 and y = -3, marking a box 4 units wide
        // and 4 units tall centred on (0, -1).
        scene.mLeftBorder = TrainBorder("LeftBorder", world, -2f, 0f);
        scene.mRightBorder = TrainBorder("RightBorder", world, 2f, 0f);
        scene.mTopBorder = TrainBorder("TopBorder", world, 0f, 1f);
        scene.mBottomBorder = TrainBorder("BottomBorder", world, 0f, -3f);

        // TrainUI gets no Canvas component; it is a plain object that parents the dialog.
        GameObject ui = new GameObject("TrainUI");
        TrainDialog dialog = Node<TrainDialog>("TrainDialog", ui.transform);
        Transform root = dialog.transform;
        dialog.mTrainScene = scene;
        dialog.mTrainEffect = Node("TrainEffect", root).transform;
        dialog.mTrainCockSlider = Resources.Load<GameObject>(TrainCockSliderView);
        dialog.mDoubeleExpTime = Node<Image>("DoubleExpBar", root);
        dialog.mMaxDownTime = Label("DoubleExpTime", root);

        Transform slots = Node("Slots", root).transform;
        // The array length of 4 fixes the slot count, and the loop fills every entry, naming the
        // slots Slot0 to Slot3.
        dialog.mTarinSlotItems = new TrainSlotItem[4];
        for (int i = 0; i < dialog.mTarinSlotItems.Length; i++)
        {
            TrainSlotItem slot = Node<TrainSlotItem>("Slot" + i, slots);
            // OpenRoot holds the add marker and the cock icon, while LockRoot holds the price, so
            // a slot can switch between its open and locked looks by toggling those two roots.
            slot.mOpenRoot = Node("OpenRoot", slot.transform);
            slot.mAddRoot = Node("AddRoot", slot.mOpenRoot.transform);
            Transform cock = Node("Cock", slot.mOpenRoot.transform).transform;
            slot.mCockIcon = Node<Image>("CockIcon", cock);
            slot.mLockRoot = Node("LockRoot", slot.transform);
            slot.mDiamond = Label("SlotPrice", Node("Price", slot.mLockRoot.transform).transform);
            // The Button goes straight onto the slot object, with no Image and no label added.
            slot.gameObject.AddComponent<Button>().onClick.AddListener(slot.ButtonClick);
            dialog.mTarinSlotItems[i] = slot;
        }

        // These buttons pass null as their label, so they have no Text child, and each one hands a
        // distinct key to ButtonClick.
        ButtonNode("CloseButton", root, null, () => dialog.ButtonClick("close"));
        ButtonNode("UpgradeButton", root, null, () => dialog.ButtonClick("upgrade"));
        ButtonNode("DoubleExpButton", root, null, () => dialog.ButtonClick("doubleExp"));
        ButtonNode("TipButton", root, null, () => dialog.ButtonClick("tip"));
    }

    /// <summary>
    /// Parents the marker first, then sets its world position from x and y with z left at 0.
    /// </summary>
    static Transform TrainBorder(string name, Transform parent, float x, float y)
    {
        Transform border = Node(name, parent).transform;
        border.position = new Vector3(x, y, 0);
        return border;
    }

    static GameObject MakeTrainCockItem()
    {
        // The item root is created active with a plain new GameObject; it is not built through
        // Node.
        TrainCockItem item = new GameObject("TrainCockItem").AddComponent<TrainCockItem>();
        item.mCockRoot = Node("CockRoot", item.transform).transform;
        return item.gameObject;
    }

    static GameObject MakeTrainCockSlider()
    {
        TrainCockProgressWidget widget = new GameObject("TrainCockSlider").AddComponent<TrainCockProgressWidget>();
        widget.mSlider = Node<Image>("Slider", widget.transform);
        widget.mExpRoot = Node("ExpRoot", widget.transform).transform;
        widget.mExp = Label("ExpTip", widget.transform);
        // The ExpTip label starts hidden.
        widget.mExp.gameObject.SetActive(false);
        return widget.gameObject;
    }

    /// <summary>
    /// The current values are plain labels, while each next value sits inside its own row node, so
    /// the row can be hidden as a whole.
    /// </summary>
    static GameObject MakeTrainUpgradeLevelDialog()
    {
        TrainUpgradeLevelDialog dialog = new GameObject("TrainUpgradeLevelDialog").AddComponent<TrainUpgradeLevelDialog>();
        Transform root = dialog.transform;
        dialog.mCueLevel = Label("CurLevel", root);
        dialog.mCurLimitLevel = Label("CurLimitLevel", root);
        dialog.mCurAddExp = Label("CurAddExp", root);
        dialog.mNextLevel = YardRowLabel("NextLevel", root);
        dialog.mNextLimitLevel = YardRowLabel("NextLimitLevel", root);
        dialog.mNextAddExp = YardRowLabel("NextAddExp", root);
        // YardCost returns the gold widget and fills mPropsWidgets with the two item widgets
        // through the out parameter.
        dialog.mCostGold = YardCost(root, out dialog.mPropsWidgets);
        dialog.mButtonUpgradeLevelImage = Node<Image>("Image", Node("UpLevelButton", root).transform);
        // Exactly two sprites are supplied for the upgrade button's image.
        dialog.mButtonSprites = new[] { new Sprite(), new Sprite() };
        return dialog.gameObject;
    }

    /// <summary>
    /// A text in a row of its own (the upgrade dialogs hide the row).
    /// </summary>
    static Text YardRowLabel(string name, Transform parent)
    {
        // For example, name "NextLevel" produces a node NextLevelRow holding a Text named
        // NextLevel.
        return Label(name, Node(name + "Row", parent).transform);
    }

    /// <summary>
    /// The cost panel of the upgrade dialogs: the gold row (PropsWidget under row under panel) and two
    /// item widgets.
    /// </summary>
    static PropsWidget YardCost(Transform parent, out PropsWidget[] props)
    {
        Transform panel = Node("CostPanel", parent).transform;
        // The gold widget sits one level deeper, inside GoldRow, while the two item widgets sit
        // directly under the panel.
        PropsWidget gold = YardPropsWidget("CostGold", Node("GoldRow", panel).transform);
        props = new[] { YardPropsWidget("CostProps0", panel), YardPropsWidget("CostProps1", panel) };
        return gold;
    }

    static PropsWidget YardPropsWidget(string name, Transform parent)
    {
        PropsWidget widget = Node<PropsWidget>(name, parent);
        // The count label is named after its widget, for example CostGold becomes CostGoldCount.
        widget.mPropsCount = Label(name + "Count", widget.transform);
        return widget;
    }
}
