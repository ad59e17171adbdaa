// StartScene as Unity's scene file would hold it: the managers on their own root objects (each keeps
// itself across loads) and one UI canvas carrying StartScene, which keeps the canvas across loads.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>
    /// Register stores BuildStartScene in mScenes and always returns true, so this field exists
    /// only to make that call when the class's statics initialize; because Register creates the
    /// dictionary with ??=, the order in which the partial files' field initializers run does not
    /// matter.
    /// </summary>
    static readonly bool mStartSceneRegistered = Register(Constant.StartScene, BuildStartScene);

    /// <summary>
    /// Builds the start scene: a camera, one root object per manager component, then a single
    /// Canvas that holds StartScene and the shared UI widgets, with every reference wired by
    /// assigning component fields directly.
    /// </summary>
    static void BuildStartScene()
    {
        MainCamera();
        new GameObject("Initializer").AddComponent<InitializerComponent>();
        new GameObject("SchedulerManager").AddComponent<SchedulerManager>();
        new GameObject("WorldTimeManager").AddComponent<WorldTimeManager>();
        new GameObject("AdManager").AddComponent<AdManager>();
        new GameObject("ReflashDataManager").AddComponent<ReflashDataManager>();
        new GameObject("RunningManager").AddComponent<RunningManager>();
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // The background-music source is added to the AudioManager's own object, not to a child
        // node.
        audio.mBgmAudioSource = audio.gameObject.AddComponent<AudioSource>();
        new GameObject("SaveData").AddComponent<SaveDataComponent>();
        new GameObject("CommonEvent").AddComponent<CommonEvent>();

        GameObject canvasObject = new GameObject("Canvas");
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        // StartScene sits on the canvas object itself, so the canvas and everything under it
        // belong to one hierarchy.
        StartScene start = canvasObject.AddComponent<StartScene>();
        start.mResourcesPathList = new List<string> { "Data/Unit", "Data/Skill", "Data/Buff", "Data/Prop" };
        Transform root = canvasObject.transform;

        LoadingComponent loading = Node<LoadingComponent>("Loading", root);
        // Everything visible in the loading screen hangs under mRootNode, so showing or hiding
        // that one node covers the background, progress bar, texts and buttons.
        loading.mRootNode = Node("LoadingRoot", loading.transform);
        Transform loadingRoot = loading.mRootNode.transform;
        Node<Image>("Background", loadingRoot);
        loading.mProgress = Node<ProgressBarComponent>("Progress", loadingRoot);
        loading.mProgress.progressBar = Node<Image>("Bar", loading.mProgress.transform);
        // progressBarWidth is a plain number here; no RectTransform size is set on the Bar node.
        loading.mProgress.progressBarWidth = 800;
        loading.mProgress.percentText = Label("Percent", loading.mProgress.transform);
        loading.mTipText = Label("Tip", loadingRoot);
        loading.mVersionText = Label("Version", loadingRoot);
        // Each lambda captures the component and passes it a string key, "enterGame" or "ageTip",
        // which is how ButtonClickEvent tells the buttons apart.
        loading.mEntryButton = ButtonNode("EnterButton", loadingRoot, "开始游戏", () => loading.ButtonClickEvent("enterGame"));
        ButtonNode("AgeTipButton", loadingRoot, "适龄提示", () => loading.ButtonClickEvent("ageTip"));

        DialogManager dialogs = Node<DialogManager>("DialogManager", root);
        dialogs.UI_CANVAS = canvas;

        GuideManager guide = Node<GuideManager>("GuideManager", root);
        // The guide's mask, cut-outs, hand, tip and dialogue start inactive (active is false), so
        // nothing from the guide shows until GuideManager turns it on.
        guide.mOperationMask = Node("OperationMask", guide.transform, false);
        guide.mOperationMask.AddComponent<Image>();
        guide.mRectCtrl = Node<GuidanceCut>("RectCut", guide.transform, false);
        guide.mCircleCtrl = Node<GuidanceCut>("CircleCut", guide.transform, false);
        guide.mGuideHand = Node<GuideHand>("Hand", guide.transform, false);
        guide.mTipCtrl = Node<TipCtrl>("Tip", guide.transform, false);
        guide.mDialogueGuideCtrl = Node<GuideDialogue>("Dialogue", guide.transform, false);
        // A null label makes ButtonNode skip the Text child, leaving a bare clickable image inside
        // the dialogue node.
        ButtonNode("DialogueButton", guide.mDialogueGuideCtrl.transform, null, guide.DialogClickEvent);

        ShowRewardComponent reward = Node<ShowRewardComponent>("ShowReward", root);
        reward.mGoldImage = Node<Image>("Gold", reward.transform, false);
        reward.mDiamondImage = Node<Image>("Diamond", reward.transform, false);
        reward.mPlayerExpImage = Node<Image>("PlayerExp", reward.transform, false);
        reward.mCockExpImage = Node<Image>("CockExp", reward.transform, false);
        // The end-position nodes stay active, unlike the reward images above.
        reward.mGoldDefaultEndPosition = Node("GoldEnd", reward.transform);
        reward.mDiamondDefaultEndPosition = Node("DiamondEnd", reward.transform);
        reward.mPlayerExpDefaultEndPosition = Node("PlayerExpEnd", reward.transform);

        PopComponent pop = Node<PopComponent>("Pop", root);
        pop.rootNode = Node("PopRoot", pop.transform, false);
        // DialogActionComponent goes on the inactive PopRoot, and the mask and panel are its
        // children, so the popup's whole content hides with that root.
        DialogActionComponent popAction = pop.rootNode.AddComponent<DialogActionComponent>();
        popAction.mMaskImage = Node<Image>("Mask", pop.rootNode.transform);
        popAction.mActionNode = Node("Panel", pop.rootNode.transform);
        pop.mDialogAction = popAction;
        Transform panel = popAction.mActionNode.transform;
        pop.content = Label("Content", panel);
        ButtonNode("OkButton", panel, "确定", () => pop.ButtonEvent("ok"));
        // cancelBtn keeps the button's GameObject rather than the Button component.
        pop.cancelBtn = ButtonNode("CancelButton", panel, "取消", () => pop.ButtonEvent("cancel")).gameObject;

        LoadingCricleComponent cricle = Node<LoadingCricleComponent>("LoadingCricle", root);
        cricle.rootNode = Node("CricleRoot", cricle.transform, false);
        // CricleBg is created inactive under CricleRoot, and the Cricle image is nested one level
        // below it.
        cricle.cricle = Node("Cricle", Node("CricleBg", cricle.rootNode.transform, false).transform);
        cricle.cricle.AddComponent<Image>();

        TipComponent tip = Node<TipComponent>("Tip", root);
        // The tip template is inactive and carries a TextTip label child.
        tip.mTipPrefab = Node("TipPrefab", tip.transform, false);
        tip.mTipPrefab.AddComponent<Image>();
        Label("TextTip", tip.mTipPrefab.transform);

        TransitionScene transition = Node<TransitionScene>("Transition", root);
        transition.mImage = transition.gameObject.AddComponent<Image>();
        // The transition image starts fully transparent black (alpha 0).
        transition.mImage.color = new Color(0, 0, 0, 0);
    }
}
