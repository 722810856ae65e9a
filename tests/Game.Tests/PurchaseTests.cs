using System;
using System.Collections.Generic;
using System.IO;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>J04 floor locks and purchases, J05 unlocking the floors by watching an ad.</summary>
public class PurchaseTests
{
    FloorLocks m_Locks;
    KidLock m_Gate;

    /// <summary>App only hands out the camera's floors here; its managers stay asleep.</summary>
    internal static App SleepingApp()
    {
        GameObject go = new GameObject("App");
        go.SetActive(false);
        App._Instance = go.AddComponent<App>();
        App._Instance.m_Camera = go.AddComponent<CameraControll>();
        App._Instance.m_Camera.m_FloorRects = new List<Rect> { new Rect(-50, -50, 100, 100) };
        App._Instance.m_Camera.m_FloorObjects = new List<GameObject> { new GameObject("Floor") };
        return App._Instance;
    }

    internal static KidLock Gate()
    {
        KidLock gate = new GameObject("KidLock").AddComponent<KidLock>();
        gate.m_Panel = new GameObject("Panel");
        gate.m_Panel.SetActive(false);
        gate.m_Question = gate.m_Panel.AddComponent<Text>();
        gate.m_Answer = new GameObject("Answer").AddComponent<Text>();
        gate.m_Digits = new Button[10];
        for (int i = 0; i < 10; i++) gate.m_Digits[i] = Child(gate.m_Panel, "Digit" + i).AddComponent<Button>();
        gate.m_CloseButton = Child(gate.m_Panel, "Close").AddComponent<Button>();
        return gate;
    }

    /// <summary>Types an answer to the gate's question: the product, or one more when wrong.</summary>
    internal static void Answer(KidLock gate, bool right)
    {
        string[] q = gate.m_Question.text.Split(' ');
        int answer = int.Parse(q[0]) * int.Parse(q[2]) + (right ? 0 : 1);
        foreach (char c in answer.ToString()) EventSystem.Click(gate.m_Digits[c - '0'].gameObject);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static InteractableObject Button(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<ObjectBottom>();
        go.AddComponent<ActionOnEnable>();
        go.AddComponent<TweenScale>().enabled = false;
        go.AddComponent<SpriteRenderer>();
        Child(go, "TextNotAvailable").SetActive(false);
        return go.AddComponent<InteractableObject>();
    }

    static void Tap(InteractableObject button)
    {
        button.ActionDown(button.transform.position);
        button.ActionUp(button.transform.position);
    }

    /// <summary>The hospital's parts that locks and purchases use; each floor's lock shows a buy and an ad button.</summary>
    void LoadHospital()
    {
        World.Load(() =>
        {
            SleepingApp();
            new GameObject("IAP").AddComponent<IAP>();
            new GameObject("Ads").AddComponent<AdsController>();
            new GameObject("AdNetworks").AddComponent<AdsInitialize>();
            new GameObject("CrossPromote").AddComponent<CrossPromoteVideo>().m_Video = new GameObject("Video");
            new GameObject("RemoteConfig").AddComponent<InitRemoteConfigBase>();
            m_Gate = Gate();

            GameObject root = new GameObject("FloorLocks");
            Child(Child(root, "LockAnimation"), "Scale").AddComponent<TweenScale>().enabled = false;
            root.transform.Find("LockAnimation").gameObject.SetActive(false);
            Child(root, "UnlockAnimation").SetActive(false);
            m_Locks = root.AddComponent<FloorLocks>();
            m_Locks.m_IsFree = true;
            m_Locks.m_LockContent = new GameObject[4];
            m_Locks.m_FloorButtons = new InteractableObject[4];
            m_Locks.m_AdsButtons = new InteractableObject[4];
            m_Locks.m_UnlockAllButtons = new InteractableObject[0];
            m_Locks.m_IOSButtons = new InteractableObject[0];
            for (int i = 0; i < 4; i++)
            {
                m_Locks.m_LockContent[i] = Child(root, "Lock" + (i + 1));
                m_Locks.m_LockContent[i].SetActive(false);
                m_Locks.m_FloorButtons[i] = Button(m_Locks.m_LockContent[i], "Buy");
                m_Locks.m_AdsButtons[i] = Button(m_Locks.m_LockContent[i], "Ad");
            }
            GameObject timer = new GameObject("AdsTimer", typeof(RectTransform));
            m_Locks.m_AdsTimerTween = timer.AddComponent<TweenAnchorPosition>();
            m_Locks.m_AdsTimer = timer.AddComponent<Text>();
        });
        World.Run(0.1f);
    }

    void AssertLocked(params bool[] floors)
    {
        for (int i = 0; i < 4; i++) Assert.Equal(floors[i], m_Locks.m_LockContent[i].activeSelf);
    }

    [Fact]
    public void OnlyAPaidPurchaseBehindTheGateUnlocksAFloorForGood()
    {
        string dir = World.FreshDevice();
        LoadHospital();
        AssertLocked(true, false, true, true);

        InteractableObject buy = m_Locks.m_FloorButtons[2];
        Tap(buy);
        Assert.True(m_Gate.m_Opened && m_Gate.m_Panel.activeSelf);
        Assert.False(buy.m_CanInteract);

        // Unpaid: the store is asked and declines.
        Answer(m_Gate, true);
        Assert.False(m_Gate.m_Panel.activeSelf);
        Assert.True(buy.m_CanInteract);
        AssertLocked(true, false, true, true);

        // Paid, but a wrong answer never reaches the store.
        TestStore.MarkPaid("unlock_3_floor");
        Tap(buy);
        Answer(m_Gate, false);
        Assert.False(m_Gate.m_Opened);
        AssertLocked(true, false, true, true);

        Tap(buy);
        Answer(m_Gate, true);
        AssertLocked(true, false, false, true);
        Assert.Contains("\"UnlockedFloor3\":1", File.ReadAllText(Path.Combine(dir, "playerInfo.dat")));

        // Restart with the same data, the store's receipts out of reach.
        TestStore.ClearPaid();
        LoadHospital();
        AssertLocked(true, false, false, true);
    }

    [Fact]
    public void ClosingTheGateCallsTheDeniedDelegateOnly()
    {
        World.FreshDevice();
        LoadHospital();
        string said = "";
        m_Gate.SetAccessGrantedDelegate(() => said += "granted");
        m_Gate.SetAccessDeniedDelegate(() => said += "denied");
        m_Gate.InitLock();
        EventSystem.Click(m_Gate.m_CloseButton.gameObject);
        Assert.Equal("denied", said);
        Assert.False(m_Gate.m_Opened);

        // The next opening has only its own delegates.
        m_Gate.InitLock();
        Answer(m_Gate, false);
        Assert.Equal("denied", said);
    }

    [Fact]
    public void AnAdUnlocksEveryFloorUntilItsTimeRunsOut()
    {
        World.FreshDevice();
        FirebaseRemoteConfig.SetValue("CanWatchAds", "true");
        LoadHospital();
        FirebaseRemoteConfig.SetValue("CanWatchAds", null);

        InteractableObject ad = m_Locks.m_AdsButtons[0];
        Assert.True(ad.gameObject.activeInHierarchy);
        Assert.True(ad.transform.Find("TextNotAvailable").gameObject.activeSelf);
        Assert.Equal(Color.grey, ad.GetComponent<SpriteRenderer>().color);
        Tap(ad);
        Assert.False(m_Gate.m_Opened);

        m_Locks.UnlockWithAds();
        World.Run(1.1f);
        AssertLocked(false, false, false, false);
        Assert.Matches("^(20:00|19:5[89])$", m_Locks.m_AdsTimer.text);

        // The device clock moves on ten minutes; the unlock outlasts a restart.
        PlayerPrefs.SetString("AdsTimeWatched", DateTime.UtcNow.AddMinutes(-10).Ticks.ToString());
        LoadHospital();
        World.Run(1.1f);
        AssertLocked(false, false, false, false);
        Assert.Matches("^(10:00|09:5[89])$", m_Locks.m_AdsTimer.text);

        PlayerPrefs.SetString("AdsTimeWatched", DateTime.UtcNow.AddMinutes(-20).Ticks.ToString());
        World.Run(1.1f);
        Assert.True(m_Locks.transform.Find("LockAnimation").gameObject.activeSelf);
        World.Run(1.1f);
        AssertLocked(true, false, true, true);
    }
}
