/*
 * Runs player two, either human or CPU, with the same roll, scoring and event flow as player one,
 * plus a CPU shooter. On ball-ready with the CPU active, it first waits until any newspaper effect
 * is gone, then waits a second. It then places the ball at a random start and aims it, waits
 * another second, plays the roll sound and sets cpuShoot. While cpuShoot is set, FixedUpdate
 * drives the ball's velocity, until the roll-end event clears it. Leaving the game stops all three
 * of these coroutines by name. Player two's ball gets a random texture that differs from player
 * one's equipped ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTwo : MonoBehaviour
{
	public AudioSource sfxAudio;

	public Rigidbody rb;

	/// <summary>
	/// Ball start position. Its y and z come from the ball's position at Start, and SetBallPosition
	/// rewrites only x.
	/// </summary>
	private Vector3 starPos;

	private Vector3 endPos;

	private Vector3 direction;

	public List<int> rolls;

	public Material ballMaterial;

	public static bool PLAYER_TWO_FINISHED;

	private bool isCPU;

	public GameObject scoreboard;

	private int force;

	private bool cpuShoot;

	private GameObject pin;

	private GameManager gManager;

	/// <summary>
	/// Index of player two's ball texture, kept different from EquipmentManager.activeBall.
	/// </summary>
	private int differentBall;

	public static int playerTwoStrikes;

	private Texture2D ballTexture;

	private int activeCamera = CameraManager.FOLLOW_CAMERA;

	public static string playerName = string.Empty;

	public static string playerTwoScore = "0";

	private void Start()
	{
		gManager = GameManager.instance;
		starPos = rb.transform.position;
	}

	public void SetPlayer(string name, bool isCPU)
	{
		playerName = name;
		this.isCPU = isCPU;
		PLAYER_TWO_FINISHED = false;
		rolls = new List<int>();
		activeCamera = CameraManager.FOLLOW_CAMERA;
		playerTwoStrikes = 0;
		playerTwoScore = "0";
		force = 0;
		cpuShoot = false;
		differentBall = GetDifferentBall();
		ballTexture = Resources.Load<Texture2D>("BallTextures/" + (differentBall + 1));
	}

	private int GetDifferentBall()
	{
		// The int version of Random.Range excludes the maximum, so indices run from 0 to 8. It
		// keeps drawing until the index differs from player one's ball.
		int ball = Random.Range(0, 9);
		while (ball == EquipmentManager.activeBall)
		{
			ball = Random.Range(0, 9);
		}
		return ball;
	}

	private void OnEnable()
	{
		EventManager.onBallReady += EventManager_onBallReady;
		EventManager.onRollEnd += EventManager_onRollEnd;
		EventManager.onGameLeaved += EventManager_OnGameLeaved;
	}

	private void EventManager_OnGameLeaved()
	{
		StopCoroutine("CPUShot");
		StopCoroutine("Shoot");
		StopCoroutine("WaitForClearShot");
		cpuShoot = false;
		sfxAudio.Stop();
	}

	private void EventManager_onBallReady()
	{
		if (PlayerOne.PLAYER_ONE_FINISHED && PLAYER_TWO_FINISHED)
		{
			gManager.EnablePlayer(false);
			return;
		}
		gManager.GetUIManager().SetAssemblyPlayerGame(PlayersManager.ACTIVE_PLAYER);
		if (isCPU && PlayersManager.ACTIVE_PLAYER == 2)
		{
			// Layer 2 is Unity's built-in Ignore Raycast layer, and the ball is put on it during
			// the CPU's turn.
			rb.gameObject.layer = 2;
			if (!NewsEffect.newsOn)
			{
				StartCoroutine("CPUShot");
			}
			else
			{
				StartCoroutine("WaitForClearShot");
			}
		}
	}

	private IEnumerator WaitForClearShot()
	{
		// Holds the CPU shot until NewsEffect.Reset clears newsOn.
		yield return new WaitUntil(() => !NewsEffect.newsOn);
		StartCoroutine("CPUShot");
	}

	private void OnDisable()
	{
		EventManager.onBallReady -= EventManager_onBallReady;
		EventManager.onRollEnd -= EventManager_onRollEnd;
		EventManager.onGameLeaved -= EventManager_OnGameLeaved;
	}

	private void EventManager_onRollEnd()
	{
		// Stops the rolling sound on the player's DragBall and ends the CPU push for this roll.
		DragBall dragBall = gManager.player.transform.GetChild(0).GetComponent<DragBall>();
		dragBall.StopBallSound();
		cpuShoot = false;
	}

	public void SetBallPosition()
	{
		// The aim point x is in [-0.15, 0.15] at the origin, the start x is in [-0.25, 0.25], and
		// force is an integer from 5 to 16.
		float targetX = Random.Range(-0.15f, 0.15f);
		endPos = new Vector3(targetX, 0f, 0f);
		float startOffset = Random.Range(-0.25f, 0.25f);
		starPos.x = 0f;
		force = Random.Range(5, 17);
		// Both branches amount to setting starPos.x to startOffset. For example, an offset of -0.1
		// puts x at -0.1.
		if (startOffset < 0f)
		{
			starPos.x -= Mathf.Abs(startOffset);
		}
		else
		{
			starPos.x += Mathf.Abs(startOffset);
		}
		rb.transform.position = starPos;
		// The direction is fixed here from the start position, and FixedUpdate reuses it on every
		// step.
		direction = endPos - rb.transform.position;
		rb.transform.LookAt(endPos);
		Debug.Log("CPU");
		// Making the body non-kinematic lets the velocity set in FixedUpdate move it.
		rb.isKinematic = false;
		StartCoroutine("Shoot");
	}

	private void FixedUpdate()
	{
		if (cpuShoot)
		{
			// Sets the vertical component on each step before normalizing. The ball's speed stays
			// equal to force while it is pushed downward.
			direction.y = -0.75f;
			rb.velocity = direction.normalized * force;
		}
	}

	public bool IsCPU()
	{
		return isCPU;
	}

	public void SetActiveCamera(int cameraType)
	{
		activeCamera = cameraType;
	}

	public int GetActiveCamera()
	{
		return activeCamera;
	}

	public List<int> GetPlayerTwoRolls()
	{
		return rolls;
	}

	public List<int> GetPlayerTwoFrames()
	{
		return ScoreCumulative(rolls);
	}

	public void SetBallTexture()
	{
		// Picks a new texture only when player one has since equipped the same ball as player two.
		if (EquipmentManager.activeBall == differentBall)
		{
			differentBall = GetDifferentBall();
			ballTexture = Resources.Load<Texture2D>("BallTextures/" + (differentBall + 1));
		}
		ballMaterial.SetTexture(Shader.PropertyToID("_MainTex"), ballTexture);
	}

	private IEnumerator CPUShot()
	{
		yield return new WaitForSeconds(1f);
		SetBallPosition();
	}

	private IEnumerator Shoot()
	{
		yield return new WaitForSeconds(1f);
		// Plays only when GameManager.soundOn is 0 and the audio source is assigned.
		if (sfxAudio && GameManager.soundOn == 0)
		{
			sfxAudio.volume = AudioManager.SFX_VOLUME;
			sfxAudio.Play();
		}
		cpuShoot = true;
	}

	/// <summary>
	/// Unlike PlayerOne.Bowl, this updates no LocalStats counters and does no spare check.
	/// </summary>
	public void Bowl(int pinFall)
	{
		if (!PLAYER_TWO_FINISHED)
		{
			try
			{
				rolls.Add(pinFall);
				if (pinFall == 10)
				{
					playerTwoStrikes++;
				}
				else
				{
					playerTwoStrikes = 0;
				}
				// In CPU mode, player two's strikes never trigger the newspaper effect.
				if (playerTwoStrikes > 2 && PlayersManager.CURRENT_GAME_MODE != PlayersManager.GAME_TYPE_VS_CPU)
				{
					CameraManager.takeNewsShot = true;
					NewsEffect.newsOn = true;
					PlayersManager.ShowNewsPaperFor = 2;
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
				scoreboard.GetComponent<Scoreboard>().FillRollsTwo(rolls, true);
				scoreboard.GetComponent<Scoreboard>().FillFrames(ScoreCumulative(rolls));
			}
			catch
			{
				Debug.LogWarning("FillRollCard failed");
			}
		}
	}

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
	/// Uses the same frame scoring as PlayerOne.ScoreFrames. For example, [6, 4, 5] gives a spare
	/// worth 10+5=15, and the lone 5 waits for its pair.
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
			EventManager.TriggerEndTurn(1);
			Debug.Log("Action.EndTurn");
		}
		else if (action == ActionManager.Action.Reset)
		{
			Debug.Log("********Action.RESET*************");
			EventManager.TriggerReset();
		}
		else if (action == ActionManager.Action.EndGame)
		{
			// When the game ends, this hands the turn to player one if player one is not finished,
			// and otherwise ends the game.
			PLAYER_TWO_FINISHED = true;
			scoreboard.GetComponent<TextFlash>().StopTextFlash();
			scoreboard.GetComponent<Scoreboard>().ResetNameColor();
			List<int> totals = ScoreCumulative(rolls);
			playerTwoScore = totals[totals.Count - 1].ToString();
			if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_TWO_PLAYERS || PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU)
			{
				if (!PlayerOne.PLAYER_ONE_FINISHED)
				{
					EventManager.TriggerEndTurn(1);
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
}
