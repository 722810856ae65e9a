using UnityEngine;
using Xunit;

/// <summary>J15: the rules SickMode rests on.</summary>
public class SicknessTests
{
    [Fact]
    public void AnAppliedConditionIsCuredOnlyByItsOwnHeal()
    {
        SickMode sick = null;
        Animator body = null, eyes = null;
        BubblesController bubbles = null;
        World.Load(() =>
        {
            // App only hands out the bubbles controller here; its managers stay asleep.
            GameObject app = new GameObject("App");
            app.SetActive(false);
            App._Instance = app.AddComponent<App>();
            bubbles = App._Instance.m_BubblesController = new GameObject("Bubbles").AddComponent<BubblesController>();
            GameObject c = new GameObject("Patient");
            body = c.AddComponent<Animator>();
            Transform head = c.transform;
            foreach (string n in "Body1/Spine1/Spine2/Spine3/Head 1".Split('/'))
            {
                Transform t = new GameObject(n).transform;
                t.SetParent(head);
                head = t;
            }
            GameObject e = new GameObject("Eyes"), m = new GameObject("Mouth");
            e.transform.SetParent(head);
            m.transform.SetParent(head);
            eyes = e.AddComponent<Animator>();
            m.AddComponent<Animator>();
            m.AddComponent<CharacterMouth>();
            c.AddComponent<Character>();
            sick = c.AddComponent<SickMode>();
        });

        sick.ApplyCondition(ConditionType.TeethAche, true);
        sick.Heal(ConditionType.Flu);
        Assert.True(sick.m_IsSick);
        Assert.Equal(ConditionType.TeethAche, sick.m_SickType);
        Assert.Equal((int)ConditionType.TeethAche - 1, body.GetInteger("SickIndex"));
        Assert.True(eyes.GetBool("InverseBlinking"));
        Assert.Single(bubbles.m_Characters);

        sick.Heal(ConditionType.TeethAche);
        Assert.False(sick.m_IsSick);
        Assert.Equal(-1, body.GetInteger("SickIndex"));
        Assert.False(eyes.GetBool("InverseBlinking"));
        Assert.Empty(bubbles.m_Characters);
    }
}
