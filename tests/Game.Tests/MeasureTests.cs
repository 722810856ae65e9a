using Player;
using UnityEngine;
using Xunit;

/// <summary>J24: the height ruler and the scales in the gym on floor 3.</summary>
public class MeasureTests
{
    static GameObject Find(string path) { return Make.Find("BG/Game/Floors/Floor3/Gym/" + path); }

    /// <summary>Drags a character by its middle so that its feet come to a point, and lets go.</summary>
    static void Stand(Character c, Vector3 feet)
    {
        World.Drag(c.transform.position, feet - c.m_Bottom.m_Center + new Vector3(0f, 0.1f, 0f));
        World.Release();
    }

    [Fact]
    public void ACharacterOnTheStandGetsTheRulerToItsHeadAndOffItTheRulerGoesBackUp()
    {
        World.EnterFloor(3);
        Character c = Find("Visitor").GetComponent<Character>();
        HeightRuler ruler = Find("RulerTop").GetComponent<HeightRuler>();
        Assert.Equal("2.00", ruler.m_Text.text);

        Stand(c, Find("RulerStand").transform.position);
        World.Run(1.5f);
        HeightRulerSnapper stand = Find("RulerStand").GetComponent<HeightRulerSnapper>();
        Assert.Same(c.gameObject, stand.m_SnapObject.gameObject);
        float head = c.transform.Find("HeightTop").position.y;
        Assert.Equal(head, ruler.transform.position.y, 1);
        Assert.Equal((2f * (head - Gym.StandY) / 4f).ToString("0.00"), ruler.m_Text.text);

        World.Drag(c.transform.position, c.transform.position + new Vector3(3f, 0f, 0f));
        World.Release();
        World.Run(1.5f);
        Assert.Null(stand.m_SnapObject);
        Assert.Equal(Gym.StandY + 4f, ruler.transform.position.y, 2);
        Assert.Equal("2.00", ruler.m_Text.text);
    }

    [Fact]
    public void TheScalesWeighACharacterOrABabyOneAtATimeAndAPressReadsALittle()
    {
        World.EnterFloor(3);
        Character c = Find("Visitor").GetComponent<Character>();
        GameObject baby = Find("Baby");
        TextMesh display = Find("ScalesDisplay").GetComponent<TextMesh>();
        Transform plate = Find("Scales/Plate").transform;

        // Pressed, the platform reads 1 to 4 and sinks; let go, it counts back to 0.
        World.Touch(Find("Scales").transform.position + new Vector3(-0.6f, -0.05f, 0f));
        World.Run(1.5f);
        Assert.InRange(float.Parse(display.text), 1f, 4f);
        Assert.Equal(0.05f, 0.1f - plate.localPosition.y, 3);
        World.Release();
        World.Run(1.5f);
        Assert.Equal("0.00", display.text);
        Assert.Equal(0.1f, plate.localPosition.y, 3);

        // A character on its pad weighs 50 to 80 and takes the pose.
        Stand(c, Find("Scales/CharacterPad").transform.position);
        World.Run(1.5f);
        Assert.Same(c.gameObject, Find("Scales/CharacterPad").GetComponent<ScalesCharSnapperHolder>().m_SnapObject.gameObject);
        Assert.InRange(float.Parse(display.text), 50f, 80f);
        Assert.True(c.GetComponent<Animator>().GetBool("Stand"));

        // While it stands there the baby pad takes nobody: the baby falls to the floor.
        World.Drag(baby.transform.position, Find("Scales/BabyPad").transform.position + new Vector3(0f, 0.6f, 0f));
        World.Release();
        World.Run(1.5f);
        Assert.Null(Find("Scales/BabyPad").GetComponent<ScalesSnapperHolder>().m_SnapObject);
        Assert.InRange(float.Parse(display.text), 50f, 80f);

        // The character off, the display counts back to 0 and the baby's weight shows instead.
        World.Drag(c.transform.position, c.transform.position + new Vector3(3f, 0f, 0f));
        World.Release();
        World.Run(1.5f);
        Assert.Equal("0.00", display.text);
        World.Drag(baby.transform.position, Find("Scales/BabyPad").transform.position + new Vector3(0f, 0.6f, 0f));
        World.Release();
        World.Run(1.5f);
        Assert.InRange(float.Parse(display.text), 3f, 5f);
        Assert.True(baby.GetComponent<Animator>().GetBool("Sit"));
    }

    [Fact]
    public void TheRulerTopShowsWhereItIsDraggedAndTheBarFlashesOnlyWithTheStandFree()
    {
        World.EnterFloor(3);
        HeightRuler ruler = Find("RulerTop").GetComponent<HeightRuler>();
        GameObject bar = Find("RulerBar");

        // Dragged down past the stand's floor, the top stops there and reads 0.
        World.Drag(ruler.transform.position, ruler.transform.position + new Vector3(0.5f, -2f, 0f));
        Assert.Equal(Gym.RulerX, ruler.transform.position.x, 3);
        Assert.Equal((2f * (ruler.transform.position.y - Gym.StandY) / 4f).ToString("0.00"), ruler.m_Text.text);
        World.Drag(ruler.transform.position, ruler.transform.position + new Vector3(0f, -5f, 0f));
        World.Release();
        Assert.Equal("0.00", ruler.m_Text.text);

        World.Tap(bar);
        Assert.True(bar.GetComponent<AudioSource>().isPlaying);
        Assert.NotEqual(Color.white, ruler.m_Text.color);
        World.Run(1f);
        Assert.Equal(Color.white, ruler.m_Text.color);

        Stand(Find("Visitor").GetComponent<Character>(), Find("RulerStand").transform.position);
        World.Run(1.5f);
        bar.GetComponent<AudioSource>().Stop();
        World.Tap(bar);
        Assert.False(bar.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(Color.white, ruler.m_Text.color);
    }
}
