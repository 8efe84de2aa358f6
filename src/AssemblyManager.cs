/*
 * Drives a bowling lane's pinsetter: it puts ten pins back in their start poses, moves them
 * between the animated assembly and free physics, and plays the assembly and sweep animations with
 * their sounds in response to game events. EventManager events reach the handlers subscribed in
 * OnEnable: roll end lowers the sweep, tidy picks pins up or clears them, end turn and reset clear
 * the deck, game start runs Reset, and game end leads to the game-leaved cleanup. The assembly
 * holds the pins by parenting the pins object under this object's first child, and releases them
 * by unparenting it and making the rigidbodies non-kinematic. The static pinAssemblyCount, pinSet
 * and upPins are shared with other classes, and pinAssemblyCount decides what tidy and ResetPins
 * do. Every reset restores the positions and rotation cached in Awake, so Awake must run first.
 */
using UnityEngine;

public class AssemblyManager : MonoBehaviour
{

    #region VARIABLES
    public GameObject pinAssembly;
    public GameObject sweep;
    public Animator assemblyAnimator;
    public Animator sweepAnimator;
    /// <summary>
    /// Parent of the pin rigidbodies. While it is parented under the assembly's first child the
    /// pins move with the assembly animation, and LeavePins detaches it so physics takes over.
    /// </summary>
    public GameObject pins;
    /// <summary>
    /// The ten pins, each needing a Rigidbody, since every reset path calls
    /// GetComponent&lt;Rigidbody&gt;() on them without a null check.
    /// </summary>
    public Transform k1;
    public Transform k2;
    public Transform k3;
    public Transform k4;
    public Transform k5;
    public Transform k6;
    public Transform k7;
    public Transform k8;
    public Transform k9;
    public Transform k10;

    /// <summary>
    /// World positions cached in Awake, one per pin, used as the targets every time the pins are
    /// put back.
    /// </summary>
    private Vector3 kPos1;
    private Vector3 kPos2;
    private Vector3 kPos3;
    private Vector3 kPos4;
    private Vector3 kPos5;
    private Vector3 kPos6;
    private Vector3 kPos7;
    private Vector3 kPos8;
    private Vector3 kPos9;
    private Vector3 kPos10;

    private Quaternion k1Rot;
    private Quaternion k2Rot;
    private Quaternion k3Rot;
    private Quaternion k4Rot;
    private Quaternion k5Rot;
    private Quaternion k6Rot;
    private Quaternion k7Rot;
    private Quaternion k8Rot;
    private Quaternion k9Rot;
    private Quaternion k10Rot;

    /// <summary>
    /// Taken from k1 alone and applied to all ten pins, so every pin must share k1's start
    /// orientation.
    /// </summary>
    private Quaternion startRotation;
    public AudioManager aManager;
    public GameObject ball;

    /// <summary>
    /// Set true once LeavePins hands the pins to physics, and false by SweepClear and Reset.
    /// </summary>
    public static bool pinSet = false;

    /// <summary>
    /// Read by PickUpStandingPins, which treats each non-null entry as a pin still standing and
    /// ignores null slots.
    /// </summary>
    public static GameObject[] upPins = new GameObject[10];

    /// <summary>
    /// Counts assembly passes in the current frame. Reset sets it to 0 and PinAssembly then raises
    /// it to 1. The end-turn and reset events force it to 2, which makes PinsPickUp clear instead
    /// of picking up and lets ResetPins run.
    /// </summary>
    public static int pinAssemblyCount = 0;

    public static bool endTurn = false;

    /// <summary>
    /// Lets LeavePins skip the sweep on the first drop after a Reset, when there is nothing yet to
    /// sweep.
    /// </summary>
    bool firstRun = true;

    #endregion

    #region EVENT_SUBSCRIPTIONS
    /// <summary>
    /// Caches the start pose once, while the pins are still where the scene placed them. Moving a
    /// pin before this runs would make every later reset restore the moved pose.
    /// </summary>
    private void Awake()
    {
        startRotation = k1.transform.rotation;

        kPos1 = k1.transform.position;
        kPos2 = k2.transform.position;
        kPos3 = k3.transform.position;
        kPos4 = k4.transform.position;
        kPos5 = k5.transform.position;
        kPos6 = k6.transform.position;
        kPos7 = k7.transform.position;
        kPos8 = k8.transform.position;
        kPos9 = k9.transform.position;
        kPos10 = k10.transform.position;

        k1Rot = startRotation;
        k2Rot = startRotation;
        k3Rot = startRotation;
        k4Rot = startRotation;
        k5Rot = startRotation;
        k6Rot = startRotation;
        k7Rot = startRotation;
        k8Rot = startRotation;
        k9Rot = startRotation;
        k10Rot = startRotation;
    }
    /// <summary>
    /// Each handler is removed again in OnDisable, so a disabled manager does not react to events.
    /// </summary>
    private void OnEnable()
    {
        EventManager.onRollEnd += EventManager_onRollEnd;
        EventManager.onEndTurn += EventManager_OnEndTurn;
        EventManager.onTidy += EventManager_onTidy;
        EventManager.onReset += EventManager_onReset;
        EventManager.onGameStart += EventManager_OnGameStart;
        EventManager.onGameEnd += EventManager_onGameEnd;
        EventManager.onGameLeaved += EventManager_OnGameLeaved;
    }

    /// <summary>
    /// Stops both animators and puts all ten pins back at their start poses, kinematic and active.
    /// Unlike Reset, it leaves the pins unparented and the counters unchanged, and it does not
    /// start a new assembly.
    /// </summary>
    private void EventManager_OnGameLeaved()
    {
        assemblyAnimator.SetBool("idle", true);
        sweepAnimator.SetBool("idle", true);
        // Keeps the device screen awake after leaving the game.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        LocalStats.SaveLocalStats();
        Debug.Log("GAME LEAVED");

        GameManager.instance.GetCameraManager().Reset();

        GameManager.instance.EnablePlayer(false);


        // Every pin reset follows the same order: kinematic first so physics stops driving the
        // body, velocities zeroed, then the cached rotation and position applied, and finally the
        // pin reactivated if something deactivated it.
        k1.GetComponent<Rigidbody>().isKinematic = true;
        k1.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k1.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k1.rotation = startRotation;
        k1.position = kPos1;
        if (!k1.gameObject.activeSelf)
            k1.gameObject.SetActive(true);

        k2.GetComponent<Rigidbody>().isKinematic = true;
        k2.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k2.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k2.rotation = startRotation;
        k2.position = kPos2;
        if (!k2.gameObject.activeSelf)
            k2.gameObject.SetActive(true);

        k3.GetComponent<Rigidbody>().isKinematic = true;
        k3.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k3.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k3.rotation = startRotation;
        k3.position = kPos3;
        if (!k3.gameObject.activeSelf)
            k3.gameObject.SetActive(true);

        k4.GetComponent<Rigidbody>().isKinematic = true;
        k4.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k4.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k4.rotation = startRotation;
        k4.position = kPos4;
        if (!k4.gameObject.activeSelf)
            k4.gameObject.SetActive(true);

        k5.GetComponent<Rigidbody>().isKinematic = true;
        k5.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k5.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k5.rotation = startRotation;
        k5.position = kPos5;
        if (!k5.gameObject.activeSelf)
            k5.gameObject.SetActive(true);

        k6.GetComponent<Rigidbody>().isKinematic = true;
        k6.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k6.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k6.rotation = startRotation;
        k6.position = kPos6;
        if (!k6.gameObject.activeSelf)
            k6.gameObject.SetActive(true);

        k7.GetComponent<Rigidbody>().isKinematic = true;
        k7.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k7.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k7.rotation = startRotation;
        k7.position = kPos7;
        if (!k7.gameObject.activeSelf)
            k7.gameObject.SetActive(true);

        k8.GetComponent<Rigidbody>().isKinematic = true;
        k8.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k8.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k8.rotation = startRotation;
        k8.position = kPos8;
        if (!k8.gameObject.activeSelf)
            k8.gameObject.SetActive(true);

        k9.GetComponent<Rigidbody>().isKinematic = true;
        k9.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k9.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k9.rotation = startRotation;
        k9.position = kPos9;
        if (!k9.gameObject.activeSelf)
            k9.gameObject.SetActive(true);

        k10.GetComponent<Rigidbody>().isKinematic = true;
        k10.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k10.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k10.rotation = startRotation;
        k10.position = kPos10;
        if (!k10.gameObject.activeSelf)
            k10.gameObject.SetActive(true);


    }

    /// <summary>
    /// A new game always starts from a full Reset, which also plays the first assembly animation.
    /// </summary>
    private void EventManager_OnGameStart()
    {
        Reset();
    }

    private void EventManager_onGameEnd()
    {
        // Game end goes through the game-leaved event, so OnGameLeaved runs through the same path
        // as when the player leaves directly.
        EventManager.TriggerGameLeaved();
        PinScaner.pinsDownCount = 0;
    }

    /// <summary>
    /// Clears the deck without putting pins back. Forcing pinAssemblyCount to 2 makes the next
    /// ResetPins call restore all pins and the next tidy clear instead of picking up.
    /// </summary>
    private void EventManager_onReset()
    {
        PinScaner.pinsDownCount = 0;
        SweepClear();
        pinAssemblyCount = 2;
    }

    private void EventManager_onTidy()
    {
        PinsPickUp();
    }

    /// <summary>
    /// Ends a frame the same way as the reset event: it zeroes the down count, clears the deck and
    /// sets pinAssemblyCount to 2, so the next ResetPins call restores all ten pins.
    /// </summary>
    private void EventManager_OnEndTurn(int activePlayer)
    {
        PinScaner.pinsDownCount = 0;
        SweepClear();
        pinAssemblyCount = 2;
        // Only the two-player and versus-CPU modes hand the lane to the other side. In any other
        // mode the turn ends without a switch.
        if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_TWO_PLAYERS || PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU)
        {
            EventManager.TriggerSwitchPlayer(activePlayer);
        }
    }

    private void OnDisable()
    {
        EventManager.onRollEnd -= EventManager_onRollEnd;
        EventManager.onEndTurn -= EventManager_OnEndTurn;
        EventManager.onTidy -= EventManager_onTidy;
        EventManager.onReset -= EventManager_onReset;
        EventManager.onGameStart -= EventManager_OnGameStart;
        EventManager.onGameEnd -= EventManager_onGameEnd;
        EventManager.onGameLeaved -= EventManager_OnGameLeaved;
    }
    /// <summary>
    /// Lowers the sweep as soon as a roll has ended, before the tidy step picks up or clears the
    /// pins.
    /// </summary>
    private void EventManager_onRollEnd()
    {
        SweepDown();
    } 
    #endregion


    /// <summary>
    /// Returns the lane to the state of a fresh game: all pins restored and reattached to the
    /// assembly, every counter and flag cleared, and the animators taken out of idle. It finishes
    /// with PinAssembly, so pinAssemblyCount ends at 1, not 0.
    /// </summary>
    public void Reset()
    {

        k1.GetComponent<Rigidbody>().isKinematic = true;
        k1.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k1.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k1.rotation = startRotation;
        k1.position = kPos1;
        if (!k1.gameObject.activeSelf)
            k1.gameObject.SetActive(true);

        k2.GetComponent<Rigidbody>().isKinematic = true;
        k2.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k2.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k2.rotation = startRotation;
        k2.position = kPos2;
        if (!k2.gameObject.activeSelf)
            k2.gameObject.SetActive(true);

        k3.GetComponent<Rigidbody>().isKinematic = true;
        k3.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k3.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k3.rotation = startRotation;
        k3.position = kPos3;
        if (!k3.gameObject.activeSelf)
            k3.gameObject.SetActive(true);

        k4.GetComponent<Rigidbody>().isKinematic = true;
        k4.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k4.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k4.rotation = startRotation;
        k4.position = kPos4;
        if (!k4.gameObject.activeSelf)
            k4.gameObject.SetActive(true);

        k5.GetComponent<Rigidbody>().isKinematic = true;
        k5.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k5.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k5.rotation = startRotation;
        k5.position = kPos5;
        if (!k5.gameObject.activeSelf)
            k5.gameObject.SetActive(true);

        k6.GetComponent<Rigidbody>().isKinematic = true;
        k6.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k6.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k6.rotation = startRotation;
        k6.position = kPos6;
        if (!k6.gameObject.activeSelf)
            k6.gameObject.SetActive(true);

        k7.GetComponent<Rigidbody>().isKinematic = true;
        k7.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k7.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k7.rotation = startRotation;
        k7.position = kPos7;
        if (!k7.gameObject.activeSelf)
            k7.gameObject.SetActive(true);

        k8.GetComponent<Rigidbody>().isKinematic = true;
        k8.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k8.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k8.rotation = startRotation;
        k8.position = kPos8;
        if (!k8.gameObject.activeSelf)
            k8.gameObject.SetActive(true);

        k9.GetComponent<Rigidbody>().isKinematic = true;
        k9.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k9.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k9.rotation = startRotation;
        k9.position = kPos9;
        if (!k9.gameObject.activeSelf)
            k9.gameObject.SetActive(true);

        k10.GetComponent<Rigidbody>().isKinematic = true;
        k10.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        k10.GetComponent<Rigidbody>().velocity = Vector3.zero;
        k10.rotation = startRotation;
        k10.position = kPos10;
        if (!k10.gameObject.activeSelf)
            k10.gameObject.SetActive(true);

        // Reattaches the pins to the assembly's first child so the assembly animation carries
        // them. This child must exist, or GetChild throws.
        pins.transform.SetParent(transform.GetChild(0));
        pinAssemblyCount = 0;
        pinSet = false;
        firstRun = true;
        endTurn = false;
        PinScaner.pinsDownCount = 0;
        // Clearing idle is needed before PinAssembly, because OnGameLeaved leaves both animators
        // idle.
        assemblyAnimator.SetBool("idle", false);
        sweepAnimator.SetBool("idle", false);
        PinAssembly();
        Debug.Log("RESET CALLED");
    }
    #region ACTIONS
    /// <summary>
    /// Does nothing unless pinAssemblyCount is exactly 2, which the end-turn and reset handlers
    /// set. For example, after an end turn the count is 2, so the pins are restored and the count
    /// returns to 0. A second call then finds 0 and leaves the pins alone.
    /// </summary>
    public void ResetPins()
    {
        if (pinAssemblyCount == 2)
        {
            pinAssemblyCount = 0;
            k1.GetComponent<Rigidbody>().isKinematic = true;
            k1.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k1.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k1.rotation = startRotation;
            k1.position = kPos1;
            if (!k1.gameObject.activeSelf)
                k1.gameObject.SetActive(true);

            k2.GetComponent<Rigidbody>().isKinematic = true;
            k2.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k2.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k2.rotation = startRotation;
            k2.position = kPos2;
            if (!k2.gameObject.activeSelf)
                k2.gameObject.SetActive(true);

            k3.GetComponent<Rigidbody>().isKinematic = true;
            k3.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k3.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k3.rotation = startRotation;
            k3.position = kPos3;
            if (!k3.gameObject.activeSelf)
                k3.gameObject.SetActive(true);

            k4.GetComponent<Rigidbody>().isKinematic = true;
            k4.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k4.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k4.rotation = startRotation;
            k4.position = kPos4;
            if (!k4.gameObject.activeSelf)
                k4.gameObject.SetActive(true);

            k5.GetComponent<Rigidbody>().isKinematic = true;
            k5.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k5.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k5.rotation = startRotation;
            k5.position = kPos5;
            if (!k5.gameObject.activeSelf)
                k5.gameObject.SetActive(true);

            k6.GetComponent<Rigidbody>().isKinematic = true;
            k6.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k6.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k6.rotation = startRotation;
            k6.position = kPos6;
            if (!k6.gameObject.activeSelf)
                k6.gameObject.SetActive(true);

            k7.GetComponent<Rigidbody>().isKinematic = true;
            k7.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k7.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k7.rotation = startRotation;
            k7.position = kPos7;
            if (!k7.gameObject.activeSelf)
                k7.gameObject.SetActive(true);

            k8.GetComponent<Rigidbody>().isKinematic = true;
            k8.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k8.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k8.rotation = startRotation;
            k8.position = kPos8;
            if (!k8.gameObject.activeSelf)
                k8.gameObject.SetActive(true);

            k9.GetComponent<Rigidbody>().isKinematic = true;
            k9.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k9.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k9.rotation = startRotation;
            k9.position = kPos9;
            if (!k9.gameObject.activeSelf)
                k9.gameObject.SetActive(true);

            k10.GetComponent<Rigidbody>().isKinematic = true;
            k10.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            k10.GetComponent<Rigidbody>().velocity = Vector3.zero;
            k10.rotation = startRotation;
            k10.position = kPos10;
            if (!k10.gameObject.activeSelf)
                k10.gameObject.SetActive(true);

            // Pins go back under the assembly only after every pin has been restored, so the
            // assembly picks them up in their start poses.
            pins.transform.SetParent(transform.GetChild(0));
        }
    }

    /// <summary>
    /// Releases the pins onto the lane. Detaching first keeps their world position, and making each
    /// child rigidbody non-kinematic lets physics take over. After the first call following a
    /// Reset, the sweep is raised each time.
    /// </summary>
    public void LeavePins()
    {
        pins.transform.SetParent(null);
        Rigidbody[] pinBodies = pins.GetComponentsInChildren<Rigidbody>();
        // Covers every Rigidbody under the pins object, not only k1 to k10.
        for (int x = 0; x < pinBodies.Length; x++)
        {
            pinBodies[x].isKinematic = false;
        }
        pinSet = true;
        // On the first drop after a Reset there is nothing to sweep, so only later drops raise the
        // sweep.
        if (!firstRun)
            SweepUp();
        firstRun = false;
    }

    /// <summary>
    /// Freezes the pins listed in upPins and turns them upright. Their positions are kept, and only
    /// rotation is reset. The pins object is reattached only if at least one pin was found, so with
    /// an all-null array nothing is moved.
    /// </summary>
    public void PickUpStandingPins()
    {
        bool anyPinStanding = false;
        foreach (GameObject pin in upPins)
        {
            if (pin != null)
            {
                anyPinStanding = true;
                pin.GetComponent<Rigidbody>().isKinematic = true;
                pin.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                pin.GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Uses the shared start rotation from k1, because all pins start with that
                // orientation.
                pin.transform.rotation = startRotation;
            }
        }
        if (anyPinStanding)
            pins.transform.SetParent(transform.GetChild(0));
    }

    /// <summary>
    /// Starts one pass of the assembly animation and counts it. The null check skips the animation
    /// but still plays the sound and raises the count.
    /// </summary>
    public void PinAssembly()
    {
        // The pin assembly sound is shared by the assembly and pickup animations, and the sweep
        // sound by sweep up and back.
        aManager.Play(AudioManager.SOUND_PIN_ASSEMBLY);
        if (assemblyAnimator != null)
            assemblyAnimator.Play("pinAssembly");
        pinAssemblyCount++;
    }
    /// <summary>
    /// The tidy step. Below the count of 2 it plays the pickup animation for the standing pins. At
    /// exactly 2, set by end turn or reset, it clears the deck instead. This method never changes
    /// the count.
    /// </summary>
    public void PinsPickUp()
    {
        if (pinAssemblyCount != 2)
        {
            aManager.Play(AudioManager.SOUND_PIN_ASSEMBLY);
            if (assemblyAnimator != null)
                assemblyAnimator.Play("pinPickup");
        }
        else
            SweepClear();
    }

    /// <summary>
    /// Plays the down state on the sweep animator if one is assigned, and plays no sound.
    /// </summary>
    public void SweepDown()
    {
        if (sweepAnimator != null)
            sweepAnimator.Play("down");
    }

    /// <summary>
    /// Raised after each pin drop except the first after a Reset, through LeavePins.
    /// </summary>
    public void SweepUp()
    {
        aManager.Play(AudioManager.SOUND_SWEEP);
        if (sweepAnimator != null)
            sweepAnimator.Play("up");
    }

    /// <summary>
    /// Clearing the deck also marks the pins as not set, so pinSet stays false until the next
    /// LeavePins.
    /// </summary>
    public void SweepClear()
    {
        aManager.Play(AudioManager.SOUND_CLEAR);
        pinSet = false;
        if (sweepAnimator != null)
            sweepAnimator.Play("clear");
    }

    /// <summary>
    /// Plays the sweep sound and the back state, which is the reverse of SweepUp.
    /// </summary>
    public void SweepBack()
    {
        aManager.Play(AudioManager.SOUND_SWEEP);
        if (sweepAnimator != null)
            sweepAnimator.Play("back");
    }
    #endregion

    /// <summary>
    /// Switches the camera to follow mode, raises the static return flag and asks the ball's
    /// DragBall to return the ball. The ball object must carry a DragBall component.
    /// </summary>
    public void SetStartPosition()
    {

        GameManager.instance.GetCameraManager().ForceFollowCamera();
        CameraManager.returnCamera = true;
        ball.GetComponent<DragBall>().returnBall();

    }
}
