/*
 * Runs the menu and in-game UI of a Unity scene by turning panels on and off from button
 * callbacks. The Shop, Equipment, Options and Info openers store a caller code in the matching
 * *ScreenFrom field, and the matching Back method reads it to decide which screen to restore.
 * Player names are loaded from PlayerPrefs at start and on each mode pick, edited in input fields,
 * and saved back by LetsPlay before it hands the chosen mode to GameManager and raises the
 * game-start event. Static flags gameQuit, autoScrollOn and accelerometer are shared state, and
 * gameQuit blocks most menu actions while the quit prompt is open. Analytics events are logged
 * only when GameManager returns a Firebase object, and every Back method except BackFromLocalStats
 * ends by requesting an interstitial.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class UIManager : MonoBehaviour
{
	public ButtonsAnimation bAnimation;

	public GameObject mainButtonsHolder;

	public string defaultPlayerOneName;
	public string defaultPlayerTwoName;

	public InputField playerOneName;
	public InputField playerTwoName;

	public TextMesh welcomeMessage;

	public Text textCoinsPlayers;
	public Text textCoinsStart;
	public Text textCoinsInfo;
	public Text textCoinsShop;
	public Text textCoinsEquipment;
	public Text textCoinsChooser;
	public Text buttonCameraText;

	public Text onePlayerText;
	public Text twoPlayersText;

	public Text modeTextPlayers;
		
	public GameObject panelMain;
	public GameObject panelGame;
	public GameObject panelChooser;
	public GameObject panelConfirmQuit;
	public GameObject panelShop;
	public GameObject panelEquipment;
	public GameObject panelInfo;
	public GameObject panelFlags;
	public GameObject panelOptions;
	public GameObject panelPlayers;
	public GameObject panelWinLose;
	public GameObject panelWin;
	public GameObject panelLose;
	public GameObject panelFirstScore;
	public GameObject panelSecondScore;
	public GameObject panelLeave;
	public GameObject panelSmallButtons;
	public GameObject panelScoreboard;
	public GameObject panelLocalStats;

	public Text textTrophyScore;
	public Text textScoreNameOne;
	public Text textScoreNameTwo;
		
	/// <summary>
	/// Caller code for Options: 0 means the chooser, and any other value means the game screen.
	/// </summary>
	private int optionsScreenFrom;
	/// <summary>
	/// Caller code for Shop, from 0 to 6. BackFromShop maps each value to the screen it reopens.
	/// </summary>
	private int shopScreenFrom;
	/// <summary>
	/// Caller code for Equipment: 0 returns to the game and 1 returns to the chooser. BackFromShop
	/// may rewrite it when the shop was opened from equipment.
	/// </summary>
	private int equipmentScreenFrom;
	/// <summary>
	/// Caller code for Info. BackFromInfo acts only on 0.
	/// </summary>
	private int infoScreenFrom;

	public Button buttonSoundGame;
	public Button buttonSoundStart;

	public Button premiumButton;

	public Slider musicVolume;
	public Slider sfxVolume;

	public Button buttonWatchAd;
	public Button buttonRestorePurchase;
	public Button buttonNoAds;

	public GameObject handImage;

	public Button buttonCamera;

	public Text textReward;

	private GameManager gManager;

    /// <summary>
    /// Set by Quit and cleared by QuitCanceled. While it is true, Play, Shop, Info, NoAds, Flags
    /// and Stats do nothing beyond what they do before their check.
    /// </summary>
    public static bool gameQuit = false;

	private int gameModeSelected;
	public PlayerOne playerOne;
	public PlayerTwo playerTwo;
    /// <summary>
    /// Stored as 1 for on and 0 for off by the toggle callbacks near the end of the class.
    /// </summary>
    public static int autoScrollOn;
    public static int accelerometer;

    public EquipmentManager equManager;

    /// <summary>
    /// Lets PinCamera act as a toggle. It is cleared by the second press, by the ResetPinCamera
    /// coroutine and by the pause event.
    /// </summary>
    private bool pinCameraActive;

	// Use this for initialization
	void Start () {
        // Every later call into GameManager goes through this cached reference, so it must be set
        // before any button callback fires.
        gManager = GameManager.instance;

        SetRestorePurchaseButton();

        // Must run before the welcome text is set, because that text reads defaultPlayerOneName.
        GetStoredNames();

		welcomeMessage.text = GetPlayerOneName();
		
		musicVolume.value = AudioManager.MUSIC_VOLUME;
		sfxVolume.value = AudioManager.SFX_VOLUME;
	}

	/// <summary>
	/// Overwrites any values set in the inspector. A missing or empty stored name falls back to the
	/// placeholder, so later Equals checks can compare against these exact strings.
	/// </summary>
	void GetStoredNames(){
		defaultPlayerOneName = PlayerPrefs.GetString("PlayerOneName");
		defaultPlayerTwoName = PlayerPrefs.GetString("PlayerTwoName");

		if (string.IsNullOrEmpty(defaultPlayerOneName))
		{
			defaultPlayerOneName = "Player One";
		}

		if (string.IsNullOrEmpty(defaultPlayerTwoName))
		{
			defaultPlayerTwoName = "Player Two";
		}
	}

    /// <summary>
    /// Only turns the button on, and only for the iPhone and macOS players. On other platforms the
    /// button keeps its inspector state.
    /// </summary>
    public void SetRestorePurchaseButton(){
        if((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.OSXPlayer))
			buttonRestorePurchase.gameObject.SetActive(true);
    }

    public void LeaveGame()
    {
        panelLeave.SetActive(true);

        if (gManager.GetFirebase() != null)
        {
            gManager.GetFirebase().LogFirebaseEvent("LEAVE_GAME_BUTTON");
        }
    }

    public ButtonsAnimation GetButtonAnimation(){
        return bAnimation;
    }

	public void CancelLeaveGame()
	{
		panelLeave.SetActive(false);
	}

	/// <summary>
	/// Unloads unused assets, announces that the game was left, disables the player and shows only
	/// the main panel. It then resets Time.timeScale to 1, undoing any zero scale set elsewhere,
	/// such as by Quit.
	/// </summary>
	public void ShowMenu()
	{
        ReleaseMemory();
        EventManager.TriggerGameLeaved();
        gManager.EnablePlayer(false);
        panelSmallButtons.SetActive(false);
        panelLeave.SetActive(false);
		ShowPanelMain(true);
		ShowPanelGame(false);
		ShowPanelLocalStats(false);
        ShowPanelWinLose(false);
        Time.timeScale = 1;

        if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("SHOW_MENU_BUTTON");
		}
	}

	public void Play()
	{
        if (!gameQuit)
        {
            ShowPanelChooser(true);
            ShowPanelMain(false);

            if (gManager.GetFirebase() != null)
            {
                gManager.GetFirebase().LogFirebaseEvent("PLAY_BUTTON");
            }
        }
	}

	public void ReleaseMemory()
	{
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Writes the same coin count to all six coin labels so every screen agrees.
	/// </summary>
	public void UpdateUIValues(int coins)
	{
		textCoinsStart.text = coins.ToString();
		textCoinsInfo.text = coins.ToString();
		textCoinsShop.text = coins.ToString();
		textCoinsEquipment.text = coins.ToString();
		textCoinsChooser.text = coins.ToString();
		textCoinsPlayers.text = coins.ToString();
	}

	public string GetPlayerOneName()
	{
		return defaultPlayerOneName;
	}

	public string GetPlayerTwoName()
	{
		return defaultPlayerTwoName;
	}

	public void ShowPanelMain(bool show)
	{
		panelMain.SetActive(show);
	}

	public void ShowPanelGame(bool show)
	{
		panelGame.SetActive(show);
	}

	public void ShowPanelChooser(bool show)
	{
		panelChooser.SetActive(show);
	}

	public void ShowPanelConfirmQuit(bool show)
	{
		panelConfirmQuit.SetActive(show);
	}

	public void ShowPanelShop(bool show)
	{
		panelShop.SetActive(show);
	}

	public void ShowPanelEquipment(bool show)
	{
		panelEquipment.SetActive(show);
	}

	public void ShowPanelInfo(bool show)
	{
		panelInfo.SetActive(show);
	}

	public void ShowPanelLocalStats(bool show)
	{
		// panelLocalStats is already a GameObject, so .gameObject returns the object itself.
		panelLocalStats.gameObject.SetActive(show);
	}

	public void ShowPanelFlags(bool show)
	{
		panelFlags.gameObject.SetActive(show);
	}

	public void ShowPanelPlayers(bool show)
	{
		panelPlayers.SetActive(show);
	}

	public void ShowPanelWinLose(bool show)
	{
        panelWinLose.SetActive(show);
	}

	/// <summary>
	/// The caller code is stored even when gameQuit stops the rest, so a later BackFromShop uses
	/// this value.
	/// </summary>
	public void Shop(int from)
	{
        shopScreenFrom = from;

        if (!gameQuit)
        {
            ReleaseMemory();
            ShowPanelShop(true);
            ShowPanelChooser(false);
            ShowPanelInfo(false);
            ShowPanelGame(false);
            ShowPanelMain(false);
            ShowPanelPlayers(false);
            ShowPanelEquipment(false);

            gManager.EnablePlayer(false);

            if (gManager.GetFirebase() != null)
            {
                gManager.GetFirebase().LogFirebaseEvent("SHOP_OPEN");
            }
        }
	}

	public void BackFromShop()
	{
		ShowPanelShop(false);

		// 0 main, 1 info, 2 chooser, 3 players, 4 and 6 equipment, 5 game. Any other value closes
		// the shop and opens nothing.
		switch(shopScreenFrom)
		{
			case 0:
                ShowPanelMain(true);
			break;

			case 1:
				ShowPanelInfo(true);
			break;

			case 2:
                ShowPanelChooser(true);
            break;

			case 3:
				ShowPanelPlayers(true);
			break;

			case 4:
            ShowPanelEquipment(true);
				// Opened from equipment: any equipment caller other than 0 collapses to 1. For
				// example, equipment opened from the game (0) stays 0, so BackFromEquipment still
				// returns to the game.
				if (equipmentScreenFrom != 0)
					equipmentScreenFrom = 1;
			break;

            case 5:
                gManager.EnablePlayer(true);
                ShowPanelGame(true);
                break;

            case 6:
            ShowPanelEquipment(true);
				// Mirror of case 4: any equipment caller other than 1 becomes 0, so the later back
				// step returns to the game.
				if (equipmentScreenFrom != 1)
					equipmentScreenFrom = 0;
			break;
		}

		gManager.GetAdMob().ShowBackInterstitial();
	}

	public void LocalStats()
	{
		ShowPanelLocalStats(true);
	}

	public void BackFromLocalStats()
	{
		ShowPanelLocalStats(false);
	}

	/// <summary>
	/// Unlike Shop, this does not check gameQuit. It puts the equipment manager into its shop state
	/// before recording the caller and switching panels.
	/// </summary>
	public void Equipment(int from)
	{
        equManager.SetShopState();
		equipmentScreenFrom = from;

		ReleaseMemory();

		ShowPanelEquipment(true);
        ShowPanelGame(false);

        gManager.EnablePlayer(false);

        ShowPanelMain(false);
        ShowPanelChooser(false);
		
		if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("EQUIPMENT_OPEN");
		}
	}
	
	public void BackFromEquipment()
	{
        Debug.Log("equipmentScreenFrom" + equipmentScreenFrom);
		ShowPanelEquipment(false);
		
		// Only 0 and 1 restore a screen. Any other value just hides the equipment panel.
		switch(equipmentScreenFrom)
		{
			case 0: //From Game
                gManager.EnablePlayer(true);
                ShowPanelGame(true);
                break;

			case 1: //From Start
                ShowPanelChooser(true);
            break;
		}

		gManager.GetAdMob().ShowBackInterstitial();
	}

	public void BackFromPlayers()
	{
		ShowPanelPlayers(false);
		ShowPanelChooser(true);

		gManager.GetAdMob().ShowBackInterstitial();
	}

	public void BackFromShopPanelChooser()
	{
		ShowPanelShop(false);
		panelChooser.SetActive(true);

		gManager.GetAdMob().ShowBackInterstitial();
	}

	public void Options(int caller)
	{
		optionsScreenFrom = caller;

        gManager.EnablePlayer(false);
		panelChooser.SetActive(false);
		panelGame.SetActive(false);
		panelOptions.SetActive(true);

		if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("OPTIONS_BUTTON");
		}
	}

	public void BackFromOptions()
	{
		// Any non-zero caller is treated as coming from the game, which re-enables the player.
		// Settings are saved after either path, and the current volumes are then logged.
		if (optionsScreenFrom == 0)
		{
			panelOptions.SetActive(false);
			panelChooser.SetActive(true);
		}
		else
		{
			panelOptions.SetActive(false);
            gManager.EnablePlayer(true);
            ShowPanelGame(true);
		}

		gManager.SaveSettings();

		if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("MUSIC_VOLUME_" + AudioManager.MUSIC_VOLUME);
			gManager.GetFirebase().LogFirebaseEvent("SFX_VOLUME_" + AudioManager.SFX_VOLUME);
		}

		gManager.GetAdMob().ShowBackInterstitial();
	}

	public void BackFromChooser()
	{
		panelMain.SetActive(true);
		panelChooser.SetActive(false);
		gManager.SaveSettings();

		gManager.GetAdMob().ShowBackInterstitial();
	}
	
	public void NoAds()
	{
        if (!gameQuit)
        {
            gManager.GetIAP().BuyNoAds();

            if (gManager.GetFirebase() != null)
            {
                gManager.GetFirebase().LogFirebaseEvent("NO_ADS_BUTTON");
            }
        }
	}


	public void Info(int from)
	{
        infoScreenFrom = from;

        if (!gameQuit)
        {
            ShowPanelInfo(true);
            ShowPanelMain(false);

            if (gManager.GetFirebase() != null)
            {
                gManager.GetFirebase().LogFirebaseEvent("INFO_OPEN");
            }
        }
	}
	
	public void BackFromInfo()
	{
        ShowPanelInfo(false);

        // Only caller 0 is handled. It enables the DragBall on the player's first child before
        // disabling the player through GameManager. Other values only close the info panel.
        switch (infoScreenFrom) {
            case 0:
                gManager.player.transform.GetChild(0).GetComponent<DragBall>().enabled = true;
                gManager.EnablePlayer(false);
                ShowPanelMain(true);
                break;
        }

		gManager.GetAdMob().ShowBackInterstitial();
	}

	public void OnePlayer()
	{
		// Reloads names from PlayerPrefs, dropping any unsaved in-memory name. The field is
		// prefilled only when the stored name is not the placeholder; otherwise it keeps its
		// current text.
		GetStoredNames();

		gameModeSelected = PlayersManager.GAME_TYPE_ONE_PLAYER;

		if (!defaultPlayerOneName.Equals("Player One"))
			playerOneName.text = defaultPlayerOneName;

		modeTextPlayers.text = onePlayerText.text;

		playerTwoName.gameObject.SetActive(false);
		ShowPanelChooser(false);
		ShowPanelPlayers(true);
		
		if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("ONE_PLAYER_BUTTON");
		}
	}

	public void TwoPlayers()
	{
		GetStoredNames();

		gameModeSelected = PlayersManager.GAME_TYPE_TWO_PLAYERS;

		if (!defaultPlayerOneName.Equals("Player One"))
			playerOneName.text = defaultPlayerOneName;

		// The three placeholder names clear the field so the user types a fresh name. Only a real
		// stored name is shown.
		if (defaultPlayerTwoName.Equals("Player Two") || defaultPlayerTwoName.Equals("CPU") || defaultPlayerTwoName.Equals("Random Name"))
		{
			playerTwoName.text = string.Empty;
		}
		else
		{
			playerTwoName.text = defaultPlayerTwoName;
		}

		modeTextPlayers.text = twoPlayersText.text;

		playerTwoName.readOnly = false;
		playerTwoName.interactable = true;
		playerTwoName.transition = Selectable.Transition.ColorTint;
		playerTwoName.gameObject.SetActive(true);
		ShowPanelChooser(false);
		ShowPanelPlayers(true);

		if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("TWO_PLAYERS_BUTTON");
		}
	}

	/// <summary>
	/// Locks the second name field to "CPU" and copies that into defaultPlayerTwoName. LetsPlay
	/// recognises this value and does not save it to PlayerPrefs.
	/// </summary>
	public void VsCPU()
	{
		GetStoredNames ();

		gameModeSelected = PlayersManager.GAME_TYPE_VS_CPU;

		if (!defaultPlayerOneName.Equals("Player One"))
		playerOneName.text = defaultPlayerOneName;

		modeTextPlayers.text = "vsCPU";

		playerTwoName.text = "CPU";
		defaultPlayerTwoName = playerTwoName.text;

		playerTwoName.interactable = false;
		playerTwoName.transition = Selectable.Transition.None;
		playerTwoName.readOnly = true;
		playerTwoName.gameObject.SetActive(true);
		ShowPanelChooser(false);
		ShowPanelPlayers(true);
		
		if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("VsCPU_BUTTON");
		}
	}

	/// <summary>
	/// Shows a read-only "Random Name" as the opponent. LetsPlay keeps it as the second name
	/// without saving it.
	/// </summary>
	public void Tournament()
	{
		GetStoredNames();

		gameModeSelected = PlayersManager.GAME_TYPE_TOURNAMENT;

		playerTwoName.text = "Random Name";
		defaultPlayerTwoName = playerTwoName.text;

		playerTwoName.readOnly = true;
		playerTwoName.gameObject.SetActive(true);
		ShowPanelChooser(false);
		ShowPanelPlayers(true);

		if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("TOURNAMENT_BUTTON");
		}
	}

	/// <summary>
	/// Names that are empty or equal to a placeholder are never written to PlayerPrefs. For
	/// example, typing "Ann" saves PlayerOneName as "Ann", while leaving "CPU" keeps
	/// defaultPlayerTwoName as "CPU" and saves nothing. Names are settled before GameSelect, and
	/// GAME_LEAVED is cleared before the start event fires.
	/// </summary>
	public void LetsPlay()
	{
		gManager.GetAdMob().ShowInterstitial();

		if (!string.IsNullOrEmpty(playerOneName.text) && !playerOneName.text.Equals("Player One"))
		{
			defaultPlayerOneName = playerOneName.text;
			PlayerPrefs.SetString("PlayerOneName", defaultPlayerOneName);
		}
		else
		{
			defaultPlayerOneName = "Player One";
		}

		if (!string.IsNullOrEmpty(playerTwoName.text) && 
			(!playerTwoName.text.Equals("Player Two") && !playerTwoName.text.Equals("CPU") && !playerTwoName.text.Equals("Random Name")))
		{
			defaultPlayerTwoName = playerTwoName.text;
			PlayerPrefs.SetString("PlayerTwoName", defaultPlayerTwoName);
		}
		else
		{
			// Falls back in order: "CPU", then "Random Name", then "Player Two" for empty or other
			// placeholder text.
			if (playerTwoName.text.Equals("CPU"))
			{
				defaultPlayerTwoName = "CPU";
			}
			else
			{
				if (playerTwoName.text.Equals("Random Name"))
				{
					defaultPlayerTwoName = "Random Name";
				}
				else
				{
					defaultPlayerTwoName = "Player Two";
				}
			}
		}


		gManager.GetCameraManager().Reset();

		SetAssemblyPlayerGame(1);

		gManager.GameSelect(gameModeSelected);

		if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("LET'S_PLAY_BUTTON");
		}

        GameManager.GAME_LEAVED = false;

        EventManager.TriggerGameStart();
	}

	/// <summary>
	/// 1 shows player one's name; any other value shows player two's.
	/// </summary>
	public void SetAssemblyPlayerGame(int activePlayer){
		if (activePlayer == 1) {
			welcomeMessage.text = GetPlayerOneName();
		} else {
			welcomeMessage.text = GetPlayerTwoName();
		}
	}
	
	public void Flags()
	{
        if (!gameQuit)
        {
            ReleaseMemory();
            ShowPanelFlags(true);
            ShowPanelMain(false);

            if (gManager.GetFirebase() != null)
            {
                gManager.GetFirebase().LogFirebaseEvent("FLAGS_BUTTON");
            }
        }
	}

	public void BackFromPanelFlags()
	{
		ShowPanelFlags(false);
		ShowPanelMain(true);

		gManager.GetAdMob().ShowBackInterstitial();
	}

	public void BackFromWinLose()
	{
		ShowPanelChooser(true);
        ShowPanelWinLose(false);
        gManager.EnablePlayer(false);

		gManager.GetAdMob().ShowBackInterstitial();
	}
	
	public void Sound()
	{
		// The branch reads soundOn before the flip below it, so it acts on the value from before
		// the press. For 1, the "on" sprites are shown, music restarts unless the game is paused,
		// and the flag becomes 0. For 0, the reverse happens and the flag becomes 1.
		if (GameManager.soundOn == 1)
		{
			buttonSoundGame.image.sprite = Resources.Load<Sprite>("Sprites/soundOn");
			buttonSoundStart.image.sprite = Resources.Load<Sprite>("Sprites/soundOn");
			
			if (!GameManager.gamePaused)
			{
                gManager.GetAudioManager().GetBackgroundAudio().gameObject.SetActive(true);
				// Resumes from the position saved by the other branch when music was last switched
				// off.
				gManager.GetAudioManager().GetBackgroundAudio().time = gManager.musicTime;
				gManager.GetAudioManager().GetBackgroundAudio().Play();
			}
			
			if (gManager.GetFirebase() != null)
            {
				gManager.GetFirebase().LogFirebaseEvent("SOUND_ON");
			}
		}
		else
		{
			buttonSoundGame.image.sprite = Resources.Load<Sprite>("Sprites/soundOff");
			buttonSoundStart.image.sprite = Resources.Load<Sprite>("Sprites/soundOff");

			// Saves the playback position before deactivating the audio object, so the other
			// branch can resume from it.
			gManager.musicTime = gManager.GetAudioManager().GetBackgroundAudio().time;
            gManager.GetAudioManager().GetBackgroundAudio().gameObject.SetActive(false);
		
			if (gManager.GetFirebase() != null)
            {
				gManager.GetFirebase().LogFirebaseEvent("SOUND_OFF");
			}
		}

		if (GameManager.soundOn == 1) 
			GameManager.soundOn = 0;
		else
			GameManager.soundOn = 1;

		gManager.SaveSettings();
	}
	
	public void Camera()
	{
        // Steps to the next camera type. Reaching TOP_PIN_CAMERA wraps back to FOLLOW_CAMERA, so
        // this cycle never selects the pin camera. The label shows the numeric type.
        CameraManager.activeCameraType++;

        if (CameraManager.activeCameraType == CameraManager.TOP_PIN_CAMERA)
            CameraManager.activeCameraType = CameraManager.FOLLOW_CAMERA;

        buttonCameraText.text = CameraManager.activeCameraType.ToString();

        // Applies the new camera only to the player whose turn it is.
        if (PlayersManager.ACTIVE_PLAYER == 1)
        {
            playerOne.SetActiveCamera(CameraManager.activeCameraType);
        }
        else
        {
            playerTwo.SetActiveCamera(CameraManager.activeCameraType);
        }

		if (gManager.GetFirebase() != null)
        {
			gManager.GetFirebase().LogFirebaseEvent("CAMERA_" + CameraManager.activeCameraType + "_ACTIVE_BUTTON");
		}
	}

    /// <summary>
    /// The first press hides the scoreboard, activates the pin camera and starts a 2.5-second timer
    /// that restores the follow camera. A second press cancels the timer and restores the follow
    /// camera at once.
    /// </summary>
    public void PinCamera()
    {
        if (!pinCameraActive)
        {
            pinCameraActive = true;
            panelScoreboard.GetComponent<Scoreboard>().HideScoreboard();
            gManager.GetCameraManager().ActivatePinCamera();
            // Started by name so the string overload of StopCoroutine, used here and in the pause
            // handler, can cancel it.
            StartCoroutine("ResetPinCamera");
        }
        else
        {
            StopCoroutine("ResetPinCamera");
            gManager.GetCameraManager().ForceFollowCamera();
            panelScoreboard.GetComponent<Scoreboard>().ShowLegacyScoreboard();
            pinCameraActive = false;
        }
    }

    IEnumerator ResetPinCamera()
    {
        // WaitForSeconds runs on scaled time, so this wait does not advance while Time.timeScale
        // is 0.
        yield return new WaitForSeconds(2.5f);
        panelScoreboard.GetComponent<Scoreboard>().ShowLegacyScoreboard();
        gManager.GetCameraManager().ForceFollowCamera();
        pinCameraActive = false;
    }


	public void Stats()
	{
        if (!gameQuit)
        {
            if (Social.localUser.authenticated)
            {
                // Posts TOTAL_SCORE * 10 * (coins + 10) in integer arithmetic. For example, a
                // total score of 5 with 20 coins posts 5 * 10 * 30 = 1500.
                gManager.GetGameServices().PostScore(PlayersManager.TOTAL_SCORE * 10 * (gManager.coins + 10));
                gManager.GetGameServices().ShowSpecLeaderboard();
            }
            else
            {
                // When the user is not signed in, this only starts the login. The leaderboard
                // appears on a later press once authenticated.
                gManager.GetGameServices().LogIn();
            }

            if (gManager.GetFirebase() != null)
            {
                gManager.GetFirebase().LogFirebaseEvent("STATS_OPEN");
            }
        }
	}
	
	public void Quit()
	{
        // Sets the block flag, hides the main buttons and freezes scaled time until QuitCanceled
        // or QuitConfirmed.
        gameQuit = true;
        mainButtonsHolder.SetActive(false);
		ShowPanelConfirmQuit(true);
        Time.timeScale = 0;
	}

	public void QuitConfirmed()
	{
		Debug.Log("Application.Quit");
        ShowPanelConfirmQuit(false);
		// Settings are saved before Application.Quit. That call has no effect in the Unity editor.
		gManager.SaveSettings();

		Application.Quit();
    }

	public void QuitCanceled()
	{
		Debug.Log("QuitCanceled");
		ShowPanelConfirmQuit(false);
		mainButtonsHolder.SetActive(true);
        gameQuit = false;
        // Restores normal time after the freeze set by Quit.
        Time.timeScale = 1;
    }
	
	/// <summary>
	/// Subscriptions are paired with OnDisable so the handlers are removed whenever this component
	/// is disabled or destroyed.
	/// </summary>
	void OnEnable(){
		EventManager.onGameEnd += EventManager_OnGameEnd;
		EventManager.onGamePaused += EventManager_OnGamePaused;
	}
	
	void OnDisable(){
		EventManager.onGameEnd -= EventManager_OnGameEnd;
		EventManager.onGamePaused -= EventManager_OnGamePaused;
	}
	
	/// <summary>
	/// Replaces the game panel with the win/lose panel. BackFromWinLose then leads to the chooser.
	/// </summary>
	void EventManager_OnGameEnd(){
		Debug.Log("OnGameEnd");
        ShowPanelWinLose(true);
		ShowPanelGame(false);
    }

    /// <summary>
    /// Cancels any pending pin-camera timer and returns to the follow camera, so a pause never
    /// leaves the pin view active.
    /// </summary>
    void EventManager_OnGamePaused()
    {
        StopCoroutine("ResetPinCamera");
        gManager.GetCameraManager().ForceFollowCamera();
        pinCameraActive = false;
    }

	/// <summary>
	/// Stores 1 or 0 in the static accelerometer flag and logs the choice.
	/// </summary>
	public void AccelerometerOnValueChanged(bool on)
	{
        if (on) {
            accelerometer = 1;

            if (gManager.GetFirebase() != null) {
                gManager.GetFirebase().LogFirebaseEvent("ACCELEROMETER_ON");
            }
        } else {
            accelerometer = 0;

            if (gManager.GetFirebase() != null) {
                gManager.GetFirebase().LogFirebaseEvent("ACCELEROMETER_OFF");
            }
        }
    }

    /// <summary>
    /// Stores 1 or 0 in the static autoScrollOn flag and logs the choice.
    /// </summary>
    public void AutoScrollOnValueChanged(bool on)
    {
        if (on)
        {
            autoScrollOn = 1;

            if (gManager.GetFirebase() != null)
            {
                gManager.GetFirebase().LogFirebaseEvent("AUTO_SCROLL_ON");
            }
        }
        else
        {
            autoScrollOn = 0;

            if (gManager.GetFirebase() != null)
            {
                gManager.GetFirebase().LogFirebaseEvent("AUTO_SCROLL_OFF");
            }
        }
    }

	public void SliderMusicOnValueChanged(float value)
	{
		// Applies the music volume immediately to the background audio source.
		AudioManager.MUSIC_VOLUME = value;
		gManager.GetAudioManager().GetBackgroundAudio().volume = AudioManager.MUSIC_VOLUME;
	}
	
	public void SliderSFXOnValueChanged(float value)
	{
		// Only stores the value. No audio source is updated here.
		AudioManager.SFX_VOLUME = value;
	}
}
