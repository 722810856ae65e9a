/*
 * Drives the game from the loading scene through the title to the floors, using the player's own
 * scenes. Input comes from simulated clicks, key presses, touches and time steps. Each test
 * reaches its start point through a fresh scene load, World.StartGame or World.EnterFloor. It then
 * asserts which GUI objects are active, the floor held in App._Instance.m_Camera, and the main
 * camera's position. Positions are checked against Hospital.FloorRect, Hospital.FloorWidth and the
 * 30-unit x used for the right side.
 */
using Player;
using UnityEngine;
using Xunit;

/// <summary>J01 loading screen, J02 title and floor choice, J03 game HUD, floors and camera, all from
/// the player's scenes.</summary>
public class StartTests
{
    static GameObject Find(string path) { return Make.Find(path); }

    [Fact]
    public void TheLoadingBarFillsAndTheTitleOpens()
    {
        World.FreshDevice();
        Scenes.Register();
        // Scene 0 is the loader. Scenes.Register must run before it on a fresh device.
        UnityEngine.SceneManagement.SceneManager.Load(0);
        Renderer bar = Find("Loader/Progress").GetComponent<Renderer>();
        World.Run(0.1f);
        // The bar's progress is read from the material's _Alpha float. It must be partly filled at
        // 0.1 s and higher at 0.2 s.
        float early = bar.sharedMaterial.GetFloat("_Alpha");
        Assert.InRange(early, 0.01f, 0.5f);
        World.Run(0.1f);
        Assert.True(bar.sharedMaterial.GetFloat("_Alpha") > early);
        World.Run(1f);
        // By 1.2 s the loader is destroyed and the title is active.
        Assert.Null(Find("Loader"));
        Assert.True(Find("BG/Intro").activeInHierarchy);
    }

    [Fact]
    public void PlayShowsTheFloorsWithTheirLocksAndAFloorOpensTheGame()
    {
        World.StartGame();
        World.Click("BG/Intro/GUI/PlayScale/Play");
        World.Run(1f);
        Assert.True(Find("BG/Intro/GUI/Levels").activeSelf);
        // Only floor 2 is unlocked. For i = 2 the Locked overlay must be inactive; for i = 1, 3
        // and 4 it must be active.
        for (int i = 1; i <= 4; i++)
            Assert.Equal(i != 2, Find("BG/Intro/GUI/Levels/Floor" + i + "_Right/Locked").activeSelf);

        World.Click("BG/Intro/GUI/Back");
        World.Run(1f);
        Assert.False(Find("BG/Intro/GUI/Levels").activeSelf);

        World.Click("BG/Intro/GUI/PlayScale/Play");
        World.Run(1f);
        World.Click("BG/Intro/GUI/Levels/Floor3_Right");
        World.Run(1.5f);
        Assert.False(Find("BG/Intro").activeSelf);
        Assert.True(Find("BG/Game").activeSelf);
        // The Floor3_Right button leads to m_CurrentFloor 2: the buttons are named from 1, while
        // the camera's index starts at 0.
        Assert.Equal(2, App._Instance.m_Camera.m_CurrentFloor);
        Vector3 cam = Camera.main.transform.position;
        Assert.Equal(30f, cam.x, 3);
        // The camera sits 5 units above the bottom of the floor's rect, at x = 30 on the right
        // side.
        Assert.Equal(Hospital.FloorRect(2).y + 5f, cam.y, 3);
    }

    [Fact]
    public void AfterAVisitReloadLoadsTheGameAgainAndTheTitlesPanelsOpen()
    {
        World.EnterFloor(1);
        World.Click("BG/Game/App/GUI/Home");
        World.Run(1.5f);
        Transform intro = Find("BG/Intro").transform;
        World.Click("BG/Intro/GUI/Reload");
        World.Run(3f);
        // Reload replaces the title. The old Transform is destroyed, a new BG/Intro is active, and
        // _CanReload is cleared.
        Assert.True(intro == null);
        Assert.True(Find("BG/Intro").activeInHierarchy);
        Assert.False(App._CanReload);

        World.Click("BG/Intro/GUI/GrownUps");
        Assert.True(GrownUps.m_Instance.m_Opened && Find("BG/Canvas/GrownUps/Panel").activeSelf);
        // The panel's first text must be filled in once it opens.
        Assert.Equal("For grown-ups", GrownUps.m_Instance.m_Texts[0].text);
        World.Click("BG/Intro/GUI/MoreApps");
        Assert.True(MoreAppsIOS.m_Instance.m_IsOpened);
        // The store's page is open: Escape does not quit.
        Input.PressKey(KeyCode.Escape);
        World.Run(0.1f);
        Assert.False(Application.quitRequested);
    }

    [Fact]
    public void EscapeOnTheTitleQuitsOnlyWithTheFloorPickerClosed()
    {
        World.StartGame();
        World.Click("BG/Intro/GUI/PlayScale/Play");
        World.Run(1f);
        // The first Escape closes the open floor picker instead of quitting. Only a second Escape,
        // with the picker closed, requests a quit.
        Input.PressKey(KeyCode.Escape);
        World.Run(1f);
        Assert.False(Application.quitRequested);
        Assert.False(Find("BG/Intro/GUI/Levels").activeSelf);
        Input.PressKey(KeyCode.Escape);
        World.Run(0.1f);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheElevatorButtonsMoveAFloorAndGreyOutAtTheEnds()
    {
        Hospital h = World.EnterFloor(2);
        // Going up from floor 2 reaches 3, the top floor. The camera and the elevator move to
        // floor 3's rect, Up is swapped for its greyed-out copy, and only the current floor's
        // object stays active.
        World.Click("BG/Game/App/GUI/Up/Up");
        World.Run(3f);
        Assert.Equal(3, App._Instance.m_Camera.m_CurrentFloor);
        Assert.Equal(Hospital.FloorRect(3).y + 5f, Camera.main.transform.position.y, 3);
        Assert.Equal(Hospital.FloorRect(3).y, h.m_Elevator.transform.position.y, 3);
        Assert.False(Find("BG/Game/App/GUI/Up/Up").activeSelf);
        Assert.True(Find("BG/Game/App/GUI/Up/Up_Deactivated").activeSelf);
        Assert.True(h.Floor(3).activeSelf);
        Assert.False(h.Floor(2).activeSelf);

        // Going back down makes Up active again.
        World.Click("BG/Game/App/GUI/Down/Down");
        World.Run(3f);
        Assert.Equal(2, App._Instance.m_Camera.m_CurrentFloor);
        Assert.True(Find("BG/Game/App/GUI/Up/Up").activeSelf);

        // From the title straight to the bottom floor: Down is greyed out there.
        World.Click("BG/Game/App/GUI/Home");
        World.Run(1.5f);
        // The floor picker is still open after Home. Floor1_Left goes to the bottom floor, where
        // Down is swapped for its greyed-out copy.
        World.Click("BG/Intro/GUI/Levels/Floor1_Left");
        World.Run(1.5f);
        Assert.False(Find("BG/Game/App/GUI/Down/Down").activeSelf);
        Assert.True(Find("BG/Game/App/GUI/Down/Down_Deactivated").activeSelf);
    }

    [Fact]
    public void AFloorButtonInTheElevatorTakesItThere()
    {
        // From the right side the elevator's buttons are at the screen's left edge.
        Hospital h = World.EnterFloor(1, "Right");
        // Button3 takes the elevator to index 3, the top floor, so Up is hidden.
        GameObject button = h.m_Elevator.transform.Find("Button3").gameObject;
        World.Tap(button);
        World.Run(3f);
        Assert.Equal(3, App._Instance.m_Camera.m_CurrentFloor);
        Assert.Equal(Hospital.FloorRect(3).y, h.m_Elevator.transform.position.y, 3);
        Assert.False(Find("BG/Game/App/GUI/Up/Up").activeSelf);
    }

    [Fact]
    public void ADragPansTheCameraWhichCoastsAndStopsAtTheEdge()
    {
        World.EnterFloor(1);
        float start = Camera.main.transform.position.x;
        // The touch starts at x 960 and moves left in 100-pixel steps to 300, one frame per step.
        // A leftward drag pans the camera right.
        Input.SetTouch(0, new Vector2(960f, 900f));
        World.Run(1f / 60f);
        for (int x = 900; x >= 300; x -= 100)
        {
            Input.SetTouch(0, new Vector2(x, 900f));
            World.Run(1f / 60f);
        }
        float released = Camera.main.transform.position.x;
        Input.ReleaseTouch(0);
        // After release the camera keeps drifting right for a while.
        World.Run(2f);
        float end = Camera.main.transform.position.x;
        Assert.True(released > start);
        Assert.True(end > released);

        // Far past the right edge, the camera ends inside the floor.
        for (int i = 0; i < 5; i++)
        {
            Input.SetTouch(0, new Vector2(1800f, 900f));
            World.Run(1f / 60f);
            Input.SetTouch(0, new Vector2(100f, 900f));
            World.Run(1f / 60f);
            Input.ReleaseTouch(0);
            World.Run(1f);
        }
        // This is half the visible width in world units: orthographic size times the aspect ratio.
        // For example, size 5 at 1920x1080 gives about 8.89, so five fast swipes leave the camera
        // clamped at FloorWidth - 8.89.
        float half = Camera.main.orthographicSize * Screen.width / Screen.height;
        Assert.Equal(Hospital.FloorWidth - half, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void HomeFadesBackToTheTitleAndTheNextSideOpensStill()
    {
        World.EnterFloor(1);
        // A drag past the left edge, its coast cut short by Home.
        foreach (int x in new[] { 600, 900, 1300, 1700 })
        {
            // A touch moving right from 600 to 1700 pans toward the left edge. Home is clicked
            // straight after release, while the camera is still drifting.
            Input.SetTouch(0, new Vector2(x, 700f));
            World.Run(1f / 60f);
        }
        Input.ReleaseTouch(0);
        World.Click("BG/Game/App/GUI/Home");
        World.Run(1.5f);
        Assert.True(Find("BG/Intro").activeSelf);
        Assert.False(Find("BG/Game").activeSelf);

        World.Click("BG/Intro/GUI/Levels/Floor2_Right");
        World.Run(2f);
        // The right side opens at x = 30, so the interrupted drift does not carry over.
        Assert.Equal(30f, Camera.main.transform.position.x, 3);
    }
}
