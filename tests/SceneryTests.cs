/*
 * Checks camera following, platform and background recycling, and parallax. The tests place the
 * player or camera directly and advance time with Engine.Run or a single Engine.Step.
 */
using UnityEngine;
using System.Linq;
using Xunit;

public class SceneryTests
{
    [Fact]
    public void CameraFollowsOnlyAfterFollowOnlyUpwardsWithXPinned()
    {
        var s = Game.Start();
        var follow = s.camera.GetComponent<SmoothFollow>();
        s.player.transform.position = new Vector3(-2, 6, 0);
        // Before Follow(true) the camera ignores the player, so y stays 0 although the player is
        // at 6.
        Engine.Run(0.5f);
        Assert.Equal(0, s.camera.transform.position.y);
        follow.Follow(true);
        Engine.Run(0.5f);
        float risen = s.camera.transform.position.y;
        // After half a second the camera has risen only part of the way, to between 0.5 and 5.5.
        // Its x stays at 0 despite the player's x of -2.
        Assert.InRange(risen, 0.5f, 5.5f);
        Assert.Equal(0, s.camera.transform.position.x);
        // Dropping the player to -20 leaves the camera at risen, because it only follows upwards.
        s.player.transform.position = new Vector3(-2, -20, 0);
        Engine.Run(0.5f);
        Assert.Equal(risen, s.camera.transform.position.y);
    }

    [Fact]
    public void PlatformsAndBackgroundsThatLeaveTheViewComeBackAboveWithATheme()
    {
        var s = Game.Start();
        Themes themes = s.factory.themes;
        int theme = System.Array.FindIndex(themes.themes, t => t.platform == s.basePlatform.spriteRenderer.sprite);
        Assert.True(theme >= 0);
        Assert.Equal(themes.themes[theme].background, s.backgrounds.@base.spriteRenderer.sprite);
        Assert.All(s.factory.platforms, p => Assert.Equal(themes.themes[theme].platform, p.spriteRenderer.sprite));
        Assert.All(s.backgrounds.pieces, p => Assert.Equal(themes.themes[theme].background, p.spriteRenderer.sprite));

        Platform lowest = s.factory.platforms[0], highest = s.factory.platforms[6];
        lowest.used = true;
        // Raising the camera to 6 leaves the used lowest platform below the view. One step moves
        // it 2.5 above the highest, onto the other side at x = side × 2, and clears used.
        s.camera.transform.position = new Vector3(0, 6, -10);
        Engine.Step();
        Assert.Equal(highest.transform.position.y + 2.5f, lowest.transform.position.y, 3);
        Assert.NotEqual(highest.side, lowest.side);
        Assert.Equal((int)lowest.side * 2, lowest.transform.position.x, 3);
        Assert.False(lowest.used);

        s.camera.transform.position = new Vector3(0, 16, -10);
        // With the camera at 16, Refresh moves the base background up to y 30.
        BackgroundManager.Refresh();
        Assert.Equal(30, s.backgrounds.@base.transform.position.y, 3);
    }

    [Fact]
    public void TreesSwayAndParallaxLayersFollowTheCameraAtTheirRates()
    {
        var s = Game.Start();
        var tree = Engine.Active<Tree>().First().transform;
        Engine.Run(0.5f);
        float sway = tree.localRotation.z;
        Engine.Run(0.5f);
        Assert.NotEqual(0, sway);
        Assert.NotEqual(sway, tree.localRotation.z);

        s.camera.transform.position = new Vector3(0, 10, -10);
        Engine.Step();
        // Worked example: with the camera at y 10, hills sit at -3 + 6 = 3 and clouds at 3 + 8 =
        // 11, from rates of 0.6 and 0.8.
        Assert.Equal(-3 + 10 * 0.6f, Engine.Active<Transform>().First(t => t.name == "hills").position.y, 3);
        Assert.Equal(3 + 10 * 0.8f, Engine.Active<Transform>().First(t => t.name == "clouds").position.y, 3);
    }
}
