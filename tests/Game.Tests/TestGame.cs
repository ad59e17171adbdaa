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
        var host = new GameHost();
        host.Start(dataDir ?? NewDataDir(), true, scene);
        return host;
    }
}
