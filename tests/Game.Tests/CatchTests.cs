/*
 * Drives the game through a GameHost with text commands ("wait seconds", "click Component.Method
 * args") and checks the scene, the open dialogs and the singleton state of UserModel,
 * RunningManager and GuideManager for the catch scene. Run sends commands in order and fails the
 * test on any output that begins with "error". Most tests start from PastTutorialInHub, which
 * saves a player past the tutorial, restarts the game on the same data directory and loads the
 * catch scene. ShootAt turns a world target into a press, drag and release on the sling. Tests
 * also change UserModel fields directly to set up energy, level or cocks before acting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The catch scene: the first-run tutorial, a paid round, energy, the ground's upgrade, and the rules under them.
public class CatchTests
{
    // Guide eggs stand at (0,1.6): a pouch at screen y 256 aims there; at y 115 it aims at the gold egg (0,2.72).
    static readonly string[] Tutorial =
    {
        "wait 3", "click LoadingComponent.ButtonClickEvent enterGame", "wait 3",
        "click GuideManager.DialogClickEvent", "wait 0.5",
        "click ShootController.OnPointerDown 540,256", "click ShootController.OnDrag 540,256",
        "click GuideManager.DialogClickEvent", "wait 6",
        "click GuideManager.DialogClickEvent", "wait 0.5", "click GuideManager.DialogClickEvent", "wait 0.5",
        "click CatchCockInfoDialog.ButtonClick ok", "wait 1",
        "click ShootController.OnPointerDown 540,256", "click ShootController.OnDrag 540,256",
        "click GuideManager.DialogClickEvent", "wait 6",
        "click GuideManager.DialogClickEvent", "wait 0.5", "click GuideManager.DialogClickEvent", "wait 0.5",
        "click CatchCockInfoDialog.ButtonClick ok", "wait 1",
        "click CatchDialog.ButtonClick adsEgg", "click GuideManager.DialogClickEvent", "wait 0.5",
        "click ShootController.OnPointerDown 540,115", "click ShootController.OnDrag 540,115",
        "click GuideManager.DialogClickEvent", "wait 6",
        "click GuideManager.DialogClickEvent", "wait 0.5", "click GuideManager.DialogClickEvent", "wait 0.5",
        "click CatchCockInfoDialog.ButtonClick ok", "wait 1", "click CatchCockInfoDialog.ButtonClick ok", "wait 3"
    };

    static void Run(GameHost host, params string[] commands)
    {
        foreach (string command in commands)
        {
            string output = host.Execute(command);
            // Each command's output is checked before the next command is sent, so the failure
            // message names the first command that failed.
            Assert.False(output.StartsWith("error"), command + ": " + output);
        }
    }

    /// <summary>
    /// A player past the tutorial (start groups finished, as the guide leaves them, and saved) in the catch hub.
    /// </summary>
    static GameHost PastTutorialInHub(string dir)
    {
        GameHost host = TestGame.Start(dir);
        Run(host, "wait 3", "click LoadingComponent.ButtonClickEvent enterGame", "wait 3");
        // Groups 1 and 8 are the two groups that the tutorial test finds finished at its end, so
        // marking them here skips the tutorial.
        ApiHelper.AddFinishedGuideGroupID(1);
        ApiHelper.AddFinishedGuideGroupID(8);
        ApiHelper.RefreshGuide(0, 0);
        // The save message writes the progress before Quit, and the second Start on the same
        // directory loads it. Without the save, the restart would begin the tutorial again.
        MessageManager.Instance.EmitMessage(Constant.MSG_SAVE_DATA);
        host.Quit();
        host = TestGame.Start(dir);
        Run(host, "wait 3", "click LoadingComponent.ButtonClickEvent enterGame", "wait 3");
        Assert.Equal(Constant.MainScene, host.SceneName);
        // The scene is loaded straight from the main scene, and the two-second wait lets the
        // asynchronous load finish before the scene name is checked.
        UnityHelper.LoadSceneAsync(Constant.CatchScene);
        Run(host, "wait 2");
        Assert.Equal(Constant.CatchScene, host.SceneName);
        return host;
    }

    [Fact]
    public void TutorialCatchesThreeCocksFinishesTheStartGroupAndSaves()
    {
        string dir = TestGame.NewDataDir();
        GameHost host = TestGame.Start(dir);
        Run(host, Tutorial);

        Assert.Equal(Constant.MainScene, host.SceneName);
        Assert.Contains(1, UserModel.Instance.mFinishedGuideGroupList);
        Assert.Contains(8, UserModel.Instance.mFinishedGuideGroupList);
        // The cock IDs are sorted so that the check does not depend on the order of the
        // dictionary's values.
        Assert.Equal(new[] { 1301, 1401, 1501 }, UserModel.Instance.mCocks.Values.Select(c => c.ID).OrderBy(id => id));
        host.Quit();
        // The save data must already be in playerprefs.json on disk after Quit, because the
        // restart below reads only that directory.
        Assert.Contains("KEY_USER_SAVE_DATA", File.ReadAllText(Path.Combine(dir, "playerprefs.json")));

        host = TestGame.Start(dir);
        Run(host, "wait 3", "click LoadingComponent.ButtonClickEvent enterGame", "wait 3");
        Assert.Equal(Constant.MainScene, host.SceneName);
        Assert.Equal(3, UserModel.Instance.mCocks.Count);
    }

    /// <summary>
    /// Shoots at a runner as a player aims: ShootController's aim lies at (-1.5x, -3.5 - 1.5y) of the pouch
    /// at (x,y), so the pouch goes where that aim falls a little above the runner's feet.
    /// </summary>
    static void ShootAt(GameHost host, UnityEngine.Vector3 runner)
    {
        // For a runner at (3,0) the aim point is (3,0.3). The pouch is then (-2, -(0.3+3.5)/1.5) =
        // (-2, -2.53), and ShootController's aim (-1.5·-2, -3.5+1.5·2.53) gives back (3, 0.3).
        UnityEngine.Vector3 pouch = new UnityEngine.Vector3(-runner.x / 1.5f, -(runner.y + 0.3f + 3.5f) / 1.5f, 0);
        UnityEngine.Vector3 screen = UnityEngine.Camera.main.WorldToScreenPoint(pouch);
        // Screen coordinates are cut to whole numbers, so the aim can drift by up to one pixel
        // from the exact point.
        string at = (int)screen.x + "," + (int)screen.y;
        // Press, drag and release all happen at one point. The six-second wait lets the shot and
        // its result play out before the caller checks anything.
        Run(host, "click ShootController.OnPointerDown " + at, "click ShootController.OnDrag " + at,
            "click ShootController.OnPointerUp " + at, "wait 6");
    }

    [Fact]
    public void PaidRoundCatchesARunningEggAndTheGoldEggAndAddsTheirCocks()
    {
        GameHost host = PastTutorialInHub(TestGame.NewDataDir());
        // A fresh player starts the round with full energy, 30 out of a maximum of 30.
        Assert.Contains("Energy: 30/30", host.Show());

        Run(host, "click CatchMainUI.ButtonClick startCatch", "wait 6");
        UnityEngine.Transform runners = UnityEngine.GameObject.Find("CockItems").transform;
        Assert.True(runners.childCount > 0);
        // Each runner carries its egg under a child named EggRoot, and the first runner holds
        // exactly one egg.
        Assert.Equal(1, runners.GetChild(0).Find("EggRoot").childCount);
        // Only a runner within 2.5 units of the centre is chosen, so the shot lands on a runner
        // that is on screen.
        CatchCockItem runner = runners.Cast<UnityEngine.Transform>().Select(t => t.GetComponent<CatchCockItem>())
            .First(r => System.Math.Abs(r.transform.position.x) < 2.5f);
        // The egg's Cock field is a ';'-separated list of cock IDs. The caught cock must be one of
        // them.
        List<string> eggCocks = StaticDataInterface.Egg.GetEgg(runner.EggID).Cock.Split(';').ToList();
        ShootAt(host, runner.transform.position);

        Assert.Single(UserModel.Instance.mCocks);
        Assert.Contains(UserModel.Instance.mCocks.Values.First().ID.ToString(), eggCocks);
        Assert.Contains("dialogs: CatchCockInfoDialog", host.Show());
        // The adsEgg button adds the gold egg as a runner, and the next shot goes at that runner.
        Run(host, "click CatchCockInfoDialog.ButtonClick ok", "wait 1", "click CatchDialog.ButtonClick adsEgg", "wait 1");
        ShootAt(host, runners.Cast<UnityEngine.Transform>().First(t => t.GetComponent<CatchCockItem>().EggID == Constant.Gold_Egg_ID).position);

        // Energy ends the round at 25, which is 5 below the 30 it started with.
        Assert.Equal(25, UserModel.Instance.mCatchEnergy);
        Assert.Equal(2, UserModel.Instance.mCocks.Count);
        Assert.Contains(UserModel.Instance.mCocks.Values.Last().ID, new[] { 1401, 1402 });
        Assert.Contains("dialogs: CatchCockInfoDialog", host.Show());
        Run(host, "click CatchCockInfoDialog.ButtonClick ok", "wait 1");
        // "dialogs: -" means that no dialog is open any more.
        Assert.Contains("dialogs: -", host.Show());
    }

    [Fact]
    public void EggListShowsEachEggOfTheTable()
    {
        GameHost host = PastTutorialInHub(TestGame.NewDataDir());
        Run(host, "click CatchMainUI.ButtonClick unlockTip", "wait 1");
        UnityEngine.GameObject dialog = UnityEngine.GameObject.Find("CatchUnlockCockDialog(Clone)");
        // The list must hold one UnlockCockItem for each row of the egg table.
        Assert.Equal(StaticDataInterface.Egg.GetAllData().Count, dialog.GetComponentsInChildren<UnlockCockItem>().Length);
    }

    [Fact]
    public void EntryIsRefusedWithoutEnergyOrPenRoomAndChangesNothing()
    {
        GameHost host = PastTutorialInHub(TestGame.NewDataDir());
        // This leaves 3 of 30 points, and a start with 3 points is refused without spending any of
        // them.
        UserModel.Instance.UpdateCatchEnergy(-27);
        Run(host, "click CatchMainUI.ButtonClick startCatch", "wait 1");
        Assert.Equal(3, UserModel.Instance.mCatchEnergy);
        Assert.Contains("dialogs: CatchEnergyNotEnoughDialog", host.Show());
        Assert.Contains("Energy: 3/30", host.Show());
        Assert.NotEqual(CatchProgressType.Playing, RunningManager.Instance.mCatchProgressType);

        Run(host, "click CatchEnergyNotEnoughDialog.ButtonClick close", "wait 1");
        // Adding 30 to 3 ends at 30, not 33, so energy is capped at its maximum.
        UserModel.Instance.UpdateCatchEnergy(30);
        // Four more received cocks leave no room in the pen. The start is then refused even with
        // full energy.
        for (int i = 0; i < 4; i++)
        {
            ApiHelper.ReceiveCatchCock(1501, 0);
        }
        Run(host, "click CatchMainUI.ButtonClick startCatch", "wait 1");
        Assert.Equal(30, UserModel.Instance.mCatchEnergy);
        Assert.NotEqual(CatchProgressType.Playing, RunningManager.Instance.mCatchProgressType);
    }

    [Fact]
    public void EnergyRefillsWithTimeByAnItemOrByAnAd()
    {
        GameHost host = PastTutorialInHub(TestGame.NewDataDir());
        // This leaves 2 points, and the next point is due in 60 seconds.
        UserModel.Instance.UpdateCatchEnergy(-28);
        UserModel.Instance.mCatchEnergyDownTime = 60;
        // After 55 seconds the point is not due yet. After 65 seconds it has arrived, but 125
        // seconds more add only one more point.
        Run(host, "wait 55");
        Assert.Equal(2, UserModel.Instance.mCatchEnergy);
        Run(host, "wait 10");
        Assert.Equal(3, UserModel.Instance.mCatchEnergy);
        Run(host, "wait 125");
        Assert.Equal(4, UserModel.Instance.mCatchEnergy);

        // Pressing useProps without item 301 changes nothing.
        Run(host, "click CatchMainUI.ButtonClick startCatch", "wait 1", "click CatchEnergyNotEnoughDialog.ButtonClick useProps");
        Assert.Equal(4, UserModel.Instance.mCatchEnergy);
        // With one item 301, useProps fills energy to the maximum and uses up the item.
        ApiHelper.UpdateProps(301, 1);
        Run(host, "click CatchEnergyNotEnoughDialog.ButtonClick useProps", "wait 1");
        Assert.Equal(30, UserModel.Instance.mCatchEnergy);
        Assert.Equal(0, UserModel.Instance.mProps[301]);

        UserModel.Instance.UpdateCatchEnergy(-30);
        // The ad path refills energy to 30 and closes the dialog.
        Run(host, "click CatchMainUI.ButtonClick startCatch", "wait 1", "click CatchEnergyNotEnoughDialog.ButtonClick ads", "wait 2");
        Assert.Equal(30, UserModel.Instance.mCatchEnergy);
        Assert.Contains("dialogs: -", host.Show());
    }

    [Fact]
    public void UpgradePaysItsCostAndRaisesTheLevelUntilGoldRunsShort()
    {
        GameHost host = PastTutorialInHub(TestGame.NewDataDir());
        // The first upgrade raises the level to 2, leaves 500 gold and lifts the energy maximum to
        // 35 while the current 30 points stay.
        Run(host, "click CatchMainUI.ButtonClick upgradeLevelCatch", "wait 1", "click CacthUpgradeLevelDialog.ButtonClick upgradeLevelCatch");
        Assert.Equal(2, UserModel.Instance.mCatchLevel);
        Assert.Equal(500, UserModel.Instance.mGold);
        Assert.Contains("Energy: 30/35", host.Show());

        // The 500 gold left is not enough for the next level, so both the level and the gold stay
        // as they are.
        Run(host, "click CacthUpgradeLevelDialog.ButtonClick upgradeLevelCatch");
        Assert.Equal(2, UserModel.Instance.mCatchLevel);
        Assert.Equal(500, UserModel.Instance.mGold);
    }

    [Fact]
    public void CatchEggReportsAFailedCatchAndCountsASuccessOnceForTheDailyTask()
    {
        PastTutorialInHub(TestGame.NewDataDir());
        ApiHelper.EndBattle(1, 1, true);
        ApiHelper.EndBattle(1, 2, true);
        var results = new List<int>();
        // Egg 99 reports error code 10 and adds no cock. Egg 15 reports 0 and adds one cock, and
        // the daily task counts it once.
        ApiHelper.CatchEgg(99, false, (err, uid) => results.Add(err));
        ApiHelper.CatchEgg(15, false, (err, uid) => results.Add(err));

        Assert.Equal(new[] { 10, 0 }, results);
        Assert.Single(UserModel.Instance.mCocks);
        Assert.Equal(1, UserModel.Instance.mDailyTasks[TaskType.CatchCockOnce]);
    }

    [Fact]
    public void WeightedPickNeverTakesAZeroWeight()
    {
        for (int i = 0; i < 200; i++)
        {
            // Over 200 draws, "a" with weight 0 must never be picked, so the result is always "b".
            Assert.Equal("b", RandomHelper.RandomItemByWeights(new List<string> { "a", "b" }, new List<int> { 0, 3 }));
        }
    }

    [Fact]
    public void OfflineCatchUpWaitsOnlyTheTimeLeftForTheNextPoint()
    {
        PastTutorialInHub(TestGame.NewDataDir());
        UserModel model = UserModel.Instance;
        // Energy is at 10 and the next point is due in 30 seconds.
        model.UpdateCatchEnergy(-20);
        model.mCatchEnergyDownTime = 30;
        // A 250-second catch-up: 30 seconds bring the pending point (11), and 220 seconds remain.
        // The asserted 12 and 20 fit a 120-second step: one more point after 120 seconds, then 100
        // seconds into the next step leave 20.
        model.OffLineCtach(250);
        Assert.Equal(12, model.mCatchEnergy);
        Assert.Equal(20, model.mCatchEnergyDownTime);
    }

    [Fact]
    public void AGuideStepWithoutDataIsSkippedAndTheTutorialStillStarts()
    {
        // This test runs with no data directory, so it begins as a first run.
        GameHost host = TestGame.Start();
        Run(host, "wait 3");
        // A guide ID with no data must neither start guiding nor move the guide group and index
        // away from (0,0).
        GuideManager.Instance.AddGuide(new GuideItem { mGuideID = "guide100" });
        Assert.False(GuideManager.Instance.IsGuiding());
        Assert.Equal((0, 0), (UserModel.Instance.mGuideGroupID, UserModel.Instance.mGuideIndexID));

        Run(host, "click LoadingComponent.ButtonClickEvent enterGame", "wait 3");
        Assert.True(GuideManager.Instance.IsGuiding());
        // The tutorial's first dialog text shows, so the skipped step did not block the guide.
        Assert.Contains("蛋诞山里藏着斗鸡蛋！", host.Show());
    }

    [Fact]
    public void PlayResumesAfterAShotWithNoCallbackAndAfterAFailedCatch()
    {
        GameHost host = PastTutorialInHub(TestGame.NewDataDir());
        Run(host, "click CatchMainUI.ButtonClick startCatch", "wait 1");
        // The bullet is fired directly, not through ShootController, so no catch callback is set
        // for this shot.
        BulletController bullet = GameHost.ActiveComponents().OfType<BulletController>().First();
        bullet.InitBullet();
        bullet.EmitBullet(new UnityEngine.Vector3(1, 2, 0));
        Run(host, "wait 4");
        // Four seconds later the round is back in Playing and the bullet can be fired again.
        Assert.Equal(CatchProgressType.Playing, RunningManager.Instance.mCatchProgressType);
        Assert.True(bullet.IsCanEmit());

        // A catch level missing from Catch.csv makes the catch itself fail for the gold egg that was hit.
        Run(host, "click CatchDialog.ButtonClick adsEgg", "wait 1");
        UserModel.Instance.mCatchLevel = 99;
        UnityEngine.Transform runners = UnityEngine.GameObject.Find("CockItems").transform;
        ShootAt(host, runners.Cast<UnityEngine.Transform>().First(t => t.GetComponent<CatchCockItem>().EggID == Constant.Gold_Egg_ID).position);
        // The failed catch adds no cock, and play resumes as after the shot with no callback.
        Assert.Empty(UserModel.Instance.mCocks);
        Assert.Equal(CatchProgressType.Playing, RunningManager.Instance.mCatchProgressType);
        Assert.True(bullet.IsCanEmit());
    }

    [Fact]
    public void TheStoneHeadsFromTheSlingToTheAimAndTheEggCircleTakesTheCocksQuality()
    {
        GameHost host = PastTutorialInHub(TestGame.NewDataDir());
        Run(host, "click CatchMainUI.ButtonClick startCatch", "wait 1");
        BulletController bullet = GameHost.ActiveComponents().OfType<BulletController>().First();
        // The sling's position is taken before the shot, so the flight is measured from where the
        // stone starts.
        UnityEngine.Vector3 sling = bullet.transform.parent.position;
        ShootAt(host, new UnityEngine.Vector3(3, 0, 0));
        UnityEngine.Vector3 flight = bullet.transform.position - sling;
        // The heading is the signed angle about z from straight up to the flight direction. The
        // stone's z rotation must be within one degree of it.
        float heading = UnityEngine.Vector3.SignedAngle(UnityEngine.Vector3.up, flight, UnityEngine.Vector3.forward);
        Assert.True(flight.x > 1);
        Assert.InRange(UnityEngine.Mathf.DeltaAngle(bullet.transform.localEulerAngles.z, heading), -1f, 1f);

        // The gold egg's cock is of quality 14; the egg's own ID (-1) has a colour of its own.
        Run(host, "click CatchDialog.ButtonClick adsEgg", "wait 1");
        UnityEngine.Transform runners = UnityEngine.GameObject.Find("CockItems").transform;
        ShootAt(host, runners.Cast<UnityEngine.Transform>().First(t => t.GetComponent<CatchCockItem>().EggID == Constant.Gold_Egg_ID).position);
        // Single also checks that exactly one cock was caught in this round.
        int quality = StaticDataInterface.Cocks.GetCock(UserModel.Instance.mCocks.Values.Single().ID).Quality;
        CatchCockInfoDialog dialog = GameHost.ActiveComponents().OfType<CatchCockInfoDialog>().First();
        Assert.Equal((UnityEngine.Color)GameFunction.GetColorByQuality(quality), dialog.mCatchEggAnim.mCricle.color);
        Assert.NotEqual((UnityEngine.Color)GameFunction.GetColorByQuality(Constant.Gold_Egg_ID), dialog.mCatchEggAnim.mCricle.color);
    }
}
