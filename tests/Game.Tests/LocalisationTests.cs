using Firebase.RemoteConfig;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J29: texts and sprites show the device language's version, from the player's scenes.</summary>
public class LocalisationTests
{
    static Text PlayLabel { get { return Make.Find("BG/Intro/GUI/PlayScale/Play/Label").GetComponent<Text>(); } }

    [Fact]
    public void TheTitleShowsTheDeviceLanguageAndATextCanBeTranslated()
    {
        World.StartGame();
        Assert.Equal("Play", PlayLabel.text);

        Application.systemLanguage = SystemLanguage.French;
        World.StartGame(false);
        Assert.Equal("Jouer", PlayLabel.text);
        LocalizedSprite sign = Make.Find("BG/Intro/GUI/Sign").GetComponent<LocalizedSprite>();
        Assert.Same(sign.sprite_fr, sign.GetComponent<Image>().sprite);

        PlayLabel.GetComponent<LocalizedText>().Translate("it");
        Assert.Equal("Gioca", PlayLabel.text);
        Application.systemLanguage = SystemLanguage.English;
    }

    /// <summary>The text on the locked floor below's ad button (shown where remote config lets ads
    /// be watched), once the elevator is there.</summary>
    static string UnlockText()
    {
        FirebaseRemoteConfig.SetValue("CanWatchAds", "true");
        Hospital h = World.EnterFloor(1);
        FirebaseRemoteConfig.SetValue("CanWatchAds", null);
        World.Click("BG/Game/App/GUI/Down/Down");
        World.Run(3f);
        return h.Floor(0).transform.Find("Lock/Buttons/WatchAd/TextUnlock").GetComponent<TextMesh>().text;
    }

    [Fact]
    public void TheUnlockTextShowsTheRemoteUnlockTime()
    {
        Assert.Contains(" 20 ", UnlockText());
        FirebaseRemoteConfig.SetValue("CrossPromoteUnlockTime", "45");
        string text = UnlockText();
        FirebaseRemoteConfig.SetValue("CrossPromoteUnlockTime", null);
        Assert.Contains(" 45 ", text);
    }
}
