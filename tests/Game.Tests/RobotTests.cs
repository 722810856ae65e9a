using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>J22: the robot helper, which lives on floor 3 and follows the camera along its path.</summary>
public class RobotTests
{
    static Robot Find() { return Make.Find("BG/Game/Floors/Floor3/Robot").GetComponent<Robot>(); }

    /// <summary>A finger swipes along the top edge of the wall (nothing there to take) by dx pixels and
    /// holds still before it lifts, so the camera does not coast.</summary>
    static void Pan(int dx)
    {
        int from = dx < 0 ? 1700 : 200;
        for (int i = 0; i <= 12; i++)
        {
            Input.SetTouch(0, new Vector2(from + dx * i / 12, 1060f));
            World.Run(1f / 60f);
        }
        World.Run(0.3f);
        World.Release();
    }

    static void Press(Robot r, string button)
    {
        World.Tap(r.transform.Find(button).gameObject);
        World.Run(1.6f);
    }

    [Fact]
    public void TheRobotRollsAfterTheCameraOntoTheElevatorRidesItDownAndFollowsThePathThere()
    {
        World.EnterFloor(3);
        Robot r = Find();
        Transform body = r.transform.Find("Robot_Body");
        Assert.Equal(6, r.m_CurrentState);
        Assert.True(r.m_IsFollowing);
        Assert.Equal(new Vector2(9.5f, Hospital.FloorRect(3).y + 3f), (Vector2)r.m_Bottom.GetCenterPoint());

        // The camera goes to the elevator: the robot rolls there a waypoint at a time, leaning forward.
        Pan(-1200);
        Assert.Equal(20f, Camera.main.transform.position.x, 0);
        World.Run(1f);
        Assert.InRange(r.transform.position.x, 10f, 19f);
        Assert.Equal(355f, body.localEulerAngles.z, 1);
        Assert.True(r.GetComponent<AudioSource>().isPlaying);
        Assert.NotEqual(0f, r.m_WheelsMaterial.mainTextureOffset.x);
        World.Run(4f);
        Assert.Same(Scenes.Hospital.m_Elevator.transform, r.transform.parent);
        Assert.Equal(0f, body.localEulerAngles.z, 1);

        // Down to floor 2 it rides along, and stops following there.
        World.Click("BG/Game/App/GUI/Down/Down");
        World.Run(3f);
        Assert.Equal(2, r.m_Floor);
        Assert.Equal(Hospital.FloorRect(2).y + 3f, r.m_Bottom.GetCenterPoint().y, 2);
        Assert.Equal(0, r.m_CurrentState);
        Assert.False(r.m_IsFollowing);

        // Follow again (Prev from Idle wraps to it): it rolls off after the camera along floor 2's path.
        Press(r, "PrevFunction");
        Assert.Equal(6, r.m_CurrentState);
        Pan(1200);
        World.Run(5f);
        Assert.Same(Scenes.Hospital.Floor(2).transform.Find("GroundLeft"), r.transform.parent);
        Vector3 nearest = r.m_FloorPaths[2].m_WayPoints.OrderBy(w => Mathf.Abs(w.position.x - Camera.main.transform.position.x)).First().position;
        Assert.Equal(nearest.x, r.m_Bottom.GetCenterPoint().x, 0);
    }

    [Fact]
    public void TheButtonsSwitchTheFunctionWithItsIconFaceAndColourButNotTwiceInASecondAndAHalf()
    {
        World.EnterFloor(3);
        Robot r = Find();
        Animator arms = r.transform.Find("Robot_Body").GetComponent<Animator>();
        Transform faces = r.transform.Find("Robot_Body/Robot_Head/Robot_Face"), icons = r.transform.Find("Robot_Body/Icons");
        SpriteRenderer colour = r.transform.Find("Robot_Body/Robot_Head/Robot_FaceColor").GetComponent<SpriteRenderer>();
        // It starts following, with that icon.
        Assert.True(arms.GetBool("Follow"));
        Assert.True(icons.GetChild(6).gameObject.activeSelf);

        // Next (to Idle), and Next again at once, which is too soon: one step only.
        World.Tap(r.transform.Find("NextFunction").gameObject);
        World.Tap(r.transform.Find("NextFunction").gameObject);
        Assert.Equal(0, r.m_CurrentState);
        Assert.False(r.m_IsFollowing);
        Assert.False(r.GetComponent<AudioSource>().isPlaying);
        Assert.False(arms.GetBool("Follow"));
        Assert.True(arms.GetBool("Idle"));
        World.Run(1.6f);

        // Next twice: the vacuum arm; the icon slides over at once, the face and its colour after 1.3 s.
        Press(r, "NextFunction");
        Press(r, "NextFunction");
        World.Run(0.3f);
        Assert.Equal(2, r.m_CurrentState);
        Assert.True(arms.GetBool("Vacum"));
        Assert.False(arms.GetBool("Clothes"));
        Assert.Equal(new[] { false, false, true, false, false, false, false }, faces.Cast<Transform>().Select(f => f.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(r.m_Colors[2], colour.color);
        Assert.Equal(new[] { false, false, true, false, false, false, false }, icons.Cast<Transform>().Select(i => i.gameObject.activeSelf));
        Assert.Equal(Vector3.zero, icons.GetChild(2).localPosition);

        // Prev goes back one.
        Press(r, "PrevFunction");
        Assert.Equal(1, r.m_CurrentState);
        Assert.True(arms.GetBool("Clothes"));
        Assert.False(arms.GetBool("Vacum"));
    }

    [Fact]
    public void TheVacuumHeadComesOutOnItsHoseAndSpringsBackAndTheMusicButtonPlaysTheNextTune()
    {
        World.EnterFloor(3);
        Robot r = Find();
        Transform head = r.transform.Find("Robot_Body/VacumCleaner/Arm1/Robot_Vacum/Robot_Vacum2/Robot_Vacum");
        Transform hose = r.transform.Find("Robot_Body/VacumCleaner/Arm1/Robot_Vacum/Robot_Vacum1");
        World.Drag(head.position, head.position + new Vector3(1.5f, -0.8f, 0f));
        Assert.True(head.localPosition.magnitude > 1f);
        Assert.Equal(0.2f, Vector2.Distance(hose.position, head.position), 3);
        World.Release();
        World.Run(0.5f);
        Assert.Equal(Vector3.zero, head.localPosition);
        Assert.Equal(0.2f, Vector2.Distance(hose.position, head.position), 3);

        GameObject music = r.transform.Find("Robot_Body/Music").gameObject;
        RobotMusicChange change = music.GetComponent<RobotMusicChange>();
        AudioSource tune = music.GetComponent<AudioSource>();
        for (int i = 1; i <= 3; i++)
        {
            World.Tap(music);
            Assert.True(tune.isPlaying);
            Assert.Same(change.m_Sounds[i % 3], tune.clip);
            Assert.Equal(Enumerable.Range(0, 3).Select(k => k == i % 3), change.m_Sprites.Select(s => s.enabled));
        }
        // The level bars: those below the value are lit (0.5 lights three of five).
        Assert.Equal(new[] { true, true, true, false, false }, r.transform.Find("Robot_Body/MusicBar").Cast<Transform>().Select(b => b.GetComponent<SpriteRenderer>().enabled));
    }

    [Fact]
    public void TheBreathMaskOnACharacterKeepsTheRobotOnItsFloorUntilAFunctionSwitchTakesItOff()
    {
        World.EnterFloor(3);
        Robot r = Find();
        BreathMaskCar mask = r.GetComponentInChildren<BreathMaskCar>();
        Character c = Make.Find("BG/Game/Floors/Floor3/Gym/Visitor").GetComponent<Character>();
        CharacterTrigger mouth = c.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/SootherTrigger").GetComponent<CharacterTrigger>();
        Vector3 home = mask.transform.localPosition;

        // Out of the tube's reach the mask stays on its radius; with the robot nearer it reaches the mouth.
        World.Drag(mask.transform.position, mouth.transform.position);
        Assert.Equal(mask.m_Radius, Vector2.Distance(mask.transform.position, mask.m_CenterObj.position), 2);
        World.Release();
        World.Run(0.5f);
        Assert.Equal(home, mask.transform.localPosition);
        Pan(-378);
        World.Run(2f);
        Assert.InRange(r.m_Bottom.GetCenterPoint().x, 12.4f, 12.5f);
        World.Drag(mask.transform.position, mouth.transform.position);
        World.Release();
        World.Run(0.3f);
        Assert.Same(mask, mouth.m_MountedObject);
        Assert.False(r.m_CanChangeFloor);
        Assert.False(c.m_CanChangeFloor);

        // A function switch takes it off the character and back to the robot.
        Press(r, "NextFunction");
        Assert.Null(mouth.m_MountedObject);
        Assert.False(mask.m_IsMounted);
        Assert.True(r.m_CanChangeFloor);
        Assert.Same(mask.m_CenterObj, mask.transform.parent);
        Assert.Equal(home, mask.transform.localPosition);
    }
}
