using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records one human player's rolls, scores them into frames and drives turn flow through
/// EventManager. Name, finished flag, strike run and final score are static, so only one instance's
/// values exist at a time.
/// </summary>
public class PlayerOne : MonoBehaviour
{
	public List<int> rolls;

	public Material ballMaterial;

	public GameObject scoreboard;

	public static bool PLAYER_ONE_FINISHED;

	private Texture2D ballText;

	private GameManager gManager;

	private int currentBall;

	public static int playerOneStrikes;

	private int previous;

	private int activeCamera = CameraManager.FOLLOW_CAMERA;

	public static string playerName = string.Empty;

	public static string playerOneScore = "0";

	private void Start()
	{
		gManager = GameManager.instance;
	}

	/// <summary>
	/// Resets all per-game state; call before the first Bowl, since rolls stays null until then and
	/// Bowl would fail.
	/// </summary>
	public void SetPlayer(string name)
	{
		playerName = name;
		PLAYER_ONE_FINISHED = false;
		rolls = new List<int>();
		activeCamera = CameraManager.FOLLOW_CAMERA;
		playerOneStrikes = 0;
		playerOneScore = "0";
		currentBall = EquipmentManager.activeBall;
		// Ball textures are named from 1, so ball index 0 loads "BallTextures/1".
		ballText = Resources.Load<Texture2D>("BallTextures/" + (currentBall + 1));
		SetBallTexture();
	}

	private void OnEnable()
	{
		EventManager.onBallReady += EventManager_onBallReady;
	}

	private void EventManager_onBallReady()
	{
		// In game mode 0 there is no second player, so once this player is finished the player is
		// disabled at the next ball-ready.
		if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_ONE_PLAYER && PLAYER_ONE_FINISHED)
		{
			gManager.EnablePlayer(false);
		}
	}

	private void OnDisable()
	{
		EventManager.onBallReady -= EventManager_onBallReady;
	}

	public void SetActiveCamera(int cameraType)
	{
		activeCamera = cameraType;
	}

	public int GetActiveCamera()
	{
		return activeCamera;
	}

	public void SetBallTexture()
	{
		// Reloads the texture only when the equipped ball has changed since it was last loaded.
		if (EquipmentManager.activeBall != currentBall)
		{
			currentBall = EquipmentManager.activeBall;
			ballText = Resources.Load<Texture2D>("BallTextures/" + (currentBall + 1));
		}
		ballMaterial.SetTexture(Shader.PropertyToID("_MainTex"), ballText);
	}

	public List<int> GetPlayerOneRolls()
	{
		return rolls;
	}

	public List<int> GetPlayerOneFrames()
	{
		return ScoreCumulative(rolls);
	}

	/// <summary>
	/// Rolls after the game has ended are ignored. Both steps are wrapped so that a scoring fault
	/// still lets the scoreboard refresh.
	/// </summary>
	public void Bowl(int pinFall)
	{
		if (!PLAYER_ONE_FINISHED)
		{
			try
			{
				rolls.Add(pinFall);
				if (pinFall == 10)
				{
					playerOneStrikes++;
					LocalStats.STRIKES++;
				}
				else
				{
					// Any roll below 10 breaks the run, so playerOneStrikes counts consecutive
					// strikes only.
					playerOneStrikes = 0;
				}
				if (isSpare(rolls))
				{
					LocalStats.SPARES++;
				}
				// Three strikes in a row or more flag the newspaper shot for player 1; every other
				// roll clears the flag.
				if (playerOneStrikes > 2)
				{
					CameraManager.takeNewsShot = true;
					NewsEffect.newsOn = true;
					PlayersManager.ShowNewsPaperFor = 1;
				}
				else
				{
					CameraManager.takeNewsShot = false;
					PlayersManager.ShowNewsPaperFor = 0;
				}
				PerformAction(ActionManager.NextAction(rolls));
			}
			catch
			{
				Debug.LogWarning("Something went wrong in Bowl()");
			}
			try
			{
				scoreboard.GetComponent<Scoreboard>().FillRollsOne(rolls, true);
				scoreboard.GetComponent<Scoreboard>().FillFrames(ScoreCumulative(rolls));
			}
			catch
			{
				Debug.LogWarning("FillRollCard failed");
			}
		}
	}

	/// <summary>
	/// Running totals, e.g. frames 9, 20, 17 give 9, 29, 46.
	/// </summary>
	private List<int> ScoreCumulative(List<int> rolls)
	{
		List<int> list = new List<int>();
		int num = 0;
		foreach (int item in ScoreFrames(rolls))
		{
			num += item;
			list.Add(num);
		}
		return list;
	}

	/// <summary>
	/// Steps through rolls in pairs. A strike steps back one so the next frame starts on the
	/// following roll. A frame is added only once its bonus rolls exist, and at most 10 frames are
	/// kept.
	/// </summary>
	private List<int> ScoreFrames(List<int> rolls)
	{
		List<int> list = new List<int>();
		for (int num = 1; num < rolls.Count; num += 2)
		{
			if (list.Count == 10)
			{
				break;
			}
			if (rolls[num - 1] + rolls[num] < 10)
			{
				list.Add(rolls[num - 1] + rolls[num]);
			}
			// Stops when no roll follows the pair, so a strike or spare is not scored without its
			// bonus.
			if (rolls.Count - num <= 1)
			{
				break;
			}
			if (rolls[num - 1] == 10)
			{
				// Strike frame: 10 plus the next two rolls, e.g. X, 3, 4 gives 17.
				num--;
				list.Add(10 + rolls[num + 1] + rolls[num + 2]);
			}
			else if (rolls[num - 1] + rolls[num] == 10)
			{
				// Spare frame: 10 plus the next roll, e.g. 6, 4, 5 gives 15.
				list.Add(10 + rolls[num + 1]);
			}
		}
		return list;
	}

	private void PerformAction(ActionManager.Action action)
	{
		if (action == ActionManager.Action.Tidy)
		{
			Debug.Log("Action.Tidy");
			EventManager.TriggerTidy();
		}
		else if (action == ActionManager.Action.EndTurn)
		{
			EventManager.TriggerEndTurn(2);
			Debug.Log("Action.EndTurn");
		}
		else if (action == ActionManager.Action.Reset)
		{
			Debug.Log("********Action.RESET*************");
			EventManager.TriggerReset();
		}
		else if (action == ActionManager.Action.EndGame)
		{
			PLAYER_ONE_FINISHED = true;
			scoreboard.GetComponent<TextFlash>().StopTextFlash();
			scoreboard.GetComponent<Scoreboard>().ResetNameColor();
			List<int> list = ScoreCumulative(rolls);
			// Last cumulative total is the final score; this throws if no frame was scored.
			playerOneScore = list[list.Count - 1].ToString();
			// In modes 1 and 2, the turn passes to player 2 until both are finished, and only then
			// does the game end.
			if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_TWO_PLAYERS || PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU)
			{
				if (!PlayerTwo.PLAYER_TWO_FINISHED)
				{
					EventManager.TriggerEndTurn(2);
				}
				else
				{
					EventManager.TriggerGameEnd();
				}
			}
			else
			{
				EventManager.TriggerGameEnd();
			}
		}
	}

	/// <summary>
	/// Builds the score-card string. A strike mid-game adds "X-" so every frame takes two
	/// characters, and position parity then marks the second ball of a frame.
	/// </summary>
	public string FormatRolls(List<int> rollss)
	{
		string text = string.Empty;
		for (int i = 0; i < rollss.Count; i++)
		{
			// One-based position of the character about to be added.
			int num = text.Length + 1;
			if (rollss[i] == 0)
			{
				text += "0";
			}
			else if (num % 2 == 0 && rollss[i - 1] + rollss[i] == 10)
			{
				text += "/";
			}
			else if (num == 21 && rollss[i] == 10 && rollss[i - 1] != 0)
			{
				text += "X";
			}
			else if (num == 21 && rollss[i] == 10 && rollss[i - 1] == 0)
			{
				text += "/";
			}
			else if (num >= 19 && rollss[i] == 10)
			{
				text += "X";
			}
			else if (rollss[i] == 10)
			{
				text += "X-";
			}
			else
			{
				text += rollss[i];
			}
		}
		return text;
	}

	/// <summary>
	/// True when the latest roll shows as "/" on the card. An empty list gives false through the
	/// caught index error.
	/// </summary>
	public bool isSpare(List<int> rollss)
	{
		bool result = false;
		int num = 0;
		try
		{
			string text = FormatRolls(rollss);
			num = text.Length;
			if (text[num - 1].ToString().Equals("/"))
			{
				result = true;
			}
		}
		catch
		{
		}
		return result;
	}
}
