/*
 * Boots the game through TestGame and checks the loading stage: every static table has rows,
 * entering leads a new player and a saved player to different scenes, and a restart applies time
 * away and the daily reset. StartSavedPlayer writes a save in one run; the tests then change the
 * model or PlayerPrefs, quit, and start again on the same directory.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// The start: boot to the enter button with every table, the first scene, resuming a saved player
// with the time away applied, and the daily reset.
public class StartTests
{
    [Fact]
    public void NewPlayerBootsWithEveryTableAndEntersTheCatchScene()
    {
        GameHost host = TestGame.Start();
        host.Execute("wait 3");

        Assert.Contains("开始游戏", host.Show());
        foreach (FieldInfo table in typeof(StaticDataInterface).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            // Every public static field of StaticDataInterface is a table whose private mDatas
            // collection must hold rows; a table type with no mDatas field fails here.
            object rows = table.FieldType.GetField("mDatas", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(table.GetValue(null));
            Assert.True(((ICollection)rows).Count > 0, table.Name + " has no rows");
        }

        host.Execute("click LoadingComponent.ButtonClickEvent enterGame");
        host.Execute("wait 2");
        // A new player, without the start guide finished, enters CatchScene.
        Assert.Equal(Constant.CatchScene, host.SceneName);
    }

    [Fact]
    public void SavedPlayerIsResumedWithTheTimeAwayApplied()
    {
        string dir = TestGame.NewDataDir();
        GameHost host = StartSavedPlayer(dir);
        UserModel model = UserModel.Instance;
        // 500 on top of the starting 1000, read back as 1500 after the restart.
        model.UpdateGold(500);
        model.mCocks.Add(9, new MyCockInfo { UID = 9, ID = 1501, level = 1 });
        model.mCatchEnergy = 0;
        // Moves the last refresh 600 s (600,000 ms) back with energy at 0, so the next boot
        // regenerates energy; the 5 to 6 range covers one more step during the run.
        model.mLastReflashTime -= 600 * 1000;
        MessageManager.Instance.EmitMessage(Constant.MSG_SAVE_DATA);
        host.Quit();

        host = TestGame.Start(dir);
        host.Execute("wait 3");

        Assert.Equal(1500, UserModel.Instance.mGold);
        Assert.Equal(1501, UserModel.Instance.mCocks[9].ID);
        Assert.InRange(UserModel.Instance.mCatchEnergy, 5, 6);
        host.Execute("click LoadingComponent.ButtonClickEvent enterGame");
        host.Execute("wait 2");
        Assert.Equal(Constant.MainScene, host.SceneName);
    }

    [Fact]
    public void ANewDayClearsTheSignInFlag()
    {
        string dir = TestGame.NewDataDir();
        GameHost host = StartSavedPlayer(dir);
        UserModel.Instance.UpdateSignIn();
        Assert.True(ReflashDataManager.Instance.GetBool(Constant.KEY_SIGN_IN));
        host.Quit();

        long yesterday = WorldTimeManager.Instance.TimestampNow() - 24L * 3600 * 1000;
        // Backdates the stored last-login time by a day so the next boot sees a new day;
        // PlayerPrefs.Save writes it before the restart.
        PlayerPrefs.SetString("LASH_LOGIN_TIME_KYE", yesterday.ToString());
        PlayerPrefs.Save();
        host = TestGame.Start(dir);
        host.Execute("wait 3");

        Assert.False(ReflashDataManager.Instance.GetBool(Constant.KEY_SIGN_IN));
        Assert.False(UserModel.Instance.mIsSignIn);
    }

    // A player past the start guide group, with a save, as the game leaves it.
    static GameHost StartSavedPlayer(string dir)
    {
        GameHost host = TestGame.Start(dir);
        host.Execute("wait 3");
        // Calls UserModel directly rather than going through ApiHelper as StartInMain does, and
        // saves by message so the next start finds a player past the guide.
        UserModel.Instance.AddFinishedGuideGroupID(StaticDataInterface.Guide.GetStartGuideGroupID());
        MessageManager.Instance.EmitMessage(Constant.MSG_SAVE_DATA);
        return host;
    }
}
