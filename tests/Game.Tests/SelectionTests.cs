/*
 * Opens the character selection panel on floor 1 and checks how it shows, scrolls, passes
 * characters to and from the hospital and closes itself. Open clicks the selection button and
 * waits a second for the panel to come up. Drag feeds a single touch through Input frame by frame,
 * so the pixel position decides whether a move scrolls the panel's row or pans the main camera.
 * Characters that leave the panel take the game scale and floor 1, and when they come back they
 * take the panel scale and a slot in m_CharactersInGUI.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>J11: the character selection panel, from the player's scene.</summary>
public class SelectionTests
{
    /// <summary>
    /// One frame at 60 frames a second, the step Drag advances between touch moves.
    /// </summary>
    const float Frame = 1f / 60f;

    static CharSelectionRefactor Open()
    {
        World.EnterFloor(1);
        World.Click("BG/Game/App/GUI/Selection/Button");
        World.Run(1f);
        return App._Instance.m_CharSelectionR;
    }

    /// <summary>A finger pressed at from, moved to to in steps, then lifted.</summary>
    static void Drag(Vector2 from, Vector2 to, int steps = 12)
    {
        // The finger is pressed for one frame before moving, so the press is seen at the start
        // point.
        Input.SetTouch(0, from);
        World.Run(Frame);
        for (int i = 1; i <= steps; i++)
        {
            // Step i puts the finger i/steps of the way along; with 12 steps from x 500 to 1400,
            // each step moves 75 pixels.
            Input.SetTouch(0, Vector2.Lerp(from, to, (float)i / steps));
            World.Run(Frame);
        }
        // The finger rests 0.1 s at the end before lifting, and the two frames after the lift let
        // the release be handled.
        World.Run(0.1f);
        Input.ReleaseTouch(0);
        World.Run(Frame * 2);
    }

    [Fact]
    public void TheButtonOpensThePanelWhichScrollsAndCharactersGoOutToTheFloorAndBack()
    {
        CharSelectionRefactor s = Open();
        Transform panelCamera = s.m_Camera.transform;
        Assert.True(s.m_Opened);
        Assert.True(s.m_Parent.activeSelf);
        // Open, the panel camera sits at m_OpenedHeight, the buttons move up and the main camera
        // sits 3 above floor 1's rectangle.
        Assert.Equal(s.m_OpenedHeight, panelCamera.localPosition.y, 3);
        Assert.Equal(new Vector3(94.5f, 459.5f, 0f), Make.Find("BG/Game/App/GUI/Selection/Button").transform.localPosition);
        Assert.Equal(new Vector3(-80f, 588f, 0f), Make.Find("BG/Game/App/GUI/Up").transform.localPosition);
        Assert.Equal(Hospital.FloorRect(1).y + 3f, Camera.main.transform.position.y, 3);

        // A drag to the right in the bottom strip scrolls the row (the panel camera goes left).
        float x0 = panelCamera.position.x;
        // Both ends, at y 20, lie in the bottom strip, and the rightward drag moves the panel
        // camera left by more than a unit.
        Drag(new Vector2(500f, 20f), new Vector2(1400f, 20f));
        World.Run(1f);
        Assert.True(panelCamera.position.x < x0 - 1f);

        // A character pulled up out of the panel falls onto floor 1 at the hospital's scale.
        Character c = s.m_CharactersInGUI[3];
        Vector2 grab = s.m_Camera.WorldToScreenPoint(c.transform.position);
        // Twenty steps up to (1200, 700), above the panel, then 2 s for the character to fall.
        Drag(grab, new Vector2(1200f, 700f), 20);
        World.Run(2f);
        Assert.False(c.m_InGUI);
        Assert.DoesNotContain(c, s.m_CharactersInGUI);
        // Five characters stay in the row after it leaves, so the row held six.
        Assert.Equal(5, s.m_CharactersInGUI.Count);
        Assert.Equal(Characters.GameScale, c.transform.localScale.x, 3);
        Assert.Equal(1, c.m_Floor);
        Assert.Same(Scenes.Hospital.Floor(1).transform, c.transform.parent.parent);
        // GravityManager leaves anything within 0.1 of the ground where it is.
        Assert.InRange(c.m_Bottom.GetCenterPoint().y - (Hospital.FloorRect(1).y + 3f), 0f, 0.1f);
        // It lands between x 9 and 17, on layer 0.
        Assert.InRange(c.transform.position.x, 9f, 17f);
        Assert.Equal(0, c.gameObject.layer);

        // Dragged back down into the panel, it joins the row again at the panel's scale.
        Drag(Camera.main.WorldToScreenPoint(c.transform.position), new Vector2(1200f, 100f), 20);
        // It slides to its slot at 4 units a second (from the depth the pick-offset tween gave it).
        World.Run(6f);
        Assert.True(c.m_InGUI);
        Assert.Contains(c, s.m_CharactersInGUI);
        // Back in the panel, it becomes a child of m_Parent and takes PanelScale.
        Assert.Same(s.m_Parent.transform, c.transform.parent);
        Assert.Equal(Characters.PanelScale, c.transform.localScale.x, 3);
        int slot = s.m_CharactersInGUI.IndexOf(c);
        // Slot n sits at n times m_CharacterPlacementSpace minus 5 on x and at -0.1 on y, so slot
        // 0 is at x -5.
        Assert.Equal(new Vector3(slot * s.m_CharacterPlacementSpace - 5f, -0.1f, 0f), c.transform.localPosition);
    }

    [Fact]
    public void ThePanelClosesTenSecondsAfterTheLastTouchInIt()
    {
        CharSelectionRefactor s = Open();
        // A touch held for 11 s in the strip keeps the panel open, because the ten seconds count
        // from the release.
        Input.SetTouch(0, new Vector2(960f, 20f));
        World.Run(11f);
        Assert.True(s.m_Opened);
        Input.ReleaseTouch(0);
        // The panel is still open 9.5 s after the release and closed by 10.1 s.
        World.Run(9.5f);
        Assert.True(s.m_Opened);
        World.Run(0.6f);
        Assert.False(s.m_Opened);
        World.Run(1f);
        // A second later the panel is hidden, the buttons are back down and the main camera sits 5
        // above floor 1's rectangle instead of 3.
        Assert.False(s.m_Parent.activeSelf);
        Assert.Equal(new Vector3(94.5f, 87.5f, 0f), Make.Find("BG/Game/App/GUI/Selection/Button").transform.localPosition);
        Assert.Equal(new Vector3(-80f, 94f, 0f), Make.Find("BG/Game/App/GUI/Down").transform.localPosition);
        Assert.Equal(Hospital.FloorRect(1).y + 5f, Camera.main.transform.position.y, 3);
    }

    [Fact]
    public void WhileThePanelIsOpenADragInTheBottomStripScrollsItAndAboveItPansTheHospital()
    {
        CharSelectionRefactor s = Open();
        Transform main = Camera.main.transform, panel = s.m_Camera.transform;
        float mainX = main.position.x, panelX = panel.position.x;
        // A drag from x 900 to 300 at y 900, above the strip, moves the main camera right and
        // leaves the panel camera still.
        Drag(new Vector2(900f, 900f), new Vector2(300f, 900f));
        World.Run(2f);
        Assert.True(main.position.x > mainX + 1f);
        Assert.Equal(panelX, panel.position.x, 3);

        mainX = main.position.x;
        // At y 300 the drag counts as the strip: the panel scrolls and the main camera stays.
        Drag(new Vector2(500f, 300f), new Vector2(1400f, 300f));
        World.Run(1f);
        Assert.Equal(mainX, main.position.x, 3);
        Assert.True(panel.position.x < panelX - 1f);
    }

    [Fact]
    public void ACharacterTouchedBrieflyInThePanelLetsItsDragPoseGoAgain()
    {
        CharSelectionRefactor s = Open();
        Character c = s.m_CharactersInGUI[3];
        // A 0.1 s touch on a panel character, without moving it.
        Input.SetTouch(0, s.m_Camera.WorldToScreenPoint(c.transform.position));
        World.Run(0.1f);
        Input.ReleaseTouch(0);
        World.Run(1f);
        // A second later the weight of animator layer 3 is 0 and the character's animator is
        // switched off.
        Assert.Equal(0f, c.m_Animator.GetLayerWeight(3));
        Assert.False(c.m_Animator.enabled);
    }
}
