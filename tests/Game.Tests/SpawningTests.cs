using UnityEngine;
using Xunit;

/// <summary>J21: timed objects deactivate or destroy themselves after their delay.</summary>
public class SpawningTests
{
    [Fact]
    public void TimedObjectsGoAwayAfterTheirDelay()
    {
        GameObject destroyed = null, deactivated = null;
        World.Load(() =>
        {
            destroyed = new GameObject("Smoke");
            destroyed.AddComponent<DestroyAfterDelay>().m_Delay = 0.5f;
            deactivated = new GameObject("Sparkle");
            deactivated.AddComponent<DeactivateAfterDelay>().m_Delay = 1f;
        });
        World.Run(0.4f);
        Assert.True(destroyed);
        Assert.True(deactivated.activeSelf);
        World.Run(0.2f);
        Assert.False(destroyed);
        Assert.True(deactivated.activeSelf);
        World.Run(0.5f);
        Assert.False(deactivated.activeSelf);
    }
}
