/*
 * Drives the game's start screen through scripted text steps and checks what it shows and what it
 * keeps between launches. Each test passes commands to Run: clicks on named handlers with optional
 * arguments, typed text, key presses, waits, quit, and background or foreground. Panels returns
 * the names of the visible panels, comma-joined when one overlays another, and Shown reads a
 * label's text. Launch starts the game again, so assertions made after it see only what the
 * previous run stored in PlayerPrefs.
 */
using UnityEngine;
using Xunit;

/// <summary>The start: launch, menus, players, options, equipment, stats, quit, background, reset, scene effects.</summary>
public class StartTests : Play
{
    [Fact]
    public void FirstLaunchThenTheNextRestoresWhatWasSaved()
    {
        // On a first launch the defaults are the main panel, 100 coins and the placeholder name.
        Assert.Equal("PanelMain", Panels());
        Assert.Equal("100", Shown("textCoinsStart"));
        Assert.Equal("Player One", Shown("WelcomeMessage"));
        Assert.Contains("[sound] regularMusic", launched);
        // Booleans are compared as 1 here, so the accelerometer and auto-scroll settings start on.
        Assert.Equal((0.75f, 0.75f, 1, 1), (AudioManager.MUSIC_VOLUME, AudioManager.SFX_VOLUME, UIManager.accelerometer, UIManager.autoScrollOn));

        // The step order matters: the ball is bought before the options change, and quit comes
        // last so that everything is in place before the next Launch.
        Run("click UIManager.Play", "click UIManager.OnePlayer", "type UIManager.playerOneName Ann", "click UIManager.LetsPlay", "click UIManager.ShowMenu",
            "click UIManager.Equipment 1", "click EquipmentManager.ButtonR1Clicked", "click EquipmentManager.OnClicked ImageBall", "click UIManager.BackFromEquipment",
            "click UIManager.Options 0", "click UIManager.SliderMusicOnValueChanged 0.3", "click UIManager.AutoScrollOnValueChanged false", "click UIManager.BackFromOptions",
            "click UIManager.Sound", "quit");
        string second = Launch();

        Assert.Equal("Ann", Shown("WelcomeMessage"));
        // Buying the ball to the right of the starting one costs 20 coins, so 100 becomes 80 and
        // stays 80 after the relaunch.
        Assert.Equal("80", Shown("textCoinsStart"));
        // Auto-scroll reads 0 after being switched off, and soundOn reads 1 even though Sound was
        // clicked once before quitting.
        Assert.Equal((0.3f, 0, 1, 1), (AudioManager.MUSIC_VOLUME, UIManager.autoScrollOn, GameManager.soundOn, EquipmentManager.activeBall));
        // Despite soundOn reading 1, the second launch's log has no music start.
        Assert.DoesNotContain("[sound] regularMusic", second);
    }

    [Fact]
    public void EachPanelOpensAndItsBackReturnsToTheCaller()
    {
        (string open, string panel, string back, string after)[] trips =
        {
            ("click UIManager.Play", "PanelChooser", "click UIManager.BackFromChooser", "PanelMain"),
            ("click UIManager.Info 0", "PanelInfo", "click UIManager.BackFromInfo", "PanelMain"),
            ("click UIManager.Shop 0", "PanelShop", "click UIManager.BackFromShop", "PanelMain"),
            ("click UIManager.Flags", "PanelFlags", "click UIManager.BackFromPanelFlags", "PanelMain"),
            ("click UIManager.Play", "PanelChooser", "click UIManager.OnePlayer", "PanelPlayers"),
            ("click UIManager.BackFromPlayers", "PanelChooser", "click UIManager.Shop 2", "PanelShop"),
            ("click UIManager.BackFromShop", "PanelChooser", "click UIManager.Equipment 1", "PanelEquipment"),
            ("click UIManager.BackFromEquipment", "PanelChooser", "click UIManager.Options 0", "PanelOptions"),
            ("click UIManager.BackFromOptions", "PanelChooser", "click UIManager.LocalStats", "PanelChooser, PanelLocalStats"),
            ("click UIManager.BackFromLocalStats", "PanelChooser", "click UIManager.BackFromChooser", "PanelMain"),
        };
        // Rows chain, so each row starts on the panel the row before it ended on. For example, row
        // five ends on PanelPlayers and row six begins with BackFromPlayers. Reordering the rows
        // breaks the trips.
        foreach ((string open, string panel, string back, string after) in trips)
        {
            Run(open);
            Assert.Equal(panel, Panels());
            Run(back);
            // LocalStats opens over the chooser, so both panel names are listed.
            Assert.Equal(after, Panels());
        }
        // Opened from a running game, Options and Shop return to PanelGame rather than to the
        // chooser.
        Run("click UIManager.Play", "click UIManager.OnePlayer", "click UIManager.LetsPlay", "click UIManager.Options 1", "click UIManager.BackFromOptions");
        Assert.Equal("PanelGame", Panels());
        Run("click UIManager.Shop 5", "click UIManager.BackFromShop");
        Assert.Equal("PanelGame", Panels());
    }

    [Fact]
    public void TheBackKeyLeavesEachPanelForItsCaller()
    {
        // The loop runs twice to show that escape opens the quit overlay again after it has been
        // cancelled.
        for (int i = 0; i < 2; i++)
        {
            Run("key escape");
            Assert.Equal("PanelMain, PanelQuit", Panels());
            Run("click UIManager.QuitCanceled");
        }
        (string open, string panel, string after)[] trips =
        {
            ("click UIManager.Flags", "PanelFlags", "PanelMain"),
            ("click UIManager.Info 0", "PanelInfo", "PanelMain"),
            ("click UIManager.Play", "PanelChooser", "PanelMain"),
            ("click UIManager.Play", "PanelChooser", null),
            ("click UIManager.OnePlayer", "PanelPlayers", "PanelChooser"),
            ("click UIManager.Shop 2", "PanelShop", "PanelChooser"),
            ("click UIManager.Equipment 1", "PanelEquipment", "PanelChooser"),
            ("click UIManager.Options 0", "PanelOptions", "PanelChooser"),
        };
        foreach ((string open, string panel, string after) in trips)
        {
            Run(open);
            Assert.Equal(panel, Panels());
            // A null after means the row only opens its panel. Here the chooser is reopened after
            // escape has returned to the main panel, and the next row continues from it.
            if (after == null) continue;
            Run("key escape");
            Assert.Equal(after, Panels());
        }
    }

    [Fact]
    public void LetsPlaySavesRealNamesButNeverThePlaceholders()
    {
        Run("click UIManager.Play", "click UIManager.TwoPlayers", "type UIManager.playerOneName Ann", "type UIManager.playerTwoName Bob", "click UIManager.LetsPlay");
        Assert.Equal("PanelGame", Panels());
        // Real names typed in two-player mode appear in the game's name labels.
        Assert.Equal(("Ann", "Bob"), (Shown("playerOneName"), Shown("playerTwoName")));
        Run("click UIManager.Camera", "click UIManager.Camera");
        // Two Camera clicks leave camera type 3. The next LetsPlay below resets it to 1.
        Assert.Equal(3, CameraManager.activeCameraType);

        Run("click UIManager.ShowMenu", "click UIManager.Play", "click UIManager.VsCPU");
        // VsCPU fills the second name with CPU and makes the field read-only.
        Assert.Equal(("CPU", true), (UI.playerTwoName.text, UI.playerTwoName.readOnly));
        // The typed text is only spaces, so the game falls back to the Player One placeholder.
        Run("type UIManager.playerOneName  ", "click UIManager.LetsPlay");
        Assert.Equal(("Player One", "CPU", 1), (Shown("playerOneName"), Shown("playerTwoName"), CameraManager.activeCameraType));

        Run("click UIManager.ShowMenu", "click UIManager.Play", "click UIManager.Tournament", "click UIManager.LetsPlay");
        Assert.Equal("Random Name", Shown("playerTwoName"));
        // After the CPU and tournament games, the saved names are still the last real ones, so the
        // placeholders CPU, Player One and Random Name are never written.
        Assert.Equal(("Ann", "Bob"), (PlayerPrefs.GetString("PlayerOneName"), PlayerPrefs.GetString("PlayerTwoName")));
        Run("click UIManager.ShowMenu", "click UIManager.Play", "click UIManager.TwoPlayers");
        // Two-player mode refills both fields from the saved names.
        Assert.Equal(("Ann", "Bob"), (UI.playerOneName.text, UI.playerTwoName.text));
    }

    [Fact]
    public void OptionsTurnSoundAndSettingsOnAndOffAndKeepThem()
    {
        Run("click UIManager.Play", "click UIManager.Options 0");
        // The same AudioSource is kept and inspected after each step.
        AudioSource music = GameManager.instance.GetAudioManager().GetBackgroundAudio();
        Run("click UIManager.Sound");
        Assert.False(music.isPlaying);
        // The second Sound click turns music back on, and the returned log records the music
        // restart.
        Assert.Contains("[sound] regularMusic", Run("click UIManager.Sound"));
        Run("click UIManager.SliderMusicOnValueChanged 0.4", "click UIManager.SliderSFXOnValueChanged 0.2",
            "click UIManager.AccelerometerOnValueChanged false", "click UIManager.AutoScrollOnValueChanged false", "click UIManager.BackFromOptions");
        Assert.Equal(0.4f, music.volume);

        // No quit step runs before this Launch, yet the checks below expect all four option values
        // back.
        Launch();
        Run("click UIManager.Play", "click UIManager.Options 0");
        PanelOptions options = UI.panelOptions.GetComponent<PanelOptions>();
        Assert.Equal((0.4f, 0.2f, false, false), (UI.musicVolume.value, UI.sfxVolume.value, options.accelerometer.isOn, options.autoScrollOn.isOn));
        Assert.Equal(0.4f, GameManager.instance.GetAudioManager().GetBackgroundAudio().volume);
    }

    [Fact]
    public void EquipmentIsBrowsedBoughtSelectedAndKept()
    {
        Run("click UIManager.Play", "click UIManager.Equipment 1", "click EquipmentManager.ButtonR1Clicked", "click EquipmentManager.ButtonL2Clicked",
            "click EquipmentManager.ButtonR3Clicked", "click EquipmentManager.ButtonL4Clicked");
        // Browsing wraps around. One step right from the first ball shows 2/10, and one step left
        // from the first pin or club lands on the last item, 20/20 or 36/36.
        Assert.Equal(("2/10", "20/20", "2/20", "36/36"), (Shown("ballText"), Shown("pinText"), Shown("laneText"), Shown("clubText")));

        // Clicking a ball that is not owned spends 20 coins and makes it active.
        Run("click EquipmentManager.OnClicked ImageBall");
        Assert.Equal(("80", 1), (Shown("textCoinsEquipment"), EquipmentManager.activeBall));
        // Selecting the first ball again is free and shows its check mark.
        Run("click EquipmentManager.ButtonL1Clicked", "click EquipmentManager.OnClicked ImageBall");
        Assert.Equal(("80", 0, true), (Shown("textCoinsEquipment"), EquipmentManager.activeBall, UI.equManager.ballImageCheck.activeSelf));
        Run("click EquipmentManager.ButtonR1Clicked", "click EquipmentManager.OnClicked ImageBall");
        // Switching back to a ball already bought costs nothing.
        Assert.Equal(("80", 1), (Shown("textCoinsEquipment"), EquipmentManager.activeBall));

        Run("click EquipmentManager.OnClicked ImageClub", "click EquipmentManager.ButtonL4Clicked", "click EquipmentManager.OnClicked ImageClub");
        // These two club clicks spend the remaining 80 coins.
        Assert.Equal("0", Shown("textCoinsEquipment"));
        Run("click EquipmentManager.ButtonL4Clicked", "click EquipmentManager.OnClicked ImageClub");
        // With 0 coins, clicking another club opens the shop, and backing out returns to
        // equipment.
        Assert.Equal("PanelShop", Panels());
        Run("click UIManager.BackFromShop");
        Assert.Equal("PanelEquipment", Panels());

        Run("quit");
        Launch();
        // The active ball and club survive a quit and relaunch.
        Assert.Equal((1, 34), (EquipmentManager.activeBall, EquipmentManager.activeClub));
    }

    [Fact]
    public void LocalStatsShowTheSavedCounts()
    {
        // Each stat gets a distinct value, so two swapped labels would fail. The values are saved
        // before Launch so the new run reads them.
        foreach ((string key, int value) in new[] { ("Strike", 3), ("Spare", 2), ("Gutter", 1), ("Win", 4), ("Lose", 5) }) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        Launch();
        Run("click UIManager.Play", "click UIManager.LocalStats");
        Assert.Equal(("3", "2", "1", "4", "5"), (Shown("strikeText"), Shown("spareText"), Shown("gutterText"), Shown("winText"), Shown("loseText")));
    }

    [Fact]
    public void QuitFreezesTimeThenCancelsOrSavesAndEnds()
    {
        Run("key escape");
        Assert.Equal("PanelMain, PanelQuit", Panels());
        float time = Time.time;
        Run("wait 1");
        // While the quit overlay is open, a one-second wait leaves Time.time unchanged.
        Assert.Equal(time, Time.time);
        Run("click UIManager.Play");
        // Clicks behind the overlay are ignored.
        Assert.Equal("PanelMain, PanelQuit", Panels());

        Run("click UIManager.QuitCanceled", "wait 1");
        Assert.Equal(("PanelMain", true), (Panels(), UI.mainButtonsHolder.activeSelf));
        // Cancelling brings back the main buttons and lets time advance again.
        Assert.True(Time.time > time);

        Run("click UIManager.Quit", "click UIManager.SliderMusicOnValueChanged 0.5");
        Assert.Contains("[quit]", Run("click UIManager.QuitConfirmed"));
        Assert.True(Engine.quitRequested);
        // The volume changed while the confirmation was open reaches the prefs file, which stores
        // a float with the f: prefix.
        Assert.Contains("\"MusicVolume\":\"f:0.5\"", System.IO.File.ReadAllText(prefsFile));
    }

    [Fact]
    public void MusicPausesInTheBackgroundAndResumesOnReturn()
    {
        AudioSource music = GameManager.instance.GetAudioManager().GetBackgroundAudio();
        // Going to the background stops the music, and coming back restarts it, as the log shows.
        Run("background");
        Assert.False(music.isPlaying);
        Assert.Contains("[sound] regularMusic", Run("foreground"));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void ResetUserSettingsMakesTheNextLaunchAFirstRun()
    {
        Run("click UIManager.Play", "click UIManager.Equipment 1", "click EquipmentManager.OnClicked ImageClub", "click EquipmentManager.ButtonR4Clicked", "click EquipmentManager.OnClicked ImageClub");
        Launch();
        // Buying one club drops the coins from 100 to 60, and the count is kept over a relaunch
        // without a quit step.
        Assert.Equal("60", Shown("textCoinsStart"));
        Run("click GameManager.ResetUserSettings");
        Launch();
        // After ResetUserSettings, the next launch is back to 100 coins and the first club.
        Assert.Equal("100", Shown("textCoinsStart"));
        Assert.Equal(0, EquipmentManager.activeClub);
    }

    [Fact]
    public void SceneEffects()
    {
        UnityEngine.UI.Button equ = GameManager.instance.GetComponent<PlayersManager>().equ;
        Run("wait 1");
        // The equipment icon advances every 30 seconds: equIcon1 at 1 s, equIcon2 at 31 s and
        // equIcon3 at 61 s.
        Assert.Equal("equIcon1", equ.image.sprite.name);
        Run("wait 30");
        Assert.Equal("equIcon2", equ.image.sprite.name);
        Run("wait 30");
        Assert.Equal("equIcon3", equ.image.sprite.name);

        Run("click UIManager.Play");
        Assert.Equal(192f, UI.panelChooser.GetComponent<PanelMode>().optionsButton.transform.position.y);
        Run("click UIManager.Shop 2");
        // The premium button shows until the Premium pref is 1 and the game is launched again.
        Assert.True(UI.premiumButton.gameObject.activeSelf);
        PlayerPrefs.SetInt("Premium", 1);
        PlayerPrefs.Save();
        Launch();
        Run("click UIManager.Shop 0");
        Assert.False(UI.premiumButton.gameObject.activeSelf);

        Run("click UIManager.BackFromShop", "click UIManager.Info 0");
        Transform infoBall = UI.panelInfo.GetComponent<PanelInfoUnloader>().infoBall.transform;
        Vector3 start = infoBall.position;
        Run("wait 1");
        // The info panel runs at half speed, and its ball has moved after one second.
        Assert.Equal((0.5f, true), (Time.timeScale, infoBall.position != start));
    }
}
