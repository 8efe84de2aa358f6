/*
 * Shows a newspaper-style overlay after special rolls. PlayNewsEffect runs directly or through the
 * show-news event. It stamps a mark image into the newspaper texture, fills in the player name and
 * headline, hides the game panel, enables the news camera and plays the news animation. When that
 * animation ends, NewsEffectHelper calls OnAnimationEnd, which starts a five-second timer. Either
 * a screen tap while the overlay is visible or the end of the timer calls Reset. Reset hides the
 * effect and clears the static newsOn flag, which the CPU player waits on.
 */
using System.Collections;
using UnityEngine;

public class NewsEffect : MonoBehaviour
{
	public Animator animator;

	public Camera cam;

	private Texture2D screenShot;

	/// <summary>
	/// PlayerOne.Bowl and PlayerTwo.Bowl set this true on a third strike in a row, and Reset clears
	/// it. While it is true, PlayerTwo holds back its CPU shot.
	/// </summary>
	public static bool newsOn = false;

	private UIManager uiManager;

	public Material newsPaperMaterial;

	private Texture2D newsTexture;

	/// <summary>
	/// Target rectangle in newsTexture for the current mark, in pixels from the texture's
	/// bottom-left corner. MarkSpecialCase sets it.
	/// </summary>
	private int x;

	private int y;

	private int w;

	private int h;

	private Texture2D markTexture;

	private bool visible;

	public TextMesh playerName;

	public TextMesh specialEventText;

	private void Start()
	{
		GameManager.instance.SetNewsEffect(this);
		uiManager = GameManager.instance.GetUIManager();
		// The texture is kept so MarkSpecialCase can write pixels into it. SetPixels requires the
		// texture to be readable.
		newsTexture = (Texture2D)newsPaperMaterial.mainTexture;
	}

	private void Update()
	{
		// Only the Began phase of the first touch counts, and only while the effect is shown, so a
		// tap dismisses the overlay early.
		if (Input.touchCount > 0 && visible && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			Reset(1);
		}
	}

	private void OnEnable()
	{
		EventManager.onShowNewsEffect += EventManager_onShowNewsEffect;
	}

	private void EventManager_onShowNewsEffect(int specEventType, bool isStrike)
	{
		PlayNewsEffect(specEventType, isStrike);
	}

	private void OnDisable()
	{
		EventManager.onShowNewsEffect -= EventManager_onShowNewsEffect;
	}

	public void PlayNewsEffect(int specEventType, bool isStrike)
	{
		// Stamps the clear image first. Its 595 by 92 block at (0, 629) covers every rectangle the
		// mark cases write, so it erases the mark from an earlier run.
		MarkSpecialCase(-1);
		if (PlayersManager.ACTIVE_PLAYER == 1)
		{
			playerName.text = PlayerOne.playerName;
		}
		else
		{
			playerName.text = PlayerTwo.playerName;
		}
		// Default headline. The strike branch keeps it when specEventType matches no mark case.
		specialEventText.text = "Are you on strike or wath?";
		if (isStrike)
		{
			// For strike news, the name comes from the player Bowl recorded in ShowNewsPaperFor,
			// not from the active player.
			if (PlayersManager.ShowNewsPaperFor == 1)
			{
				playerName.text = PlayerOne.playerName;
			}
			else
			{
				playerName.text = PlayerTwo.playerName;
			}
			MarkSpecialCase(specEventType);
		}
		else
		{
			// Values 0 to 10 pick a split headline. Any other value falls back to the default
			// text.
			switch (specEventType)
			{
			case 0:
				specialEventText.text = "Bedpost on screen!";
				break;
			case 1:
				specialEventText.text = "Cincinnati on screen!";
				break;
			case 2:
				specialEventText.text = "Woolworth on screen!";
				break;
			case 3:
				specialEventText.text = "Sour apple on screen!";
				break;
			case 4:
				specialEventText.text = "Baby split on screen!";
				break;
			case 5:
				specialEventText.text = "Christmas tree on screen!";
				break;
			case 6:
				specialEventText.text = "Spread Eagle on screen!";
				break;
			case 7:
				specialEventText.text = "Greek church on screen!";
				break;
			case 8:
				specialEventText.text = "Big four on screen!";
				break;
			case 9:
				specialEventText.text = "Big five on screen!";
				break;
			case 10:
				specialEventText.text = "Big six on screen!";
				break;
			default:
				specialEventText.text = "Are you on strike or wath?";
				break;
			}
			// Only non-strike headlines are logged, and only when a Firebase helper is present.
			if (GameManager.instance.GetFirebase() != null)
			{
				GameManager.instance.GetFirebase().LogFirebaseEvent(specialEventText.text);
			}
		}
		uiManager.ShowPanelGame(false);
		cam.gameObject.SetActive(true);
		animator.Play("news");
		visible = true;
	}

	public void Reset(int type)
	{
		// Cancels any pending five-second timer, so a Reset caused by a tap is not followed by a
		// second Reset. Stopping the coroutine by name works because it was also started by name.
		StopCoroutine("returnToGame");
		cam.gameObject.SetActive(false);
		animator.Play("idle");
		visible = false;
		newsOn = false;
		// Type 1 brings back the game panel. Any other value leaves the panel hidden.
		if (type == 1)
		{
			uiManager.ShowPanelGame(true);
		}
	}

	public void OnAnimationEnd()
	{
		StartCoroutine("returnToGame");
	}

	private IEnumerator returnToGame()
	{
		yield return new WaitForSeconds(5f);
		Reset(1);
	}

	/// <summary>
	/// Copies a w by h block from the bottom-left corner of the mark texture into newsTexture at
	/// (x, y), then Apply uploads the change. For example, type 3 copies 56 by 20 pixels to (257,
	/// 682). The mark texture must be at least w by h. Every type outside 3 to 10, including the -1
	/// used for clearing, takes the default branch.
	/// </summary>
	public void MarkSpecialCase(int markType)
	{
		switch (markType)
		{
		case 3:
			specialEventText.text = "Turkey on screen!";
			markTexture = Resources.Load<Texture2D>("SpecialMarks/markTurkey");
			x = 257;
			y = 682;
			w = 56;
			h = 20;
			break;
		case 4:
			specialEventText.text = "Four bagger on screen!";
			markTexture = Resources.Load<Texture2D>("SpecialMarks/markFourBagger");
			x = 321;
			y = 682;
			w = 86;
			h = 20;
			break;
		case 5:
			specialEventText.text = "Five bagger on screen!";
			markTexture = Resources.Load<Texture2D>("SpecialMarks/markFiveBagger");
			x = 413;
			y = 682;
			w = 83;
			h = 20;
			break;
		case 6:
			specialEventText.text = "Wild turkey on screen!";
			markTexture = Resources.Load<Texture2D>("SpecialMarks/markWildTurkey");
			x = 192;
			y = 665;
			w = 86;
			h = 20;
			break;
		case 7:
			specialEventText.text = "Seven bagger on screen!";
			markTexture = Resources.Load<Texture2D>("SpecialMarks/markSevenBagger");
			x = 287;
			y = 665;
			w = 94;
			h = 20;
			break;
		case 8:
			specialEventText.text = "Eight bagger on screen!";
			markTexture = Resources.Load<Texture2D>("SpecialMarks/markEightBagger");
			x = 390;
			y = 665;
			w = 90;
			h = 20;
			break;
		case 9:
			specialEventText.text = "Golden turkey on screen!";
			markTexture = Resources.Load<Texture2D>("SpecialMarks/markGoldenTurkey");
			x = 209;
			y = 648;
			w = 103;
			h = 20;
			break;
		case 10:
			specialEventText.text = "Perfect game on screen!";
			markTexture = Resources.Load<Texture2D>("SpecialMarks/markPerfectGame");
			x = 319;
			y = 648;
			w = 97;
			h = 20;
			break;
		default:
			markTexture = Resources.Load<Texture2D>("SpecialMarks/markClear");
			x = 0;
			y = 629;
			w = 595;
			h = 92;
			break;
		}
		newsTexture.SetPixels(x, y, w, h, markTexture.GetPixels(0, 0, w, h));
		newsTexture.Apply();
		newsPaperMaterial.SetTexture(Shader.PropertyToID("_MainTex"), newsTexture);
	}
}
