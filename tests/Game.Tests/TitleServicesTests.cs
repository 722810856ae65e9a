using System;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>J30 the rate prompt, J31 the Christmas gifts.</summary>
public class TitleServicesTests
{
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static GameObject LoadRatePrompt()
    {
        GameObject prompt = null;
        World.Load(() =>
        {
            GameObject root = new GameObject("Rate"), canvas = Child(root, "Canvas");
            prompt = Child(canvas, "Rate step 1");
            prompt.AddComponent<TweenScale>().enabled = false;
            Child(prompt, "YesButton").AddComponent<Button>();
            Child(prompt, "NoButton").AddComponent<Button>();
            prompt.SetActive(false);
            GameObject fader = Child(canvas, "Fader");
            fader.AddComponent<Text>();
            fader.AddComponent<TweenTextColor>().enabled = false;
            fader.SetActive(false);
            RateAndReview rate = new GameObject("RateAndReview").AddComponent<RateAndReview>();
            rate.m_Root = root;
            rate.m_TranslateText = new LocalizedText[0];
        });
        return prompt;
    }

    [Fact]
    public void AfterThePlayTimeAPauseOpensTheRatePromptOnceInThreeDays()
    {
        World.FreshDevice();
        GameObject prompt = LoadRatePrompt();
        World.Run(299f, 0.25f);
        Engine.SendApplicationPause(true);
        Assert.False(prompt.activeSelf);

        World.Run(2f, 0.25f);
        Engine.SendApplicationPause(true);
        Assert.True(prompt.activeSelf);
        EventSystem.Click(prompt.transform.Find("NoButton").gameObject);
        World.Run(1.5f);
        Assert.False(prompt.activeSelf);

        // A restart the same day: the play time passes again, no prompt.
        prompt = LoadRatePrompt();
        World.Run(301f, 0.25f);
        Engine.SendApplicationPause(true);
        Assert.False(prompt.activeSelf);
    }

    [Fact]
    public void OnAnEventDayTheButtonSummonsThatDaysGifts()
    {
        FirebaseRemoteConfig.SetValue("ActivateXmasEvent", "1");
        XmasEvent xmas = null;
        World.Load(() =>
        {
            App app = PurchaseTests.SleepingApp();
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            GameObject gift = Child(prefabs, "Gift");
            gift.AddComponent<GravityObject>().m_UseGravity = false;
            app.m_Particles = new GameObject("Particles").AddComponent<Particles>();
            app.m_Particles.m_Particles = new GameObject[(int)ParticleType.GiftOpen + 1];
            app.m_Particles.m_Particles[(int)ParticleType.GiftOpen] = Child(prefabs, "GiftOpen");

            xmas = new GameObject("XmasEvent").AddComponent<XmasEvent>();
            xmas.m_ButtonObject = new GameObject("GiftButton").AddComponent<Button>();
            xmas.m_ButtonObject.gameObject.AddComponent<Image>();
            xmas.m_ButtonObject.gameObject.SetActive(false);
            xmas.m_ButtonText = new GameObject("GiftCount").AddComponent<Text>();
            for (int i = 0; i < 4; i++)
            {
                xmas.m_Gifts.Add(gift);
                xmas.m_GiftPositions.Add(new GameObject("GiftSpot" + i).transform);
            }
        });
        World.Run(0f);

        // XmasEvent counts from m_Today, the date it took at start: the device's day becomes
        // 26 December 2018 before the remote config answers.
        xmas.m_Today = new DateTime(2018, 12, 26);
        new GameObject("RemoteConfig").AddComponent<InitRemoteConfigBase>();
        World.Run(0.1f);
        FirebaseRemoteConfig.SetValue("ActivateXmasEvent", null);
        Assert.True(xmas.m_ButtonObject.gameObject.activeSelf);
        Assert.Equal("3", xmas.m_ButtonText.text);

        EventSystem.Click(xmas.m_ButtonObject.gameObject);
        World.Run(3f);
        Assert.Equal(3, App._Instance.m_Camera.m_FloorObjects[0].transform.childCount);
        Assert.False(xmas.m_ButtonObject.interactable);
        Assert.Equal("4", xmas.m_ButtonText.text);
    }
}
