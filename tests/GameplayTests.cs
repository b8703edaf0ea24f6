/*
 * Plays single rounds on cleared platforms and checks how landings, hazards and pickups end the
 * round or change score, coins and the shield. Each case starts a fresh install through
 * Game.Start, so counts such as rounds played begin at 0. Each also sets up one platform before
 * the tap that jumps onto it.
 */
using UnityApp.Foundation;
using UnityApp.Store;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// A started round on platforms without pickups or hazards, the player on the base.
    /// </summary>
    static Scene StartRound()
    {
        var s = Game.Start();
        GameManager.SetFirstTutorial();
        Game.Click("play");
        Game.ClearPlatforms(s);
        return s;
    }

    static void AssertRoundEndsASecondLater(Scene s)
    {
        // The hit marks the player dying while the gameplay screen stays open; about a second
        // later the round is over and counted as the first one played.
        Assert.True(s.player.isDying);
        Assert.True(s.gameplay.IsOpen());
        Engine.Run(1.1f);
        Assert.False(s.gameplay.IsOpen());
        Assert.False(GameManager.IsPlay());
        Assert.Equal(1, StatManager.GetTotalPlayed());
    }

    [Fact]
    public void UsedPlatformEnemySpikeAndDeadZoneEndTheRound()
    {
        var s = StartRound();
        // A platform already marked used ends the round on landing and scores nothing.
        s.factory.platforms[0].used = true;
        Game.Tap();
        Assert.Equal(0, StatManager.GetCurrentScore());
        AssertRoundEndsASecondLater(s);

        s = StartRound();
        s.factory.platforms[0].enemy.SetActive(true, Direction.Right);
        Game.Tap();
        // The landing beside the enemy is survived at first; the hit comes within the next 1.5
        // seconds.
        Assert.False(s.player.isDying);
        Engine.Run(1.5f);
        AssertRoundEndsASecondLater(s);

        s = StartRound();
        s.factory.platforms[0].spike.SetActive(true, Direction.Right);
        s.factory.platforms[0].spike.transform.localPosition = new Vector3(0, 0.3f, 0);
        Game.Tap();
        AssertRoundEndsASecondLater(s);

        s = StartRound();
        s.factory.platforms[0].gameObject.SetActive(false);
        // With the first platform hidden, the jump finds nothing to land on, and the longer wait
        // lets the fall end the round.
        Game.Tap(1.5f);
        AssertRoundEndsASecondLater(s);
    }

    [Fact]
    public void LandingHalfOffAPlatformTipsThePlayerOff()
    {
        var s = StartRound();
        // Shifted 0.7 units to the right, the platform is reached only in part, and the player
        // must not end up standing on it alive.
        s.factory.platforms[0].transform.position = s.factory.platforms[0].transform.position + new Vector3(0.7f, 0, 0);
        Game.Tap();
        Assert.False(s.player.isPlayerOnPlatform && !s.player.isDying);
        AssertRoundEndsASecondLater(s);
    }

    [Fact]
    public void RubySpringAndWingReward()
    {
        var s = StartRound();
        int balance = StoreManager.GetBalance();
        s.factory.platforms[0].ruby.SetActive(true);
        Game.Tap();
        Assert.Equal(balance + 1, StoreManager.GetBalance());
        Assert.False(s.factory.platforms[0].ruby.IsActive());

        s = StartRound();
        s.factory.platforms[0].spring.SetActive(true);
        Game.Tap(2.5f);
        // The spring carries the jump past platforms[1] onto platforms[2].
        Assert.Equal(s.factory.platforms[2], s.player.lastStandPlatform);
        Assert.Equal(4 + 1, StatManager.GetCurrentScore());

        s = StartRound();
        s.factory.platforms[0].wing.SetActive(true);
        Game.Tap(3);
        Assert.False(s.factory.platforms[0].wing.IsActive());
        Assert.True(s.player.isPlayerOnPlatform);
        Assert.Equal(6 + 1, StatManager.GetCurrentScore());
    }

    [Fact]
    public void ShieldAbsorbsOneHitBlinksAfterFiveSecondsAndEndsAfterSeven()
    {
        var s = StartRound();
        s.factory.platforms[0].shield.SetActive(true);
        Enemy enemy = s.factory.platforms[1].enemy;
        enemy.SetActive(true, Direction.Left);
        enemy.transform.localPosition = new Vector3(0, 0.4f, 0);
        Game.Tap();
        Assert.True(s.player.shieldActivated);
        Game.Tap();
        // The second landing meets the enemy while shielded: the hit removes the shield and the
        // enemy and does not end the round.
        Assert.False(s.player.isDying);
        Assert.False(s.player.shieldActivated);
        Assert.False(enemy.IsActive());
        Assert.Equal(2, StatManager.GetCurrentScore());

        s = StartRound();
        s.factory.platforms[0].shield.SetActive(true);
        Game.Tap(4.3f);
        var shield = s.player.shieldBg.GetComponent<SpriteRenderer>();
        // 4.3 seconds after the pickup the shield is still fully opaque; within the next 90 frames
        // its alpha must dip below 1 at least once.
        Assert.Equal(1, shield.color.a);
        bool faded = false;
        for (int frame = 0; frame < 90; frame++)
        {
            Engine.Step();
            faded |= shield.color.a < 1;
        }
        Assert.True(faded);
        Assert.True(s.player.shieldActivated);
        Engine.Run(2);
        Assert.False(s.player.shieldActivated);
        Assert.False(s.player.shieldBg.gameObject.activeSelf);
    }
}
