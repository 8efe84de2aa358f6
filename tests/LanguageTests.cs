/*
 * Picks languages one after another on the flags panel, then checks the labels, fonts and flag
 * sprites that each one sets, and that the ad banner is shown with the panel and hidden when
 * leaving it. It then relaunches on the same settings file to confirm that the last choice is
 * restored at start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Choosing a language on the flags panel.</summary>
public class LanguageTests : Play
{
    /// <summary>
    /// Hebrew and Arabic labels are expected with their characters in reverse order, so this helper
    /// builds that form from the text as normally written.
    /// </summary>
    private static string Reversed(string text) => new string(text.Reverse().ToArray());

    [Fact]
    public void AFlagChangesEveryLabelFontDirectionAndFlagAndIsKept()
    {
        Localization labels = Engine.Components.OfType<Localization>().First();
        string opened = Run("click UIManager.Flags");
        Assert.Contains("[ad] banner shown", opened);
        Assert.Equal("Sprites/Flags/de", UI.panelFlags.GetComponent<PanelFlagsUnloader>().flag7.sprite.name);

        // Button7 is checked against German labels, the regular font and the de flag texture;
        // later buttons also switch the font where the script needs one.
        Run("click Localization.OnClicked Button7");
        Assert.Equal(("Sprache", "Optionen", "Spiel verlassen", "Ausrüstung", "regular"),
            (labels.languageText.text, labels.optionsText.text, labels.gameLeaveText.text, labels.equModeText.text, labels.shopText.font.name));
        Assert.Equal("Sprites/Flags/de", labels.flag.mainTexture.name);
        Run("click Localization.OnClicked Button13");
        Assert.Equal(("भाषा", "hindi"), (labels.languageText.text, labels.tilt.font.name));
        Run("click Localization.OnClicked Button3");
        Assert.Equal(("ভাষা", "bangla"), (labels.languageText.text, labels.autoScoreboard.font.name));
        Run("click Localization.OnClicked Button16");
        Assert.Equal((Reversed("שפה"), "regular"), (labels.languageText.text, labels.sfxVolume.font.name));
        Run("click Localization.OnClicked Button30");
        Assert.Equal(Reversed("مستوى صوت الموسيقى"), labels.musicVolume.text);

        // Leaving the panel hides the banner, and the main panel then shows the Arabic choice made
        // last, reversed like the Hebrew label.
        Assert.Contains("[ad] banner hidden", Run("click UIManager.BackFromPanelFlags"));
        Assert.Equal((Reversed("اللغة"), Reversed("البولينج")), (Shown("languageText"), Shown("gameTitleText")));
        Assert.Equal("Sprites/Flags/sa", UI.panelMain.GetComponent<PanelMainUnloader>().flag.sprite.name);

        // Launch builds the scene again on the same prefs file, so these checks show that the
        // Arabic choice was saved and is applied at start, including the billboard and the flag
        // material.
        Launch();
        Assert.Equal(Reversed("الخروج من اللعبة"), Shown("quitGameText"));
        Assert.Equal("BillboardTextures/sa", Engine.Components.OfType<SetTextureOnStart>().First().billboard.mainTexture.name);
        Assert.Equal("Sprites/Flags/sa", UI.panelMain.GetComponent<PanelMainUnloader>().flagMaterial.mainTexture.name);
    }
}
