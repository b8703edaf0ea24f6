using System;
using System.IO;
using System.Linq;
using UnityApp.Ads;
using UnityApp.Foundation;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// A fresh install and a fresh scene for each test, started and run for a second, the update
    /// pop-up closed.
    /// </summary>
    public static Scene Start(bool keepPrefs = false)
    {
        var scene = Launch(keepPrefs);
        if (NewUpdateInfo.isOpen)
        {
            Click("update_close");
        }
        return scene;
    }

    public static Scene Launch(bool keepPrefs = false, PushMessage push = null)
    {
        Engine.Clear(keepPrefs);
        SchemeManager.ResetInterstitialSchemeCounter();
        PushService.launchNotification = push;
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

    /// <summary>
    /// Takes pickups and hazards off the platforms, so that each jump lands on the next one.
    /// </summary>
    public static void ClearPlatforms(Scene s)
    {
        foreach (Platform p in s.factory.platforms)
        {
            p.ruby.SetActive(false);
            p.shield.SetActive(false);
            p.spring.SetActive(false);
            p.wing.SetActive(false);
            p.spike.SetActive(false);
            p.enemy.SetActive(false, p.side);
        }
    }

    /// <summary>
    /// Plays a round from the menu: one landing or more, then a hazard ends it.
    /// </summary>
    public static void PlayRound(Scene s, int landings)
    {
        GameManager.SetFirstTutorial();
        Click("play");
        ClearPlatforms(s);
        Tap();
        for (int i = 1; i < landings; i++)
        {
            Tap();
        }
        s.player.GameEndWithDestroyParticle();
        Engine.Run(1.2f);
    }

    public static string Text(string name)
    {
        return Engine.Active<UnityEngine.UI.Text>().First(t => t.name == name).text;
    }

    /// <summary>
    /// What the stand-ins print while the action runs.
    /// </summary>
    public static string Printed(Action action)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }
}
