using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J29: texts show the device language's version.</summary>
public class LocalisationTests
{
    [Fact]
    public void ATextShowsItsKeyInTheDeviceLanguageAndThenInFrench()
    {
        Text text = null;
        World.Load(() =>
        {
            LocalizedText l = new GameObject("Label", typeof(Text)).AddComponent<LocalizedText>();
            l.m_TextKey = "Play";
            text = l.GetComponent<Text>();
        });
        World.Run(0.1f);
        Assert.Equal("Play", text.text);
        text.GetComponent<LocalizedText>().Translate("fr");
        Assert.Equal("Jouer", text.text);
        text.GetComponent<LocalizedText>().Translate();
        Assert.Equal("Play", text.text);
    }
}
