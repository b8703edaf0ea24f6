/*
 * Drives the Actions coroutines frame by frame through Engine and checks that moves, zooms, fades
 * and rotations end exactly at their targets and call back when done.
 */
using UnityEngine;
using Xunit;

public class ActionsTests
{
    [Fact]
    public void TweensReachTheirTargetsOverFramesAndCallBack()
    {
        Engine.Clear();
        var go = new GameObject("tweened");
        var runner = go.AddComponent<TapToPlay>();
        go.AddComponent<SpriteRenderer>();
        int done = 0;
        runner.StartCoroutine(Actions._Move(go, new Vector3(3, 0, 0), 0.5f, () => done++));
        runner.StartCoroutine(Actions._ZoomTo(go, new Vector3(2, 2, 2), 0.5f, () => done++));
        runner.StartCoroutine(Actions._FadeTo(go, 0, 0.5f, () => done++));
        Color faded = new Color(1, 1, 1, 1);
        // Color is a value type, so the faded value comes back through the setter lambda and not
        // through the variable passed in.
        runner.StartCoroutine(Actions._FadeTo(faded, 0, 0.5f, () => done++, c => faded = c));
        Engine.Step();
        // One frame in, x has left 0 but not reached 3, so the move is spread over several frames.
        Assert.InRange(go.transform.localPosition.x, 0.01f, 1);
        Engine.Run(0.6f);
        Assert.Equal(3, go.transform.localPosition.x, 3);
        Assert.Equal(2, go.transform.localScale.y, 3);
        Assert.Equal(0, go.GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal(0, faded.a, 3);
        Assert.Equal(4, done);
    }

    [Fact]
    public void RotateToAndRotateByEndAtTheTargetRotation()
    {
        Engine.Clear();
        var go = new GameObject("rotated");
        var runner = go.AddComponent<TapToPlay>();
        runner.StartCoroutine(Actions._RotateTo(go, new Vector3(0, 0, 90), 0.25f));
        Engine.Run(0.5f);
        Quaternion expected = Quaternion.Euler(0, 0, 90);
        Assert.Equal(expected.z, go.transform.rotation.z, 3);
        Assert.Equal(expected.w, go.transform.rotation.w, 3);

        // RotateBy adds to the 90 degrees reached before, giving 90 + 45 = 135 degrees, whose
        // quaternion has z about 0.924 and w about 0.383.
        runner.StartCoroutine(Actions._RotateBy(go, new Vector3(0, 0, 45), 0.25f));
        Engine.Run(0.5f);
        expected = Quaternion.Euler(0, 0, 135);
        Assert.Equal(expected.z, go.transform.rotation.z, 3);
        Assert.Equal(expected.w, go.transform.rotation.w, 3);
    }
}
