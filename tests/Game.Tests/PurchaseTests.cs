using System;
using System.IO;
using Firebase.RemoteConfig;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>J04 floor locks and purchases, J05 unlocking the floors by watching an ad, from the
/// player's scenes.</summary>
public class PurchaseTests
{
    static FloorLocks Locks { get { return FloorLocks.m_Instance; } }
    static KidLock Gate { get { return KidLock._Instance; } }

    /// <summary>Types an answer to the gate's question: the product, or one more when wrong.</summary>
    static void Answer(bool right)
    {
        string[] q = Gate.m_Question.text.Split(' ');
        int answer = int.Parse(q[0]) * int.Parse(q[2]) + (right ? 0 : 1);
        foreach (char c in answer.ToString()) EventSystem.Click(Gate.m_Digits[c - '0'].gameObject);
    }

    static void AssertLocked(params bool[] floors)
    {
        for (int i = 0; i < 4; i++) Assert.Equal(floors[i], Locks.m_LockContent[i].activeSelf);
    }

    /// <summary>Rides the elevator up to the locked floor 2, whose lock covers it.</summary>
    static void GoUp()
    {
        World.Click("BG/Game/App/GUI/Up/Up");
        World.Run(3f);
    }

    [Fact]
    public void OnlyAPaidPurchaseBehindTheGateUnlocksAFloorForGood()
    {
        Hospital h = World.EnterFloor(1);
        string dir = Application.persistentDataPath;
        AssertLocked(true, false, true, true);
        GoUp();
        GameObject buy = h.Floor(2).transform.Find("Lock/Buttons/BuyFloor").gameObject;
        World.Tap(buy);
        Assert.True(Gate.m_Opened && Gate.m_Panel.activeSelf);
        Assert.False(buy.GetComponent<InteractableObject>().m_CanInteract);

        // Unpaid: the store is asked and declines.
        Answer(true);
        Assert.False(Gate.m_Panel.activeSelf);
        Assert.True(buy.GetComponent<InteractableObject>().m_CanInteract);
        AssertLocked(true, false, true, true);

        // Paid, but a wrong answer never reaches the store.
        TestStore.MarkPaid("unlock_3_floor");
        World.Tap(buy);
        Answer(false);
        Assert.False(Gate.m_Opened);
        World.Tap(buy);
        Answer(true);
        Assert.False(Locks.m_LockContent[2].activeSelf);
        Assert.Contains("\"UnlockedFloor3\":1", File.ReadAllText(Path.Combine(dir, "playerInfo.dat")));
        // Home: the floor picker shows the bought floor unmarked.
        World.Click("BG/Game/App/GUI/Home");
        World.Run(1.5f);
        Assert.False(Make.Find("BG/Intro/GUI/Levels/Floor3_Left/Locked").activeSelf);

        // A restart with the same data, the store's receipts out of reach.
        TestStore.ClearPaid();
        World.StartGame(false);
        World.Click("BG/Intro/GUI/PlayScale/Play");
        World.Run(1f);
        Assert.False(Make.Find("BG/Intro/GUI/Levels/Floor3_Left/Locked").activeSelf);
        Assert.True(Make.Find("BG/Intro/GUI/Levels/Floor4_Left/Locked").activeSelf);

        // An empty record (IAP.Save writes one when the storage permission comes first) or a broken
        // one: the game starts on a fresh record and the floors slide in.
        foreach (string record in new[] { "", "{\"UnlockedFloor3\":" })
        {
            File.WriteAllText(Path.Combine(World.FreshDevice(), "playerInfo.dat"), record);
            World.StartGame(false);
            World.Click("BG/Intro/GUI/PlayScale/Play");
            World.Run(1f);
            Assert.True(Make.Find("BG/Intro/GUI/Levels").activeSelf);
            Assert.True(Make.Find("BG/Intro/GUI/Levels/Floor3_Left/Locked").activeSelf);
        }
    }

    [Fact]
    public void ClosingTheGateCallsTheDeniedDelegateOnly()
    {
        World.StartGame();
        string said = "";
        Gate.SetAccessGrantedDelegate(() => said += "granted");
        Gate.SetAccessDeniedDelegate(() => said += "denied");
        Gate.InitLock();
        EventSystem.Click(Gate.m_CloseButton.gameObject);
        Assert.Equal("denied", said);
        Assert.False(Gate.m_Opened);

        // The next opening has only its own delegates.
        Gate.InitLock();
        Answer(false);
        Assert.Equal("denied", said);
    }

    [Fact]
    public void AnAdUnlocksEveryFloorUntilItsTimeRunsOut()
    {
        FirebaseRemoteConfig.SetValue("CanWatchAds", "true");
        Hospital h = World.EnterFloor(1);
        FirebaseRemoteConfig.SetValue("CanWatchAds", null);
        GoUp();
        GameObject ad = h.Floor(2).transform.Find("Lock/Buttons/WatchAd").gameObject;
        Assert.True(ad.activeInHierarchy);
        Assert.True(ad.transform.Find("TextNotAvailable").gameObject.activeSelf);
        Assert.Equal(Color.grey, ad.GetComponent<SpriteRenderer>().color);
        World.Tap(ad);
        Assert.False(Gate.m_Opened);

        // A rewarded ad's event (no network raises one here) unlocks every floor for a time.
        Locks.UnlockWithAds();
        World.Run(1.1f);
        AssertLocked(false, false, false, false);
        Assert.Matches("^(20:00|19:5[89])$", Locks.m_AdsTimer.text);

        // The device clock moves on twenty minutes: the locks come back.
        PlayerPrefs.SetString("AdsTimeWatched", DateTime.UtcNow.AddMinutes(-20).Ticks.ToString());
        World.Run(1.1f);
        Assert.True(Locks.transform.Find("LockAnimation").gameObject.activeSelf);
        World.Run(1.1f);
        AssertLocked(true, false, true, true);
    }
}
