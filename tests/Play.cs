using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game played through the example host, with its own save folder.
public class Play : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "stadium-tests", Guid.NewGuid().ToString("N"));
    public Host Host;

    public Play() { Start(); }

    public GameController Game { get { return Host.Scene.Game; } }

    public void Start()
    {
        UnityEngine.Debug.Quiet = true;
        Host = new Host(DataDir);
    }

    // Quits and starts the program again on the same save.
    public void Restart()
    {
        Host.Run("quit");
        Start();
    }

    // A player past the tutorial. Stage 8 frees every button; with the lessons seen but the store's,
    // the store lesson (18) leads back to stage 8 and on to the end (19, then 20).
    public void SkipTutorial()
    {
        TutorialController t = Game.tutorialController;
        t.hasSeenNoTapMessage = t.hasSeenGoodTapMessage = t.hasSeenUpgradeMessage = t.hasSeenBoostsMessage = true;
        t.SetTutorialProgress(8);
        t.SetTutorialProgress(18);
        t.SetTutorialProgress(8);
        t.SetTutorialProgress(20);
    }

    public void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    public string Show(string name = "") { return Host.Show(name); }

    public void Dispose()
    {
        UnityEngine.Frames.UnloadScene();
        if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
    }
}
