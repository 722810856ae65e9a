/*
 * Exercises character behaviour on floor 1 through the World helper, which drives touches, drags,
 * releases and time steps against the hospital that each test enters for itself. Each test places
 * a character or baby, acts on it with the same input helpers a player would use, then reads
 * animator parameters, layers, expressions and audio state. AllOnLayer is shared by the
 * held-character tests to check a whole hierarchy's layer at once. The assertions follow the order
 * of the inputs and the time runs between them, so moving a check ahead of its World.Run can read
 * a state that has not changed yet.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J12: characters' faces, sounds, layers, blinking and bending, in the dressing room (floor 1).</summary>
public class CharacterTests
{
    /// <summary>Every part on the layer, but the hair trigger, which keeps its own.</summary>
    static bool AllOnLayer(GameObject go, int layer)
    {
        // GetComponentsInChildren with true includes inactive parts and the root's own Transform,
        // so a hidden child left on the wrong layer still fails the check.
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            if (t.gameObject.layer != layer && t.gameObject.layer != Characters.HairLayer) return false;
        return true;
    }

    [Fact]
    public void AHeldCharacterIsOnTheUILayerBendsWithTheDragAndLaughsAtTheFeather()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        // The start point is kept so every later drag step is measured from where the touch began,
        // not from the moving character.
        Vector3 at = c.transform.position;
        World.Touch(at);
        Assert.True(AllOnLayer(c.gameObject, (int)Layers.UI));
        // Fifteen moves of 0.1 carry the finger 1.5 units to the right in small, purely horizontal
        // steps, which is why the horizontal drag power must pass 0.3 while the vertical one stays
        // at zero.
        for (int i = 1; i <= 15; i++) World.Touch(at + new Vector3(0.1f * i, 0f, 0f));
        // Animator layer 3 must be fully weighted while the character is held; the third argument
        // of Assert.Equal is the precision in decimal places.
        Assert.Equal(1f, c.m_Animator.GetLayerWeight(3), 3);
        Assert.True(c.m_Animator.GetFloat("DragPowerHorizontal") > 0.3f);
        Assert.Equal(0f, c.m_Animator.GetFloat("DragPowerVertical"), 3);
        World.Release();
        Assert.True(AllOnLayer(c.gameObject, (int)Layers.Default));
        // Half a second after release the weight of layer 3 is back to zero, so the bend eases out
        // rather than outlasting the drop.
        World.Run(0.5f);
        Assert.Equal(0f, c.m_Animator.GetLayerWeight(3), 3);

        // The feather held to the face: a laugh at once, with its sound, and closed eyes.
        GameObject feather = Make.Find("BG/Game/Floors/Floor1/DressingRoom/Feather");
        Transform head = c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1");
        Animator eyes = head.Find("Eyes").GetComponent<Animator>();
        // The feather is brought onto the head and touched there again, and the laugh is checked
        // with no World.Run in between, so it must start at once.
        World.Drag(feather.transform.position, head.position);
        World.Touch(head.position);
        Assert.Equal(ExpressionType.Laugh, c.GetCurrentExpression());
        Assert.True(head.Find("Mouth").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Laugh"));
        Assert.True(c.IsPlayingSound());
        Assert.True(eyes.GetBool("Close"));
        // Moving the finger two units left takes the feather off the face, which reopens the eyes
        // while the finger is still down.
        World.Drag(head.position, head.position + new Vector3(-2f, 0f, 0f));
        Assert.False(eyes.GetBool("Close"));
        World.Release();
        World.Run(0.5f);
        Assert.Equal(ExpressionType.Neutral, c.GetCurrentExpression());
        Assert.False(c.IsPlayingSound());
    }

    [Fact]
    public void AFaceComesAThirdOfASecondLaterWithItsSoundAndTalkGoesOnUntilAnotherFace()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        c.PlayFacialExpression(ExpressionType.Wow);
        // At 0.25 s the face is not shown yet and at 0.35 s it is, which brackets the delay of
        // about a third of a second.
        World.Run(0.25f);
        Assert.Equal(ExpressionType.Neutral, c.GetCurrentExpression());
        Assert.False(c.IsPlayingSound());
        World.Run(0.1f);
        Assert.Equal(ExpressionType.Wow, c.GetCurrentExpression());
        Assert.True(c.m_AudioSource.GetComponent<AudioSource>().isPlaying);
        // The sound plays on a source parented to the character itself, so it follows the
        // character around.
        Assert.Same(c.transform, c.m_AudioSource.transform.parent);
        // By 0.85 s in all, the Wow face and its sound have ended on their own.
        World.Run(0.5f);
        Assert.Equal(ExpressionType.Neutral, c.GetCurrentExpression());
        Assert.False(c.IsPlayingSound());

        c.PlayFacialExpression(ExpressionType.Talk);
        // Talk is still shown after 1.5 s and its source loops, so talking lasts until another
        // face replaces it.
        World.Run(1.5f);
        Assert.Equal(ExpressionType.Talk, c.GetCurrentExpression());
        Assert.True(c.m_AudioSource.GetComponent<AudioSource>().loop);
        c.PlayFacialExpression(ExpressionType.Neutral);
        // Neutral stops the looping sound within 0.05 s, but the face is checked only 0.3 s later,
        // allowing for the same delay before a new face shows.
        World.Run(0.05f);
        Assert.False(c.IsPlayingSound());
        World.Run(0.3f);
        Assert.Equal(ExpressionType.Neutral, c.GetCurrentExpression());
    }

    [Fact]
    public void ACharacterStartsBlinkingAfterAShortRandomPauseAndAPregnantOneKeepsItsBelly()
    {
        Hospital h = World.EnterFloor(1);
        // Characters.Make builds the character directly, so blinking has not begun when the first
        // frame runs.
        Character c = Characters.Make(h, "Mother", h.Floor(1).transform, new Vector3(14.5f, 14.8f, 0f));
        // The flag is set before any frame runs, which the belly scale checks below rely on.
        c.m_IsPregnant = true;
        Animator eyes = c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Eyes").GetComponent<Animator>();
        // After one frame at 60 fps the eye animator is still disabled because blinking waits for
        // a random pause.
        World.Run(1f / 60f);
        Assert.False(eyes.enabled);
        World.Run(0.75f);
        Assert.True(eyes.enabled);
        // The eyes run at a speed between 0.85 and 1.1, so each character blinks at a slightly
        // different rate.
        Assert.InRange(eyes.speed, 0.85f, 1.1f);
        Assert.True(c.m_Animator.enabled);
        // Spine1 is scaled by 1.2 and Spine2 under it by 0.8; since scales multiply, parts below
        // Spine2 end at 0.96, close to normal size.
        Assert.Equal(Vector3.one * 1.2f, c.transform.Find("Body1/Spine1").localScale);
        Assert.Equal(Vector3.one * 0.8f, c.transform.Find("Body1/Spine1/Spine2").localScale);
    }

    [Fact]
    public void AWornItemOnTheDraggedLayerGoesBackToItWhenTheCharacterIsPutDown()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        MountRefactor hat = Make.Find("BG/Game/Floors/Floor1/DressingRoom/Hat").GetComponent<MountRefactor>();
        World.Drag(hat.transform.position, c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1").position);
        World.Release();
        Assert.True(hat.m_IsMounted);
        // The layer is forced to Dragged after mounting, to check that picking up and putting down
        // the character restores that layer rather than Default.
        hat.gameObject.layer = (int)Layers.Dragged;

        World.Touch(c.transform.position);
        Assert.True(AllOnLayer(c.gameObject, (int)Layers.UI));
        World.Release();
        // On release the hat returns to Dragged while the body goes to Default, and the
        // character's mount list ends empty.
        Assert.Equal((int)Layers.Dragged, hat.gameObject.layer);
        Assert.Equal((int)Layers.Default, c.transform.Find("Body1").gameObject.layer);
        Assert.Empty(c.m_MountObjects);
    }

    [Fact]
    public void ABabySitsWhereItIsPutDownAndItsMouthPlaysWithItsSound()
    {
        Hospital h = World.EnterFloor(1);
        Baby b = Characters.MakeBaby(h, "Baby", h.Floor(1).transform, new Vector3(14.5f, 13.7f, 0f));
        // One frame is run after creating the baby so it has been updated before the drag starts.
        World.Run(1f / 60f);
        Animator body = b.GetComponent<Animator>();
        World.Drag(b.transform.position, b.transform.position + new Vector3(1f, 1f, 0f));
        Assert.False(body.GetBool("Sit"));
        World.Release();
        // Sit stays false during the drag and turns true only at release.
        Assert.True(body.GetBool("Sit"));

        b.PlayMouthAnimation(BabyEmotion.Eat);
        Assert.True(b.m_Emotion.GetCurrentAnimatorStateInfo(0).IsName("Eat"));
        // The eat sound is read as the last child of the shared sounds object, so the check relies
        // on the newest one-shot source being added there.
        AudioSource shot = App._Instance.m_Sounds.transform.GetChild(App._Instance.m_Sounds.transform.childCount - 1).GetComponent<AudioSource>();
        Assert.Equal("Eat", shot.clip.name);
        Assert.True(shot.isPlaying);
        BabyMouth mouth = b.m_Emotion.GetComponent<BabyMouth>();
        mouth.SetMouthSprite(2);
        // SetMouthSprite(2) must show the third entry of the baby's mouth sprites on the mouth's
        // renderer.
        Assert.Same(b.m_MouthSprites[2], mouth.GetComponent<SpriteRenderer>().sprite);
    }
}
