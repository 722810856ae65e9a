/*
 * Spawns a patient on floor 1 and gives it a tenth of a second to start. It then applies a
 * condition through SickMode and checks the body animator, the eye animator and the bubble list,
 * first while the patient is sick and again once it is cured.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J15: the rules SickMode rests on, on a character of the player's hospital.</summary>
public class SicknessTests
{
    [Fact]
    public void AnAppliedConditionIsCuredOnlyByItsOwnHeal()
    {
        Hospital h = World.EnterFloor(1);
        // Placed at x 12, 4.6 above the bottom y of floor 1's rect.
        Character c = Characters.Make(h, "Patient", h.Floor(1).transform, new Vector3(12f, Hospital.FloorRect(1).y + 4.6f, 0f));
        World.Run(0.1f);
        SickMode sick = c.m_SickMode;
        Animator body = c.GetComponent<Animator>();
        BubblesController bubbles = App._Instance.m_BubblesController;

        sick.ApplyCondition(ConditionType.TeethAche, true);
        // Healing a different condition leaves the patient sick.
        sick.Heal(ConditionType.Flu);
        Assert.True(sick.m_IsSick);
        Assert.Equal(ConditionType.TeethAche, sick.m_SickType);
        // SickIndex is the condition's enum value minus one, and it becomes -1 once the patient is
        // cured.
        Assert.Equal((int)ConditionType.TeethAche - 1, body.GetInteger("SickIndex"));
        Assert.True(c.m_EyeAnimator.GetBool("InverseBlinking"));
        // While sick, the character is listed in the bubbles controller, and curing it removes it
        // from that list.
        Assert.Contains(bubbles.m_Characters, s => s.m_Character == c);

        sick.Heal(ConditionType.TeethAche);
        Assert.False(sick.m_IsSick);
        Assert.Equal(-1, body.GetInteger("SickIndex"));
        Assert.False(c.m_EyeAnimator.GetBool("InverseBlinking"));
        Assert.DoesNotContain(bubbles.m_Characters, s => s.m_Character == c);
    }
}
