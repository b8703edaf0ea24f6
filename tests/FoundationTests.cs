/*
 * Checks that Helper.Animate hands its callback several steps, the last exactly 1 and the only one
 * at or above 1.
 */
using System.Collections.Generic;
using UnityApp.Foundation;
using UnityEngine;
using Xunit;

public class FoundationTests
{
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
