using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene for each test, built by the example's scene builder and driven through the
/// example host's commands. PlayerPrefs start empty; Seed lets a test store a save first.
/// </summary>
public abstract class Game : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly Host host;

    protected Game()
    {
        Engine.Reset();
        host = new Host(output);
    }

    /// <summary>Stores a save before launch: key, value, key, value…</summary>
    protected static void Save(params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2) PlayerPrefs.SetInt((string)pairs[i], (int)pairs[i + 1]);
    }

    /// <summary>A save that is past the tutorial, plus the given keys.</summary>
    protected static void SaveAfterTutorial(params object[] pairs)
    {
        Save("tuto", 3, "first", 0, "o_l", (int)LanguageType.English);
        Save(pairs);
    }

    /// <summary>Builds the scene and waits past the opening animation; start taps the intro.</summary>
    protected void Launch(bool start = true)
    {
        SceneBuilder.Build();
        Run("wait 2");
        if (start) Run("GameManager.OnClickIntroBg");
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) host.Run(line);
    }

    protected void Repeat(int times, string line)
    {
        for (int i = 0; i < times; i++) host.Run(line);
    }

    protected static T Find<T>(int index = 0) => Engine.Components.OfType<T>().ElementAt(index);

    protected static string TextOf(string objectName)
        => Engine.Components.OfType<Text>().First(t => t.name == objectName).text;

    protected static string Message => GlobalMessageSystem.instance.txt_Message.text;

    /// <summary>The HP total as a plain number.</summary>
    protected static long Hp()
    {
        long value = 0;
        for (int i = PlayerData.HpTotal.BiggistIndex; i >= 0; i--) value = value * 1000 + PlayerData.HpTotal.Values[i];
        return value;
    }

    /// <summary>Index of each live planet on the merge board of that tier, in creation order.</summary>
    protected static int[] StarsOfTier(int tier)
        => Engine.Components.OfType<EvolutionStar>().Select((s, i) => (s, i)).Where(p => p.s.level == tier).Select(p => p.i).ToArray();

    /// <summary>Drags one planet of the tier onto another, as a player merges them.</summary>
    protected void Merge(int tier)
    {
        int[] stars = StarsOfTier(tier);
        Run("drag EvolutionStar#" + stars[0] + " EvolutionStar#" + stars[1], "wait 0.1");
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Exceptions);
    }
}
