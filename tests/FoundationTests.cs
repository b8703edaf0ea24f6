using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityApp.Foundation;
using UnityEngine;
using Xunit;

public class FoundationTests
{
    [Fact]
    public void NewBestScoreCelebratesOnceAndTotalsOutliveARestart()
    {
        string file = Path.GetTempFileName();
        File.Delete(file);
        Engine.Clear();
        Engine.UsePrefs(file);
        StatManager.ResetScore();
        StatManager.AddScore(7);
        StatManager.CountRound();
        Assert.True(StatManager.IsTimeForBestScoreCelebration());
        StatManager.ClearBestScoreCelebration();
        StatManager.ResetScore();
        StatManager.AddScore(7);
        StatManager.CountRound();
        Assert.False(StatManager.IsTimeForBestScoreCelebration());

        Engine.Clear();
        Engine.UsePrefs(file);
        File.Delete(file);
        Assert.Equal(7, StatManager.GetBestScore());
        Assert.Equal(2, StatManager.GetTotalPlayed());
    }

    [Fact]
    public void DateTimeReadsTheTicksGiftOfferWrites()
    {
        Engine.Clear();
        var then = new DateTime(2026, 5, 4, 3, 2, 1);
        PlayerPrefs.SetString("periodic_free_gift", then.Ticks.ToString());
        Assert.Equal(then, PrefsManager.GetDateTime("periodic_free_gift"));
    }

    [Fact]
    public void SoundToggleIsRememberedAndPlayCallsBackAfterTheSoundAlsoWhenOff()
    {
        Game.Start();
        SoundManager.Toggle();
        Game.Start(keepPrefs: true);
        Assert.True(SoundManager.CheckMode(SoundMode.Mute));
        var calls = new List<float>();
        SoundManager.Play(SoundName.Celebration, () => calls.Add(Time.time));
        float played = Time.time;
        Assert.Empty(calls);
        Assert.False(Engine.Active<AudioSource>().First(a => a.name == "celebration_sound").isPlaying);
        Engine.Run(0.5f);
        Assert.Single(calls);
        Assert.InRange(calls[0] - played, 0.1f, 0.5f);
    }

    [Fact]
    public void AnimateEndsWithExactlyOne()
    {
        var s = Game.Start();
        var steps = new List<float>();
        Helper.Animate(s.menu, 0.07f, steps.Add);
        Engine.Run(0.5f);
        Assert.Equal(1, steps[steps.Count - 1]);
        Assert.True(steps.Count > 2);
        Assert.Equal(steps.Count - 1, steps.FindIndex(t => t >= 1));
    }
}
