/*
 * Drives the game through GameHost's text commands: "click" names a component, an optional index,
 * a method and an argument, "wait" advances play time, and Show returns the scene, the open
 * dialogs and component fields as text. StartInMain prepares a player in one run, quits, and hands
 * the same data directory to Enter, which boots again and clicks into MainScene, so whatever setup
 * did must come back through that restart. Tests then click through dialogs and check both the
 * rendered text and UserModel.Instance, the single model that every step reads and writes.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The main scene and its dialogs, driven as the start joins them.
public class MainTests
{
    /// <summary>
    /// Per-test output sink; Show copies each screen into it, so a failing test's log holds what
    /// was on screen.
    /// </summary>
    readonly ITestOutputHelper mOutput;

    public MainTests(ITestOutputHelper output)
    {
        mOutput = output;
    }

    /// <summary>
    /// A player past the tutorial: the game's own calls finish the start guide and give cocks, the
    /// save is written, and the game starts again into MainScene.
    /// </summary>
    public static GameHost StartInMain(string dataDir = null, Action setup = null, int cocks = 2, float settle = 2)
    {
        // Tests that restart later, such as the sign-in and music tests, pass their own directory
        // so the second boot reads the same save.
        dataDir ??= TestGame.NewDataDir();
        GameHost host = TestGame.Start(dataDir);
        // Lets the boot run before the API calls below touch the model.
        host.Execute("wait 2");
        // A finished start guide is what makes the later boot enter MainScene instead of the
        // CatchScene a new player gets, as StartTests shows.
        ApiHelper.AddFinishedGuideGroupID(StaticDataInterface.Guide.GetStartGuideGroupID());
        for (int i = 0; i < cocks; i++)
        {
            // Each call adds one cock of ID 1501; the default of two gives the sell test a second
            // cock to fall back to.
            ApiHelper.ReceiveCatchCock(1501, 0);
        }
        // setup runs after the guide and cocks exist, so it can pass stages or add props on top of
        // them.
        setup?.Invoke();
        // Ends this run before a second one starts on the same directory.
        host.Quit();
        return Enter(dataDir, settle);
    }

    /// <summary>
    /// Starts the game on a saved player and enters MainScene, then plays settle seconds in it.
    /// </summary>
    public static GameHost Enter(string dataDir, float settle = 2)
    {
        GameHost host = TestGame.Start(dataDir);
        host.Execute("wait 2");
        host.Execute("click LoadingComponent.ButtonClickEvent enterGame");
        // Polls in 0.02 s steps for at most 300 tries, about 6 s of play time, and stops once
        // MainScene is loaded; if it never loads, the loop simply ends and later asserts fail.
        for (int i = 0; i < 300 && host.SceneName != Constant.MainScene; i++)
        {
            host.Execute("wait 0.02");
        }
        // Invariant formatting keeps the command as "wait 0.1" even while a test has set a
        // comma-decimal culture, as the de-DE test does, where ToString() would give "0,1".
        host.Execute("wait " + settle.ToString(System.Globalization.CultureInfo.InvariantCulture));
        return host;
    }

    string Show(GameHost host)
    {
        string screen = host.Show();
        mOutput.WriteLine(screen);
        return screen;
    }

    /// <summary>
    /// Passes the stages up to (not including) group/level, as battle wins would.
    /// </summary>
    static void PassStagesTo(int group, int level)
    {
        // Stages compare as group*1000+level, so (1,5) is 1005 and (2,1) is 2001; from 1-1 with
        // target (1,3), 1001 and 1002 each win once and the loop stops at 1003. It only ends
        // because each won EndBattle advances mGameGroupID/mGameLevelID.
        while (UserModel.Instance.mGameGroupID * 1000 + UserModel.Instance.mGameLevelID < group * 1000 + level)
        {
            ApiHelper.EndBattle(UserModel.Instance.mGameGroupID, UserModel.Instance.mGameLevelID, true);
        }
    }

    /// <summary>
    /// The index is a position in the dictionary's value enumeration, not a UID; tests with one
    /// cock use 0.
    /// </summary>
    static MyCockInfo Cock(int index) => UserModel.Instance.mCocks.Values.ElementAt(index);

    [Fact]
    public void FeedingLevelsUpTheCockAndStopsAtThePlayerLevel()
    {
        GameHost host = StartInMain(setup: () =>
        {
            PassStagesTo(1, 2);
            ApiHelper.AddUserExp(20);
            // Each feed uses one prop 201: 3 becomes 1 after two feeds and stays 1 when the third
            // feed is refused.
            ApiHelper.UpdateProps(201, 3);
        }, cocks: 1);
        MyCockInfo cock = Cock(0);
        host.Execute("click MainDialog.ButtonClick myCocks");
        // An empty reply from Execute means the click ran; opening the feeding dialog must report
        // nothing.
        Assert.Equal("", host.Execute("click MyCocksDialog.ButtonClick feedingCock"));
        host.Execute("wait 1");
        host.Execute("click FeedingCockDialog.ButtonClick feedCock");
        // First feed leaves level 1 with 10 exp; the second reaches 20, which the carry-over test
        // shows level 1 needs (30 gives level 2 with 10 left), hence level 2 with 0.
        Assert.Equal(1, cock.level);
        Assert.Equal(10f, cock.curExp);
        host.Execute("click FeedingCockDialog.ButtonClick feedCock");
        string screen = Show(host);

        Assert.Equal(2, cock.level);
        Assert.Equal(0f, cock.curExp);
        Assert.Equal(1, UserModel.Instance.mProps[201]);
        Assert.Contains("斗鸡升到2级了", screen);
        CockProperty real = cock.GetRealData();
        // The screen prints stats as ints, so the real values are cast the same way; after a
        // level-up mCurHp and mCockHp both equal the full hp.
        Assert.Contains("mCurAttack: " + (int)real.attack + "\n", screen);
        Assert.Contains("mCurHp: " + (int)real.hp + "\n", screen);
        Assert.Contains("mCockHp: " + (int)real.hp + "\n", screen);

        // The cock now sits at the player's level, so this feed is refused and neither level nor
        // props change.
        host.Execute("click FeedingCockDialog.ButtonClick feedCock");
        Assert.Contains("斗鸡等级不能超过玩家等级", Show(host));
        Assert.Equal(2, cock.level);
        Assert.Equal(1, UserModel.Instance.mProps[201]);
    }

    [Fact]
    public void ExpWithoutALevelLimitCarriesOverALevelUp()
    {
        StartInMain(cocks: 1);
        MyCockInfo cock = Cock(0);

        // Added directly with no cap, 30 exp from level 1 lands at level 2 with 10 over, so level
        // 1 needs 20.
        UserModel.Instance.AddCockExp(cock.UID, 30);

        Assert.Equal(2, cock.level);
        Assert.Equal(10f, cock.curExp);
    }

    [Fact]
    public void CockStatsReadTheTableAndConfigDecimalsUnderACommaDecimalLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // Boot and table loading run under de-DE, where the comma is the decimal separator, so
            // any decimal read with the current culture would come out wrong here.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            GameHost host = StartInMain(cocks: 1);
            MyCockInfo cock = Cock(0);
            host.Execute("click MainDialog.ButtonClick myCocks");
            string shown = Show(host);
            // Switching to invariant and clearing the cached stats makes GetRealData recompute
            // under a neutral culture; the hp shown under de-DE must equal it.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            cock.ClearRealData();

            Assert.Contains("mCockHp: " + (int)cock.GetRealData().hp + "\n", shown);
            // The tables were read during the de-DE boot, so 1.5 here shows CoolTime was parsed
            // independent of culture.
            Assert.Equal(1.5f, StaticDataInterface.Cocks.GetCock(cock.ID).CoolTime);
        }
        finally
        {
            // CurrentCulture is per thread; restoring it keeps later tests on this thread from
            // inheriting de-DE.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void SellingACockPaysItsPriceAndSelectsTheNext()
    {
        GameHost host = StartInMain();
        host.Execute("click MainDialog.ButtonClick myCocks");
        long first = UserModel.Instance.mCocks.Keys.First();
        // Selects the first item; selling acts on the selected cock.
        host.Execute("click CockItem.0.ButtonClick");
        host.Execute("click MyCocksDialog.ButtonClick sellCock");
        // The confirm text carries the price, 100, matching the gold rise below.
        Assert.Contains("确定要以100铜币出售该斗鸡吗？", Show(host));
        host.Execute("click PopComponent.ButtonEvent ok");
        host.Execute("wait 1");
        string screen = Show(host);

        // Gold goes from 1000 to 1100, and the selected-cock fields now show the remaining cock,
        // because the dialog selects the next one.
        Assert.Equal(1100, UserModel.Instance.mGold);
        Assert.Single(UserModel.Instance.mCocks);
        Assert.Contains("Gold: 1100", screen);
        // Items with UID 0 are left out, so this counts filled items: exactly one.
        Assert.Single(GameHost.ActiveComponents().OfType<CockItem>(), c => c.UID != 0);
        Assert.Contains("mCockName: 芦花鸡", screen);

        // Selling the last cock: gold reaches 1200 and no mCockName field is shown, so nothing is
        // selected.
        host.Execute("click MyCocksDialog.ButtonClick sellCock");
        host.Execute("click PopComponent.ButtonEvent ok");
        host.Execute("wait 1");
        Assert.Empty(UserModel.Instance.mCocks);
        Assert.Equal(1200, UserModel.Instance.mGold);
        Assert.DoesNotContain("mCockName", Show(host));
        // With no cock selected, selling only shows the choose-first prompt and pays nothing.
        host.Execute("click MyCocksDialog.ButtonClick sellCock");
        Assert.Contains("请先选择需要出售的斗鸡", Show(host));
        Assert.Equal(1200, UserModel.Instance.mGold);
    }

    [Fact]
    public void BuyingAPenSlotCostsDiamondsAndIsRefusedWithoutThem()
    {
        GameHost host = StartInMain(setup: () => ApiHelper.UpdateDiamond(150));
        int slots = UserModel.Instance.mCockSlotNumber;
        host.Execute("click MainDialog.ButtonClick myCocks");
        // The list shows one item past the owned slots; the item at index slots is the locked one
        // whose click offers the unlock.
        Assert.Equal(slots + 1, GameHost.ActiveComponents().OfType<CockItem>().Count());
        host.Execute("click CockItem." + slots + ".ButtonClick");
        Assert.Contains("是否要花费100钻石解锁改槽位？", Show(host));
        // The unlock costs 100: 150 diamonds become 50, and another locked item appears after the
        // new slot.
        host.Execute("click PopComponent.ButtonEvent ok");
        string screen = Show(host);

        Assert.Equal(slots + 1, UserModel.Instance.mCockSlotNumber);
        Assert.Equal(50, UserModel.Instance.mDiamond);
        Assert.Contains("已解锁该槽位", screen);
        Assert.Equal(slots + 2, GameHost.ActiveComponents().OfType<CockItem>().Count());

        // 50 diamonds cannot cover 100, so confirming leaves slots and diamonds unchanged.
        host.Execute("click CockItem." + (slots + 1) + ".ButtonClick");
        host.Execute("click PopComponent.ButtonEvent ok");
        Assert.Equal(slots + 1, UserModel.Instance.mCockSlotNumber);
        Assert.Equal(50, UserModel.Instance.mDiamond);
    }

    [Fact]
    public void SigningInPaysTheDayOnceADayAcrossRestarts()
    {
        string dir = TestGame.NewDataDir();
        GameHost host = StartInMain(dir);
        host.Execute("click MainDialog.ButtonClick signIn");
        // Claiming day 0 pays 500 (1000 to 1500) and moves mSignInDayIndex to 2.
        host.Execute("click SignInDayItem.0.ButtonClick");
        host.Execute("wait 1");
        string screen = Show(host);

        Assert.Equal(1500, UserModel.Instance.mGold);
        Assert.Equal(2, UserModel.Instance.mSignInDayIndex);
        Assert.True(UserModel.Instance.mIsSignIn);
        Assert.Contains("Text: 已领取", screen);

        host.Execute("click SignInDialog.ButtonClick close");
        host.Execute("wait 1");
        host.Quit();
        // Same directory, so the claimed state must come back from the save.
        host = Enter(dir);
        host.Execute("click MainDialog.ButtonClick signIn");
        // Already signed today: day 1 pays nothing, the index stays 2 and the sign-in red dot
        // stays hidden.
        host.Execute("click SignInDayItem.1.ButtonClick");
        host.Execute("wait 1");
        Assert.True(UserModel.Instance.mIsSignIn);
        Assert.Equal(2, UserModel.Instance.mSignInDayIndex);
        Assert.Equal(1500, UserModel.Instance.mGold);
        Assert.False(GameHost.ActiveComponents().OfType<MainDialog>().Single().mSignInRed.gameObject.activeSelf);
    }

    [Fact]
    public void DailyTaskRewardsPayOncePointsAreEarned()
    {
        GameHost host = StartInMain(setup: () =>
        {
            PassStagesTo(1, 3);
            // Three task updates give 30 points, 10 each, enough for reward 0 but not reward 1.
            UserModel.Instance.UpdateDailyTask(TaskType.FeedingCookOnce);
            UserModel.Instance.UpdateDailyTask(TaskType.FeedingCookOnce);
            UserModel.Instance.UpdateDailyTask(TaskType.TrainCockOnce);
        }, settle: 0.1f);
        MainDialog main = GameHost.ActiveComponents().OfType<MainDialog>().Single();
        Assert.False(main.mDailyTaskLocked.activeSelf);
        Assert.True(main.mDailyTaskRed.gameObject.activeSelf);
        host.Execute("click MainDialog.ButtonClick task");
        host.Execute("wait 1");
        Assert.Contains("mMyPoint: 30", Show(host));
        DialyTaskRewardItem props = GameHost.ActiveComponents().OfType<DialyTaskRewardItem>().First();
        Assert.Equal(201, props.mPropsWidget.GetPropID());
        // Claiming opens ReceiveRewardDialog above DailyTaskDialog and marks the item complete.
        host.Execute("click DialyTaskRewardItem.0.ButtonClick");
        host.Execute("wait 1");
        string screen = Show(host);

        Assert.Equal(2, UserModel.Instance.mProps[201]);
        Assert.Equal(1, UserModel.Instance.mProps[301]);
        Assert.StartsWith("scene: MainScene\ndialogs: ReceiveRewardDialog, DailyTaskDialog", screen);
        Assert.True(props.mCompleteRoot.activeSelf);

        // Reward 1 is refused: gold stays 1000 and nothing is recorded under key 1.
        host.Execute("click DialyTaskRewardItem.1.ButtonClick");
        Assert.Contains("未达到奖励条件", Show(host));
        Assert.Equal(1000, UserModel.Instance.mGold);
        Assert.False(UserModel.Instance.mDailyTaskRewards.ContainsKey(1));
        // Once nothing claimable is left, the main red dot turns off.
        host.Execute("wait 1");
        Assert.False(main.mDailyTaskRed.gameObject.activeSelf);
    }

    [Fact]
    public void LockedModulesSaySoUntilTheirStageIsPassed()
    {
        // At stage 2-1 mating and training are still locked: their name backgrounds are hidden and
        // their clicks only show the needed-stage text.
        GameHost host = StartInMain(setup: () => PassStagesTo(2, 1));
        MainDialog main = GameHost.ActiveComponents().OfType<MainDialog>().Single();
        Assert.False(main.mBuildMating.mBgName.gameObject.activeSelf);
        Assert.False(main.mBuildTrain.mBgName.gameObject.activeSelf);
        host.Execute("click BuildMating.ButtonClick");
        host.Execute("click BuildTrain.ButtonClick");
        host.Execute("click BuildNone.ButtonClick");
        string screen = Show(host);
        Assert.Contains("需通过" + StaticDataInterface.GameLevel.GetUnlockModuelName(OpenModuleType.Mating) + "关", screen);
        Assert.Contains("需通过" + StaticDataInterface.GameLevel.GetUnlockModuelName(OpenModuleType.Train) + "关", screen);
        Assert.Contains("暂未开启", screen);
        Assert.False(main.mDailyTaskLocked.activeSelf);
        host.Execute("wait 1");
        // None of the clicks leaves the main scene.
        Assert.Equal("MainScene", host.SceneName);
    }

    [Fact]
    public void AdsBoxPaysGoldAfterTheAd()
    {
        GameHost host = StartInMain();
        host.Execute("click MainDialog.ButtonClick receiveAdsGold");
        host.Execute("wait 1");
        Assert.Contains("mAddGold: 100", Show(host));
        // The payout comes after the ad, so a 2 s wait comes before the checks.
        host.Execute("click AdsRewardDialog.ButtonClick getGold");
        host.Execute("wait 2");
        string screen = Show(host);

        // 100 added to 1000; the box count goes to 1 and its wait time to 0, so neither the dialog
        // nor the countdown is shown.
        Assert.Equal(1100, UserModel.Instance.mGold);
        Assert.Equal(1, UserModel.Instance.mAdsBoxNumber);
        Assert.Equal(0, UserModel.Instance.mAdsBoxStayTime);
        Assert.DoesNotContain("AdsRewardDialog", screen);
        Assert.DoesNotContain("AdsBoxDownTime", screen);
    }

    [Fact]
    public void MusicToggleIsKeptAfterARestart()
    {
        string dir = TestGame.NewDataDir();
        GameHost host = StartInMain(dir);
        host.Execute("click HeadWidget.ButtonClick head");
        Assert.Contains("mUserExp: 0/20", Show(host));
        // Toggle.1 is the music toggle; turning it off clears mBgmEnable at once.
        host.Execute("click Toggle.1.set_isOn False");
        Assert.False(AudioManager.Instance.mBgmEnable);
        host.Execute("click AccountDialog.ButtonClick close");
        host.Quit();

        // After the restart the music flag stays off, sound stays on, and the account toggles read
        // both back.
        host = Enter(dir);
        Assert.False(AudioManager.Instance.mBgmEnable);
        Assert.True(AudioManager.Instance.mSoundEnable);
        host.Execute("click HeadWidget.ButtonClick head");
        AccountDialog account = GameHost.ActiveComponents().OfType<AccountDialog>().Single();
        Assert.False(account.mMusic.isOn);
        Assert.True(account.mSound.isOn);
    }

    [Fact]
    public void GMShopGrantsAndExpRaisesThePlayerLevel()
    {
        GameHost host = StartInMain();
        host.Execute("click MainDialog.ButtonClick GMShop");
        PropsWidget[] props = GameHost.ActiveComponents().OfType<PropsWidget>().ToArray();
        // Each click grants at once; together the three grants lift the player to level 3 with 40
        // exp and give 11000 gold and ten of prop 201.
        props.Single(p => p.GetPropID() == 103).ButtonClick();
        props.Single(p => p.GetPropID() == 101).ButtonClick();
        props.Single(p => p.GetPropID() == 201).ButtonClick();
        host.Execute("wait 1");

        Assert.Equal(3, UserModel.Instance.mUserLevel);
        Assert.Equal(40, UserModel.Instance.mUserExp);
        Assert.Equal(11000, UserModel.Instance.mGold);
        Assert.Equal(10, UserModel.Instance.mProps[201]);
        // The header widget must show the new level too, not only the model.
        Assert.Equal(3, GameHost.ActiveComponents().OfType<HeadWidget>().Single().mLevel.GetNumber());
    }

    [Fact]
    public void InfoDialogsOpenAndClose()
    {
        GameHost host = StartInMain(cocks: 1);
        host.Execute("click MainDialog.ButtonClick sample");
        host.Execute("click MainDialog.ButtonClick myCocks");
        host.Execute("click MyCocksDialog.ButtonClick skill");
        host.Execute("click MyCocksDialog.PropertyClick attack");
        host.Execute("click TalentWidget.0.ButtonClick");
        host.Execute("click LoadingComponent.ButtonClickEvent ageTip");
        host.Execute("click LoadingComponent.ButtonClickEvent questionTip");
        string screen = Show(host);
        // Open dialogs are listed newest first.
        Assert.Contains("dialogs: FeedBackQuestionDialog, SuitableAgeDialog, CockTalentTipDialog, CockPropertyTipDialog, CockSkillTipDialog, MyCocksDialog, SampleDialog", screen);
        Assert.Contains("mSkillName: 冲撞", screen);
        Assert.Contains("攻击越高", screen);
        Assert.Contains("mCockName: 芦花鸡", screen);
        // Closes in that same order, top first; each click must reply with an empty string.
        foreach (string close in new[] { "FeedBackQuestionDialog.ButtonClick", "SuitableAgeDialog.ButtonClick", "CockTalentTipDialog.ButtonClick",
            "CockPropertyTipDialog.ButtonClick", "CockSkillTipDialog.ButtonClick", "MyCocksDialog.ButtonClick close", "SampleDialog.ButtonClick close" })
        {
            Assert.Equal("", host.Execute("click " + close));
        }
        host.Execute("wait 1");
        // "dialogs: -" is how the screen shows that no dialog is open.
        Assert.Contains("dialogs: -", Show(host));
    }

    [Fact]
    public void NewTalentsAreFreshAndUpStarsGoToTalentsBelowThreeStars()
    {
        StartInMain(cocks: 4);
        foreach (MyCockInfo cock in UserModel.Instance.mCocks.Values)
        {
            for (int i = 0; i < 3; i++)
            {
                UserModel.Instance.GainNewTalent(cock.UID);
            }
            // After three gains each cock holds four distinct talent IDs, so a gain never repeats
            // a talent the cock has.
            Assert.Equal(4, cock.talents.Select(t => t.talentID).Distinct().Count());

            // Drops the fourth talent so three remain.
            cock.talents.RemoveAt(3);
            for (int i = 0; i < 4; i++)
            {
                // i/2 maps 0,1,2,3 to 0,0,1,1: two stars each go to the first two talents.
                UserModel.Instance.CockUpStar(cock.UID, cock.talents[i / 2].talentID);
            }
            // 200 exp under a cap of 10 lifts the cock to level 5; the expected 3,3,2 means the
            // stars from those level-ups went only to talents below three stars.
            UserModel.Instance.AddCockExp(cock.UID, 200, 10);
            Assert.Equal(5, cock.level);
            Assert.Equal(new[] { 3, 3, 2 }, cock.talents.Select(t => t.talentStar));
        }
    }

    [Fact]
    public void SampleListFrameFollowsTheSelectedCockWhenAViewIsReused()
    {
        // A 1502 cock plus the one default 1501 gives two items with different names to tell
        // apart.
        GameHost host = StartInMain(setup: () => ApiHelper.ReceiveCatchCock(1502, 0), cocks: 1);
        host.Execute("click MainDialog.ButtonClick sample");
        SampleDialog dialog = GameHost.ActiveComponents().OfType<SampleDialog>().Single();
        var items = GameHost.ActiveComponents().OfType<SampleCockItem>().ToList();
        // The items' list positions serve as both view and data indices below.
        int selected = items.FindIndex(item => item.mCockName.text == "芦花鸡");
        int other = items.FindIndex(item => item.mCockName.text == "麻羽鸡");
        host.Execute("click SampleCockItem." + selected + ".ButtonClick");
        Assert.True(items[selected].mSelectFrame.gameObject.activeSelf);

        // The scroll list hands each view another cock as it scrolls: the two views swap cocks.
        dialog.UpdateItem(selected, other);
        dialog.UpdateItem(other, selected);
        // The frame follows the selected cock, not the view that showed it before the swap.
        Assert.False(items[selected].mSelectFrame.gameObject.activeSelf);
        Assert.True(items[other].mSelectFrame.gameObject.activeSelf);
    }

    [Fact]
    public void FrameAnimationsPlayAndStopOnTheAskedFrame()
    {
        GameHost host = TestGame.Start();
        host.Execute("wait 1");
        // Three shared sprites; one component draws to a SpriteRenderer, the other to a UI Image's
        // overrideSprite, and both are checked side by side.
        UnityEngine.Sprite[] sprites = { new UnityEngine.Sprite(), new UnityEngine.Sprite(), new UnityEngine.Sprite() };
        SpriteFrameAnimationComponent effect = new UnityEngine.GameObject("Effect").AddComponent<SpriteFrameAnimationComponent>();
        effect.animations = new[] { new SpriteFrameAnimationComponent.AnimationInfo { name = "boom", sprites = sprites } };
        FrameAnimationComponent image = new UnityEngine.GameObject("Image").AddComponent<FrameAnimationComponent>();
        image.animations = new[] { new FrameAnimationComponent.AnimationInfo { name = "boom", sprites = sprites } };
        effect.Play("boom");
        image.Play("boom");
        // After 0.15 s both are on frame 1.
        host.Execute("wait 0.15");
        UnityEngine.SpriteRenderer renderer = effect.GetComponent<UnityEngine.SpriteRenderer>();
        Assert.Same(sprites[1], renderer.sprite);
        Assert.Same(sprites[1], image.GetComponent<UnityEngine.UI.Image>().overrideSprite);

        // StopAndSetFrame(2) stops and holds frame 2: half a second later the sprite is unchanged,
        // playback is off and the object is still active.
        effect.StopAndSetFrame(2);
        image.StopAndSetFrame(2);
        host.Execute("wait 0.5");
        Assert.Same(sprites[2], renderer.sprite);
        Assert.True(effect.gameObject.activeSelf);
        Assert.False(effect.IsPlaying());
        Assert.Same(sprites[2], image.GetComponent<UnityEngine.UI.Image>().overrideSprite);
        Assert.False(image.IsPlaying());
    }

    [Fact]
    public void PanelShownByFadeBeforeItsFirstFrameStaysShown()
    {
        GameHost host = TestGame.Start();
        host.Execute("wait 1");
        UnityEngine.GameObject panel = new UnityEngine.GameObject("Panel");
        // Inactive before its first frame, so the fade component has not been awakened when
        // ShowByFade is called.
        panel.SetActive(false);
        UIFadeInFadeOut fade = panel.AddComponent<UIFadeInFadeOut>();
        bool shown = false;
        fade.ShowByFade(() => shown = true);
        // After 3 s the callback has run, and the panel is active and fully opaque.
        host.Execute("wait 3");

        Assert.True(shown);
        Assert.True(panel.activeSelf);
        Assert.Equal(1f, panel.GetComponent<UnityEngine.CanvasGroup>().alpha);
    }

    [Fact]
    public void ADialogUnderACustomKeyOpensOnceAndAgainAfterClosing()
    {
        GameHost host = StartInMain();
        for (int i = 0; i < 2; i++)
        {
            // Two creates under the same key give one dialog; closing by key returns true, and the
            // second pass shows the key can be used again.
            DialogManager.Instance.CreateDialog(Constant.SampleDialog, null, "catalogue");
            DialogManager.Instance.CreateDialog(Constant.SampleDialog, null, "catalogue");
            host.Execute("wait 0.1");
            Assert.Single(GameHost.ActiveComponents().OfType<SampleDialog>());
            Assert.True(DialogManager.Instance.DestroyDialog("catalogue"));
            host.Execute("wait 1");
        }
        Assert.Empty(GameHost.ActiveComponents().OfType<SampleDialog>());
    }

    [Fact]
    public void APopWithOnlyACancelCallbackShowsOneButtonThatRunsIt()
    {
        GameHost host = StartInMain();
        int cancelled = 0;
        // Only a cancel callback is given: the pop shows one button with no cancel label, and
        // clicking it as ok runs the cancel callback once.
        DialogManager.Instance.AddPopDialog("放弃本次操作？", null, () => cancelled++);
        string screen = Show(host);
        Assert.Contains("放弃本次操作？", screen);
        Assert.DoesNotContain("Text: 取消", screen);
        host.Execute("click PopComponent.ButtonEvent ok");
        Assert.Equal(1, cancelled);
    }

    // A list source with nothing to show.
    class EmptyList : IReuseScrollRect
    {
        /// <summary>
        /// Zero rows, three per line, 100x100 items with gaps of 10 and no UI items created: enough
        /// to build and scroll a list that shows nothing.
        /// </summary>
        public UnityEngine.Vector2 GetItemSize() => new UnityEngine.Vector2(100, 100);
        public UnityEngine.Vector2 GetItemGap() => new UnityEngine.Vector2(10, 10);
        public int GetAllDataCount() => 0;
        public int GetEachLineCount() => 3;
        public System.Collections.Generic.List<UnityEngine.Transform> CreateUIItems(int count) => new System.Collections.Generic.List<UnityEngine.Transform>();
        public void UpdateItem(int itemIndex, int dataIndex) { }
    }

    [Fact]
    public void AnEmptyScrollListBuildsAndScrollsAndAMouseDragPicksUpAnItem()
    {
        TestGame.Start().Execute("wait 1");
        UnityEngine.UI.ScrollRect scroll = new UnityEngine.GameObject("List").AddComponent<UnityEngine.UI.ScrollRect>();
        scroll.horizontal = false;
        scroll.content = new UnityEngine.GameObject("Content").transform as UnityEngine.RectTransform;
        ReuseScrollRectCtrl list = scroll.gameObject.AddComponent<ReuseScrollRectCtrl>();
        // Reloading and two scroll events on an empty source must not throw.
        list.InitComponent(new EmptyList());
        list.ReloadScroll();
        scroll.onValueChanged.Invoke(new UnityEngine.Vector2(0, 0.5f));
        scroll.onValueChanged.Invoke(new UnityEngine.Vector2(0, 1f));

        // No touch is down: the drag comes from the mouse, mainly upward, so the item is picked up.
        IDragableScrollViewItem item = new UnityEngine.GameObject("Item").AddComponent<IDragableScrollViewItem>();
        // delta (2,20) is mostly vertical; beginning the drag moves the item under DragParent.
        item.DragParent = new UnityEngine.GameObject("DragLayer").transform;
        item.Scroll = scroll;
        item.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData(null) { delta = new UnityEngine.Vector2(2, 20), pointerEnter = scroll.gameObject });
        Assert.Same(item.DragParent, item.transform.parent);
    }
}
