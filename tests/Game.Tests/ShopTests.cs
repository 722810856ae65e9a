/*
 * Drives the shop on floor 0 through the World helpers (taps, drags, carries and timed runs), then
 * checks the state of each scene object. Every test enters the floor first and looks objects up by
 * path under the floor root. The order of steps matters: each tap or drag is followed by
 * World.Run, long enough for the animation or fall to finish, before anything is asserted.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>J20: the shop on floor 0: the register takes money into its drawer, the ATM pays out
/// notes, the machines hand out drinks and snacks and restock, the ticket dispenser counts.</summary>
public class ShopTests
{
    /// <summary>
    /// Prefixes the floor-0 root, so "ATM/Money" resolves to BG/Game/Floors/Floor0/ATM/Money.
    /// </summary>
    static GameObject Find(string path) { return Make.Find("BG/Game/Floors/Floor0/" + path); }

    [Fact]
    public void TheATMPaysANoteAndTheOpenRegisterTakesItIntoItsDrawer()
    {
        World.EnterFloor(0);
        ATM atm = Find("ATM").GetComponent<ATM>();
        World.Tap(atm.gameObject);
        // Assert.Single checks that one tap made exactly one note and returns that note for the
        // rest of the test.
        GameObject note = Assert.Single(atm.m_CreatedMoney);
        Assert.True(note.activeInHierarchy);
        Assert.Equal(Find("ATM/Money").transform.position.x, note.transform.position.x);

        GameObject cash = Find("CashRegister");
        Transform drawer = Find("CashRegister/CashDrawer").transform;
        World.Tap(cash);
        // Half a second lets the drawer reach its open local y of -1 before the note is carried
        // in.
        World.Run(0.5f);
        Assert.Equal(-1f, drawer.localPosition.y, 3);
        World.Carry(note, drawer.position);
        World.Run(0.5f);
        Assert.Equal(drawer, note.transform.parent);
        // Once carried into the open drawer, the note is the drawer's child with gravity off, so
        // it moves with the drawer when it shuts.
        Assert.False(note.GetComponent<GravityObject>().m_UseGravity);

        // The drawer shuts with the note in it; opened again, the note is taken out and falls.
        World.Tap(cash);
        World.Run(0.5f);
        Assert.Equal(-0.6f, drawer.localPosition.y, 3);
        Assert.Equal(drawer.position.y, note.transform.position.y, 1);
        // The drawer itself is tapped here, not the register.
        World.Tap(drawer.gameObject);
        World.Run(0.5f);
        World.Carry(note, drawer.position + new Vector3(2f, 1f, 0f));
        World.Run(1f);
        Assert.True(note.GetComponent<GravityObject>().m_UseGravity);
        Assert.Equal("GroundLeft", note.transform.parent.name);
        // After a second of falling, the bottom centre of the note rests at y 3 on the ground.
        Assert.Equal(3f, note.GetComponent<ObjectBottom>().GetCenterPoint().y, 2);
    }

    [Fact]
    public void TheRegisterPricesAnItemHeldOnItsScannerTheSameEachTime()
    {
        World.EnterFloor(0);
        GameObject apple = Find("ShopApple"), cash = Find("CashRegister");
        TextMesh price = Find("CashRegister/Text").GetComponent<TextMesh>();
        GameObject light = Find("CashRegister/Light");
        string first = null;
        // Two passes check that taking the apple off and scanning it again gives the same price.
        for (int i = 0; i < 2; i++)
        {
            World.Drag(World.On(apple), cash.transform.position);
            World.Run(0.6f);
            // One digit, a point, a digit and a 9, as in "2.49".
            Assert.Matches(@"^\d\.\d9$", price.text);
            Assert.True(light.activeSelf);
            // The first pass stores the text, and the second pass compares against it.
            first = first ?? price.text;
            Assert.Equal(first, price.text);
            // Dragging from the scanner to 2 units right and releasing takes the apple off, so the
            // light goes out.
            World.Drag(cash.transform.position, cash.transform.position + new Vector3(2f, 0f, 0f));
            World.Release();
            World.Run(0.5f);
            Assert.False(light.activeSelf);
        }
    }

    [Fact]
    public void TheATMKeepsItsTenNewestNotes()
    {
        World.EnterFloor(0);
        ATM atm = Find("ATM").GetComponent<ATM>();
        World.Tap(atm.gameObject);
        GameObject oldest = atm.m_CreatedMoney[0];
        // Ten more taps make eleven notes in all; only ten are kept, so the first one has to be
        // gone.
        for (int i = 0; i < 10; i++) World.Tap(atm.gameObject);
        Assert.Equal(10, atm.m_CreatedMoney.Count);
        // Assert.False on a UnityEngine.Object uses its overloaded bool, which is false once the
        // object is destroyed.
        Assert.False(oldest);
    }

    [Fact]
    public void TheDrinkBoxDropsItsThreeDrinksOneAtATime()
    {
        World.EnterFloor(0);
        DrinkBoxGroup box = Find("DrinkMachine/Slots/DrinkBox").GetComponent<DrinkBoxGroup>();
        // The snapshot keeps the indices on the starting order, whatever box.m_Drinks does later.
        GameObject[] drinks = box.m_Drinks.ToArray();
        // Each later drink is expected to move up to the first drink's starting position.
        Vector3 tray = box.m_DropTarget.position, front = drinks[0].transform.position;
        GameObject sparks = Find("DrinkMachine/Slots/DrinkBox/Particle1");
        for (int i = 0; i < 3; i++)
        {
            World.Tap(box.gameObject);
            Assert.True(sparks.activeSelf);
            Assert.True(box.m_MainAnim.IsTriggerSet("Give"));
            World.Tap(box.gameObject);
            World.Run(1.2f);
            Assert.False(sparks.activeSelf);
            Assert.Equal(tray.y, drinks[i].GetComponent<ObjectBottom>().GetCenterPoint().y, 2);
            Assert.True(drinks[i].GetComponent<BoxCollider2D>().enabled);
            // eulerAngles.z lies in 0..360, so a tilt of -90 reads as 270, and 270 - 360 gives
            // -90.
            Assert.Equal(-90f, drinks[i].transform.eulerAngles.z - 360f, 1);
            if (i < 2) Assert.Equal((Vector2)front, (Vector2)drinks[i + 1].transform.position);
            // Only the first drink is taken off the tray.
            if (i > 0) continue;
            // Taken from the tray, a drink turns upright and belongs to the floor.
            World.Carry(drinks[0], tray + new Vector3(2f, 0.5f, 0f));
            World.Run(1f);
            Assert.Equal(0f, drinks[0].transform.eulerAngles.z, 1);
            Assert.Equal("GroundLeft", drinks[0].transform.parent.name);
        }
        // A fourth tap on the empty box still leaves all three drink colliders enabled.
        World.Tap(box.gameObject);
        World.Run(1f);
        Assert.Equal(3, drinks.Count(d => d.GetComponent<BoxCollider2D>().enabled));
    }

    [Fact]
    public void TheSnackMachineRestocksOnlyWhenEmptyTheNextTimeTheFloorShows()
    {
        Hospital h = World.EnterFloor(0);
        Transform machine = Find("SnackMachine").transform;
        // Stock adds up the children of every row under Foods.
        int Stock() { return machine.Find("Foods").Cast<Transform>().Sum(row => row.childCount); }
        // Carries the first GravityObject found under Foods to the left of and below the machine,
        // then lets it land.
        void TakeOne() { World.Carry(machine.Find("Foods").GetComponentInChildren<GravityObject>().gameObject, machine.position + new Vector3(-1.5f, -1f, 0f)); World.Run(1f); }
        // Going up one floor and back down, with 3 s for each move, makes floor 0 show again.
        void UpAndBack()
        {
            World.Click("BG/Game/App/GUI/Up/Up");
            World.Run(3f);
            World.Click("BG/Game/App/GUI/Down/Down");
            World.Run(3f);
        }
        TakeOne();
        TakeOne();
        UpAndBack();
        // Two of the three are gone, and nothing is restocked because the machine is not empty.
        Assert.Equal(1, Stock());
        TakeOne();
        Assert.Equal(0, Stock());
        UpAndBack();
        // Once empty, showing the floor again refills the machine to three.
        Assert.Equal(3, Stock());
        Assert.True(machine.Find("Foods/Row1/Chips").gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheCartTiltsItsBagWhilePickedUp()
    {
        World.EnterFloor(0);
        GameObject cart = Find("ShopCart");
        Transform bag = cart.transform.Find("ShopBagHolder");
        World.Touch(World.On(cart));
        World.Run(0.5f);
        // While the cart is touched the bag tilts to 90, and releasing it brings the bag back to
        // 0.
        Assert.Equal(90f, bag.localEulerAngles.z, 1);
        World.Release();
        World.Run(0.5f);
        Assert.Equal(0f, bag.localEulerAngles.z, 1);
    }

    [Fact]
    public void TheTicketDispenserCountsAndWaitsUntilItsTicketIsTaken()
    {
        World.EnterFloor(0);
        NrDispenser d = Find("NrDispenser").GetComponent<NrDispenser>();
        TextMesh text = Find("NrDispenser/Text").GetComponent<TextMesh>();
        SpriteRenderer play = Find("NrDispenser/NrDispencer_Play").GetComponent<SpriteRenderer>();
        World.Touch(World.On(d.gameObject));
        World.Release();
        // The ticket is printed at the dispenser's slot, wherever the dispenser stands.
        GravityObject ticket = Find("NrTicket(Clone)").GetComponent<GravityObject>();
        Assert.Equal(new Vector2(12.4f, 5.6f), (Vector2)ticket.transform.position);
        World.Run(0.6f);
        Assert.Equal("1", text.text);
        Assert.False(play.enabled);
        // After 0.6 s the ticket has dropped from y 5.6 to 5.2 and sits at z -2.
        Assert.Equal(new Vector3(12.4f, 5.2f, -2f), ticket.transform.position);
        // A tap while the ticket is still waiting does not advance the number.
        World.Tap(d.gameObject);
        Assert.Equal("1", text.text);

        World.Carry(ticket.gameObject, ticket.transform.position + new Vector3(1f, 0f, 0f));
        World.Run(1.2f);
        Assert.Equal("", text.text);
        Assert.True(play.enabled);
        // Taking the ticket clears the text, shows the play sprite again and removes the ticket's
        // tween.
        Assert.Null(ticket.GetComponent<TweenLocalPosition>());

        // Past ten the number shows in two digits, and eleven is written apart.
        d.m_nr = 10;
        World.Tap(d.gameObject);
        Assert.Equal("1 1", text.text);
        Assert.True(d.m_Dual1.transform.parent.gameObject.activeSelf);
        Assert.False(d.m_Single.activeSelf);
    }
}
