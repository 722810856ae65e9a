/*
 * Checks depth ordering on floor 1: toys take their z from where they are put down,
 * Zorder.GetOrderedPosition clamps a point into a floor and offsets its z by layer, and the
 * repositioner spreads characters whose depths are too close. Toy finds playroom items, and
 * Standing builds a bare, inactive character registered with the repositioner so
 * RepositionCharacters can be called directly.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J08 depth ordering: toys on the playroom floor (floor 1), the Zorder rules and
/// CharRepositioning.</summary>
public class DepthTests
{
    static GameObject Toy(string name) { return Make.Find("BG/Game/Floors/Floor1/Playroom/" + name); }

    [Fact]
    public void AToyTakesItsDepthFromWhereItStandsAndATouchPicksTheToyInFront()
    {
        World.EnterFloor(1);
        GravityObject teddy = Toy("Teddy").GetComponent<GravityObject>(), ball = Toy("Ball").GetComponent<GravityObject>();
        // Put down in front of the ball (its bottom lower on the floor), the teddy is nearer.
        World.Drag(teddy.transform.position, new Vector3(2.8f, 12.1f, 0f));
        World.Run(0.5f);
        // While held the teddy's z is 5 lower than once it is put down, since release adds the 5
        // back.
        float held = teddy.transform.position.z;
        World.Release();
        Assert.Equal(held + 5f, teddy.transform.position.z, 3);
        // Lower on the floor means a smaller z, so the teddy ends nearer than the ball.
        Assert.True(teddy.transform.position.z < ball.transform.position.z);
        // A touch where the two overlap presses only the teddy, the one with the smaller z.
        World.Touch(new Vector3(2.8f, 12.4f, 0f));
        Assert.True(teddy.m_Pressed);
        Assert.False(ball.m_Pressed);
        World.Release();

        // Put down behind it, the ball is nearer and takes the touch.
        World.Drag(teddy.transform.position, new Vector3(2.8f, 12.6f, 0f));
        World.Release();
        Assert.True(teddy.transform.position.z > ball.transform.position.z);
        World.Touch(new Vector3(2.8f, 12.5f, 0f));
        Assert.True(ball.m_Pressed);
        Assert.False(teddy.m_Pressed);
        World.Release();
    }

    [Fact]
    public void ZorderClampsIntoTheFloorAndPutsTheElevatorLayerBehindEverything()
    {
        World.EnterFloor(1);
        Zorder order = App._Instance.m_Zorder;
        Rect r = Hospital.FloorRect(1);
        Vector3 idle = order.GetOrderedPosition(new Vector3(50f, 0f, 3f), ZLayer.Idle, 1);
        // x 50 is clamped to the floor's right edge and y 0 up to its bottom, and the given z of 3
        // is replaced by -10 for an idle object at the bottom.
        Assert.Equal(new Vector3(r.xMax, r.y, -10f), idle);
        // At the floor's top an idle object gets -4, so the lower it stands the smaller its z.
        Assert.Equal(-4f, order.GetOrderedPosition(new Vector3(r.x, r.yMax, 0f), ZLayer.Idle, 1).z, 3);
        // Layers then shift that z: Selected by -5, ForeGround by -10 and Elevator by +45.
        Assert.Equal(idle.z - 5f, order.GetOrderedPosition(idle, ZLayer.Selected, 1).z, 3);
        Assert.Equal(idle.z - 10f, order.GetOrderedPosition(idle, ZLayer.ForeGround, 1).z, 3);
        Assert.Equal(idle.z + 45f, order.GetOrderedPosition(idle, ZLayer.Elevator, 1).z, 3);
    }

    static Character Standing(float z, bool inGUI = false)
    {
        GameObject go = new GameObject("Character");
        // The object is made inactive before its components are added, so their Awake does not run
        // until it is activated.
        go.SetActive(false);
        go.transform.position = new Vector3(5f, 12f, z);
        Character c = go.AddComponent<Character>();
        go.AddComponent<Snapper>();
        c.m_InGUI = inGUI;
        // Registration is what lets RepositionCharacters find the character.
        App._Instance.m_Reposition.RegisterCharacter(c);
        return c;
    }

    [Fact]
    public void CharactersTooCloseInDepthArePushedApart()
    {
        World.EnterFloor(1);
        // a and b share a depth of -8, c is 0.2 lower, and inPanel is flagged as in the GUI.
        Character a = Standing(-8f), b = Standing(-8f), c = Standing(-8.2f), inPanel = Standing(-8f, true);
        App._Instance.m_Reposition.RepositionCharacters();
        float[] z = { a.transform.position.z, b.transform.position.z, c.transform.position.z };
        System.Array.Sort(z);
        // After repositioning each neighbouring pair is at least 0.12 apart and the largest z is
        // still -8, so the others were moved to smaller z.
        Assert.True(z[1] - z[0] >= 0.12f && z[2] - z[1] >= 0.12f);
        Assert.Equal(-8f, Mathf.Max(z));
        // The GUI character is left at -8.
        Assert.Equal(-8f, inPanel.transform.position.z);
    }
}
