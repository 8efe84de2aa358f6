/*
 * Switches which of six scene cameras renders, and moves the main camera through each roll. A
 * roll-start event stores the ball's z offset and turns on following, which LateUpdate applies
 * each frame until a stop event. While the static returnCamera flag is set, Update glides the main
 * camera back to its start pose. On the way back, once the roll has ended, it may copy a
 * screenshot into a material as it passes cameraShotPosition. On arrival it shows the ball again
 * and raises the ball-ready event; Reset, run at game start, restores the start pose and flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public const int FOLLOW_CAMERA = 1;
    public const int SIDE_CAMERA = 2;
    public const int TOP_CAMERA = 3;
    public const int BALL_CAMERA = 4;
    public const int TOP_SIDE_CAMERA = 5;
    public const int TOP_PIN_CAMERA = 6;

    /// <summary>
    /// Static so other classes can choose the view. SetActiveCamera reads it at each roll start,
    /// and its values are the constants above.
    /// </summary>
    public static int activeCameraType = FOLLOW_CAMERA;

    public Camera mainCamera;
    public Camera sideCamera;
    public Camera topCamera;
    public Camera ballCamera;
    public Camera topSideCamera;
    public Camera topPinCamera;

    public static bool camFollow = false;
    /// <summary>
    /// Captured in Start before any roll moves the camera. Both Reset and the return glide come
    /// back to this pose.
    /// </summary>
    private Vector3 camStartPos;
    private Quaternion camStartRotation;

    /// <summary>
    /// Ball position minus the start camera position, taken at roll start. Only its z component is
    /// used, by LateUpdate.
    /// </summary>
    private Vector3 offset;

    public static bool returnCamera = false;
    /// <summary>
    /// Lerp factor for the return glide. It grows by 0.01 each frame and is put back to 0.1 on
    /// arrival and in Reset.
    /// </summary>
    private float cameraBackspeed = 0.1f;

    public Material screenShot;
    private Texture2D tex;

    public GameObject targetToFollow;

    public static bool takeScreenShotSpecialEvent = false;
    public Transform cameraShotPosition;

    /// <summary>
    /// Set by the roll-end event and cleared at roll start and after a screenshot, so each roll
    /// yields at most one shot.
    /// </summary>
    bool rollEnded = false;

    public GameObject panelGame;
    public GameObject cameraFlash;

    /// <summary>
    /// When set, a shot is taken at the shot position without the special-event test, and the flag
    /// is then cleared.
    /// </summary>
    public static bool takeNewsShot = false;

    private void Awake()
    {
        // Sized to the screen once and reused for every screenshot: RGB24 with no mipmaps.
        tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
    }

    private void Start()
    {
        GameManager.instance.SetCameraManager(this);

        camStartPos = mainCamera.transform.position;
        camStartRotation = mainCamera.transform.rotation;
    }

    public void Reset()
    {   
        camFollow = false;
        returnCamera = false;
        cameraBackspeed = 0.1f;
        mainCamera.transform.rotation = camStartRotation;
        mainCamera.transform.position = camStartPos;
        activeCameraType = FOLLOW_CAMERA;
        ForceFollowCamera();
    }

    private void OnEnable()
    {
        EventManager.onRollStart += EventManager_onRollStart;
        EventManager.onStopCamera += EventManager_onStopCamera;
        EventManager.onRollEnd += EventManager_onRollEnd;

        EventManager.onGameStart += EventManager_OnGameStart;
    }

    private void OnDisable()
    {
        EventManager.onRollStart -= EventManager_onRollStart;
        EventManager.onStopCamera -= EventManager_onStopCamera;
        EventManager.onRollEnd -= EventManager_onRollEnd;

        EventManager.onGameStart -= EventManager_OnGameStart;
    }

    void EventManager_OnGameStart()
    {
        Reset();
    }

    private void EventManager_onRollStart()
    {
        // Measured from camStartPos rather than the current camera position. For example, a start
        // z of 2 and a ball z of 10 give offset.z 8, so a ball at z 30 puts the camera at z 22.
        offset = targetToFollow.transform.position - camStartPos;
        camFollow = true;
        SetActiveCamera();

        rollEnded = false;
    }

    private void EventManager_onStopCamera()
    {
        camFollow = false;
        
    }

    private void EventManager_onRollEnd()
    {
        rollEnded = true;
    }

    IEnumerator TakeScreenshot()
    {
        panelGame.SetActive(false);
        // Waiting for the end of the frame lets the frame render with the game panel already
        // hidden before the pixels are read back.
        yield return new WaitForEndOfFrame();
        // ReadPixels copies the current render target into tex, and Apply uploads the result so
        // the material can sample it.
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        screenShot.SetTexture(Shader.PropertyToID("_MainTex"), tex);
        Resources.UnloadUnusedAssets();
    }

    void ToogleUI()
    {
        mainCamera.cullingMask = ~(1 << 5); // Everything except UI
        mainCamera.cullingMask &= ~(1 << 5); // Hides UI
        mainCamera.cullingMask |= (1 << 5); // Shows UI
    }

    private void Update()
    {
        if (returnCamera)
        {
            // The factor rises 0.1, 0.11, 0.12 and so on; after 90 frames it reaches 1, and from
            // then on Lerp returns camStartPos exactly, so the arrival check below is bound to
            // pass.
            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, camStartPos, cameraBackspeed);
            cameraBackspeed += 0.01f;

            // The shot fires when the camera's z reaches or passes the marker's z while it travels
            // back.
            if (mainCamera.transform.position.z <= cameraShotPosition.position.z)
            {
                if (rollEnded)
                {
                    if (takeNewsShot)
                    {
                        StartCoroutine("TakeScreenshot");

                        cameraFlash.SetActive(true);

                        Debug.Log("CAMERA SHOT POSITION");

                        // Clearing rollEnded here also skips the special-event block below in the
                        // same frame.
                        rollEnded = false;
                        takeNewsShot = false;
                    }

                    if (rollEnded && AssemblyManager.pinAssemblyCount == 2 && PinScaner.isSpecialEventDetected)
                    {
                        if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_ONE_PLAYER || PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_TWO_PLAYERS)
                        {
                            StartCoroutine("TakeScreenshot");

                            cameraFlash.SetActive(true);

                            Debug.Log("CAMERA SHOT POSITION");

                            rollEnded = false;
                        }

                        // Against the CPU, the shot is taken only when the active player is 1.
                        if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU && PlayersManager.ACTIVE_PLAYER == 1)
                        {
                            StartCoroutine("TakeScreenshot");

                            cameraFlash.SetActive(true);

                            Debug.Log("CAMERA SHOT POSITION");

                            rollEnded = false;
                        }


                    }
                }
            }

            // Arrival ends the glide, makes the ball visible again and signals that the next ball
            // can be thrown.
            if (mainCamera.transform.position == camStartPos)
            {
                targetToFollow.GetComponent<Renderer>().enabled = true;
                cameraBackspeed = 0.1f;
                EventManager.TriggerBallReady();
                returnCamera = false;
            }
            
        }
    }
    /// <summary>
    /// Runs after every Update, so the camera uses the ball's z from this frame while keeping its
    /// own x and y.
    /// </summary>
    private void LateUpdate()
    {
        if (camFollow)
        {
            mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, targetToFollow.transform.position.z - offset.z);
        }
    }

    /// <summary>
    /// Shows the main camera without changing activeCameraType, so the next roll start applies the
    /// chosen view again.
    /// </summary>
    public void ForceFollowCamera() {
        mainCamera.gameObject.SetActive(true);
        sideCamera.gameObject.SetActive(false);
        topCamera.gameObject.SetActive(false);
        ballCamera.gameObject.SetActive(false);
        topSideCamera.gameObject.SetActive(false);
        topPinCamera.gameObject.SetActive(false);
    }

    public void ActivatePinCamera()
    {
        topPinCamera.gameObject.SetActive(true);

        topSideCamera.gameObject.SetActive(false);
        mainCamera.gameObject.SetActive(false);
        sideCamera.gameObject.SetActive(false);
        topCamera.gameObject.SetActive(false);
        ballCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// TOP_PIN_CAMERA (6) has no case and falls to default, so the pin camera comes on only through
    /// ActivatePinCamera.
    /// </summary>
    public void SetActiveCamera()
    {
        switch (activeCameraType)
        {
            case FOLLOW_CAMERA:
                mainCamera.gameObject.SetActive(true);
                sideCamera.gameObject.SetActive(false);
                topCamera.gameObject.SetActive(false);
                ballCamera.gameObject.SetActive(false);
                topSideCamera.gameObject.SetActive(false);
                topPinCamera.gameObject.SetActive(false);
                break;
            case SIDE_CAMERA:
                sideCamera.gameObject.SetActive(true);
                mainCamera.gameObject.SetActive(false);
                ballCamera.gameObject.SetActive(false);
                topCamera.gameObject.SetActive(false);
                topSideCamera.gameObject.SetActive(false);
                topPinCamera.gameObject.SetActive(false);
                break;
            case TOP_CAMERA:
                topCamera.gameObject.SetActive(true);
                mainCamera.gameObject.SetActive(false);
                ballCamera.gameObject.SetActive(false);
                sideCamera.gameObject.SetActive(false);
                topSideCamera.gameObject.SetActive(false);
                topPinCamera.gameObject.SetActive(false);
                break;
            case BALL_CAMERA:
                ballCamera.gameObject.SetActive(true);
                mainCamera.gameObject.SetActive(false);
                sideCamera.gameObject.SetActive(false);
                topCamera.gameObject.SetActive(false);
                topSideCamera.gameObject.SetActive(false);
                topPinCamera.gameObject.SetActive(false);
                break;
            case TOP_SIDE_CAMERA:
                topSideCamera.gameObject.SetActive(true);
                mainCamera.gameObject.SetActive(false);
                sideCamera.gameObject.SetActive(false);
                topCamera.gameObject.SetActive(false);
                ballCamera.gameObject.SetActive(false);
                topPinCamera.gameObject.SetActive(false);
                break;
            default:
                mainCamera.gameObject.SetActive(true);
                sideCamera.gameObject.SetActive(false);
                topCamera.gameObject.SetActive(false);
                ballCamera.gameObject.SetActive(false);
                topSideCamera.gameObject.SetActive(false);
                topPinCamera.gameObject.SetActive(false);
                break;
        }        
    }
}
