/*
 * Drives the training ground and the breeding house through clicks and ApiHelper calls, then
 * checks UserModel and the printed screen against the static tables. StartIn builds a save in one
 * game run, quits, and starts a second run that loads that save and enters the building. Every
 * test then works on that second host. Click, Show and the slot and parent helpers wrap
 * host.Execute so each step fails the test at once if the game rejects it. The shared state lives
 * on the singletons UserModel.Instance and StaticDataInterface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The training ground and the breeding house, driven as the start joins them.
public class TrainMatingTests
{
    /// <summary>
    /// Receives the screens that Show prints, so a failing test's log holds what the game showed.
    /// </summary>
    readonly ITestOutputHelper mOutput;

    public TrainMatingTests(ITestOutputHelper output)
    {
        // xUnit passes a fresh helper for each test.
        mOutput = output;
    }

    /// <summary>
    /// A player past the tutorial who has passed 2-2 (training and breeding open) and owns cocks:
    /// the game's own calls set it up, the save is written, and the game starts again and walks from
    /// the main scene's building into the scene.
    /// </summary>
    static GameHost StartIn(string scene, Action setup = null, int cocks = 2)
    {
        // Both runs use this folder, so the second start loads the save written by the first.
        string dataDir = TestGame.NewDataDir();
        GameHost host = TestGame.Start(dataDir);
        host.Execute("wait 2");
        // Marks the start guide group finished so the tutorial does not take over the second run.
        ApiHelper.AddFinishedGuideGroupID(StaticDataInterface.Guide.GetStartGuideGroupID());
        // Wins the battles 1-1 through 2-2 in order, which reaches the 2-2 point the summary
        // requires.
        foreach (int[] level in new[] { new[] { 1, 1 }, new[] { 1, 2 }, new[] { 1, 3 }, new[] { 2, 1 }, new[] { 2, 2 } })
        {
            ApiHelper.EndBattle(level[0], level[1], true);
        }
        // -1 fills the pen.
        cocks = cocks < 0 ? UserModel.Instance.mCockSlotNumber : cocks;
        for (int i = 0; i < cocks; i++)
        {
            // Each call adds one cock of the same kind, so the parents and trainees in every test
            // share that kind.
            ApiHelper.ReceiveCatchCock(1501, 0);
        }
        // Runs before Quit, so whatever the setup changes ends up in the save.
        setup?.Invoke();
        // Quitting writes the save. The next start then reads state that went through saving and
        // loading, not state held only in memory.
        host.Quit();

        host = TestGame.Start(dataDir);
        host.Execute("wait 2");
        // The second run begins at the loading screen, and this click moves it into the main
        // scene.
        host.Execute("click LoadingComponent.ButtonClickEvent enterGame");
        host.Execute("wait 2");
        // Execute returns an empty string when the click is handled, and any other reply fails
        // here. Scenes other than TrainScene enter through the breeding building.
        Assert.Equal("", host.Execute(scene == Constant.TrainScene ? "click BuildTrain.ButtonClick" : "click BuildMating.ButtonClick"));
        host.Execute("wait 1");
        // Confirms the building click actually changed scene before the test relies on it.
        Assert.Equal(scene, host.SceneName);
        return host;
    }

    string Show(GameHost host)
    {
        // Returns the screen text after writing it to the test log, so callers can match text on
        // it.
        string screen = host.Show();
        mOutput.WriteLine(screen);
        return screen;
    }

    static void Click(GameHost host, string command)
    {
        // Expects an empty reply for each click, the same check StartIn makes.
        Assert.Equal("", host.Execute("click " + command));
    }

    /// <summary>
    /// Puts the best free cock into a training slot as the player does: the slot, then MyCocksDialog.
    /// </summary>
    static long TrainInSlot(GameHost host, int slot)
    {
        Click(host, "TrainSlotItem." + slot + ".ButtonClick");
        Click(host, "MyCocksDialog.ButtonClick onTrain");
        // Gives the move into the slot a second to land before the slot is read.
        host.Execute("wait 1");
        // Reads the slot back from UserModel, so the returned UID is whichever cock the game
        // chose.
        return UserModel.Instance.mTrainCocks[slot].cockUID;
    }

    /// <summary>
    /// All the exp a cock has gained since level 1, by CockLevel.csv.
    /// </summary>
    static float TotalExp(MyCockInfo cock)
    {
        // Starts from the exp inside the current level, then adds each full level's Exp from level
        // 1 up to the level below it. For level 3 with curExp 5 this gives 5 + Exp(1) + Exp(2).
        float exp = cock.curExp;
        for (int level = 1; level < cock.level; level++)
        {
            exp += StaticDataInterface.CockLevel.GetCockLevel(level).Exp;
        }
        return exp;
    }

    [Fact]
    public void TrainingForGameTimeGivesTheTableExpAndACockAtTheCapLeaves()
    {
        GameHost host = StartIn(Constant.TrainScene);
        long uid = TrainInSlot(host, 0);
        MyCockInfo cock = UserModel.Instance.mCocks[uid];
        Assert.Equal(1, cock.level);

        // About 50 game seconds of training build up. The 45–55 range allows for timing drift.
        host.Execute("wait 50");
        long seconds = UserModel.Instance.mTrainCocks[0].normalSpeedTime;
        Assert.InRange(seconds, 45, 55);
        Click(host, "TrainCockItem.ClickEvent");
        // Collecting resets the slot's normal-speed seconds to about zero.
        Assert.InRange(UserModel.Instance.mTrainCocks[0].normalSpeedTime, 0, 1);
        host.Execute("wait 1");
        string screen = Show(host);
        // Exp is the collected seconds at AddExp per 60 seconds, truncated. If AddExp were 120, 50
        // seconds would give (int)(50 * 120 / 60) = 100.
        int exp = (int)(seconds * StaticDataInterface.Train.GetTrain(1).AddExp / 60f);
        Assert.Contains("+" + exp, screen);
        Assert.Equal(exp, TotalExp(cock));
        Assert.True(cock.level > 1);

        // 200 more seconds are enough to reach CockMaxLevel. The collect then sends the cock out
        // of the ground, and the 2.2 second wait lets its item go away.
        host.Execute("wait 200");
        Click(host, "TrainCockItem.ClickEvent");
        host.Execute("wait 2.2");
        screen = Show(host);
        Assert.Equal(StaticDataInterface.Train.GetTrain(1).CockMaxLevel, cock.level);
        Assert.Empty(UserModel.Instance.mTrainCocks);
        Assert.Contains("已达到最大训练等级,自动离场", screen);
        // Checks that no TrainCockItem stays active once the slot list is empty.
        Assert.Empty(GameHost.ActiveComponents().OfType<TrainCockItem>());
    }

    [Fact]
    public void DoubleExpByAdDoublesTheRateForEveryCock()
    {
        GameHost host = StartIn(Constant.TrainScene);
        long first = TrainInSlot(host, 0);
        long second = TrainInSlot(host, 1);
        Click(host, "TrainDialog.ButtonClick doubleExp");
        Assert.Contains("训练场内斗鸡更有精神了", Show(host));
        host.Execute("wait 1");
        // After one second the shared double countdown should sit just under 600.
        Assert.InRange(UserModel.Instance.mTrainDoubleDownTime, 590, 600);

        host.Execute("wait 30");
        TrainCockInfo info = UserModel.Instance.mTrainCocks[0];
        // Both slots must show the same double seconds, because the double time belongs to the
        // ground and not to one cock.
        Assert.Equal(info.doubleSpeedTime, UserModel.Instance.mTrainCocks[1].doubleSpeedTime);
        float each = StaticDataInterface.Train.GetTrain(1).AddExp / 60f;
        // Double seconds earn twice the rate. With 5 normal and 25 double seconds the gain is (5 +
        // 50) * AddExp / 60.
        int exp = (int)(info.normalSpeedTime * each + info.doubleSpeedTime * 2 * each);
        // At least 25 of the 30 seconds should fall inside the double window.
        Assert.True(info.doubleSpeedTime >= 25, "double seconds " + info.doubleSpeedTime);
        Click(host, "TrainCockItem.ClickEvent");
        MyCockInfo cock = UserModel.Instance.mCocks[first];
        Assert.Equal(exp, TotalExp(cock));
        // Only one TrainCockItem was clicked, so the second cock has collected nothing yet.
        Assert.Equal(0, TotalExp(UserModel.Instance.mCocks[second]));
    }

    [Fact]
    public void OfflineTimeGivesTheSharedDoubleTimeToEveryCockAndTheRestAsNormal()
    {
        GameHost host = StartIn(Constant.TrainScene);
        TrainInSlot(host, 0);
        TrainInSlot(host, 1);
        // Sets a 600 second double window by hand, without going through the button.
        UserModel.Instance.UpdateDoubleExpTime(600);

        // 900 offline seconds split into 600 double seconds, shared in full by every cock, and 300
        // normal seconds. The window is used up, so the countdown ends at 0.
        UserModel.Instance.UpdateOffLineTrain(900);

        foreach (TrainCockInfo info in UserModel.Instance.mTrainCocks.Values)
        {
            Assert.Equal(600, info.doubleSpeedTime);
            Assert.InRange(info.normalSpeedTime, 300, 302);
        }
        Assert.Equal(0, UserModel.Instance.mTrainDoubleDownTime);
    }

    [Fact]
    public void TrainingGroundUpgradesPayUpToTheLastLevelAndNoFurther()
    {
        GameHost host = StartIn(Constant.TrainScene, () =>
        {
            // A gold and prop 401 supply written into the save. The test reads mGold after loading
            // rather than assuming 10000.
            ApiHelper.UpdateGold(10000);
            ApiHelper.UpdateProps(401, 10);
        });
        long gold = UserModel.Instance.mGold;
        Click(host, "TrainDialog.ButtonClick upgrade");
        Click(host, "TrainUpgradeLevelDialog.ButtonClick upLevel");
        Click(host, "TrainUpgradeLevelDialog.ButtonClick upLevel");
        Assert.Equal(3, UserModel.Instance.mTrainLevel);
        Assert.Contains("NextLevel: 4", Show(host));
        Click(host, "TrainUpgradeLevelDialog.ButtonClick upLevel");
        Assert.Equal(4, UserModel.Instance.mTrainLevel);
        // The three upgrades cost 800, 1600 and 3200 gold, which is 5600 in all. Prop 401 falls by
        // 2 and then by 4.
        Assert.Equal(gold - 800 - 1600 - 3200, UserModel.Instance.mGold);
        Assert.Equal(10 - 2 - 4, UserModel.Instance.mProps[401]);

        // At level 4 a further click is refused. Gold stays at the same 5600 below the start, and
        // the next-level line disappears.
        Click(host, "TrainUpgradeLevelDialog.ButtonClick upLevel");
        Assert.Equal(4, UserModel.Instance.mTrainLevel);
        Assert.Equal(gold - 5600, UserModel.Instance.mGold);
        string screen = Show(host);
        Assert.Contains("已达到最大等级", screen);
        Assert.DoesNotContain("NextLevel:", screen);
    }

    /// <summary>
    /// Opens the first breeding slot and picks the two parents through MyCocksDialog.
    /// </summary>
    void PickParents(GameHost host)
    {
        // Opens the first breeding slot, then picks one parent into each of the two parent
        // positions. The wait after each pick lets the dialog close before the next click.
        Click(host, "MatingItem.ButtonClick");
        Click(host, "MatingInfoItem.0.ButtonClick");
        Click(host, "MyCocksDialog.ButtonClick onMating");
        host.Execute("wait 1");
        Click(host, "MatingInfoItem.1.ButtonClick");
        Click(host, "MyCocksDialog.ButtonClick onMating");
        host.Execute("wait 1");
    }

    [Fact]
    public void BreedingTwoCocksForTheCountdownAddsACockAndRestsTheParents()
    {
        GameHost host = StartIn(Constant.MatingScene);
        List<long> parents = UserModel.Instance.mCocks.Keys.ToList();
        PickParents(host);
        Click(host, "MatingInfoDialog.ButtonClick StartMating");
        // The countdown starts at ten minutes, so waiting 620 seconds gets past it.
        Assert.Contains("MatingDownTime: 10:00", Show(host));

        host.Execute("wait 620");
        Assert.Equal(0, UserModel.Instance.mMatingCocks.Values.Single().downTime);
        Click(host, "MatingInfoDialog.ButtonClick CompleteMating");
        host.Execute("wait 3");
        string screen = Show(host);

        Assert.Empty(UserModel.Instance.mMatingCocks);
        Assert.Equal(3, UserModel.Instance.mCocks.Count);
        MyCockInfo child = UserModel.Instance.mCocks.Values.Single(c => !parents.Contains(c.UID));
        Assert.Equal(1, child.childIndex);
        // The result screen shows the child's Hp growth, truncated to int.
        Assert.Contains("NewCockHpGrowing: " + (int)child.propertyGrowingUp[CockPropertyType.Hp], screen);
        // Each parent rests for half of MatingCockCoolTime. The 3 second margin covers the 3
        // second wait after completion.
        long rest = StaticDataInterface.Configs.GetLongDataById("MatingCockCoolTime") / 2;
        foreach (long uid in parents)
        {
            MyCockInfo parent = UserModel.Instance.mCocks[uid];
            Assert.InRange(parent.matingCoolTime, rest - 3, rest);
            // The child shares no talent with either parent.
            Assert.DoesNotContain(child.talents, t => parent.talents.Contains(t));
        }

        int refused = -1;
        // Breeding the same parents again while they rest is refused with code 10, and no slot is
        // taken.
        ApiHelper.StartMating(parents[0], parents[1], 0, (err, id) => refused = err);
        Assert.Equal(10, refused);
        Assert.Contains("斗鸡正在休息", Show(host));
        Assert.Empty(UserModel.Instance.mMatingCocks);
    }

    [Fact]
    public void BreedingGivesEachTalentBelowThreeStarsAStarByTheHousesUpStarChance()
    {
        GameHost host = StartIn(Constant.MatingScene);
        // Setting the current level's up-star chance to 100 makes every up-star roll succeed, so
        // each talent's star can be checked exactly.
        StaticDataInterface.Mating.GetMating(UserModel.Instance.mMatintLevel).TalentUpStarProbability = 100;
        List<long> parents = UserModel.Instance.mCocks.Keys.ToList();
        PickParents(host);
        Click(host, "MatingInfoDialog.ButtonClick StartMating");
        Click(host, "MatingInfoDialog.ButtonClick skipDownTime");
        host.Execute("wait 2");
        Click(host, "MatingInfoDialog.ButtonClick CompleteMating");

        MyCockInfo child = UserModel.Instance.mCocks.Values.Single(c => !parents.Contains(c.UID));
        Assert.NotEmpty(child.talents);
        // With the chance at 100, exclusive talents are expected at 3 stars and the others at 2.
        Assert.All(child.talents, t => Assert.Equal(StaticDataInterface.Cocks.IsExclusiveTalent(child.ID, t.talentID) ? 3 : 2, t.talentStar));
    }

    [Fact]
    public void CompletingWithNoFreePenSlotIsRefused()
    {
        // A full pen, so the child has nowhere to go.
        GameHost host = StartIn(Constant.MatingScene, null, -1);
        int cocks = UserModel.Instance.mCocks.Count;
        Assert.Equal(UserModel.Instance.mCockSlotNumber, cocks);
        PickParents(host);
        Click(host, "MatingInfoDialog.ButtonClick StartMating");
        Click(host, "MatingInfoDialog.ButtonClick skipDownTime");
        host.Execute("wait 2");
        // The countdown was skipped, so completion is allowed by time and can fail only because
        // the pen is full.
        Assert.Equal(0, UserModel.Instance.mMatingCocks.Values.Single().downTime);

        Click(host, "MatingInfoDialog.ButtonClick CompleteMating");
        Assert.Contains("鸡圈空位不足", Show(host));
        Assert.Equal(cocks, UserModel.Instance.mCocks.Count);
        Assert.Single(UserModel.Instance.mMatingCocks);
        // The refusal changes nothing: the pair stays in the slot and neither parent starts
        // resting.
        Assert.All(UserModel.Instance.mCocks.Values, c => Assert.Equal(0, c.matingCoolTime));
    }

    [Fact]
    public void CancellingABreedingFreesTheSlotAndTheParents()
    {
        GameHost host = StartIn(Constant.MatingScene);
        PickParents(host);
        Click(host, "MatingInfoDialog.ButtonClick StartMating");
        Click(host, "MatingInfoDialog.ButtonClick CancleMating");
        // Confirms the cancel in the popup. The slot is then free again, and the same parents can
        // start a new breeding at once.
        Click(host, "PopComponent.ButtonEvent ok");
        host.Execute("wait 1");
        Assert.Empty(UserModel.Instance.mMatingCocks);
        Assert.DoesNotContain("SlotDownTime", Show(host));

        Click(host, "MatingInfoDialog.ButtonClick StartMating");
        Assert.Single(UserModel.Instance.mMatingCocks);
    }

    [Fact]
    public void UnlockingSlotsPaysDiamondsUntilTheLastSlot()
    {
        GameHost host = StartIn(Constant.TrainScene, () => ApiHelper.UpdateDiamond(1000));
        int slots = UserModel.Instance.mTrainSlotNumber;
        // The two unlocks are priced by the slot count before each one. Slot index `slots` is the
        // first locked slot, because indices start at 0.
        int price = StaticDataInterface.CockSlot.GetTrainSlotPrice(slots) + StaticDataInterface.CockSlot.GetTrainSlotPrice(slots + 1);
        Click(host, "TrainSlotItem." + slots + ".ButtonClick");
        Click(host, "PopComponent.ButtonEvent ok");
        Assert.Contains("解锁成功", Show(host));
        Click(host, "TrainSlotItem." + (slots + 1) + ".ButtonClick");
        Click(host, "PopComponent.ButtonEvent ok");
        Assert.Equal(slots + 2, UserModel.Instance.mTrainSlotNumber);
        Assert.Equal(1000 - price, UserModel.Instance.mDiamond);

        int refused = -1;
        // A third unlock is refused with code 10 and costs nothing, which shows that two unlocks
        // reach the limit.
        ApiHelper.UnlockTarinSlot(err => refused = err);
        Assert.Equal(10, refused);
        Assert.Contains("已达到最大的解锁数量", Show(host));
        Assert.Equal(slots + 2, UserModel.Instance.mTrainSlotNumber);
        Assert.Equal(1000 - price, UserModel.Instance.mDiamond);

        Click(host, "TrainDialog.ButtonClick close");
        host.Execute("wait 2");
        Click(host, "BuildMating.ButtonClick");
        host.Execute("wait 1");
        // MatingItem.1 is the second breeding slot. It is priced by GetMatingSlotPrice(1), and
        // taking it leaves two slots.
        Click(host, "MatingItem.1.ButtonClick");
        Click(host, "PopComponent.ButtonEvent ok");
        Assert.Equal(2, UserModel.Instance.mMatingSlotNumber);
        Assert.Equal(1000 - price - StaticDataInterface.CockSlot.GetMatingSlotPrice(1), UserModel.Instance.mDiamond);
    }

    [Fact]
    public void BreedingHouseUpgradePaysAndRaisesTheLevelAndAShortPurseIsRefused()
    {
        GameHost host = StartIn(Constant.MatingScene);
        // The starting gold equals exactly the level-1 upgrade cost. One upgrade therefore leaves
        // 0, and the second is refused for lack of gold with the level unchanged.
        Assert.Equal(StaticDataInterface.Mating.GetMating(1).CostGold, UserModel.Instance.mGold);
        Click(host, "MatingDialog.ButtonClick upgrade");
        Click(host, "MatingUpgradeLevelDialog.ButtonClick upLevel");
        Assert.Equal(2, UserModel.Instance.mMatintLevel);
        Assert.Equal(0, UserModel.Instance.mGold);
        Assert.Contains("NextLevel: 3", Show(host));

        Click(host, "MatingUpgradeLevelDialog.ButtonClick upLevel");
        Assert.Equal(2, UserModel.Instance.mMatintLevel);
        Assert.Contains("铜币不足", Show(host));
    }
}
