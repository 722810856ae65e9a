/*
 * Tests objects that create copies of items, open to show their contents, or remove themselves.
 * The objects are placed in a scene through World, and then time is stepped. Tests on floor 0 find
 * their fixtures with Find, then carry, tap or wait. They assert on parents, flags, collider
 * states and counts that the components expose.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>J21: dispensers and printers make copies of their item up to their limit; a gift or pack
/// opens to its content; timed objects deactivate or destroy themselves after their delay.</summary>
public class SpawningTests
{
    [Fact]
    public void TimedObjectsGoAwayAfterTheirDelay()
    {
        // Declared outside the lambda so the objects made inside World.Load can still be checked
        // afterwards.
        GameObject destroyed = null, deactivated = null;
        World.Load(() =>
        {
            destroyed = new GameObject("Smoke");
            destroyed.AddComponent<DestroyAfterDelay>().m_Delay = 0.5f;
            deactivated = new GameObject("Sparkle");
            deactivated.AddComponent<DeactivateAfterDelay>().m_Delay = 1f;
        });
        World.Run(0.4f);
        // Unity's bool conversion on an object is false once it is destroyed, so this means "still
        // exists".
        Assert.True(destroyed);
        Assert.True(deactivated.activeSelf);
        World.Run(0.2f);
        // At 0.6 s the 0.5 s smoke is gone. The 1 s sparkle stays active until the check at 1.1 s.
        Assert.False(destroyed);
        Assert.True(deactivated.activeSelf);
        World.Run(0.5f);
        Assert.False(deactivated.activeSelf);
    }

    static GameObject Find(string path) { return Make.Find("BG/Game/Floors/Floor0/" + path); }

    [Fact]
    public void AnAppleTakenFromTheBoxLeavesACopyAndAtMostThreeLieAbout()
    {
        World.EnterFloor(0);
        ObjectInstanceLimiter box = Find("FruitBox").GetComponent<ObjectInstanceLimiter>();
        GameObject first = null;
        // Four apples are taken in turn. Each carry lands 0.6 units further right, so the apples
        // do not drop on the same spot.
        for (int i = 0; i < 4; i++)
        {
            // The box always holds one apple, so each pass picks up the copy made after the
            // previous take.
            GameObject apple = box.transform.Find("Apple").gameObject;
            World.Carry(apple, apple.transform.position + new Vector3(1f + i * 0.6f, -1f, 0f));
            World.Run(1f);
            // Keeps the first apple taken, so its removal can be checked once the limit is passed.
            first = first ?? apple;
            Assert.Equal("GroundLeft", apple.transform.parent.name);
            Assert.True(apple.GetComponent<ObjectInstanceCreator>().m_Dublicated);
            // A dropped apple comes to rest with its centre at y = 3, on the ground strip.
            Assert.Equal(3f, apple.GetComponent<ObjectBottom>().GetCenterPoint().y, 2);
            // Exactly one child stays in the box: the fresh copy, not yet marked as duplicated and
            // not pressed.
            GameObject left = Assert.Single(box.transform.Cast<Transform>()).gameObject;
            Assert.False(left.GetComponent<ObjectInstanceCreator>().m_Dublicated);
            Assert.False(left.GetComponent<GravityObject>().m_Pressed);
        }
        // Four apples were taken against a limit of three, so the oldest (first) apple is
        // destroyed and three remain in m_FruitList.
        Assert.Equal(3, box.m_FruitList.Count);
        Assert.False(first);
    }

    [Fact]
    public void TheBandageRollUnrollsItsStripWhenTaken()
    {
        World.EnterFloor(0);
        GameObject roll = Find("BandageBox/BandageRoll");
        World.Carry(roll, roll.transform.position + new Vector3(1f, -1f, 0f));
        World.Run(1f);
        Assert.True(roll.transform.Find("Strip").gameObject.activeSelf);
        // After the carry, this path now finds the roll left in the box, whose strip stays
        // inactive.
        Assert.False(Find("BandageBox/BandageRoll/Strip").activeSelf);
    }

    [Fact]
    public void ThePrinterPrintsOneSheetAtATimeAndDropsTheLastWhenTheNextComes()
    {
        World.EnterFloor(0);
        GameObject printer = Find("Printer");
        Printer p = printer.GetComponent<Printer>();
        World.Tap(printer);
        // The printing prefab appears as a child at once when the printer is tapped.
        Assert.NotNull(printer.transform.Find("Printer_E_A(Clone)"));
        World.Run(0.5f);
        // After 0.5 s there is one sheet, shown while its tween runs, with its collider still
        // turned off.
        GameObject sheet = Assert.Single(p.m_CreatedDocs);
        Assert.True(sheet.activeSelf && p.m_Tween1.enabled);
        Assert.False(sheet.GetComponent<PolygonCollider2D>().enabled);
        // A second tap while a sheet is waiting does not print another. After 1.1 s there is still
        // one sheet, now with its collider on and still under the printer.
        World.Tap(printer);
        World.Run(1.1f);
        Assert.Single(p.m_CreatedDocs);
        Assert.True(sheet.GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal(printer.transform, sheet.transform.parent);

        // A third tap prints a second sheet, and the waiting sheet drops to the ground. By 2.5 s
        // the printing prefab is gone.
        World.Tap(printer);
        World.Run(2.5f);
        Assert.Equal(2, p.m_CreatedDocs.Count);
        Assert.Equal("GroundLeft", sheet.transform.parent.name);
        Assert.Null(printer.transform.Find("Printer_E_A(Clone)"));
    }

    [Fact]
    public void AGiftOpensToItsPresentAndAPackBurstsLettingItsToyFall()
    {
        World.EnterFloor(0);
        GameObject gift = Find("Gift"), teddy = Find("Gift/Teddy"), pack = Find("Pack"), ball = Find("Pack/Ball");
        World.Tap(gift);
        World.Tap(pack);
        // After 0.2 s the teddy and the ball have been moved to sit beside their containers, but
        // both are still inactive.
        World.Run(0.2f);
        Assert.Equal(gift.transform.parent, teddy.transform.parent);
        Assert.False(teddy.activeSelf || ball.activeSelf);
        World.Run(1f);
        // By 1.2 s the gift and the pack are destroyed and their contents are shown. The ball has
        // fallen to y = 3 on the ground strip.
        Assert.False(gift || pack);
        Assert.True(teddy.activeInHierarchy && ball.activeInHierarchy);
        Assert.Equal(3f, ball.GetComponent<ObjectBottom>().GetCenterPoint().y, 2);
        Assert.Equal("GroundLeft", ball.transform.parent.name);
    }
}
