/*
 * Runs the turn flow between the two player objects. SetPlayers fixes the game mode and names,
 * pin-down counts go to whichever player is active, and each ball-ready event updates the
 * scoreboard highlight, news effects and camera buttons. ACTIVE_PLAYER and CURRENT_GAME_MODE are
 * static, so other scripts can read them, and several events write ACTIVE_PLAYER. A switch-player
 * event only records the new number; the scoreboard, camera and ball texture follow on the next
 * ball-ready in two-player and vs-CPU modes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayersManager : MonoBehaviour
{
    public const int GAME_TYPE_ONE_PLAYER = 0;
    public const int GAME_TYPE_TWO_PLAYERS = 1;
    public const int GAME_TYPE_VS_CPU = 2;
    public const int GAME_TYPE_TOURNAMENT = 3;

    /// <summary>
    /// 1 or 2; reset to 1 by SetPlayers and by game start.
    /// </summary>
    public static int ACTIVE_PLAYER = 1;
    public static int CURRENT_GAME_MODE;

    public Button equ, pinCameraButton;
    public GameObject scoreboard;

    public PlayerOne playerOne;
    public PlayerTwo playerTwo;

    GameManager gameManager;

    public static int TOTAL_SCORE;

    /// <summary>
    /// 0 means no newspaper effect; 1 shows player one's strikes, and any other non-zero value
    /// shows player two's.
    /// </summary>
    public static int ShowNewsPaperFor;

    void Start()
    {
        gameManager = GameManager.instance;
    }

    void OnEnable()
    {
        EventManager.onPinDownCalculated += EventManager_onPinDownCalculated;
        EventManager.onSwitchPlayer += EventManager_onSwitchPlayer;
        EventManager.onGameStart += EventManager_OnGameStart;
        EventManager.onBallReady += EventManager_OnBallReady;
        EventManager.onPinSet += EventManager_OnPinSet;
    }

    void SwitchPlayersScoreBoard(int activePlayer)
    {
        // If the requested player has finished, the other becomes active without its camera or
        // ball texture being set, e.g. a request for 1 with player one finished leaves
        // ACTIVE_PLAYER 2 and the scoreboard highlighting 2.
        ACTIVE_PLAYER = activePlayer;

        Debug.Log("Active Player: " + ACTIVE_PLAYER);

        switch(ACTIVE_PLAYER)
        {
            case 1:
            if(PlayerOne.PLAYER_ONE_FINISHED == true)
            {
                ACTIVE_PLAYER = 2;
            }
            else
            {
                CameraManager.activeCameraType = playerOne.GetActiveCamera();
                gameManager.GetUIManager().buttonCameraText.text = CameraManager.activeCameraType.ToString();
                playerOne.SetBallTexture();
            }
            break;

            case 2:
            if(PlayerTwo.PLAYER_TWO_FINISHED == true)
            {
                ACTIVE_PLAYER = 1;
            }
            else
            {
                CameraManager.activeCameraType = playerTwo.GetActiveCamera();
                gameManager.GetUIManager().buttonCameraText.text = CameraManager.activeCameraType.ToString();
                playerTwo.SetBallTexture();
            }
            break;

            default:
            break;
        }

        // Runs for every value; numbers other than 1 or 2 pass through unchanged.
        scoreboard.GetComponent<Scoreboard>().SetActiveButton(ACTIVE_PLAYER);
        scoreboard.GetComponent<TextFlash>().PlayColorChange();
        scoreboard.GetComponent<Scoreboard>().ResetNameColor();
    }

    void EventManager_OnPinSet()
    {
        gameManager.EnablePlayer(true);
    }

    void EventManager_onSwitchPlayer(int activePlayer)
    {
        ACTIVE_PLAYER = activePlayer;
    }

    public void SetPlayers(int gameMode)
    {
        CURRENT_GAME_MODE = gameMode;
        // A new game always starts with player one.
        ACTIVE_PLAYER = 1;

        switch(gameMode)
        {
            case GAME_TYPE_ONE_PLAYER:
            playerOne.SetPlayer(gameManager.GetUIManager().GetPlayerOneName());
            break;

            case GAME_TYPE_TWO_PLAYERS:
            playerOne.SetPlayer(gameManager.GetUIManager().GetPlayerOneName());
            playerTwo.SetPlayer(gameManager.GetUIManager().GetPlayerTwoName(), false);
            break;

            case GAME_TYPE_VS_CPU:
            playerOne.SetPlayer(gameManager.GetUIManager().GetPlayerOneName());
            // Player two's second argument is true only in vs-CPU mode.
            playerTwo.SetPlayer(gameManager.GetUIManager().GetPlayerTwoName(), true);
            break;

            case GAME_TYPE_TOURNAMENT:
            playerOne.SetPlayer(gameManager.GetUIManager().GetPlayerOneName());
            playerTwo.SetPlayer(gameManager.GetUIManager().GetPlayerTwoName(), false);
            break;

            default:
            break;
        }

        // Runs even for an unknown mode, which sets up no player but still names, clears and shows
        // the scoreboard.
        scoreboard.GetComponent<Scoreboard>().SetNames(gameMode, gameManager);
        scoreboard.GetComponent<Scoreboard>().ClearScoreboard();
        scoreboard.SetActive(true);
    }

    void EventManager_OnGameStart()
    {
        ACTIVE_PLAYER = 1;

        equ.gameObject.SetActive(true);
        pinCameraButton.gameObject.SetActive(true);

        // Keeps the screen awake during play, as GameManager.Awake does at launch.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void EventManager_onPinDownCalculated(int pinsDownCount)
    {
        // Any value other than 1 sends the count to player two.
        if(ACTIVE_PLAYER == 1)
        {
            playerOne.Bowl(pinsDownCount);
        }
        else
        {
            playerTwo.Bowl(pinsDownCount);
        }
    }

    void EventManager_OnBallReady()
    {
        // One-player and tournament modes never switch the scoreboard here.
        if(CURRENT_GAME_MODE == GAME_TYPE_TWO_PLAYERS || CURRENT_GAME_MODE == GAME_TYPE_VS_CPU)
        {
            SwitchPlayersScoreBoard(ACTIVE_PLAYER);
        }

        if(ShowNewsPaperFor != 0)
        {
            if(ShowNewsPaperFor == 1)
            {
                EventManager.TriggerShowNewsEffect(PlayerOne.playerOneStrikes, true);
            }
            else
            {
                EventManager.TriggerShowNewsEffect(PlayerTwo.playerTwoStrikes, true);
            }
        }

        // Special events appear only when pinAssemblyCount is 2 and the scanner flagged one;
        // tournament mode never shows them, and in vs-CPU mode only player one's throws do.
        if(AssemblyManager.pinAssemblyCount == 2)
        {
            if(PinScaner.isSpecialEventDetected == true)
            {
                if(CURRENT_GAME_MODE == GAME_TYPE_ONE_PLAYER || CURRENT_GAME_MODE == GAME_TYPE_TWO_PLAYERS)
                {
                    // && binds tighter than ||, so this reads as (player one active and not
                    // finished) or (player two active and not finished).
                    if(ACTIVE_PLAYER == 1 && PlayerOne.PLAYER_ONE_FINISHED == false || ACTIVE_PLAYER == 2 && PlayerTwo.PLAYER_TWO_FINISHED == false)
                    {
                        NewsEffect.newsOn = true;
                        EventManager.TriggerShowNewsEffect(PinScaner.specialEventType, false);
                    }
                }

                if(CURRENT_GAME_MODE == GAME_TYPE_VS_CPU)
                {
                    if(ACTIVE_PLAYER == 1 && PlayerOne.PLAYER_ONE_FINISHED == false)
                    {
                        NewsEffect.newsOn = true;
                        EventManager.TriggerShowNewsEffect(PinScaner.specialEventType, false);
                    }
                }
            }
        }

        // Player one gets both buttons back, player two only the pin camera button, and in vs-CPU
        // mode player two gets neither.
        if(ACTIVE_PLAYER == 1)
        {
            equ.gameObject.SetActive(true);
            pinCameraButton.gameObject.SetActive(true);
        }
        else if(ACTIVE_PLAYER == 2)
        {
            if(CURRENT_GAME_MODE != GAME_TYPE_VS_CPU)
            {
                pinCameraButton.gameObject.SetActive(true);
            }
        }

        // Re-armed on every ball-ready event.
        GutterBallAudio.CAN_PLAY = true;
    }

    void OnDisable()
    {
        // Removes each handler added in OnEnable, so a disabled manager stops reacting to game
        // events.
        EventManager.onPinDownCalculated -= EventManager_onPinDownCalculated;
        EventManager.onSwitchPlayer -= EventManager_onSwitchPlayer;
        EventManager.onGameStart -= EventManager_OnGameStart;
        EventManager.onBallReady -= EventManager_OnBallReady;
        EventManager.onPinSet -= EventManager_OnPinSet;
    }
}
