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

    /// <summary>What the host prints for a field, property or method.</summary>
    protected string Value(string line)
    {
        output.GetStringBuilder().Clear();
        host.Run(line);
        return output.ToString().Trim();
    }

    protected static T Find<T>(int index = 0) => Engine.Components.OfType<T>().ElementAt(index);

    protected static string TextOf(string objectName)
        => Engine.Components.OfType<Text>().First(t => t.name == objectName).text;

    protected static string Message => GlobalMessageSystem.instance.txt_Message.text;

    public void Dispose()
    {
        Assert.Empty(Engine.Exceptions);
    }
}
