using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh install and a fresh scene for each test, started and run for a second.
/// </summary>
public static class Game
{
    public static Scene Start(bool keepPrefs = false)
    {
        Engine.Clear(keepPrefs);
        var scene = Scene.Build();
        Engine.Run(1);
        return scene;
    }

    public static void Click(string name)
    {
        Assert.True(Scene.Click(name), "no button " + name);
        Engine.Run(0.6f);
    }

    public static void Tap(float seconds = 0.6f)
    {
        Engine.Tap();
        Engine.Run(seconds);
    }
}
