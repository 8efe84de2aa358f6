/*
 * Drives a bowling scoreboard panel. It formats a player's roll list into one symbol per slot,
 * fills the roll and frame Text arrays, and may play a sound for the last symbol. OnEnable resets
 * position, highlights and animation and subscribes to EventManager events, and OnDisable removes
 * those handlers, so re-enabling does not add duplicates. Two animator clips, "scoreboard" and
 * "scoreboardback", are tracked in animatorState and switched by roll events and the show and hide
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scoreboard : MonoBehaviour
{
	public Image activePlayerOne;

	public Image activePlayerTwo;

	private AudioManager aManager;

	private Animator animator;

	/// <summary>
	/// Holds 0 after "scoreboardback" was played and 1 after "scoreboard"; the show and hide
	/// methods branch on it instead of querying the Animator.
	/// </summary>
	private int animatorState;

	public Text[] rollTexts;

	public Text[] frameTexts;

	private GameManager gManager;

	public GameObject playerOne;

	public GameObject playerTwo;

	public Text playerOneName;

	public Text playerTwoName;

	public Button playerOneButton;

	public Button playerTwoButton;

	public Text activeCamera;

	private Vector3 startPos;

	public Sprite orangeButton;

	public Sprite grayButton;

	/// <summary>
	/// Cleared when the game is left, which silences score sounds until the next OnEnable sets it
	/// again.
	/// </summary>
	private bool canPlay;

	private bool isSound;

	/// <summary>
	/// Records what HideScoreboard found. A value of 0, also the starting value, tells
	/// ShowLegacyScoreboard to switch back.
	/// </summary>
	private int legacyScoreboardState;

	/// <summary>
	/// Captured once so that OnEnable and OnDisable can undo any movement of the panel.
	/// </summary>
	private void Awake()
	{
		startPos = transform.position;
	}

	private void Start()
	{
		gManager = GameManager.instance;
		aManager = gManager.GetAudioManager();
	}

	/// <summary>
	/// The animator is fetched here, so the show and hide methods need the object to have been
	/// enabled at least once. Any ACTIVE_PLAYER other than 1 highlights player two.
	/// </summary>
	private void OnEnable()
	{
		canPlay = true;
		transform.position = startPos;
		if (PlayersManager.ACTIVE_PLAYER == 1)
		{
			playerOneButton.image.sprite = orangeButton;
			playerTwoButton.image.sprite = grayButton;
		}
		else
		{
			playerOneButton.image.sprite = grayButton;
			playerTwoButton.image.sprite = orangeButton;
		}
		animator = GetComponent<Animator>();
		animator.Play("scoreboardback");
		animatorState = 0;
		activePlayerOne.gameObject.SetActive(false);
		activePlayerTwo.gameObject.SetActive(false);
		playerOneName.color = Color.white;
		playerTwoName.color = Color.white;
		if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU || PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_TWO_PLAYERS)
		{
			if (PlayersManager.ACTIVE_PLAYER == 1)
			{
				activePlayerOne.gameObject.SetActive(true);
			}
			else
			{
				activePlayerTwo.gameObject.SetActive(true);
			}
		}
		GetComponent<TextFlash>().PlayColorChange();
		activeCamera.text = CameraManager.activeCameraType.ToString();
		EventManager.onRollStart += EventManager_OnRollStart;
		EventManager.onPinDownCalculated += EventManager_OnPinDownCalculated;
		EventManager.onGameLeaved += EventManager_OnGameLeaved;
	}

	public void ResetNameColor()
	{
		playerOneName.color = Color.white;
		playerTwoName.color = Color.white;
	}

	private void EventManager_OnGameStart()
	{
		canPlay = true;
	}

	private void EventManager_OnRollStart()
	{
		// A roll switches to the "scoreboard" clip only while auto-scroll is on.
		if (UIManager.autoScrollOn == 1)
		{
			animator.Play("scoreboard");
			animatorState = 1;
		}
	}

	private void EventManager_OnPinDownCalculated(int pinsDownCount)
	{
		// Switches back once the pins are counted, unless the game has been left.
		if (!GameManager.GAME_LEAVED && UIManager.autoScrollOn == 1)
		{
			animator.Play("scoreboardback");
			animatorState = 0;
		}
	}

	private void EventManager_OnGameLeaved()
	{
		canPlay = false;
		GameManager.GAME_LEAVED = true;
	}

	private void OnDisable()
	{
		playerOneName.color = Color.white;
		playerTwoName.color = Color.white;
		transform.position = startPos;
		EventManager.onRollStart -= EventManager_OnRollStart;
		EventManager.onPinDownCalculated -= EventManager_OnPinDownCalculated;
		EventManager.onGameLeaved -= EventManager_OnGameLeaved;
	}

	public void ClearScoreboard()
	{
		for (int i = 0; i < rollTexts.Length; i++)
		{
			rollTexts[i].text = null;
		}
		for (int j = 0; j < frameTexts.Length; j++)
		{
			frameTexts[j].text = null;
		}
	}

	/// <summary>
	/// Values other than 1 or 2 change nothing. The marker images change only in vs-CPU and
	/// two-player modes, but the scoreboard is always redrawn for that player with sound off.
	/// </summary>
	public void SetActiveButton(int activePlayer)
	{
		switch (activePlayer)
		{
		case 1:
			playerOneButton.image.sprite = orangeButton;
			playerTwoButton.image.sprite = grayButton;
			if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU || PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_TWO_PLAYERS)
			{
				activePlayerOne.gameObject.SetActive(true);
				activePlayerTwo.gameObject.SetActive(false);
			}
			PlayerOneButtonClicked();
			break;
		case 2:
			playerOneButton.image.sprite = grayButton;
			playerTwoButton.image.sprite = orangeButton;
			if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU || PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_TWO_PLAYERS)
			{
				activePlayerOne.gameObject.SetActive(false);
				activePlayerTwo.gameObject.SetActive(true);
			}
			PlayerTwoButtonClicked();
			break;
		}
	}

	public void PlayerOneButtonClicked()
	{
		ClearScoreboard();
		FillRollsOne(playerOne.GetComponent<PlayerOne>().GetPlayerOneRolls(), false);
		FillFrames(playerOne.GetComponent<PlayerOne>().GetPlayerOneFrames());
	}

	public void PlayerTwoButtonClicked()
	{
		ClearScoreboard();
		FillRollsTwo(playerTwo.GetComponent<PlayerTwo>().GetPlayerTwoRolls(), false);
		FillFrames(playerTwo.GetComponent<PlayerTwo>().GetPlayerTwoFrames());
	}

	/// <summary>
	/// Writes one formatted character per slot, so rollTexts needs at least as many entries as
	/// FormatRolls returns. The index ends on the last slot written, and that slot's character
	/// picks the sound.
	/// </summary>
	public void FillRollsOne(List<int> rolls, bool sound)
	{
		int index = 0;
		string formattedRolls = FormatRolls(rolls);
		for (int i = 0; i < formattedRolls.Length; i++)
		{
			rollTexts[i].text = formattedRolls[i].ToString();
			index = i;
		}
		isSound = sound;
		// A strike is written as "X-", so its final "-" plays sound 10, as does a tenth-frame "X".
		// This check is separate from the chain below, which plays 11 for "/" and a digit's own
		// value for digits. Example: "X-7/" ends in "/" and plays 11.
		if (rollTexts[index].text.Equals("-") || rollTexts[index].text.Equals("X"))
		{
			PlayScoreSound(10);
		}
		if (rollTexts[index].text.Equals("/"))
		{
			PlayScoreSound(11);
		}
		else if (rollTexts[index].text.Equals("0"))
		{
			PlayScoreSound(0);
		}
		else if (rollTexts[index].text.Equals("1"))
		{
			PlayScoreSound(1);
		}
		else if (rollTexts[index].text.Equals("2"))
		{
			PlayScoreSound(2);
		}
		else if (rollTexts[index].text.Equals("3"))
		{
			PlayScoreSound(3);
		}
		else if (rollTexts[index].text.Equals("4"))
		{
			PlayScoreSound(4);
		}
		else if (rollTexts[index].text.Equals("5"))
		{
			PlayScoreSound(5);
		}
		else if (rollTexts[index].text.Equals("6"))
		{
			PlayScoreSound(6);
		}
		else if (rollTexts[index].text.Equals("7"))
		{
			PlayScoreSound(7);
		}
		else if (rollTexts[index].text.Equals("8"))
		{
			PlayScoreSound(8);
		}
		else if (rollTexts[index].text.Equals("9"))
		{
			PlayScoreSound(9);
		}
	}

	/// <summary>
	/// Follows the same steps as FillRollsOne for player two's rolls.
	/// </summary>
	public void FillRollsTwo(List<int> rolls, bool sound)
	{
		int index = 0;
		string formattedRolls = FormatRolls(rolls);
		for (int i = 0; i < formattedRolls.Length; i++)
		{
			rollTexts[i].text = formattedRolls[i].ToString();
			index = i;
		}
		isSound = sound;
		if (rollTexts[index].text.Equals("-") || rollTexts[index].text.Equals("X"))
		{
			PlayScoreSound(10);
		}
		if (rollTexts[index].text.Equals("/"))
		{
			PlayScoreSound(11);
		}
		else if (rollTexts[index].text.Equals("0"))
		{
			PlayScoreSound(0);
		}
		else if (rollTexts[index].text.Equals("1"))
		{
			PlayScoreSound(1);
		}
		else if (rollTexts[index].text.Equals("2"))
		{
			PlayScoreSound(2);
		}
		else if (rollTexts[index].text.Equals("3"))
		{
			PlayScoreSound(3);
		}
		else if (rollTexts[index].text.Equals("4"))
		{
			PlayScoreSound(4);
		}
		else if (rollTexts[index].text.Equals("5"))
		{
			PlayScoreSound(5);
		}
		else if (rollTexts[index].text.Equals("6"))
		{
			PlayScoreSound(6);
		}
		else if (rollTexts[index].text.Equals("7"))
		{
			PlayScoreSound(7);
		}
		else if (rollTexts[index].text.Equals("8"))
		{
			PlayScoreSound(8);
		}
		else if (rollTexts[index].text.Equals("9"))
		{
			PlayScoreSound(9);
		}
	}

	/// <summary>
	/// Uses the isSound value set by the last FillRolls call; canPlay is false once the game has
	/// been left.
	/// </summary>
	public void PlayScoreSound(int sound)
	{
		if (isSound && canPlay)
		{
			aManager.PlayScoreSound(sound);
		}
	}

	/// <summary>
	/// frameTexts needs at least frames.Count entries; each value is shown as text.
	/// </summary>
	public void FillFrames(List<int> frames)
	{
		for (int i = 0; i < frames.Count; i++)
		{
			frameTexts[i].text = frames[i].ToString();
		}
	}

	/// <summary>
	/// Builds one character per 1-based slot, two slots per frame, with slots 19 to 21 for the
	/// tenth frame. A strike before slot 19 writes "X-" to fill both slots of its frame, and a zero
	/// is always "0". Example: rolls 10, 7, 3, 0, 5 give "X-7/05".
	/// </summary>
	public static string FormatRolls(List<int> rolls)
	{
		string formattedRolls = string.Empty;
		for (int i = 0; i < rolls.Count; i++)
		{
			int position = formattedRolls.Length + 1;
			if (rolls[i] == 0)
			{
				formattedRolls += "0";
			}
			else if (position % 2 == 0 && rolls[i - 1] + rolls[i] == 10)
			{
				formattedRolls += "/";
			}
			else if (position == 21 && rolls[i] == 10 && rolls[i - 1] != 0)
			{
				formattedRolls += "X";
			}
			else if (position == 21 && rolls[i - 2] == 10 && rolls[i - 1] != 10 && rolls[i - 1] + rolls[i] == 10)
			{
				formattedRolls += "/";
			}
			else if (position >= 19 && rolls[i] == 10)
			{
				formattedRolls += "X";
			}
			else if (rolls[i] == 10)
			{
				formattedRolls += "X-";
			}
			else
			{
				formattedRolls += rolls[i].ToString();
			}
		}
		return formattedRolls;
	}

	/// <summary>
	/// The parameter shadows the field. Only one-player mode hides the second button, and an
	/// unmatched gameType changes nothing.
	/// </summary>
	public void SetNames(int gameType, GameManager gManager)
	{
		switch (gameType)
		{
		case PlayersManager.GAME_TYPE_ONE_PLAYER:
			playerOneName.text = gManager.GetUIManager().GetPlayerOneName();
			playerOneButton.gameObject.SetActive(true);
			playerTwoButton.gameObject.SetActive(false);
			break;
		case PlayersManager.GAME_TYPE_TWO_PLAYERS:
			playerOneName.text = gManager.GetUIManager().GetPlayerOneName();
			playerOneButton.gameObject.SetActive(true);
			playerTwoName.text = gManager.GetUIManager().GetPlayerTwoName();
			playerTwoButton.gameObject.SetActive(true);
			break;
		case PlayersManager.GAME_TYPE_VS_CPU:
			playerOneName.text = gManager.GetUIManager().GetPlayerOneName();
			playerOneButton.gameObject.SetActive(true);
			playerTwoName.text = gManager.GetUIManager().GetPlayerTwoName();
			playerTwoButton.gameObject.SetActive(true);
			break;
		case PlayersManager.GAME_TYPE_TOURNAMENT:
			playerOneName.text = gManager.GetUIManager().GetPlayerOneName();
			playerOneButton.gameObject.SetActive(true);
			playerTwoName.text = gManager.GetUIManager().GetPlayerTwoName();
			playerTwoButton.gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// At state 0, plays "scoreboard" and records that this call made the change. Otherwise it
	/// records the current state so that ShowLegacyScoreboard leaves the panel alone.
	/// </summary>
	public void HideScoreboard()
	{
		if (animatorState == 0)
		{
			animator.Play("scoreboard");
			legacyScoreboardState = 0;
			animatorState = 1;
		}
		else
		{
			legacyScoreboardState = animatorState;
		}
	}

	/// <summary>
	/// Undoes only a change made by HideScoreboard, playing "scoreboardback" when
	/// legacyScoreboardState is 0.
	/// </summary>
	public void ShowLegacyScoreboard()
	{
		if (legacyScoreboardState == 0)
		{
			animator.Play("scoreboardback");
			animatorState = 0;
		}
	}

	/// <summary>
	/// Toggles between the two clips on each call.
	/// </summary>
	public void ShowScoreBoard()
	{
		if (animatorState == 0)
		{
			animator.Play("scoreboard");
			animatorState = 1;
		}
		else
		{
			animator.Play("scoreboardback");
			animatorState = 0;
		}
	}
}
