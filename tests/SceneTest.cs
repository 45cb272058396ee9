// Base of the tests: each starts from nothing (empty PlayerPrefs, no scene, endless mode, a fixed random seed)
// and drives the example's scenes with the host's own commands.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest()
    {
        Scenes.Register();
        Engine.Reset();
        Config.campaignStage = -1;
        Random.InitState(7);
    }

    /// <summary>Runs host command lines, such as "load Game" or "hold D 30".</summary>
    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line.Split(' '));
    }

    protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    protected static bool Played(string clip) { return AudioSource.log.Contains(clip); }
}
