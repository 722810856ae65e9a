using System;
using Firebase.RemoteConfig;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>J30 the rate prompt, J31 the Christmas gifts, from the player's scenes.</summary>
public class TitleServicesTests
{
    [Fact]
    public void AfterThePlayTimeAPauseOpensTheRatePromptOnceInThreeDays()
    {
        World.StartGame();
        GameObject prompt = Make.Find("Services/Rate/Canvas/Rate step 1");
        World.Run(297f, 0.25f);
        Engine.SendApplicationPause(true);
        Assert.False(prompt.activeSelf);

        World.Run(3f, 0.25f);
        Engine.SendApplicationPause(true);
        Assert.True(prompt.activeSelf);
        EventSystem.Click(prompt.transform.Find("NoButton").gameObject);
        World.Run(1.5f);
        Assert.False(prompt.activeSelf);

        // A restart the same day: the play time passes again, no prompt.
        World.StartGame(false);
        prompt = Make.Find("Services/Rate/Canvas/Rate step 1");
        World.Run(301f, 0.25f);
        Engine.SendApplicationPause(true);
        Assert.False(prompt.activeSelf);
    }

    [Fact]
    public void OnAnEventDayTheButtonSummonsThatDaysGifts()
    {
        FirebaseRemoteConfig.SetValue("ActivateXmasEvent", "1");
        World.FreshDevice();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.Load(0);
        // XmasEvent counts from the day it took at its start: the device's day is 26 December 2018
        // when remote config answers.
        XmasEvent xmas = null;
        while (xmas == null || !xmas.m_Today.Equals(DateTime.Today))
        {
            World.Run(1f / 60f);
            xmas = UnityEngine.Object.FindObjectOfType<XmasEvent>();
        }
        xmas.m_Today = new DateTime(2018, 12, 26);
        World.Run(1.5f);
        FirebaseRemoteConfig.SetValue("ActivateXmasEvent", null);
        Assert.True(xmas.m_ButtonObject.gameObject.activeSelf);
        Assert.Equal("3", xmas.m_ButtonText.text);

        World.Click("BG/Intro/GUI/PlayScale/Play");
        World.Run(1f);
        World.Click("BG/Intro/GUI/Levels/Floor2_Left");
        World.Run(1.5f);
        World.Click("BG/Game/App/GUI/GiftButton");
        World.Run(3f);
        GiftOpen[] gifts = Scenes.Hospital.Floor(1).GetComponentsInChildren<GiftOpen>();
        Assert.Equal(3, gifts.Length);
        // They fell onto the floor strip.
        Assert.All(gifts, g => Assert.True(g.transform.position.y < Hospital.FloorRect(1).y + 3.5f));
        Assert.False(xmas.m_ButtonObject.interactable);
        Assert.Equal("4", xmas.m_ButtonText.text);
    }
}
