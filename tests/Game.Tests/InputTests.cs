/*
 * Scene tests for touch handling on floor 1's playroom toys, driven by simulated touches, drags,
 * swipes and releases. They check the press, hold and click events on a lamp, and that a disabled
 * script ignores touches. They also check how extra actions registered with distances are routed.
 * Further checks cover camera panning by swipes, no touch reaching the bottom strip when the
 * selection panel is open, and edge panning while a toy or toy part is held.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J06 touch input and press actions, on the playroom's toys (floor 1).</summary>
public class InputTests
{
    /// <summary>
    /// Adds the playroom's scene path in front, so callers pass names such as "Lamp" or
    /// "Teddy/Arm".
    /// </summary>
    static GameObject Toy(string name) { return Make.Find("BG/Game/Floors/Floor1/Playroom/" + name); }

    /// <summary>
    /// Moves touch 0 in screen pixels from fromX to toX at a fixed y, in steps of a fifth of the
    /// distance, one 60th of a second apart, and then lifts it. For 700 to 200 the step is -100, so
    /// x takes the values 700, 600 … 200, six touches. The loop test switches to &gt;= when the
    /// swipe goes left.
    /// </summary>
    static void Swipe(float fromX, float toX, float y)
    {
        for (float x = fromX; fromX < toX ? x <= toX : x >= toX; x += (toX - fromX) / 5f)
        {
            Input.SetTouch(0, new Vector2(x, y));
            World.Run(1f / 60f);
        }
        World.Release();
    }

    [Fact]
    public void ATouchPressesHoldsAndReleasesAToyAndAShortOneClicksIt()
    {
        World.EnterFloor(1);
        GameObject lamp = Toy("Lamp");
        WiredObject wired = lamp.GetComponent<WiredObject>();
        Transform cord = Toy("Socket/Cord").transform;
        int clicks = 0;
        // Counts the click events the lamp raises on itself.
        wired.AddEvent(ActionType.Click, lamp, () => clicks++);

        World.Touch(lamp.transform.position);
        // One touch presses the lamp's WiredObject and its OrderOtherObject at the same time.
        Assert.True(wired.m_Pressed);
        Assert.True(lamp.GetComponent<OrderOtherObject>().m_Pressed);
        World.Release();
        Assert.False(wired.m_Pressed);
        // A short press, let go with no time run, counts as exactly one click.
        Assert.Equal(1, clicks);

        // Held, the lamp follows the finger and its cord takes its depth; a long press is no click.
        float cordZ = cord.position.z;
        Vector3 start = lamp.transform.position;
        World.Drag(start, start + new Vector3(1f, 0.5f, 0f));
        World.Run(0.4f);
        // After 0.4 s the lamp has followed the finger to its x, to 2 decimals.
        Assert.Equal(start.x + 1f, lamp.transform.position.x, 2);
        Assert.Equal(lamp.transform.position.z, cord.position.z, 3);
        // While the lamp is held, the cord takes the lamp's z, and it gets back its own z on
        // release.
        Assert.NotEqual(cordZ, cord.position.z);
        World.Release();
        Assert.Equal(1, clicks);
        Assert.Equal(cordZ, cord.position.z, 3);
    }

    [Fact]
    public void OnlyEnabledScriptsGetTheTouchAndExtraActionsGoToTheNearestRegisteredObject()
    {
        World.EnterFloor(1);
        RotateOnDown arm = Toy("Teddy/Arm").GetComponent<RotateOnDown>();
        // Disabled, the arm's RotateOnDown ignores the touch, and the arm stays at 0 degrees.
        arm.enabled = false;
        World.Touch(arm.transform.position);
        Assert.Equal(0f, arm.transform.localEulerAngles.z, 1);
        World.Release();
        arm.enabled = true;
        World.Touch(arm.transform.position);
        // Enabled, a press turns the arm to 320 degrees, that is -40, and the release turns it
        // back to 0.
        Assert.Equal(320f, arm.transform.localEulerAngles.z, 1);
        World.Release();
        Assert.Equal(0f, arm.transform.localEulerAngles.z, 1);

        // From the teddy the ball is 1.5 away and the book 2.8: a press takes the nearest whatever
        // the distances, a release the nearest within its own distance; a key is registered once.
        GravityObject teddy = Toy("Teddy").GetComponent<GravityObject>();
        GameObject ball = Toy("Ball"), book = Toy("Book");
        string ran = "";
        teddy.AddEvent(ActionType.Down, book, () => ran += "down-book ", 0.1f);
        teddy.AddEvent(ActionType.Down, ball, () => ran += "down-ball ", 0.1f);
        teddy.AddEvent(ActionType.Up, ball, () => ran += "up-ball ", 1f);
        teddy.AddEvent(ActionType.Up, book, () => ran += "up-book ", 3f);
        teddy.AddEvent(ActionType.Up, book, () => ran += "again ", 3f);
        World.Touch(teddy.transform.position);
        World.Release();
        // Down picks the ball (1.5 < 2.8) even though both limits are 0.1. Up skips the ball,
        // because 1.5 is more than its limit of 1, and takes the book, 2.8 being within 3. The
        // second book handler adds nothing.
        Assert.Equal("down-ball up-book ", ran);
    }

    [Fact]
    public void ATouchOnNothingPansTheCameraButNotOnTheOpenSelectionPanelsStrip()
    {
        World.EnterFloor(1);
        Transform cam = Camera.main.transform;
        float x = cam.position.x;
        // Swiping left from 700 to 200 pixels moves the camera right by more than 3 units. The
        // opposite swipe follows, with 2 s to settle, before the panel is opened.
        Swipe(700f, 200f, 800f);
        World.Run(1f);
        Assert.True(cam.position.x > x + 3f);
        Swipe(200f, 700f, 800f);
        World.Run(2f);

        World.Click("BG/Game/App/GUI/Selection/Button");
        World.Run(1f);
        Assert.True(App._Instance.m_CharSelectionR.m_Opened);
        GravityObject blanket = Toy("Blanket").GetComponent<GravityObject>();
        // With the character selection panel open, the blanket lies in the bottom 30% of the
        // screen, where the panel's strip is.
        Assert.True(Camera.main.WorldToScreenPoint(blanket.transform.position).y < 0.3f * Screen.height);
        x = cam.position.x;
        World.Touch(blanket.transform.position);
        // A touch on the blanket under the open panel does not press it, and a swipe along that
        // strip at y 250 does not move the camera.
        Assert.False(blanket.m_Pressed);
        Swipe(300f, 900f, 250f);
        World.Run(1f);
        Assert.Equal(x, cam.position.x, 3);

        GravityObject teddy = Toy("Teddy").GetComponent<GravityObject>();
        // The teddy is outside the strip, so it still gets pressed.
        World.Touch(teddy.transform.position);
        Assert.True(teddy.m_Pressed);
        World.Release();
    }

    [Fact]
    public void AToyOrToyPartHeldNearTheScreenEdgePushesTheCamera()
    {
        World.EnterFloor(1);
        Transform cam = Camera.main.transform;
        GameObject ball = Toy("Ball");
        // The ball is held at 95% of the view's width. Over a second the camera moves right by
        // more than 0.2, and the ball moves with it by the same amount.
        World.Drag(ball.transform.position, Camera.main.ViewportToWorldPoint(new Vector3(0.95f, 0.5f, 0f)));
        float x = cam.position.x, ballX = ball.transform.position.x;
        World.Run(1f);
        Assert.True(cam.position.x > x + 0.2f);
        Assert.Equal(ballX + cam.position.x - x, ball.transform.position.x, 2);
        World.Release();
        World.Run(1f);

        // The teddy's arm is a part (ChildCollider) that only turns, at the left edge.
        Transform arm = Toy("Teddy/Arm").transform;
        // The arm must start within the left 15% of the view, so touching and holding it there
        // pushes the camera left.
        Assert.True(Camera.main.WorldToViewportPoint(arm.position).x < 0.15f);
        x = cam.position.x;
        World.Touch(arm.position);
        World.Run(1f);
        Assert.True(cam.position.x < x - 0.2f);
        World.Release();
    }
}
