/*
 * Acts as the single persistent hub of the game. The first instance survives scene loads and
 * copies saved PlayerPrefs values into its own fields and into static fields of AudioManager,
 * UIManager, PlayersManager and LocalStats; SaveSettings writes them back. Other managers register
 * through the Set methods and the rest of the game reaches them through the Get methods, so a
 * getter returns null until its setter has run. It also starts, pauses and resumes background
 * music across app pauses, game pauses and scene loads, where a soundOn value of 0 is the state in
 * which music plays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; later copies destroy themselves, so every script reading this sees
	/// the same object.
	/// </summary>
	public static GameManager instance = null;

	public GameObject player;
	public AssemblyManager assemblyManager;

	/// <summary>
	/// Overwritten by LoadSettings; 0 is the value under which music is started and resumed, and
	/// any other value leaves it stopped.
	/// </summary>
	public static int soundOn = 1;
	/// <summary>
	/// Read from the FirstRun key; 0, which PlayerPrefs returns for a key never saved, triggers the
	/// first-run defaults in Awake.
	/// </summary>
	private int firstRun;

	/// <summary>
	/// Playback position saved on pause, so resuming continues from the same point instead of the
	/// start.
	/// </summary>
	public float musicTime;

	public int coins = 100;
	public int adMobReward = 10;

	public static int panelType;
	public bool gameQuit;

	public int NO_ADS;
	public int PREMIUM;

	public static bool gamePaused;

	private AudioManager audioManager;
	private UIManager uiManager;
	private AdMobManager adMobManager;
	private FirebaseManager firebaseManager;
	private GameServicesManager servicesManager;
	private IAPManager iap;
	private CameraManager cameraManager;
	private NewsEffect newsEffect;

	void Awake()
	{
		// Duplicates return before Init and LoadSettings, so only the surviving instance loads
		// settings.
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		// Must run before LoadSettings, which sets sprites on uiManager's buttons and needs
		// uiManager to be found first.
		Init();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		LoadSettings();

		// On a fresh install every key reads as 0, so the zero coins and volumes just loaded are
		// replaced and saved, e.g. coins becomes 100 and both volumes 0.75.
		if(firstRun == 0)
		{
			firstRun = 1;

			coins = 100;
			adMobReward = 10;

			AudioManager.MUSIC_VOLUME = 0.75f;
			AudioManager.SFX_VOLUME = 0.75f;

			UIManager.autoScrollOn = 1;
			UIManager.accelerometer = 1;
			SaveSettings();
		}
	}

	void Init()
	{
		audioManager = GetComponent<AudioManager>();
		uiManager = GameObject.FindGameObjectWithTag("UIManager").GetComponent<UIManager>();
		iap = GetComponent<IAPManager>();
		firebaseManager = GetComponent<FirebaseManager>();
	}

	void Start()
	{
		if(!Application.genuine)
		{
			Application.Quit();
		}

		// With the default reward of 10 this shows "+10".
		uiManager.textReward.text = "+" + adMobReward.ToString();

		StartCoroutine(ShowStartInterstitial());

		if(NO_ADS == 1)
		{
			uiManager.buttonNoAds.transition = Selectable.Transition.None;
			uiManager.buttonNoAds.interactable = false;
			uiManager.buttonNoAds.image.sprite = Resources.Load<Sprite>("Sprites/adsFree");
		}
	}

	public void SetCameraManager(CameraManager cManager)
	{
		cameraManager = cManager;
	}

	public CameraManager GetCameraManager()
	{
		return cameraManager;
	}

	public void SetNewsEffect(NewsEffect reference)
	{
		newsEffect = reference;
	}

	IEnumerator ShowStartInterstitial()
	{
		// Waits for AdMobManager to report the start interstitial ready; the checks below see the
		// UI state at that moment, not at launch.
		yield return new WaitUntil(() => AdMobManager.interstitialStartReady == true);

		// GetAdMob stays null until AdMobManager calls SetAdMob, and the ad is skipped in that
		// case.
		if(uiManager.panelMain.activeSelf == true && UIManager.gameQuit == false && GetAdMob() != null)
		{
			GetAdMob().ShowStartInterstitial();
		}
	}

	public AssemblyManager GetAssemblyManager()
	{
		return assemblyManager;
	}

	public void SetAdMob(AdMobManager adMob)
	{
		adMobManager = adMob;
	}

	public AdMobManager GetAdMob()
	{
		return adMobManager;
	}

	public void SetGameServices(GameServicesManager sManager)
	{
		servicesManager = sManager;
	}

	public IAPManager GetIAP()
	{
		return iap;
	}

	public FirebaseManager GetFirebase()
	{
		return firebaseManager;
	}

	public GameServicesManager GetGameServices()
	{
		return servicesManager;
	}

	public UIManager GetUIManager()
	{
		return uiManager;
	}

	public AudioManager GetAudioManager()
	{
		return audioManager;
	}

	public NewsEffect GetNewsEffect()
	{
		return newsEffect;
	}

	public void ReleaseMemory()
	{
		Resources.UnloadUnusedAssets();
	}

	public void LoadSettings()
	{
		soundOn = PlayerPrefs.GetInt("SoundState");
		firstRun = PlayerPrefs.GetInt("FirstRun");

		NO_ADS = PlayerPrefs.GetInt("NoAds");
		PREMIUM = PlayerPrefs.GetInt("Premium");

		coins = PlayerPrefs.GetInt("Coins");
		adMobReward = PlayerPrefs.GetInt("AdMobReward");
		// TotalScore is read here but is not one of the keys SaveSettings writes.
		PlayersManager.TOTAL_SCORE = PlayerPrefs.GetInt("TotalScore");

		// A soundOn of 0 shows the soundOn sprite on both sound buttons; any other value shows
		// soundOff.
		if(soundOn == 0)
		{
			uiManager.buttonSoundGame.image.sprite = Resources.Load<Sprite>("Sprites/soundOn");
			uiManager.buttonSoundStart.image.sprite = Resources.Load<Sprite>("Sprites/soundOn");
		}
		else
		{
			uiManager.buttonSoundGame.image.sprite = Resources.Load<Sprite>("Sprites/soundOff");
			uiManager.buttonSoundStart.image.sprite = Resources.Load<Sprite>("Sprites/soundOff");
		}

		AudioManager.MUSIC_VOLUME = PlayerPrefs.GetFloat("MusicVolume");
		AudioManager.SFX_VOLUME = PlayerPrefs.GetFloat("SFXVolume");

		UIManager.autoScrollOn = PlayerPrefs.GetInt("AutoScroll");
		UIManager.accelerometer = PlayerPrefs.GetInt("Accelerometer");

		UpdateUIValues();

		// These keys are written by LocalStats.SaveLocalStats, not by SaveSettings.
		LocalStats.STRIKES = PlayerPrefs.GetInt("Strike");
		LocalStats.SPARES = PlayerPrefs.GetInt("Spare");
		LocalStats.GUTERS = PlayerPrefs.GetInt("Gutter");
		LocalStats.WIN = PlayerPrefs.GetInt("Win");
		LocalStats.LOSE = PlayerPrefs.GetInt("Lose");
	}

	public void SaveSettings()
	{
		PlayerPrefs.SetInt("SoundState", soundOn);
		PlayerPrefs.SetInt("FirstRun", firstRun);

		PlayerPrefs.SetInt("NoAds", NO_ADS);
		PlayerPrefs.SetInt("Premium", PREMIUM);

		PlayerPrefs.SetInt("Coins", coins);
		PlayerPrefs.SetInt("AdMobReward", adMobReward);

		PlayerPrefs.SetFloat("MusicVolume", AudioManager.MUSIC_VOLUME);
		PlayerPrefs.SetFloat("SFXVolume", AudioManager.SFX_VOLUME);

		PlayerPrefs.SetInt("AutoScroll", UIManager.autoScrollOn);

		PlayerPrefs.SetInt("Accelerometer", UIManager.accelerometer);

		PlayerPrefs.Save();

		// Refreshes the coin display, so any change to coins followed by SaveSettings appears on
		// screen, as the purchase handling in IAPManager relies on.
		UpdateUIValues();
	}

	public void UpdateUIValues()
	{
		uiManager.UpdateUIValues(coins);
	}

	public void GameSelect(int type)
	{
		// Looks for PlayersManager on this object or a parent; players are set up before the
		// panels switch.
		GetComponentInParent<PlayersManager>().SetPlayers(type);

		LoadGameMode();
	}

	public void LoadGameMode()
	{
		uiManager.ShowPanelPlayers(false);
		uiManager.ShowPanelGame(true);
	}

	public void EnablePlayer(bool enable)
	{
		player.SetActive(enable);
	}

	public void Games()
	{
		Application.OpenURL("http://www.bowling-site.example/");

		if(firebaseManager != null)
		{
			firebaseManager.LogFirebaseEvent("GAMES_LINK_OPEN");
		}
	}

	public void PauseBackgroundMusic(bool pause)
	{
		if(pause == true)
		{
			// Position is stored before the object is deactivated, because deactivation stops
			// playback.
			musicTime = audioManager.GetBackgroundAudio().time;
			audioManager.GetBackgroundAudio().gameObject.SetActive(false);
		}
		else
		{
			// Resumes only when music is on (soundOn 0), gamePaused is false and the audio
			// component is enabled; returning from the background while the game is paused keeps
			// music off until the unpause event.
			if(soundOn == 0 && gamePaused == false && audioManager.GetBackgroundAudio().enabled == true)
			{
				audioManager.GetBackgroundAudio().gameObject.SetActive(true);
				audioManager.GetBackgroundAudio().time = musicTime;
				audioManager.GetBackgroundAudio().Play();
			}
		}
	}

	void OnApplicationPause(bool paused)
	{
		PauseBackgroundMusic(paused);
	}

	public void ResetUserSettings()
	{
		// Clears every stored key but leaves the in-memory fields unchanged until the next
		// LoadSettings.
		PlayerPrefs.DeleteAll();
	}

	public static float Map(float x, float in_min, float in_max, float out_min, float out_max)
	{
		// Linear remap without clamping, e.g. Map(5, 0, 10, 0, 100) = 5 * 100 / 10 + 0 = 50; equal
		// in_min and in_max make the float division yield infinity or NaN.
		return (x - in_min) * (out_max - out_min) / (in_max - in_min) + out_min;
	}

	void EventManager_OnGamePaused()
	{
		gamePaused = true;
		PauseBackgroundMusic(true);
	}

	void EventManager_OnGameUnPaused()
	{
		gamePaused = false;
		PauseBackgroundMusic(false);
	}

	void EventManager_OnGameLeaved()
	{
		// The pause flag is cleared first so the resume check in PauseBackgroundMusic can pass.
		gamePaused = false;
		PauseBackgroundMusic(false);
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;

		EventManager.onGamePaused -= EventManager_OnGamePaused;
		EventManager.onGameUnPaused -= EventManager_OnGameUnPaused;
		EventManager.onGameLeaved -= EventManager_OnGameLeaved;
	}

	public static bool GAME_LEAVED;

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// Each scene load restarts music from 0, unlike a resume, which uses musicTime.
		if(soundOn == 0)
		{
			GetAudioManager().GetBackgroundAudio().gameObject.SetActive(true);
			GetAudioManager().GetBackgroundAudio().time = 0.0f;
			GetAudioManager().GetBackgroundAudio().Play();
		}
	}

	void OnEnable()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;

		EventManager.onGamePaused += EventManager_OnGamePaused;
		EventManager.onGameUnPaused += EventManager_OnGameUnPaused;
		EventManager.onGameLeaved += EventManager_OnGameLeaved;
	}
}
