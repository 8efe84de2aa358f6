/*
 * Provides a static publish/subscribe hub for gameplay moments such as pause, rolls, pin counts,
 * player switches, turns, and game start and end. Each event has a matching Trigger method that
 * raises it only when at least one handler is attached, because invoking a null delegate throws.
 * Four triggers (ball ready, pin count, player switch and news effect) also stay silent once
 * GameManager.GAME_LEAVED is true, so their handlers do not run after the player leaves a game.
 */
using UnityEngine;

// Class to track all the events in the game
public class EventManager : MonoBehaviour
{
    // Gameplay Events
    public delegate void GamePaused();
    /// <summary>
    /// Because the events are static, a handler stays attached independently of any instance until
    /// it is removed with -=.
    /// </summary>
    public static event GamePaused onGamePaused;

    public delegate void GameUnPaused();
    public static event GameUnPaused onGameUnPaused;

    public delegate void GameLeaved();
    public static event GameLeaved onGameLeaved;

    public delegate void PinSet();
    public static event PinSet onPinSet;

    public delegate void BallReady();
    public static event BallReady onBallReady;

    public delegate void EndRoll();
    public static event EndRoll onRollEnd;

    public delegate void StartRoll();
    public static event StartRoll onRollStart;

    public delegate void PinDownCalculated(int pinsDownCount);
    /// <summary>
    /// The pin count is passed to handlers unchanged.
    /// </summary>
    public static event PinDownCalculated onPinDownCalculated;

    public delegate void SwitchPlayer(int activePlayer);
    public static event SwitchPlayer onSwitchPlayer;

    public delegate void StopCamera();
    public static event StopCamera onStopCamera;

    /// <summary>
    /// The event type and strike flag are passed through unchanged.
    /// </summary>
    public delegate void ShowNewsEffect(int specEventType, bool isStrike);
    public static event ShowNewsEffect onShowNewsEffect;

    public delegate void EndTurn(int activePlayer);
    public static event EndTurn onEndTurn;

    public delegate void Tidy();
    public static event Tidy onTidy;

    public delegate void Reset();
    public static event Reset onReset;

    public delegate void GameStart();
    public static event GameStart onGameStart;

    public delegate void GameEnd();
    public static event GameEnd onGameEnd;


    // Inside Gameplay Events
    public static void TriggerGamePaused()
    {
        if (onGamePaused != null)
        {
            onGamePaused();
        }
    }

    public static void TriggerGameUnPaused()
    {
        if (onGameUnPaused != null)
        {
            onGameUnPaused();
        }
    }

    public static void TriggerGameLeaved()
    {
        if (onGameLeaved != null)
        {
            onGameLeaved();
        }
    }

    public static void TriggerPinSet()
    {
        if (onPinSet != null)
        {
            onPinSet();
        }
    }

    public static void TriggerBallReady()
    {
        // Both conditions must hold. While GAME_LEAVED is true the event is dropped, not queued
        // for later.
        if (onBallReady != null && GameManager.GAME_LEAVED == false)
        {
            onBallReady();
        }
    }

    public static void TriggerEndRoll()
    {
        if (onRollEnd != null)
        {
            onRollEnd();
        }
    }

    public static void TriggerStartRoll()
    {
        if (onRollStart != null)
        {
            onRollStart();
        }
    }

    public static void TriggerPinDownCalculated(int pinsDownCount)
    {
        if (onPinDownCalculated != null && GameManager.GAME_LEAVED == false)
        {
            onPinDownCalculated(pinsDownCount);
        }
    }

    public static void TriggerSwitchPlayer(int activePlayer)
    {
        if (onSwitchPlayer != null && GameManager.GAME_LEAVED == false)
        {
            onSwitchPlayer(activePlayer);
        }
    }


    public static void TriggerStopCamera()
    {
        if (onStopCamera != null)
        {
            onStopCamera();
        }
    }

    public static void TriggerShowNewsEffect(int specEventType, bool isStrike)
    {
        if (onShowNewsEffect != null && GameManager.GAME_LEAVED == false)
        {
            onShowNewsEffect(specEventType, isStrike);
        }
    }

    public static void TriggerEndTurn(int activePlayer)
    {
        // Unlike TriggerSwitchPlayer, this trigger still fires after GAME_LEAVED is set.
        if (onEndTurn != null)
        {
            onEndTurn(activePlayer);
        }
    }

    public static void TriggerTidy()
    {
        if (onTidy != null)
        {
            onTidy();
        }
    }

    public static void TriggerReset()
    {
        // Has no GAME_LEAVED check, so reset handlers run even after the player leaves.
        if (onReset != null)
        {
            onReset();
        }
    }

    public static void TriggerGameStart()
    {
        if (onGameStart != null)
        {
            onGameStart();
        }
    }

    public static void TriggerGameEnd()
    {
        if (onGameEnd != null)
        {
            onGameEnd();
        }
    }

}
