/*
 * Holds player one's rolls and turns each pin count into scoring, stats and game-flow events. Bowl
 * adds the roll and tracks strikes in a row to arm the newspaper effect. It then asks
 * ActionManager for the next action, fires the matching EventManager trigger, and refreshes the
 * scoreboard's rolls and running frame totals. SetPlayer must run before Bowl, because it creates
 * the rolls list and resets the static name, score and finished flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerOne : MonoBehaviour
{
	public List<int> rolls;

	public Material ballMaterial;

	public GameObject scoreboard;

	/// <summary>
	/// Static, so PlayerTwo and the ball-ready handler can tell when player one's game is over.
	/// </summary>
	public static bool PLAYER_ONE_FINISHED;

	private Texture2D ballTexture;

	private GameManager gManager;

	private int currentBall;

	/// <summary>
	/// Counts strikes in a row. Any roll that is not a strike resets it to zero.
	/// </summary>
	public static int playerOneStrikes;

	private int previous;

	private int activeCamera = CameraManager.FOLLOW_CAMERA;

	public static string playerName = string.Empty;

	public static string playerOneScore = "0";

	private void Start()
	{
		gManager = GameManager.instance;
	}

	public void SetPlayer(string name)
	{
		playerName = name;
		PLAYER_ONE_FINISHED = false;
		rolls = new List<int>();
		activeCamera = CameraManager.FOLLOW_CAMERA;
		playerOneStrikes = 0;
		playerOneScore = "0";
		currentBall = EquipmentManager.activeBall;
		// Ball textures are numbered from 1, so ball index 0 loads BallTextures/1.
		ballTexture = Resources.Load<Texture2D>("BallTextures/" + (currentBall + 1));
		SetBallTexture();
	}

	private void OnEnable()
	{
		EventManager.onBallReady += EventManager_onBallReady;
	}

	private void EventManager_onBallReady()
	{
		// In one-player mode, once the game is over, the next ball-ready event disables the
		// player.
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
		// Reloads the texture only if the equipped ball has changed since the last load. Otherwise
		// it reuses the cached texture.
		if (EquipmentManager.activeBall != currentBall)
		{
			currentBall = EquipmentManager.activeBall;
			ballTexture = Resources.Load<Texture2D>("BallTextures/" + (currentBall + 1));
		}
		ballMaterial.SetTexture(Shader.PropertyToID("_MainTex"), ballTexture);
	}

	public List<int> GetPlayerOneRolls()
	{
		return rolls;
	}

	public List<int> GetPlayerOneFrames()
	{
		return ScoreCumulative(rolls);
	}

	public void Bowl(int pinFall)
	{
		if (!PLAYER_ONE_FINISHED)
		{
			// Failures in this block are logged and swallowed, so the scoreboard update below
			// still runs.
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
					playerOneStrikes = 0;
				}
				if (isSpare(rolls))
				{
					LocalStats.SPARES++;
				}
				// Three or more strikes in a row request the news shot and mark player one as the
				// player to show.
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
	/// Running sum of frame scores. For example, frames [17, 7] give [17, 24].
	/// </summary>
	private List<int> ScoreCumulative(List<int> rolls)
	{
		List<int> totals = new List<int>();
		int total = 0;
		foreach (int frameScore in ScoreFrames(rolls))
		{
			total += frameScore;
			totals.Add(total);
		}
		return totals;
	}

	/// <summary>
	/// Walks the rolls two at a time. An open frame adds its two pin counts. A strike steps back
	/// one index, so the next frame starts right after it, and adds the next two rolls. A spare
	/// adds the next roll. A frame is added only once its bonus rolls exist, and scoring stops at
	/// ten frames. Example: for [10, 3, 4], at i=1 the strike gives 10+3+4=17, then i moves to 2
	/// and 3+4 gives 7, so the result is [17, 7].
	/// </summary>
	private List<int> ScoreFrames(List<int> rolls)
	{
		List<int> frames = new List<int>();
		for (int i = 1; i < rolls.Count; i += 2)
		{
			if (frames.Count == 10)
			{
				break;
			}
			if (rolls[i - 1] + rolls[i] < 10)
			{
				frames.Add(rolls[i - 1] + rolls[i]);
			}
			// Stops when no roll follows the current pair, because a strike or spare bonus could
			// not be read yet.
			if (rolls.Count - i <= 1)
			{
				break;
			}
			if (rolls[i - 1] == 10)
			{
				i--;
				frames.Add(10 + rolls[i + 1] + rolls[i + 2]);
			}
			else if (rolls[i - 1] + rolls[i] == 10)
			{
				frames.Add(10 + rolls[i + 1]);
			}
		}
		return frames;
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
			// The static flag and final score are set before the triggers below. In two-player and
			// CPU modes, those triggers either hand the turn to player two or end the game once
			// both players are finished.
			PLAYER_ONE_FINISHED = true;
			scoreboard.GetComponent<TextFlash>().StopTextFlash();
			scoreboard.GetComponent<Scoreboard>().ResetNameColor();
			List<int> totals = ScoreCumulative(rolls);
			playerOneScore = totals[totals.Count - 1].ToString();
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
	/// Builds a scorecard string in which each frame takes two characters. A strike before the
	/// tenth frame is written as X- to fill both slots, a second ball that completes ten pins is a
	/// slash, and a zero is 0. Positions 19 to 21 are the tenth frame, where each strike is a
	/// single X. Example: [10, 3, 7] gives X- first, then 3 at position 3, then position 4 sums to
	/// ten, giving X-3/.
	/// </summary>
	public string FormatRolls(List<int> rolls)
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
			else if (position == 21 && rolls[i] == 10 && rolls[i - 1] == 0)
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
				formattedRolls += rolls[i];
			}
		}
		return formattedRolls;
	}

	/// <summary>
	/// Returns true when the formatted string ends in a spare slash. An empty roll list throws on
	/// indexing, the exception is caught, and the result is false.
	/// </summary>
	public bool isSpare(List<int> rolls)
	{
		bool spare = false;
		try
		{
			string formattedRolls = FormatRolls(rolls);
			if (formattedRolls[formattedRolls.Length - 1].ToString().Equals("/"))
			{
				spare = true;
			}
		}
		catch
		{
		}
		return spare;
	}
}
