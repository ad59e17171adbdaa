using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The training ground and the breeding house, driven as the start joins them.
public class TrainMatingTests
{
    readonly ITestOutputHelper mOutput;

    public TrainMatingTests(ITestOutputHelper output)
    {
        mOutput = output;
    }

    /// <summary>
    /// A player past the tutorial who has passed 2-2 (training and breeding open) and owns cocks:
    /// the game's own calls set it up, the save is written, and the game starts again and walks from
    /// the main scene's building into the scene.
    /// </summary>
    static GameHost StartIn(string scene, Action setup = null, int cocks = 2)
    {
        string dataDir = TestGame.NewDataDir();
        GameHost host = TestGame.Start(dataDir);
        host.Execute("wait 2");
        ApiHelper.AddFinishedGuideGroupID(StaticDataInterface.Guide.GetStartGuideGroupID());
        foreach (int[] level in new[] { new[] { 1, 1 }, new[] { 1, 2 }, new[] { 1, 3 }, new[] { 2, 1 }, new[] { 2, 2 } })
        {
            ApiHelper.EndBattle(level[0], level[1], true);
        }
        for (int i = 0; i < cocks; i++)
        {
            ApiHelper.ReceiveCatchCock(1501, 0);
        }
        setup?.Invoke();
        host.Quit();

        host = TestGame.Start(dataDir);
        host.Execute("wait 2");
        host.Execute("click LoadingComponent.ButtonClickEvent enterGame");
        host.Execute("wait 2");
        Assert.Equal("", host.Execute(scene == Constant.TrainScene ? "click BuildTrain.ButtonClick" : "click BuildMating.ButtonClick"));
        host.Execute("wait 1");
        Assert.Equal(scene, host.SceneName);
        return host;
    }

    string Show(GameHost host)
    {
        string screen = host.Show();
        mOutput.WriteLine(screen);
        return screen;
    }

    static void Click(GameHost host, string command)
    {
        Assert.Equal("", host.Execute("click " + command));
    }

    /// <summary>
    /// Puts the best free cock into a training slot as the player does: the slot, then MyCocksDialog.
    /// </summary>
    static long TrainInSlot(GameHost host, int slot)
    {
        Click(host, "TrainSlotItem." + slot + ".ButtonClick");
        Click(host, "MyCocksDialog.ButtonClick onTrain");
        host.Execute("wait 1");
        return UserModel.Instance.mTrainCocks[slot].cockUID;
    }

    [Fact]
    public void TrainingForGameTimeGivesTheTableExpAndACockAtTheCapLeaves()
    {
        GameHost host = StartIn(Constant.TrainScene);
        long uid = TrainInSlot(host, 0);
        MyCockInfo cock = UserModel.Instance.mCocks[uid];
        Assert.Equal(1, cock.level);

        host.Execute("wait 60");
        long seconds = UserModel.Instance.mTrainCocks[0].normalSpeedTime;
        Assert.InRange(seconds, 55, 60);
        Click(host, "TrainCockItem.ClickEvent");
        host.Execute("wait 1");
        string screen = Show(host);
        int exp = (int)(seconds * StaticDataInterface.Train.GetTrain(1).AddExp / 60f);
        Assert.Contains("+" + exp, screen);
        Assert.Equal(2, cock.level);
        Assert.Equal(exp - 20, cock.curExp);
        Assert.Equal(0, UserModel.Instance.mTrainCocks[0].normalSpeedTime);

        host.Execute("wait 200");
        Click(host, "TrainCockItem.ClickEvent");
        host.Execute("wait 3");
        screen = Show(host);
        Assert.Equal(StaticDataInterface.Train.GetTrain(1).CockMaxLevel, cock.level);
        Assert.Empty(UserModel.Instance.mTrainCocks);
        Assert.Contains("已达到最大训练等级,自动离场", screen);
        Assert.Empty(GameHost.ActiveComponents().OfType<TrainCockItem>());
    }

    [Fact]
    public void DoubleExpByAdDoublesTheRateForEveryCock()
    {
        GameHost host = StartIn(Constant.TrainScene);
        long first = TrainInSlot(host, 0);
        long second = TrainInSlot(host, 1);
        Click(host, "TrainDialog.ButtonClick doubleExp");
        host.Execute("wait 1");
        Assert.InRange(UserModel.Instance.mTrainDoubleDownTime, 590, 600);
        Assert.Contains("训练场内斗鸡更有精神了", Show(host));

        host.Execute("wait 30");
        TrainCockInfo info = UserModel.Instance.mTrainCocks[0];
        Assert.Equal(info.doubleSpeedTime, UserModel.Instance.mTrainCocks[1].doubleSpeedTime);
        int exp = (int)(info.normalSpeedTime + info.doubleSpeedTime * 2);
        Assert.True(info.doubleSpeedTime >= 25, "double seconds " + info.doubleSpeedTime);
        Click(host, "TrainCockItem.ClickEvent");
        MyCockInfo cock = UserModel.Instance.mCocks[first];
        Assert.Equal(exp, 20 + 40 + cock.curExp);
        Assert.Equal(3, cock.level);
        Assert.Equal(1, UserModel.Instance.mCocks[second].level);
    }

    [Fact]
    public void OfflineTimeGivesTheSharedDoubleTimeToEveryCockAndTheRestAsNormal()
    {
        GameHost host = StartIn(Constant.TrainScene);
        TrainInSlot(host, 0);
        TrainInSlot(host, 1);
        UserModel.Instance.UpdateDoubleExpTime(600);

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
        Assert.Equal(gold - 800 - 1600 - 3200, UserModel.Instance.mGold);
        Assert.Equal(10 - 2 - 4, UserModel.Instance.mProps[401]);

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
        Assert.Contains("NewCockHpGrowing: " + (int)child.propertyGrowingUp[CockPropertyType.Hp], screen);
        long rest = StaticDataInterface.Configs.GetLongDataById("MatingCockCoolTime") / 2;
        foreach (long uid in parents)
        {
            MyCockInfo parent = UserModel.Instance.mCocks[uid];
            Assert.InRange(parent.matingCoolTime, rest - 3, rest);
            Assert.DoesNotContain(child.talents, t => parent.talents.Contains(t));
        }

        Click(host, "MatingInfoDialog.ButtonClick finishMating");
        host.Execute("wait 1");
        PickParents(host);
        Click(host, "MatingInfoDialog.ButtonClick StartMating");
        Assert.Empty(UserModel.Instance.mMatingCocks);
        Assert.Contains("斗鸡正在休息", Show(host));
    }

    [Fact]
    public void CompletingWithNoFreePenSlotIsRefused()
    {
        GameHost host = StartIn(Constant.MatingScene, null, 5);
        PickParents(host);
        Click(host, "MatingInfoDialog.ButtonClick StartMating");
        Click(host, "MatingInfoDialog.ButtonClick skipDownTime");
        host.Execute("wait 2");
        Assert.Equal(0, UserModel.Instance.mMatingCocks.Values.Single().downTime);

        Click(host, "MatingInfoDialog.ButtonClick CompleteMating");
        Assert.Contains("鸡圈空位不足", Show(host));
        Assert.Equal(5, UserModel.Instance.mCocks.Count);
        Assert.Single(UserModel.Instance.mMatingCocks);
        Assert.All(UserModel.Instance.mCocks.Values, c => Assert.Equal(0, c.matingCoolTime));
    }

    [Fact]
    public void CancellingABreedingFreesTheSlotAndTheParents()
    {
        GameHost host = StartIn(Constant.MatingScene);
        PickParents(host);
        Click(host, "MatingInfoDialog.ButtonClick StartMating");
        Click(host, "MatingInfoDialog.ButtonClick CancleMating");
        Click(host, "PopComponent.ButtonEvent ok");
        host.Execute("wait 1");
        Assert.Empty(UserModel.Instance.mMatingCocks);
        Assert.DoesNotContain("SlotDownTime", Show(host));

        Click(host, "MatingInfoDialog.ButtonClick StartMating");
        Assert.Single(UserModel.Instance.mMatingCocks);
    }
}
