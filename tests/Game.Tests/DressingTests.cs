/*
 * Covers clothes taken from the floor 1 rail and put on characters, the rail's sliding hangers,
 * the cast body and the logo machine. A test builds the floor, places a character with
 * World.Character, then moves pieces by simulated drags. It then checks the character's part
 * slots, clothes index, sprites and body texture, and the pieces' parents and hangers. Pieces are
 * found by object name among all ClothesSnapper instances, including inactive ones, because a worn
 * piece is deactivated. PutOn is the shared two-step move: pull down off the hanger, then drag
 * onto the character.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J14: clothes from the dressing room's rail (floor 1) put on characters; the logo machine.</summary>
public class DressingTests
{
    /// <summary>
    /// Reads component T from a child of the dressing room, given its path below the room.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        return Make.Find("BG/Game/Floors/Floor1/DressingRoom/" + name).GetComponent<T>();
    }

    static ClothesSnapper Clothes(string name)
    {
        // Passing true includes inactive objects, so worn pieces are found too. The first name
        // match wins, and null comes back if nothing matches.
        foreach (ClothesSnapper c in Object.FindObjectsOfType<ClothesSnapper>(true))
            if (c.name == name) return c;
        return null;
    }

    [Fact]
    public void AShirtTakenFromTheRailIsPutOnACharacter()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        ClothesSnapper shirt = Clothes("TShirt");
        ClothesSnapperHolder hanger = Find<ClothesSnapperHolder>("Rail/Hanger0");
        // Before any drag, the shirt's m_Parent is rail hanger 0.
        Assert.Same(hanger, shirt.m_Parent);

        // Drawn along the rail it slides its hanger; pulled down off it, it comes away and follows
        // the finger.
        Vector3 at = shirt.transform.position;
        // A sideways drag of 0.3 moves the hanger by the same 0.3 and leaves it on the rail at y
        // 17.8.
        World.Drag(at, at + new Vector3(-0.3f, 0f, 0f));
        Assert.Equal(at.x - 0.3f, hanger.transform.position.x, 2);
        Assert.Equal(17.8f, hanger.transform.position.y, 2);
        at += new Vector3(-0.3f, 0f, 0f);
        // A pull of 1.5 downward unlinks both ways: the hanger's snap object and the shirt's
        // parent become null.
        World.Drag(at, at + new Vector3(0f, -1.5f, 0f));
        Assert.Null(hanger.m_SnapObject);
        Assert.Null(shirt.m_Parent);
        // Off the rail, the shirt follows the finger to the character's x within 0.1.
        World.Drag(at + new Vector3(0f, -1.5f, 0f), c.transform.position);
        Assert.Equal(c.transform.position.x, shirt.transform.position.x, 1);
        World.Release();

        // On release the shirt becomes the character's upper part, is hidden, and is parented to
        // the character.
        Assert.Same(shirt.gameObject, c.m_UpperPart);
        Assert.False(shirt.gameObject.activeSelf);
        Assert.Same(c.transform, shirt.transform.parent);
        ClothesParameter p = App._Instance.m_Clothes.GetParameters("TShirt");
        // The upper ID is the index of the shirt's parameters in the clothes list, and the arm
        // sprite and body texture come from those same parameters.
        Assert.Equal(App._Instance.m_Clothes.m_Clothes.IndexOf(p), c.m_ClothesUpperID);
        Assert.Same(p.m_Sprite1, c.m_ArmRightSprite1.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(p.m_BodyTexture, c.m_BodySkin.GetComponent<Renderer>().material.GetTexture("_MainTex"));
        // About a third of a second later, the character shows a smile.
        World.Run(0.35f);
        Assert.Equal(ExpressionType.Smile, c.GetCurrentExpression());
    }

    /// <summary>A piece is pulled off its hanger and dropped on the character.</summary>
    static void PutOn(ClothesSnapper piece, Character c)
    {
        // The second drag starts where the first ended, 1.5 below the piece, so the piece has left
        // its hanger before it is carried.
        Vector3 at = piece.transform.position;
        World.Drag(at, at + new Vector3(0f, -1.5f, 0f));
        World.Drag(at + new Vector3(0f, -1.5f, 0f), c.transform.position);
        World.Release();
    }

    [Fact]
    public void ANewPieceReplacesWhatItCoversWhichComesOffPacked()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f);
        ClothesSnapper shirt = Clothes("TShirt"), overall = Clothes("Overall"), jeans = Clothes("Jeans");
        PutOn(shirt, c);
        PutOn(overall, c);
        // The overall takes the upper slot and sets full body. The replaced shirt comes back
        // active, packed and with its collider on, so it can be picked again.
        Assert.Same(overall.gameObject, c.m_UpperPart);
        Assert.True(c.m_HasFullBody);
        Assert.True(shirt.gameObject.activeSelf);
        Assert.True(shirt.transform.Find("ClothesPacked").gameObject.activeSelf);
        Assert.True(shirt.GetComponent<BoxCollider2D>().enabled);
        // It is let down in front of the character.
        World.Run(0.3f);
        // After 0.3 s it sits exactly at the character's position with z reduced by 0.1.
        Assert.Equal(c.transform.position - new Vector3(0f, 0f, 0.1f), shirt.transform.position);

        // Trousers take the lower half: the overall comes off and the upper half is bare.
        PutOn(jeans, c);
        // The jeans fill the lower slot and clear the upper slot and full body. The overall
        // returns, the arm sprite is emptied, and the leg sprite is set.
        Assert.Same(jeans.gameObject, c.m_LowerPart);
        Assert.Null(c.m_UpperPart);
        Assert.False(c.m_HasFullBody);
        Assert.True(overall.gameObject.activeSelf);
        Assert.Null(c.m_ArmRightSprite1.GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(c.m_LegRightSprite1.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void ClothesHangBackOnAnEmptyHangerAndHangersSlideAlongTheRailPushingTheirNeighbours()
    {
        World.EnterFloor(1);
        ClothesHolderLine rail = Find<ClothesHolderLine>("Rail");
        ClothesSnapper overall = Clothes("Overall"), jeans = Clothes("Jeans");
        // Hanger 3 of the rail is the one this test uses as empty.
        ClothesSnapperHolder empty = rail.m_Holders[3];
        Vector3 at = overall.transform.position;
        World.Drag(at, at + new Vector3(0f, -1.5f, 0f));
        // The overall is released 0.5 below that hanger.
        World.Drag(at + new Vector3(0f, -1.5f, 0f), empty.transform.position + new Vector3(0f, -0.5f, 0f));
        World.Release();
        World.Run(0.5f);
        Assert.Same(overall, empty.m_SnapObject);
        Assert.Same(empty.transform, overall.transform.parent);
        // Hung, it is the hanger's snap object and child, and its GravityObject may not be
        // dragged.
        Assert.False(overall.GetComponent<GravityObject>().m_CanDrag);

        // The jeans' hanger is slid to the end: the one ahead stops at the end, it stops 0.05 of
        // the rail before it.
        at = jeans.transform.position;
        // Dragging a hung piece 1.2 along the rail slides its hanger. The rail's sound is on, with
        // volume above 0, only until release.
        World.Drag(at, at + new Vector3(1.2f, 0f, 0f));
        Assert.True(rail.m_Audio.enabled);
        Assert.True(rail.m_Audio.volume > 0f);
        World.Release();
        Assert.False(rail.m_Audio.enabled);
        // With a rail span of 4, hanger 0 stops at the end and hanger 1 stops 0.2 short of it.
        float length = rail.m_HolderEnd.position.x - rail.m_HolderStart.position.x;
        Assert.Equal(rail.m_HolderEnd.position.x, rail.m_Holders[0].transform.position.x, 2);
        Assert.Equal(rail.m_HolderEnd.position.x - 0.05f * length, rail.m_Holders[1].transform.position.x, 2);
        // The jeans stay on hanger 1 throughout.
        Assert.Same(rail.m_Holders[1], jeans.m_Parent);
    }

    [Fact]
    public void TheCastBodyPutsItsPartsOnTheBonesHealsFracturesAndGivesThemBackWhenReplaced()
    {
        Hospital h = World.EnterFloor(1);
        Character c = World.Character(h, 1, 14.5f, ConditionType.BrokenLeg);
        CastClothesSnapper cast = (CastClothesSnapper)Clothes("CastBody");
        Transform parts = cast.transform.Find("Parts");
        // Before it is worn, the cast shows its packed child.
        Assert.True(cast.transform.Find("ClothesPacked").gameObject.activeSelf);
        // The shoes are taken from the character's shoe trigger before the cast goes on.
        Shoes shoes = c.transform.Find("ShoeTrigger").GetComponent<ShoeTrigger>().m_CurrentShoe;

        Transform head = parts.Find("Head"), foot = parts.Find("LeftFoot");
        // One drag straight from the cast to the character, with no pull-down step as in PutOn.
        World.Drag(cast.transform.position, c.transform.position);
        World.Release();
        Assert.Same(cast.gameObject, c.m_UpperPart);
        // Wearing the cast clears the sick state, moves the head and left foot parts onto the
        // matching bones, and hides both shoes.
        Assert.False(c.m_SickMode.m_IsSick);
        Assert.Same(c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1"), head.parent);
        Assert.Same(c.transform.Find("Body1/LeftLeg1 1/LeftLeg2 1/LeftLeg3 1"), foot.parent);
        Assert.False(shoes.m_LeftShoe.gameObject.activeSelf);
        Assert.False(shoes.m_RightShoe.gameObject.activeSelf);

        // The shirt replaces the cast: the cast is shown again, its parts return under Parts, and
        // the shoes reappear.
        PutOn(Clothes("TShirt"), c);
        Assert.True(cast.gameObject.activeSelf);
        Assert.Same(parts, head.parent);
        Assert.Same(parts, foot.parent);
        Assert.True(shoes.m_LeftShoe.gameObject.activeSelf);
        Assert.True(shoes.m_RightShoe.gameObject.activeSelf);
    }

    [Fact]
    public void TheMachinesArrowsSlideTheNextLogoInFromTheirSideAndScrollTheShirts()
    {
        World.EnterFloor(1);
        ClothesMashineLogos logos = Find<ClothesMashineLogos>("ClothesMachine/Logos");
        Material shirts = Find<Renderer>("ClothesMachine/Shirts").material;
        const string Machine = "BG/Game/Floors/Floor1/DressingRoom/ClothesMachine/";
        // The Right arrow moves to logo 1, which settles on the holder's position. Logo 0 is
        // hidden, and the shirts' texture offset falls by 1 to -1.
        World.Click(Machine + "Right");
        World.Run(0.5f);
        Assert.Equal(1, logos.GetIndex());
        Assert.False(logos.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(logos.transform.position, logos.transform.GetChild(1).position);
        Assert.Equal(-1f, shirts.mainTextureOffset.x, 3);

        // Left from the first logo wraps to the last, which comes in from the right.
        World.Click(Machine + "Left");
        World.Run(0.5f);
        World.Click(Machine + "Left");
        Transform last = logos.transform.GetChild(3);
        Assert.Equal(3, logos.GetIndex());
        // Right after the second click, logo 3 starts 0.85 to the right. Half a second later it is
        // in place, and the offset has gone -1 +1 +1 to 1.
        Assert.Equal(logos.transform.position.x + 0.85f, last.position.x, 3);
        World.Run(0.5f);
        Assert.Equal(logos.transform.position, last.position);
        Assert.Equal(1f, shirts.mainTextureOffset.x, 3);
    }
}
