/*
 * Drives games through typed commands such as touches, waits, clicks and keys, then checks the
 * panels, roll marks, totals, cameras, sounds and saved stats that follow. Throw reads the ball's
 * screen position from 'show' and plays a drag and flick, so the physics decides the pins. Score
 * skips the physics and raises the pin count event directly, which tests the scoring and turn
 * logic alone. Several tests relaunch to check what was written to the settings file.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Play: throws, whole games in each mode, newspaper, cameras, pause, disco and sounds.</summary>
public class PlayTests : Play
{
    private static CameraManager Cameras => GameManager.instance.GetCameraManager();

    /// <summary>
    /// Goes through the chooser as a player would; a second name is typed only when one is passed,
    /// which here is only for TwoPlayers.
    /// </summary>
    private void StartGame(string mode, string one = "Ann", string two = null)
    {
        Run("click UIManager.Play", "click UIManager." + mode, "type UIManager.playerOneName " + one);
        if (two != null) Run("type UIManager.playerTwoName " + two);
        Run("click UIManager.LetsPlay");
    }

    /// <summary>Touches the ball where the screen shows it, slides it, flicks it past the line and watches the roll.</summary>
    private string Throw(float releaseX = 540f, float slideX = 540f, float flickSeconds = 0f, float watch = 7f)
    {
        // Splitting the ball line on '(', ',' and ')' leaves the label at index 0, so the two
        // screen coordinates are at indexes 1 and 2.
        string[] ball = Run("show").Split('\n').First(l => l.StartsWith("ball: ")).Split('(', ',', ')');
        string x = ball[1].Trim(), y = ball[2].Trim();
        // Press on the ball, slide to slideX, drag up to y 600, hold for flickSeconds, release at
        // y 900 and watch. A hold of 1 s gives a slow ball, and releaseX 619 instead of 540 angles
        // it into the gutter. The waits use the invariant culture so that 0.4 is never written as
        // 0,4.
        return Run("touch began " + x + " " + y, "touch moved " + slideX + " " + y, "touch moved " + slideX + " 600",
            "wait " + flickSeconds.ToString(CultureInfo.InvariantCulture), "touch ended " + releaseX + " 900", "wait " + watch.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>The scanner's count for each ball, one after another once the pins are set.</summary>
    private string Score(params int[] pins) => Printed(() =>
    {
        // Each count is raised as if the scanner had measured it, and one second then passes so
        // the game can act before the next count.
        foreach (int down in pins)
        {
            EventManager.TriggerPinDownCalculated(down);
            Run("wait 1");
        }
    });

    /// <summary>
    /// Fields that 'show' doesn't list come back null and add nothing to the concatenation, so an
    /// empty box leaves no trace in the marks.
    /// </summary>
    private string Marks(string prefix, int count) => string.Concat(Shown(Enumerable.Range(1, count).Select(i => prefix + i).ToArray()));

    /// <summary>
    /// Missing totals join as empty strings between the spaces, so a part-played game ends in
    /// spaces; callers trim them, as in "20 34 40".
    /// </summary>
    private string Totals(string prefix) => string.Join(" ", Shown(Enumerable.Range(1, 10).Select(i => prefix + i).ToArray()));

    [Fact]
    public void AFlickThrowsTheBallAndTheScannerCountsThePins()
    {
        StartGame("OnePlayer");
        Transform ball = Cameras.targetToFollow.transform;
        // Sliding the touch right to x 600 before the flick drags the ball sideways with it.
        Run("touch began 540 298", "touch moved 600 300");
        Assert.True(ball.position.x > 0.03f);
        Run("touch moved 600 600", "touch ended 540 900", "wait 0.4");
        // The straight flick leaves the ball at speed 17 to three decimals 0.4 s after release,
        // and the main camera has moved forward past z -19.
        Assert.Equal(17f, ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Assert.True(Cameras.mainCamera.transform.position.z > -19f);
        Run("wait 7");
        Assert.Equal("X", Shown("roll1"));

        // Released at x 619 the ball goes into the gutter: the marks read X- for the strike's
        // padded frame then 0, and one gutter is counted.
        string gutter = Throw(619f);
        Assert.Contains("[sound] gutterBall", gutter);
        Assert.Equal(("X-0", 1), (Marks("roll", 3), LocalStats.GUTERS));

        // A one-second hold gives a slow ball whose speed 0.3 s after release is between 2 and 6.
        Throw(flickSeconds: 1f, watch: 0.3f);
        Assert.InRange(ball.GetComponent<Rigidbody>().velocity.magnitude, 2f, 6f);
        Run("wait 10");
        Assert.Equal(new[] { 10, 0, 8 }, UI.playerOne.GetPlayerOneRolls());
    }

    [Fact]
    public void AOnePlayerGameIsScoredToTheResultPanel()
    {
        StartGame("OnePlayer");
        // Strike, then 7 and 3, then 4 and 2: frame 1 is 10+7+3 = 20, frame 2 is 20+10+4 = 34,
        // frame 3 is 34+6 = 40.
        string printed = Score(10, 7, 3, 4, 2);
        Assert.Equal(("X-7/42", "20 34 40"), (Marks("roll", 6), Totals("frame").Trim()));
        // Twelve 3s make frames 4 to 9 worth 6 each (46 to 76), and the tenth is a 6/4 spare plus
        // 5, 15 more, for 91 in 21 balls.
        printed += Score(3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 6, 4, 5);

        Assert.Equal("WinLose", Panels());
        Assert.Equal("X-7/42333333333333" + "6/5", Marks("rollOne", 21));
        Assert.Equal("20 34 40 46 52 58 64 70 76 91", Totals("frameOne"));
        Assert.Equal("Ann", Shown("playerOneName"));
        Assert.Contains("Action.Tidy", printed);
        Assert.Contains("Action.RESET", printed);
        Assert.Contains("Action.EndTurn", printed);
        Assert.Equal(91, PlayersManager.TOTAL_SCORE);
        Launch();
        // Relaunching reads back the total of 91, one strike and two spares (7/3 and 6/4) from the
        // settings file.
        Assert.Equal((91, 1, 2), (PlayersManager.TOTAL_SCORE, LocalStats.STRIKES, LocalStats.SPARES));
    }

    [Fact]
    public void TwoPlayersTakeTurnsAndTheWinnerIsShownFirst()
    {
        StartGame("TwoPlayers", "Ann", "Bob");
        // After Ann's open frame the turn passes to player 2 and the board shows his empty rolls;
        // after his 4 and 4 it shows Ann's 33.
        Score(3, 3);
        Assert.Equal((2, "", true), (PlayersManager.ACTIVE_PLAYER, Marks("roll", 2), UI.panelScoreboard.GetComponent<Scoreboard>().activePlayerTwo.gameObject.activeSelf));
        Score(4, 4);
        Assert.Equal((1, "33"), (PlayersManager.ACTIVE_PLAYER, Marks("roll", 2)));
        // Nine more frames each: Ann scores 6 a frame for 60 and Bob 8 a frame for 80, so Bob is
        // listed first and one loss is stored.
        for (int frame = 2; frame <= 10; frame++) Score(3, 3, 4, 4);

        Assert.Equal("WinLose", Panels());
        Assert.Equal(("Bob", "Ann"), (Shown("playerOneName"), Shown("playerTwoName")));
        Assert.Equal(("80", "60"), (Shown("frameOne10"), Shown("frameTwo10")));
        Assert.Equal((0, 1), (LocalStats.WIN, LocalStats.LOSE));
    }

    [Fact]
    public void TheCpuThrowsByItselfOnItsTurn()
    {
        StartGame("VsCPU");
        // Seeding the engine's random numbers makes the CPU's throws repeat on every run.
        UnityEngine.Random.InitState(7);
        string printed = "";
        for (int frame = 1; frame <= 10; frame++)
        {
            printed += Score(3, 3);
            // Waits one second at a time, at most 60, for the CPU to throw by itself and hand the
            // turn back, stopping early once the result panel shows.
            for (int waited = 0; PlayersManager.ACTIVE_PLAYER != 1 && waited < 60 && !UI.panelWinLose.activeSelf; waited++) printed += Run("wait 1");
        }

        Assert.Contains("CPU", printed);
        Assert.Equal("WinLose", Panels());
        Assert.Contains("CPU", Shown("playerOneName", "playerTwoName"));
        // Between 11 and 21 balls is the range a full ten-frame game can take, from nine strikes
        // and an open tenth up to a tenth with two bonus balls.
        Assert.InRange(UI.playerTwo.GetPlayerTwoRolls().Count, 11, 21);
    }

    [Fact]
    public void ATournamentIsPlayedAgainstRandomName()
    {
        StartGame("Tournament");
        Assert.Equal("Random Name", Shown("playerTwoName"));
        // Twenty balls of 3 give Ann 60, and the stats count a win.
        Score(Enumerable.Repeat(3, 20).ToArray());
        Assert.Equal(("Ann", "Random Name", "60"), (Shown("playerOneName"), Shown("playerTwoName"), Shown("frameOne10")));
        Assert.Equal(1, LocalStats.WIN);
    }

    [Fact]
    public void TheNewspaperShowsASplitAndThreeStrikes()
    {
        StartGame("OnePlayer");
        // The slow ball leaves a split that the newspaper names, and the game panel stays hidden
        // until five more seconds have passed.
        string split = Throw(flickSeconds: 1f, watch: 10f);
        Assert.Contains("[sound] cameraShutter", split);
        Assert.Equal(("Ann", "Bedpost on screen!"), (Shown("playerName"), Shown("specialEventText")));
        Assert.DoesNotContain("PanelGame", Panels());
        Run("wait 5");
        Assert.Equal(("PanelGame", null), (Panels(), Shown("specialEventText")));

        // Score finishes the frame and adds two strikes, so the strike thrown next is the third in
        // a row; a touch anywhere then dismisses the newspaper.
        Score(2, 10, 10);
        Throw();
        Assert.Equal("Turkey on screen!", Shown("specialEventText"));
        Run("touch began 540 1500");
        Assert.Equal(("PanelGame", null), (Panels(), Shown("specialEventText")));
        // Leaving for the menu and waiting past the newspaper's five seconds must not bring the
        // game panel back.
        Run("key escape", "click UIManager.LeaveGame", "click UIManager.ShowMenu", "wait 6");
        Assert.DoesNotContain("PanelGame", Panels());
    }

    [Fact]
    public void TheCameraButtonCyclesTheViewsAndThePinCameraComesBack()
    {
        StartGame("OnePlayer");
        Run("click UIManager.Camera");
        Assert.Equal("2", Shown("buttonCameraText"));
        Throw(watch: 0.4f);
        // During the roll, view 2 is the side camera in place of the main one.
        Assert.Equal((true, false), (Cameras.sideCamera.gameObject.activeSelf, Cameras.mainCamera.gameObject.activeSelf));
        // Four more clicks go from view 2 round to view 1, so the button cycles through five
        // views.
        Run("wait 7", "click UIManager.Camera", "click UIManager.Camera", "click UIManager.Camera", "click UIManager.Camera");
        Assert.Equal(("1", 1), (Shown("buttonCameraText"), UI.playerOne.GetActiveCamera()));

        Run("click UIManager.PinCamera");
        Assert.Equal((true, false), (Cameras.topPinCamera.gameObject.activeSelf, Cameras.mainCamera.gameObject.activeSelf));
        // After 2.5 s the pin camera has handed back to the main camera; two clicks in quick
        // succession also end on the main camera.
        Run("wait 2.5");
        Assert.Equal((false, true), (Cameras.topPinCamera.gameObject.activeSelf, Cameras.mainCamera.gameObject.activeSelf));
        Run("click UIManager.PinCamera", "click UIManager.PinCamera");
        Assert.Equal((false, true), (Cameras.topPinCamera.gameObject.activeSelf, Cameras.mainCamera.gameObject.activeSelf));
    }

    [Fact]
    public void FollowCamerasTrackTheRollingBall()
    {
        StartGame("OnePlayer");
        Transform ball = Cameras.targetToFollow.transform;
        // Three clicks reach view 4, whose camera keeps 1 unit behind the ball along z.
        Run("click UIManager.Camera", "click UIManager.Camera", "click UIManager.Camera");
        Throw(watch: 0.5f);
        Assert.True(Cameras.ballCamera.gameObject.activeSelf);
        Assert.Equal(ball.position.z - 1f, Cameras.ballCamera.transform.position.z, 3);
        // One more click reaches view 5, the top side camera, which turns to face the ball.
        Run("wait 8", "click UIManager.Camera");
        Throw(watch: 0.5f);
        Transform topSide = Cameras.topSideCamera.transform;
        Vector3 forward = topSide.rotation * new Vector3(0f, 0f, 1f), toBall = (ball.position - topSide.position).normalized;
        // Both vectors have unit length, so a dot product above 0.999 means the camera points
        // within about 2.6 degrees of the ball.
        Assert.True(forward.x * toBall.x + forward.y * toBall.y + forward.z * toBall.z > 0.999f);
    }

    [Fact]
    public void TiltSteersAndTheScoreboardScrollsOnlyWhenTheOptionsSaySo()
    {
        StartGame("OnePlayer");
        Animator scoreboard = UI.panelScoreboard.GetComponent<Animator>();
        Transform ball = Cameras.targetToFollow.transform;
        // A tilt of 1 steers the ball right of x 0.1, and the scoreboard animator slides out
        // during the throw.
        Run("tilt 1");
        Throw(watch: 0.6f);
        Assert.Equal((true, "scoreboard"), (ball.position.x > 0.1f, scoreboard.state));
        // With the accelerometer and auto scroll options off, the same tilt leaves the ball on x 0
        // and the scoreboard stays in its back state.
        Run("wait 8", "click UIManager.AccelerometerOnValueChanged false", "click UIManager.AutoScrollOnValueChanged false");
        Throw(watch: 0.6f);
        Assert.Equal((0f, "scoreboardback"), (ball.position.x, scoreboard.state));
    }

    [Fact]
    public void PauseStopsTimeAndMusicAndLeavingResetsThePinsAndSavesStats()
    {
        StartGame("OnePlayer");
        Score(10);
        AudioSource music = GameManager.instance.GetAudioManager().GetBackgroundAudio();
        Run("key escape");
        // Escape opens the pause menu, sets the time scale to 0 and stops the music; HideButtons
        // restores both.
        Assert.Equal(("PauseMenu", 0f, false), (Panels(), Time.timeScale, music.isPlaying));
        string resumed = Run("click ButtonsAnimation.HideButtons");
        Assert.Contains("[sound] regularMusic", resumed);
        Assert.Equal((1f, true), (Time.timeScale, Panels().Contains("PanelGame")));

        Throw(watch: 2f);
        Transform headPin = GameManager.instance.GetAssemblyManager().k1;
        // The throw has moved the head pin off the origin; leaving through the menu puts it back
        // at zero.
        Assert.NotEqual(Vector3.zero, headPin.position);
        Run("click UIManager.LeaveGame");
        Assert.Contains("PanelLeave", Panels());
        Run("click UIManager.ShowMenu");
        Assert.Equal("PanelMain, PauseMenu", Panels());
        Assert.Equal(Vector3.zero, headPin.position);
        // The strike from Score(10) is in the saved settings JSON under the Strike key, which
        // shows that leaving saved the stats.
        Assert.Contains("\"Strike\":\"i:1\"", System.IO.File.ReadAllText(prefsFile));
    }

    [Fact]
    public void DiscoModeSwitchesLightsLaserAndMusic()
    {
        StartGame("OnePlayer");
        DiscoManager disco = Engine.Components.OfType<DiscoManager>().First();
        Assert.Contains("[sound] discoMusic", Run("click DiscoManager.Disco"));
        // Switching disco on turns on its lights and laser, swaps in the disco lightmaps and
        // starts the disco music; a second click restores the lightmaps held in currentLighMap.
        Assert.Equal((true, true, disco.discoOn), (disco.light1.activeSelf, disco.laserAnim.activeSelf, LightmapSettings.lightmaps));
        Assert.Contains("[sound] regularMusic", Run("click DiscoManager.Disco"));
        Assert.Equal((false, false, disco.currentLighMap), (disco.light1.activeSelf, disco.laserAnim.activeSelf, LightmapSettings.lightmaps));
        Run("click DiscoManager.Disco", "click UIManager.ShowMenu");
        // A third click followed by ShowMenu turns disco off and sets its state back to 0.
        Assert.Equal((false, 0), (disco.light10.activeSelf, DiscoManager.discoState));
    }

    [Fact]
    public void SoundsFollowWhatThePinsDo()
    {
        StartGame("OnePlayer");
        string fast = Throw();
        // The fast straight throw plays each pin sound in turn, with the first pin hit at volume
        // 0.85.
        Assert.Contains("[sound] pinHit 0.85", fast);
        Assert.Contains("[sound] strike", fast);
        Assert.Contains("[sound] floorHit", fast);
        Assert.Contains("[sound] clear", fast);
        Assert.Contains("[sound] pinAssembly", fast);
        Assert.Contains("[sound] sweep", fast);
        // After the strike, 7 and then 3 make a frame that sounds as a spare.
        Assert.Contains("[sound] pin7", Score(7));
        Assert.Contains("[sound] spare", Score(3));
        string slow = Throw(flickSeconds: 1f, watch: 10f);
        // The slow ball's pin hit plays at a volume from 0.1 to 0.39, written with one or two
        // decimals at the end of the line.
        Assert.Matches(@"\[sound\] pinHit 0\.[1-3]\d?\r?\n", slow);
    }
}
