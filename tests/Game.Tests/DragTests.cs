/*
 * Drives the game through the World helpers. Each test enters a floor, moves objects with
 * simulated drags, touches and releases, advances time with Run, and then checks positions,
 * rotations, flags and parents. Toys are looked up by scene path only after EnterFloor has built
 * the floor. A dropped toy starts to fall only once Release is called, and it is parented to
 * whatever it lands on. Landing heights are written as the shared base 13.5 plus an offset for
 * each toy, such as 0.35 for the teddy and 0.1 for the tray.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

/// <summary>J07 drag, drop, fall and throw, on the playroom's toys (floor 1) and the elevator.</summary>
public class DragTests
{
    /// <summary>
    /// Make.Find takes a full scene path, so only the child's name under the floor 1 playroom is
    /// added here.
    /// </summary>
    static GameObject Toy(string name) { return Make.Find("BG/Game/Floors/Floor1/Playroom/" + name); }
    /// <summary>
    /// Looked up again on each read, so it refers to the ground of the floor the current test
    /// entered. Parents are compared to it with Assert.Same, so it must be the very same transform.
    /// </summary>
    static Transform Ground { get { return Make.Find("BG/Game/Floors/Floor1/GroundLeft").transform; } }

    [Fact]
    public void APickedToyFollowsTheFingerAndFallsOntoTheFloorUnderIt()
    {
        World.EnterFloor(1);
        GravityObject teddy = Toy("Teddy").GetComponent<GravityObject>();
        // The teddy is grabbed 0.1 right of its centre and keeps that offset to the finger, so a
        // finger at x 5 puts it at x 4.9.
        World.Drag(teddy.transform.position + new Vector3(0.1f, 0f, 0f), new Vector3(5f, 17f, 0f));
        // Half a second lets the held toy catch up with the finger before its position is read.
        World.Run(0.5f);
        // Held a moment, it rides the pick offset (0.2) above the point where it was grabbed.
        Assert.Equal(4.9f, teddy.transform.position.x, 2);
        Assert.Equal(17.2f, teddy.transform.position.y, 2);
        World.Release();
        // Falling starts at the release itself, with no time run in between.
        Assert.True(teddy.m_IsFalling);
        World.Run(1f);
        Assert.False(teddy.m_IsFalling);
        // One second is enough to land. It rests at 13.5 plus 0.35, takes the ground strip as
        // parent, and the gravity manager's falling list is empty again.
        Assert.Equal(13.5f + 0.35f, teddy.transform.position.y, 2);
        Assert.Same(Ground, teddy.transform.parent);
        Assert.Empty(App._Instance.m_Gravity.m_FallingObjects);
    }

    [Fact]
    public void AFastReleaseThrowsTheStretcherWhichRollsOnAndStopsKeepingItsPartsDepth()
    {
        World.EnterFloor(1);
        Stretchers stretcher = Toy("Stretcher").GetComponent<Stretchers>();
        Transform pillow = stretcher.transform.Find("Pillow");
        AudioSource wheels = stretcher.GetComponent<AudioSource>();
        // Both depths are taken before any drag. Afterwards the stretcher's own z must differ
        // while the pillow's world z must not.
        float pillowZ = pillow.position.z, z = stretcher.transform.position.z;

        // Moved slowly, it stays where it is let go.
        Vector3 from = stretcher.transform.position;
        // One unit over 30 steps is too slow a release to throw, so the x read right after release
        // still holds a second later.
        World.Drag(from, from + new Vector3(1f, 0f, 0f), 30);
        World.Run(0.2f);
        World.Release();
        float x = stretcher.transform.position.x;
        World.Run(1f);
        Assert.Equal(x, stretcher.transform.position.x, 3);

        from = stretcher.transform.position;
        // Three units over only 5 steps, released at once, is fast enough to throw.
        World.Drag(from, from + new Vector3(3f, 0f, 0f), 5);
        World.Release();
        x = stretcher.transform.position.x;
        World.Run(0.3f);
        // Within 0.3 s after release it has rolled more than 0.5 on, and its wheel sound is
        // playing.
        Assert.True(stretcher.transform.position.x > x + 0.5f);
        Assert.True(wheels.isPlaying);
        World.Run(3f);
        // The position is read again after another half second: an unchanged x shows that it has
        // stopped, not that it was caught mid-roll.
        float end = stretcher.transform.position.x;
        World.Run(0.5f);
        Assert.Equal(end, stretcher.transform.position.x, 3);
        Assert.True(end > x + 2f);
        Assert.False(wheels.isPlaying);
        Assert.Same(Ground, stretcher.transform.parent);
        // A precision of 1 decimal still sees the stretcher's new depth on the ground, while the
        // pillow's world z is held to 3 decimals.
        Assert.NotEqual(z, stretcher.transform.position.z, 1);
        Assert.Equal(pillowZ, pillow.position.z, 3);
    }

    [Fact]
    public void AToyDroppedOnTheTrayRidesWithItUntilPickedAgain()
    {
        World.EnterFloor(1);
        GravityObject teddy = Toy("Teddy").GetComponent<GravityObject>();
        Transform tray = Toy("Tray").transform, top = tray.Find("Top");
        // The teddy is dropped 0.2 above the tray's Top child.
        World.Drag(teddy.transform.position, top.position + new Vector3(0f, 0.2f, 0f));
        World.Release();
        World.Run(0.5f);
        Assert.Same(top, teddy.transform.parent);
        Assert.True(teddy.m_IsHolding);
        // It rests on the tray with the same 0.35 offset it has on the ground, and it is marked as
        // held.
        Assert.Equal(top.position.y + 0.35f, teddy.transform.position.y, 2);

        // The teddy's offset from the tray is recorded before the tray is moved, so the ride can
        // be checked after the tray lands.
        Vector3 onTray = teddy.transform.position - tray.position;
        // Only the tray is grabbed here. The teddy moves solely because it is a child of Top.
        World.Drag(tray.position, tray.position + new Vector3(-1.5f, 2f, 0f));
        World.Release();
        World.Run(1f);
        // The tray lands at 13.5 plus 0.1, and the teddy's x and y offset from it are unchanged.
        Assert.Equal(13.5f + 0.1f, tray.position.y, 2);
        Assert.Equal(onTray.x, (teddy.transform.position - tray.position).x, 2);
        Assert.Equal(onTray.y, (teddy.transform.position - tray.position).y, 2);

        // Picking the teddy off the tray clears m_IsHolding, and after landing its parent is the
        // ground again.
        World.Drag(teddy.transform.position, teddy.transform.position + new Vector3(1.5f, 1f, 0f));
        World.Release();
        World.Run(1f);
        Assert.False(teddy.m_IsHolding);
        Assert.Same(Ground, teddy.transform.parent);
    }

    [Fact]
    public void TheGroundUnderAToyOverhangingItsEndIsFound()
    {
        World.EnterFloor(1);
        GravityObject teddy = Toy("Teddy").GetComponent<GravityObject>();
        // Its left and middle rays pass the ground strip's end (x -1) and meet nothing; its right one meets the strip.
        teddy.transform.position = new Vector3(-1.1f, 17f, teddy.transform.position.z);
        // GetGroundObject is called directly with no time run, so the ground must be found from
        // this position alone.
        Assert.Same(Ground.gameObject, teddy.GetGroundObject());
    }

    [Fact]
    public void AnObjectThatMayNotBeDraggedStillTakesATap()
    {
        World.EnterFloor(0);
        GameObject pack = Make.Find("BG/Game/Floors/Floor0/Pack");
        // The pack is barred from dragging, but a tap on it must still act.
        pack.GetComponent<MovingObject>().m_CanDrag = false;
        World.Tap(pack);
        World.Run(1f);
        // A UnityEngine.Object tests false once destroyed, so this checks that the tap removed the
        // pack within a second.
        Assert.False(pack);
    }

    [Fact]
    public void OnlyToysThatMayChangeFloorRideTheElevator()
    {
        Hospital h = World.EnterFloor(1);
        Transform elevator = h.m_Elevator.transform;
        GravityObject ball = Toy("Ball").GetComponent<GravityObject>(), teddy = Toy("Teddy").GetComponent<GravityObject>();
        // Only the teddy is barred from changing floor. The ball keeps its setting.
        teddy.m_CanChangeFloor = false;
        // Both toys are first put down near the elevator's side before the view moves.
        World.Drag(ball.transform.position, new Vector3(16.5f, 12.2f, 0f));
        World.Release();
        World.Drag(teddy.transform.position, new Vector3(15.5f, 12.2f, 0f));
        World.Release();
        // A drag on the empty wall brings the elevator into view.
        World.Drag(new Vector3(17f, 18f, 0f), new Vector3(6f, 18f, 0f));
        World.Run(0.5f);
        World.Release();
        World.Run(1f);

        // Dropped again further right, on the elevator now in view: the ball is parented to it,
        // and the teddy, which may not change floor, is not.
        World.Drag(ball.transform.position, new Vector3(19.6f, 12.2f, 0f));
        World.Release();
        World.Drag(teddy.transform.position, new Vector3(20.4f, 12.2f, 0f));
        World.Release();
        Assert.Same(elevator, ball.transform.parent);
        Assert.NotSame(elevator, teddy.transform.parent);
        float ballY = ball.transform.position.y, teddyY = teddy.transform.position.y;

        // The Down button moves the elevator a floor down. After 3 s the ball has moved down by
        // floor 1's rect y and reports floor 0, while the teddy stays at its height.
        World.Click("BG/Game/App/GUI/Down/Down");
        World.Run(3f);
        Assert.Equal(ballY - Hospital.FloorRect(1).y, ball.transform.position.y, 2);
        Assert.Equal(0, ball.m_Floor);
        Assert.Equal(teddyY, teddy.transform.position.y, 2);
    }

    [Fact]
    public void AHitOnTheElevatorParentsOnlyAToyThatMayChangeFloor()
    {
        Hospital h = World.EnterFloor(1);
        Transform elevator = h.m_Elevator.transform;
        GravityObject teddy = Toy("Teddy").GetComponent<GravityObject>();
        // A real hit is taken by casting down from 3.05 above the elevator's pivot with the
        // teddy's own mask, and the assert confirms that it struck the elevator.
        RaycastHit2D hit = Physics2D.Raycast(elevator.position + new Vector3(0f, 3.05f, 0f), Vector2.down, 100f, teddy.m_Mask);
        Assert.Same(elevator, hit.transform);
        teddy.m_CanChangeFloor = false;
        // ApplyGravity is given this hit as the only candidate. With m_CanChangeFloor false it
        // does not parent the teddy, and the identical call after setting the flag does.
        App._Instance.m_Gravity.ApplyGravity(teddy, new List<RaycastHit2D> { hit }, hit, false);
        Assert.NotSame(elevator, teddy.transform.parent);
        teddy.m_CanChangeFloor = true;
        App._Instance.m_Gravity.ApplyGravity(teddy, new List<RaycastHit2D> { hit }, hit, false);
        Assert.Same(elevator, teddy.transform.parent);
    }

    [Fact]
    public void TheBottleStandsOnTheShelfLiesOnTheFloorAndIsPushedOntoTheShelfFromItsEdge()
    {
        World.EnterFloor(1);
        AngleDependingOnGround bottle = Toy("Bottle").GetComponent<AngleDependingOnGround>();
        Transform shelf = Toy("Shelf").transform;
        // Untouched, the bottle stands upright on the shelf at 0 degrees.
        World.Run(0.5f);
        Assert.Equal(0f, bottle.transform.eulerAngles.z, 1);

        // Put down on the floor, it lies at 90 degrees, its bottom line is 0.8 wide, and the
        // ground is its parent.
        World.Drag(bottle.transform.position, new Vector3(5.5f, 12.6f, 0f));
        World.Release();
        World.Run(1f);
        Assert.Equal(90f, bottle.transform.eulerAngles.z, 1);
        Assert.Equal(0.8f, bottle.m_Bottom.m_Width, 2);
        Assert.Same(Ground, bottle.transform.parent);

        // Let go with its right side past the shelf's end (x 7.9), it slides back onto the shelf.
        World.Drag(bottle.transform.position, new Vector3(7.85f, 16.2f, 0f));
        // It is held for half a second so that it reaches the finger before it is let go.
        World.Run(0.5f);
        World.Release();
        World.Run(1f);
        Assert.Same(shelf, bottle.transform.parent);
        Assert.Equal(0f, bottle.transform.eulerAngles.z, 1);
        // Pushed back, its right side ends exactly at the shelf end 7.9, its bottom centre is at y
        // 15.15, and it stands upright again.
        Assert.Equal(7.9f, bottle.m_Bottom.GetRightSidePoint().x, 2);
        Assert.Equal(15.15f, bottle.m_Bottom.GetCenterPoint().y, 2);
    }

    [Fact]
    public void PickedAndLandedToysTurnAndResize()
    {
        World.EnterFloor(1);
        Transform book = Toy("Book").transform;
        World.Drag(book.position, new Vector3(4.5f, 15f, 0f));
        World.Release();
        // The book lies at 90 degrees once landed. A touch turns it to 0 and the release turns it
        // back to 90, both with no time run.
        World.Run(1f);
        Assert.Equal(90f, book.eulerAngles.z, 1);
        World.Touch(book.position);
        Assert.Equal(0f, book.eulerAngles.z, 1);
        World.Release();
        Assert.Equal(90f, book.eulerAngles.z, 1);

        BoxCollider2D blanket = Toy("Blanket").GetComponent<BoxCollider2D>();
        // While held, the blanket's collider is 0.5 by 0.5; once released, it is 1 by 0.3.
        World.Touch(blanket.transform.position);
        Assert.Equal(new Vector2(0.5f, 0.5f), blanket.size);
        World.Release();
        Assert.Equal(new Vector2(1f, 0.3f), blanket.size);

        // Let go at the floor's end, its foot line (1 wide) reaches past its held box (0.5): the ground is under it.
        World.Carry(blanket.gameObject, new Vector3(-1f, 18f, 0f));
        World.Run(2f);
        Assert.Same(Ground, blanket.transform.parent);
        Assert.Equal(13.5f + 0.15f, blanket.transform.position.y, 2);
    }

    [Fact]
    public void TheBallBouncesWhenDroppedFromHighAndTheSpotlightFollowsIt()
    {
        World.EnterFloor(1);
        YogaBall ball = Toy("Ball").GetComponent<YogaBall>();
        // The same ball gets a different fall method at release: a short 0.8 drop eases in, and a
        // drop from y 18 bounces.
        World.Drag(ball.transform.position, ball.transform.position + new Vector3(0f, 0.8f, 0f));
        World.Release();
        Assert.Equal(UITweener.Method.EaseIn, ball.m_FallMethod);
        World.Run(1f);

        World.Drag(ball.transform.position, new Vector3(5f, 18f, 0f));
        World.Release();
        Assert.Equal(UITweener.Method.BounceIn, ball.m_FallMethod);
        // It lands at the first impact and bounces on.
        World.Run(0.45f);
        // By 0.45 s it has landed and been parented but is still more than 0.05 above its rest
        // height 13.9, so the bounce goes on after landing.
        Assert.False(ball.m_IsFalling);
        Assert.Same(Ground, ball.transform.parent);
        Assert.True(ball.transform.position.y > 13.9f + 0.05f);
        World.Run(1f);
        Assert.Equal(13.9f, ball.transform.position.y, 2);
        Transform spot = Toy("Spotlight").transform;
        // The spotlight's forward axis is within half a degree of the direction to the ball.
        Assert.True(Vector3.Angle(spot.forward, ball.transform.position - spot.position) < 0.5f);
    }

    [Fact]
    public void WiredToysGoNoFurtherThanTheirCords()
    {
        World.EnterFloor(1);
        WiredObject lamp = Toy("Lamp").GetComponent<WiredObject>();
        Vector2 socket = Toy("Socket").transform.position;
        World.Drag(lamp.transform.position, new Vector3(8f, 12f, 0f));
        // Dragged further than its cord, the lamp is held at exactly 3 from the socket while the
        // finger is still down.
        Assert.Equal(3f, Vector2.Distance(socket, lamp.transform.position), 2);
        // Put down at the cord's full length, or nearer but past 80% of it, it is pulled back in to 80%.
        World.Release();
        World.Run(1f);
        // Pulled back to 2.4, which is 80% of the cord length 3.
        Assert.Equal(2.4f, Vector2.Distance(socket, lamp.transform.position), 2);
        World.Drag(lamp.transform.position, new Vector3(3.6f, 12.7f, 0f));
        World.Run(0.3f);
        // The second drag leaves it between 2.7 and 3, past 80% but within the cord, so the
        // release pulls it in to 2.4 as well.
        Assert.InRange(Vector2.Distance(socket, lamp.transform.position), 2.7f, 3f);
        World.Release();
        World.Run(1f);
        Assert.Equal(2.4f, Vector2.Distance(socket, lamp.transform.position), 2);

        ShockMaskPulseDevice device = Toy("Device").GetComponent<ShockMaskPulseDevice>();
        World.Drag(device.transform.position, new Vector3(9f, 17f, 0f));
        // While the device is dragged, its mask and heart clip stay within 1 of it, with 0.001
        // allowed for rounding.
        Assert.True(Vector2.Distance(device.m_BreathMask.transform.position, device.transform.position) <= 1.001f);
        Assert.True(Vector2.Distance(device.m_HeartBeatClip.transform.position, device.transform.position) <= 1.001f);
        World.Release();
        // While a character wears its mask, the device may not change floor.
        device.m_BreathMask.m_IsMounted = true;
        World.Touch(device.transform.position);
        // The flag is read during the touch, so it is set again each time the device is picked up.
        Assert.False(device.m_CanChangeFloor);
        World.Release();
        device.m_BreathMask.m_IsMounted = false;
        World.Touch(device.transform.position);
        Assert.True(device.m_CanChangeFloor);
        World.Release();
    }
}
