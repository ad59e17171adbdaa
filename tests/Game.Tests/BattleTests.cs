/*
 * Drives the battle side of the game through GameHost in xUnit facts, each in a fresh data
 * directory. StartVeteran builds a player past the tutorial with ApiHelper, quits and restarts
 * from the same directory, and asserts that the game lands in MainScene. Tests then send text
 * commands (click, key, wait, show) through Execute or the Run helper and check UserModel,
 * BattleContext and live components. Several tests set singletons or static data directly (the AI
 * flag, a level's drop probability, Time.timeScale) to force an outcome. Live finds the first
 * active component of a type, and tests use its null result to see that a dialog is gone.
 */
using System.Collections.Generic;
using System.Linq;
using IXNOVIA.Combat;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Battles: the level map, entering a level, the fight in BattleScene, its result and rewards, and the
// TestSkill scene.
public class BattleTests
{
    /// <summary>
    /// xUnit's per-test output sink: Run writes each script's joined output here, so a failing test
    /// still shows its screen dumps.
    /// </summary>
    readonly ITestOutputHelper mOutput;

    public BattleTests(ITestOutputHelper output)
    {
        mOutput = output;
    }

    /// <summary>
    /// A player past the tutorial (catch and battle guide groups done) who owns the given cocks, saved
    /// and restarted into MainScene, as the game leaves such a player.
    /// </summary>
    static GameHost StartVeteran(string dir, params int[] cockIDs)
    {
        // The first session exists only to enter the game so that the ApiHelper calls below act on
        // a loaded player.
        GameHost host = TestGame.Start(dir);
        host.Execute("wait 1");
        host.Execute("click LoadingComponent.ButtonClickEvent enterGame");
        host.Execute("wait 2");
        foreach (int group in new[] { 1, 8, 2, 10 })
        {
            ApiHelper.AddFinishedGuideGroupID(group);
        }
        foreach (int id in cockIDs)
        {
            ApiHelper.ReceiveCatchCock(id, 4);
        }
        // The restart reads the same dir, so the second session sees only what the first one left
        // there; the final assert stops the test early if the restart lands anywhere but
        // MainScene.
        host.Quit();
        host = TestGame.Start(dir);
        host.Execute("wait 1");
        host.Execute("click LoadingComponent.ButtonClickEvent enterGame");
        host.Execute("wait 2");
        Assert.Equal(Constant.MainScene, host.SceneName);
        return host;
    }

    /// <summary>
    /// FirstOrDefault gives null when no component of type T is active and ignores any second live
    /// instance; tests use that null to see that a dialog never opened or has closed.
    /// </summary>
    static T Live<T>() where T : UnityEngine.Component
    {
        return GameHost.ActiveComponents().OfType<T>().FirstOrDefault();
    }

    static void OpenLevel(GameHost host, int group, int level)
    {
        // Opens the level dialog through DialogManager without going through the main menu; the
        // short wait gives the dialog a frame before the next click is aimed at it.
        DialogManager.Instance.CreateDialog(Constant.GameLevelDialog, new Dictionary<string, object> { { "groupID", group }, { "levelID", level } });
        host.Execute("wait 0.1");
    }

    /// <summary>
    /// Runs the commands in order, one per line, so "wait 1\nshow" waits first and then dumps the
    /// screen; the outputs are concatenated, so the returned text holds every show in the script.
    /// </summary>
    string Run(GameHost host, string commands)
    {
        string output = "";
        foreach (string line in commands.Split('\n'))
        {
            output += host.Execute(line);
        }
        mOutput.WriteLine(output);
        return output;
    }

    [Fact]
    public void WinningTheFirstLevelPaysStaminaUnlocksTheNextAndPaysItsReward()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1301);
        UserModel user = UserModel.Instance;
        // Trained up (as feeding and training leave it), so the weak enemy cannot win by luck.
        user.mCocks.Values.First().level = 10;
        // Taken before any click, so the later asserts can check the exact cost of 5 stamina and
        // the exact reward of 100 gold.
        long stamina = user.mPhysicalPower;
        long gold = user.mGold;
        Run(host, "click MainDialog.ButtonClick gameLevel\nwait 0.5\nshow");
        Assert.NotNull(Live<GameLevelDialog>());

        // fighting moves from MainScene to BattleScene and startMatch begins the round; the wait 3
        // below lets the start finish before mIsRunning is checked.
        string screen = Run(host, "click GameLevelDialog.ButtonClick fighting\nwait 2\nshow\nclick BattleDialog.ButtonClick startMatch");
        Assert.Equal(Constant.BattleScene, host.SceneName);
        Assert.Equal(stamina - 5, user.mPhysicalPower);
        screen = Run(host, "wait 3\nshow");
        Assert.True(BattleContext.Instance.mIsRunning);

        // The player walks at the enemy (keys D/A, as the stick would) between auto attacks.
        for (int i = 0; i < 95 && Live<GameOverDialog>() == null; i++)
        {
            // Each pass is a 0.3 s key press toward the first enemy and 0.7 s of idling, about 1 s
            // in all; the loop stops early once GameOverDialog is live.
            List<UnitEntity> enemies = BattleContext.Instance.mEnemyTeamList;
            // With no enemy left it walks right instead of reading enemies[0].
            bool right = enemies.Count == 0 || enemies[0].mPosition.x > BattleContext.Instance.mPlayerUnit.mPosition.x;
            host.Execute(right ? "key D 0.3" : "key A 0.3");
            host.Execute("wait 0.7");
        }
        // Progress moving on to 1-2 is how the win shows in UserModel; the show gives the result
        // screen to check for the win text.
        screen = Run(host, "wait 0.1\nshow");
        Assert.Equal((1, 2), (user.mGameGroupID, user.mGameLevelID));
        Assert.Contains("胜利", screen);

        // oneGold pays exactly 100 gold and goes back to MainScene, where the dump shows
        // GameLevelDialog open again.
        screen = Run(host, "click GameOverDialog.ButtonClick oneGold\nwait 3\nshow");
        Assert.Equal(gold + 100, user.mGold);
        Assert.Equal(Constant.MainScene, host.SceneName);
        Assert.Contains("GameLevelDialog", screen);
    }

    /// <summary>
    /// Enters the level but does not start the match: callers click startMatch themselves, and the
    /// tests that need the state before the match (the ad offer, the attack info) rely on that.
    /// </summary>
    static void EnterBattle(GameHost host, int group, int level)
    {
        OpenLevel(host, group, level);
        host.Execute("click GameLevelDialog.ButtonClick fighting");
        host.Execute("wait 2");
        Assert.Equal(Constant.BattleScene, host.SceneName);
    }

    [Fact]
    public void ALostRoundByTimeoutUnlocksAndPaysNothing()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1501);
        long gold = UserModel.Instance.mGold;
        EnterBattle(host, 1, 1);
        Run(host, "click BattleDialog.ButtonClick startMatch\nwait 3");
        // Neither side acts while the AI is off (the player's auto attack follows it too).
        BattleContext.Instance.mIsAIEnable = false;
        // With nobody acting, 93 s lets the round time run out; the loss keeps progress at 1-1,
        // and back pays no gold.
        string screen = Run(host, "wait 93\nshow");

        Assert.Contains("失败", screen);
        Assert.DoesNotContain("胜利", screen);
        Assert.Equal((1, 1), (UserModel.Instance.mGameGroupID, UserModel.Instance.mGameLevelID));
        Run(host, "click GameOverDialog.ButtonClick back\nwait 3");
        Assert.Equal(Constant.MainScene, host.SceneName);
        Assert.Equal(gold, UserModel.Instance.mGold);
    }

    [Fact]
    public void EnteringALevelNotYetReachedIsRefused()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1501);
        long stamina = UserModel.Instance.mPhysicalPower;
        // Level 1-2 before 1-1 is passed: the click stays in MainScene and stamina is unchanged,
        // so a refused entry costs nothing.
        OpenLevel(host, 1, 2);
        Run(host, "click GameLevelDialog.ButtonClick fighting\nwait 1");
        Assert.Equal(Constant.MainScene, host.SceneName);
        Assert.Equal(stamina, UserModel.Instance.mPhysicalPower);

        // At 1-3, a later group is refused as well (EndBattle would not count it either).
        UserModel.Instance.PassGameLevel(1, 1);
        UserModel.Instance.PassGameLevel(1, 2);
        // The result comes only through the callback; starting at -1 makes an unset code fail both
        // asserts, and the asserts right after each call need the callback to have run before
        // EntryBattle returns.
        int code = -1;
        ApiHelper.EntryBattle(2, 1, c => code = c);
        Assert.Equal(10, code);
        ApiHelper.EntryBattle(1, 2, c => code = c);
        // 1-2 is already passed by now and gives 0, while group 2 gave 10.
        Assert.Equal(0, code);
    }

    [Fact]
    public void TheSkillKeepsItsCooldownAndTheEnemyTalentActsInAFight()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1301);
        // Passing 1-1 through 1-3 lets EnterBattle(2, 1) reach BattleScene, which its assert
        // checks.
        foreach (var stage in new[] { (1, 1), (1, 2), (1, 3) })
        {
            UserModel.Instance.PassGameLevel(stage.Item1, stage.Item2);
        }
        EnterBattle(host, 2, 1);
        Run(host, "click BattleDialog.ButtonClick startMatch\nwait 6");
        UnitEntity enemy = BattleContext.Instance.mEnemyTeamList[0];
        // 2-1's enemy carries TieYu at 1 star: defense +5 %.
        int baseDefense = enemy.mAttributeComponent[AttributeType.DefenseBase];
        // Integer maths, multiplying first: a base of 40 gives 4200 / 100 = 42, and a base of 30
        // gives 3150 / 100 = 31 after truncation.
        Assert.Equal(baseDefense * 105 / 100, enemy.mAttributeComponent[AttributeType.Defense]);

        var behavior = (CustomBehaviorComponent)BattleContext.Instance.mPlayerUnit.mBehaviorComponent;
        Assert.Equal("FeiYu", behavior.mSkill.mSkillData.Id);
        // The skill must be ready before the first release, so the cooldown read afterwards comes
        // from that release.
        Assert.True(behavior.mSkill.mCooldownTime <= 0);
        Run(host, "click BattleDialog.ButtonClick ReleaseSkill\nwait 0.2");
        float cooldown = behavior.mSkill.mCooldownTime;
        // The cooldown is read 0.2 s after the release, so the range allows for time already
        // ticked off; BattleManager must report the very same value.
        Assert.InRange(cooldown, 7f, 8f);
        Assert.Equal(cooldown, BattleManager.Instance.GetSkillCoolDown());
        Run(host, "wait 1\nclick BattleDialog.ButtonClick ReleaseSkill\nwait 0.2");
        // A second release 1.2 s later must not restart the cooldown: 7.8 has to fall to about
        // 6.6, below 6.8, and a reset to the full value fails.
        Assert.True(behavior.mSkill.mCooldownTime < cooldown - 1);
    }

    [Fact]
    public void ARewardItemDropsAlwaysAtProbabilityOneAndNeverAtZero()
    {
        StartVeteran(TestGame.NewDataDir(), 1501);
        Static_Gamelevel_t level = StaticDataInterface.GameLevel.GetGameLevel(1, 1);
        var props = UserModel.Instance.mProps;
        // Sets the field on the object GetGameLevel returned; the reward call has to read that
        // same object for the test to mean anything.
        level.DropProbability = 0;
        for (int i = 0; i < 20; i++)
        {
            ApiHelper.ReciveGameLevelReward(1, 1, false);
        }
        // Item 201 may be missing from mProps, so ContainsKey is checked before reading it.
        Assert.False(props.ContainsKey(201) && props[201] > 0);
        level.DropProbability = 1;
        for (int i = 0; i < 20; i++)
        {
            ApiHelper.ReciveGameLevelReward(1, 1, false);
        }
        // 20 rewards at probability 1 must add 40 of item 201, which is 2 per reward when every
        // one drops.
        Assert.Equal(40, props[201]);
    }

    [Fact]
    public void TestSkillStartsFromStartSceneAndItsKeysAct()
    {
        string dir = TestGame.NewDataDir();
        // Run with no cocks only to leave a save past the tutorial; the second Start's scene
        // argument is checked by the SceneName assert.
        StartVeteran(dir).Quit();
        GameHost host = TestGame.Start(dir, "TestSkill");
        Run(host, "wait 1\nclick LoadingComponent.ButtonClickEvent enterGame\nwait 3");
        Assert.Equal("TestSkill", host.SceneName);
        UnitEntity self = BattleContext.Instance.mPlayerUnit;
        // The scene opens with the fight stopped; after keys G and V it must be running and the
        // player must have lost HP.
        Assert.False(BattleContext.Instance.mIsRunning);

        Run(host, "key G\nkey V\nwait 0.5");
        Assert.True(BattleContext.Instance.mIsRunning);
        Assert.True(self.mAttributeComponent[AttributeType.Hp] < self.mAttributeComponent[AttributeType.MaxHP]);

        float x = self.mPosition.x;
        Run(host, "wait 1\nkey D 0.5");
        // Only a larger x is required after the wait and the 0.5 s D press.
        Assert.True(self.mPosition.x > x);

        // The skill picker attaches and activates the chosen skill (its awake cooldown applies).
        Run(host, "click TestSkill.OnClick Skill\nclick TestSkillItem.2.OnClick");
        // TestSkillItem.2 must be the picker entry that gives ZhenChi.
        var behavior = (CustomBehaviorComponent)self.mBehaviorComponent;
        Assert.Equal("ZhenChi", behavior.mSkill.mSkillData.Id);
        Assert.True(behavior.mSkill.mCooldownTime > 0);
    }

    [Fact]
    public void StaminaRefillsWithTimeOnlineAndOfflineAndByAdWhenShortOnEntry()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1501);
        UserModel user = UserModel.Instance;
        // Spent down to 3 (level 1-1 costs 5): the countdown ran below zero while full, so a point comes on
        // the next tick, then one each 300 s.
        ApiHelper.UpdatePhysicalPower(3 - user.mPhysicalPower);
        Run(host, "wait 1.5");
        // The first point comes within 1.5 s, giving 4; 1.5 + 295 = 296.5 s is not yet a full 300
        // s period, and 311.5 s is, giving 5.
        Assert.Equal(4, user.mPhysicalPower);
        Run(host, "wait 295");
        Assert.Equal(4, user.mPhysicalPower);
        Run(host, "wait 15");
        Assert.Equal(5, user.mPhysicalPower);
        // Away 1000 s (as a save left that long ago): a point at the countdown's end (~290 s) and one per
        // full 300 s after it.
        user.mLastReflashTime -= 1000 * 1000;
        Run(host, "wait 1");
        Assert.Equal(8, user.mPhysicalPower);

        // Short on entry: the level is not entered; watching the ad fills stamina to the cap.
        ApiHelper.UpdatePhysicalPower(2 - user.mPhysicalPower);
        OpenLevel(host, 1, 1);
        Run(host, "click GameLevelDialog.ButtonClick fighting\nwait 0.5");
        Assert.Equal(Constant.MainScene, host.SceneName);
        Assert.Equal(2, user.mPhysicalPower);
        // ok on the pop-up watches the ad and fills stamina to 30; the level dialog is still open,
        // so the same fighting click now enters.
        Run(host, "click PopComponent.ButtonEvent ok\nwait 1");
        Assert.Equal(30, user.mPhysicalPower);
        Run(host, "click GameLevelDialog.ButtonClick fighting\nwait 2");
        Assert.Equal(Constant.BattleScene, host.SceneName);
    }

    [Fact]
    public void TheBattleSpeedStepsThroughItsThreeValuesAndTheChoiceIsKeptForTheNextBattle()
    {
        string dir = TestGame.NewDataDir();
        GameHost host = StartVeteran(dir, 1501);
        EnterBattle(host, 1, 1);
        Run(host, "click BattleDialog.ButtonClick startMatch\nwait 3");
        // The first battle starts at 1; each battleScale click steps 1 → 1.5 → 2 → 1, so four
        // clicks end at 1.5.
        Assert.Equal(1f, BattleContext.Instance.mTimeScale);
        var speeds = new List<float>();
        for (int i = 0; i < 4; i++)
        {
            Run(host, "click BattleDialog.ButtonClick battleScale");
            speeds.Add(BattleContext.Instance.mTimeScale);
        }
        Assert.Equal(new[] { 1.5f, 2f, 1f, 1.5f }, speeds);

        host.Quit();
        host = TestGame.Start(dir);
        Run(host, "wait 1\nclick LoadingComponent.ButtonClickEvent enterGame\nwait 2");
        EnterBattle(host, 1, 1);
        // After the restart the new battle shows 1 before startMatch and 1.5 after it, so the
        // saved speed is applied when the match starts, not when the scene opens.
        Assert.Equal(1f, BattleContext.Instance.mTimeScale);
        Run(host, "click BattleDialog.ButtonClick startMatch\nwait 3");
        Assert.Equal(1.5f, BattleContext.Instance.mTimeScale);
    }

    [Fact]
    public void TheMoraleBoostByAdRaisesTheFighterAndTheStartNoLongerOffersIt()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1501);
        UserModel.Instance.PassGameLevel(1, 1);
        EnterBattle(host, 1, 2);
        UserModel user = UserModel.Instance;
        long stamina = user.mPhysicalPower;
        BattleDialog dialog = Live<BattleDialog>();
        // Read before the boost, as the base for the 10 % check below.
        int attack = BattleContext.Instance.mPlayerUnit.mAttributeComponent[AttributeType.AttackPower];
        // 1501 (power 165) against 1-2's 1502 (167): starting offers the ad first.
        string screen = Run(host, "click BattleDialog.ButtonClick startMatch\nwait 0.5\nshow");
        Assert.Contains("当前战斗力较弱", screen);
        // ok takes the ad: the match is not started and no stamina is spent on the boost.
        Run(host, "click PopComponent.ButtonEvent ok\nwait 1");
        Assert.False(BattleContext.Instance.mIsRunning);
        Assert.Equal(stamina, user.mPhysicalPower);
        // BoostMorale 10 %: the fighter is made anew with its stats raised; the button goes.
        Assert.Equal((int)(attack * 1.1f), BattleContext.Instance.mPlayerUnit.mAttributeComponent[AttributeType.AttackPower]);
        Assert.False(dialog.mBoostMoral.gameObject.activeSelf);
        Assert.True(dialog.mSelfFightPowerUp.activeSelf);

        // Once the boost is taken, startMatch goes straight into the fight with no prompt.
        screen = Run(host, "click BattleDialog.ButtonClick startMatch\nwait 3\nshow");
        Assert.DoesNotContain("当前战斗力较弱", screen);
        Assert.True(BattleContext.Instance.mIsRunning);
    }

    [Fact]
    public void LeavingTheBattleAsksFirstAndEndsWithoutAResultAndTheGMSkipWinsIt()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1501);
        EnterBattle(host, 1, 1);
        Run(host, "click BattleDialog.ButtonClick startMatch\nwait 3");
        // exit followed by cancel must leave the fight running in BattleScene.
        Run(host, "click BattleDialog.ButtonClick exit\nclick PopComponent.ButtonEvent cancel\nwait 1");
        Assert.Equal(Constant.BattleScene, host.SceneName);
        Assert.True(BattleContext.Instance.mIsRunning);
        // exit followed by ok goes back to MainScene with no GameOverDialog in the dump and
        // progress still at 1-1.
        string screen = Run(host, "click BattleDialog.ButtonClick exit\nclick PopComponent.ButtonEvent ok\nwait 3\nshow");
        Assert.Equal(Constant.MainScene, host.SceneName);
        Assert.DoesNotContain("GameOverDialog", screen);
        Assert.Equal((1, 1), (UserModel.Instance.mGameGroupID, UserModel.Instance.mGameLevelID));

        EnterBattle(host, 1, 1);
        // skipBattle ends the fight as a win: the win text shows and progress moves on to 1-2.
        screen = Run(host, "click BattleDialog.ButtonClick startMatch\nwait 3\nclick BattleDialog.ButtonClick skipBattle\nwait 3\nshow");
        Assert.Contains("胜利", screen);
        Assert.Equal((1, 2), (UserModel.Instance.mGameGroupID, UserModel.Instance.mGameLevelID));
    }

    [Fact]
    public void TheNormalAttackInfoOpensOnTheCurrentAndNextAttackAndCloses()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1502);
        EnterBattle(host, 1, 1);
        // 1502 attacks NormalAttack (1) then JumpAttack (3); before the fight, the first is current.
        string screen = Run(host, "wait 0.1\nclick NormalSkillInfo.ButtonClick CurAttack\nwait 0.5\nshow");
        Assert.Contains("CockNormalAttackDialog", screen);
        CockNormalAttackDialog info = Live<CockNormalAttackDialog>();
        // mAttacks has three entries: NormalAttack (1) shows entry 0, and the next attack,
        // JumpAttack (3), shows entry 2.
        Assert.Equal(new[] { true, false, false }, info.mAttacks.Select(a => a.activeSelf));
        screen = Run(host, "click CockNormalAttackDialog.Close\nwait 0.5\nshow");
        Assert.DoesNotContain("CockNormalAttackDialog", screen);

        Run(host, "click NormalSkillInfo.ButtonClick NextAttack\nwait 0.5");
        info = Live<CockNormalAttackDialog>();
        Assert.Equal(new[] { false, false, true }, info.mAttacks.Select(a => a.activeSelf));
    }

    [Fact]
    public void ACockMissingFromTheDataIsNotCreatedAndLeavesNoHalfMadeCock()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1501);
        EnterBattle(host, 1, 1);
        // Counted before the call, so a half-made cock left in the scene would show up as one more
        // view after the wait.
        int cocks = GameHost.ActiveComponents().OfType<CustomGameUnitView>().Count();
        Assert.Null(BattleManager.Instance.CreateEnemyCock(new CockInfo { ID = 9999 }));
        Run(host, "wait 0.5");
        Assert.Equal(cocks, GameHost.ActiveComponents().OfType<CustomGameUnitView>().Count());
        // The level's own enemy stays the only member of the enemy team.
        Assert.Single(BattleContext.Instance.mEnemyTeamList);
    }

    [Fact]
    public void TheCameraStaysOnItsTargetWhileTheBattleClockStands()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1501);
        EnterBattle(host, 1, 1);
        // The battle camera's follow, on a canvas as the scene would hold it.
        GameObject canvas = new GameObject("CameraCanvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CameraCtrl>();
        Run(host, "click BattleDialog.ButtonClick startMatch\nwait 3");
        // With the AI off both fighters stand still, so the camera can settle on a still target
        // within the next 3 s.
        BattleContext.Instance.mIsAIEnable = false;
        Run(host, "wait 3");
        Vector3 position = Camera.main.transform.position;
        float size = Camera.main.orthographicSize;
        // Time stopped (as while an ad plays) with the camera settled on its target.
        Time.timeScale = 0;
        Run(host, "wait 0.2");
        Time.timeScale = 1;
        Run(host, "wait 0.2");
        Assert.True(BattleContext.Instance.mIsRunning);
        // Assert.Equal goes through Vector3.Equals, which compares components exactly rather than
        // with the 1e-10 tolerance of ==, so any drift fails.
        Assert.Equal(position, Camera.main.transform.position);
        Assert.Equal(size, Camera.main.orthographicSize);
    }

    [Fact]
    public void TheAttackIconsFollowTheNextAttackWhenFirstShownInTheFight()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1502);
        EnterBattle(host, 1, 1);
        Run(host, "click BattleDialog.ButtonClick startMatch\nwait 3");
        Assert.True(BattleContext.Instance.mIsRunning);
        // A copy of the widget comes up only now, in the running fight.
        NormalSkillInfo info = Object.Instantiate(Live<NormalSkillInfo>().gameObject).GetComponent<NormalSkillInfo>();
        info.transform.SetParent(Live<BattleAnim>().mBattleRoot.transform);
        PlayerController player = BattleManager.Instance.mPlayerController;
        // Walks right in 0.5 s steps, at most 20 of them, until the player has made an attack and
        // the index leaves 0.
        for (int i = 0; i < 20 && player.mNormalAttackIndex == 0; i++)
        {
            Run(host, "key D 0.3\nwait 0.2");
        }
        // With the AI off, no further attack moves the index before it is read.
        BattleContext.Instance.mIsAIEnable = false;
        Run(host, "wait 2");
        // 1502 attacks NormalAttack (1) then JumpAttack (3).
        int index = player.mNormalAttackIndex;
        Assert.Equal(1, index);
        // With index 1, icon1 must show sprite 2 and icon2 sprite 0; Assert.Same requires the very
        // sprite objects held in mNormalAttackSkill.
        Assert.Same(info.mNormalAttackSkill[2], info.mSkillIcon1.overrideSprite);
        Assert.Same(info.mNormalAttackSkill[0], info.mSkillIcon2.overrideSprite);
    }

    [Fact]
    public void ARoundFightAfterTheMatchStartShowsItsBannerAndStartIcon()
    {
        GameHost host = StartVeteran(TestGame.NewDataDir(), 1501);
        EnterBattle(host, 1, 1);
        Run(host, "click BattleDialog.ButtonClick startMatch\nwait 3");
        BattleAnim anim = Live<BattleAnim>();
        // By now the start icon is fully transparent, so the 1 asserted after StartRoundFight
        // shows that the call made it visible again.
        Assert.Equal(0f, anim.mStartIcon.color.a);
        int calls = 0;
        // Each callback adds one to calls, so 2 after 3.5 s means both ran; which one runs when is
        // not checked.
        anim.StartRoundFight(2, () => calls++, () => calls++);
        Run(host, "wait 0.5");
        Assert.True(anim.mReadyRound.gameObject.activeInHierarchy);
        Assert.Equal(1f, anim.mStartIcon.color.a);
        Run(host, "wait 3");
        Assert.Equal(2, calls);
    }
}
