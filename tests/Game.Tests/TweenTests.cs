/*
 * Tests the tween components by attaching them to an empty object made in World.Load, then
 * stepping time or sampling them directly. Begin starts a tween at once. A component added by hand
 * runs on the next time steps unless it is disabled.
 */
using UnityEngine;
using Xunit;

/// <summary>J26: tweens move, scale, turn or colour their target over time, with easing, delay and
/// a finished callback.</summary>
public class TweenTests
{
    /// <summary>
    /// Made inside World.Load, so the object belongs to the loaded scene.
    /// </summary>
    GameObject Box()
    {
        GameObject go = null;
        World.Load(() => go = new GameObject("Box"));
        return go;
    }

    [Fact]
    public void TweenPositionMovesToTheTargetAndCallsBackOnce()
    {
        GameObject go = Box();
        int finished = 0;
        // A 0.5 s move from zero to (4, 2, 0) puts x near 2 halfway; the range allows for easing.
        // By 0.75 s the object is at the target, the callback has run once, and the component has
        // turned itself off.
        TweenPosition.Begin(go, 0.5f, new Vector3(4f, 2f, 0f), Vector3.zero, () => finished++);
        World.Run(0.25f);
        Assert.InRange(go.transform.position.x, 1.5f, 2.5f);
        World.Run(0.5f);
        Assert.Equal(new Vector3(4f, 2f, 0f), go.transform.position);
        Assert.Equal(1, finished);
        Assert.False(go.GetComponent<TweenPosition>().enabled);
    }

    [Fact]
    public void DelayHoldsTheStartAndZeroDurationLandsAtOnce()
    {
        GameObject go = Box();
        // The move lasts 0.2 s after a 0.5 s delay. It is untouched at 0.4 s and done by 0.8 s,
        // since 0.5 + 0.2 = 0.7.
        TweenLocalPosition.Begin(go, 0.2f, 0.5f, Vector3.zero, Vector3.one);
        World.Run(0.4f);
        Assert.Equal(Vector3.zero, go.transform.localPosition);
        World.Run(0.4f);
        Assert.Equal(Vector3.one, go.transform.localPosition);

        // With zero duration, the end value is set inside Begin, before any time step.
        TweenScale.Begin(go, 0f, Vector3.one * 3f);
        Assert.Equal(Vector3.one * 3f, go.transform.localScale);
    }

    [Fact]
    public void PlayingBackwardsReturnsToFrom()
    {
        GameObject go = Box();
        TweenScale t = go.AddComponent<TweenScale>();
        t.from = Vector3.one;
        t.to = Vector3.one * 2f;
        t.duration = 0.2f;
        World.Run(0.3f);
        Assert.Equal(Vector3.one * 2f, go.transform.localScale);
        // Play(false) runs from the end back toward from. The scale is midway at 0.1 s and exactly
        // one by 0.3 s.
        t.Play(false);
        World.Run(0.1f);
        Assert.InRange(go.transform.localScale.x, 1.2f, 1.8f);
        World.Run(0.2f);
        Assert.Equal(Vector3.one, go.transform.localScale);
    }

    [Fact]
    public void EasingsKeepTheirEndPointsAndBounceReportsTheFirstImpact()
    {
        GameObject go = Box();
        TweenLocalPosition t = go.AddComponent<TweenLocalPosition>();
        // Turned off, so only the Sample calls below move the object.
        t.enabled = false;
        t.from = Vector3.zero;
        t.to = Vector3.right;
        foreach (UITweener.Method m in new[] { UITweener.Method.EaseIn, UITweener.Method.EaseOut, UITweener.Method.EaseInOut, UITweener.Method.BounceIn })
        {
            t.method = m;
            // Every easing must map factor 0 to from and factor 1 to to.
            t.Sample(0f, false);
            Assert.Equal(0f, go.transform.localPosition.x, 4);
            t.Sample(1f, true);
            Assert.Equal(1f, go.transform.localPosition.x, 4);
        }
        t.method = UITweener.Method.EaseIn;
        t.Sample(0.5f, false);
        // EaseIn starts slowly, so at factor 0.5 the object is less than halfway.
        Assert.True(go.transform.localPosition.x < 0.5f);

        int impacts = 0;
        t.method = UITweener.Method.BounceIn;
        t.duration = 1f;
        // onMaxValue fires the first time BounceIn reaches the target. Later bounces within the 1
        // s run do not fire it again.
        t.onMaxValue = () => impacts++;
        t.Reset();
        t.Play(true);
        World.Run(0.5f);
        Assert.Equal(1, impacts);
        World.Run(0.6f);
        Assert.Equal(1, impacts);
    }

    [Fact]
    public void TweenCameraRectAndTweenFillAmountBlendTheirTargets()
    {
        GameObject go = Box();
        Camera camera = go.AddComponent<Camera>();
        UnityEngine.UI.Image image = go.AddComponent<UnityEngine.UI.Image>();
        // The rect's height eases from 1 to 0.3, about 0.65 halfway. The fill goes from the
        // Image's current amount (1 by default) to 0.2, about 0.6 halfway.
        TweenCameraRect.Begin(go, 0.5f, new Rect(0f, 0f, 1f, 0.3f), new Rect(0f, 0f, 1f, 1f));
        TweenFillAmount.Begin(go, 0.5f, 0.2f);
        World.Run(0.25f);
        Assert.InRange(camera.rect.height, 0.55f, 0.75f);
        Assert.InRange(image.fillAmount, 0.5f, 0.7f);
        World.Run(0.5f);
        Assert.Equal(new Rect(0f, 0f, 1f, 0.3f), camera.rect);
        Assert.Equal(0.2f, image.fillAmount, 4);
    }
}
