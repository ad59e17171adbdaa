using System.IO;

// Starts the game as the start program does, with a data folder of the test's own.
public static class TestGame
{
    public static string NewDataDir()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
    }

    public static GameHost Start(string dataDir = null, string scene = "StartScene")
    {
        // One seed a start, so a test's rolls are the same on every run.
        UnityEngine.Random.InitState(1);
        var host = new GameHost();
        host.Start(dataDir ?? NewDataDir(), true, scene);
        return host;
    }
}
