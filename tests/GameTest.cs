// The base of the tests: each test starts the game afresh, as the host program does, with empty PlayerPrefs.
using System;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");
    protected Host Game;

    protected GameTest() { Game = new Host(PrefsFile); }

    /// Quits and starts the game again with the same PlayerPrefs.
    protected void Restart() { Game = new Host(PrefsFile); }

    /// Runs frames until done, at most maxFrames; realTime waits a millisecond a frame (for answers that come over the network).
    protected static void Until(Func<bool> done, int maxFrames, bool realTime = false)
    {
        for (int i = 0; i < maxFrames && !done(); i++) { Host.Frames(1); if (realTime) Thread.Sleep(1); }
        Assert.True(done(), "not reached in " + maxFrames + " frames");
    }

    protected string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += Game.Run(line);
        return output;
    }
}
