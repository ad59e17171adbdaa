// The start: plays Unity's part for the game; reads commands (wait, click, key, show, quit) from standard input.
using System;
using System.IO;

public static class Program
{
    /// <summary>
    /// Returns 2 on any unrecognized argument and 0 after a normal run.
    /// </summary>
    public static int Main(string[] args)
    {
        string dataDir = Path.Combine(Directory.GetCurrentDirectory(), "save");
        bool deviceTime = false;
        string scene = Constant.StartScene;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // The when guards send a trailing "--data" or "--scene" with no value to the usage
                // message.
                case "--data" when i + 1 < args.Length:
                    dataDir = args[++i];
                    break;
                case "--device-time":
                    deviceTime = true;
                    break;
                case "--scene" when i + 1 < args.Length:
                    scene = args[++i];
                    break;
                default:
                    Console.Error.WriteLine("usage: Host [--data DIR] [--device-time] [--scene NAME] < commands");
                    return 2;
            }
        }
        GameHost host = new GameHost();
        host.Start(dataDir, deviceTime, scene);
        string line;
        // Stops on a quit, by command or requested by the game, or at the end of input; each reply
        // is flushed at once so a process feeding commands can read it before sending the next.
        while (!host.Quitted && (line = Console.ReadLine()) != null)
        {
            Console.Write(host.Execute(line));
            Console.Out.Flush();
        }
        // Does nothing after a quit command, so end of input and game-requested quits get the same
        // leaving sequence.
        host.Quit();
        return 0;
    }
}
