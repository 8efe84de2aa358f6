/*
 * Turns a touch swipe on the ball into a throw. A touch that starts on the ball selects it.
 * Sideways drags below a screen-height limit slide and spin it, and a drag above the limit starts
 * the throw. On release, speed is taken from swipe length over time, and FixedUpdate then drives
 * the ball's velocity on every physics step. Trigger zones along the lane raise roll and camera
 * events and switch tilt steering on or off. Static flags carry the selection state, and pause and
 * leave events stop the ball sound or restore the start pose.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragBall : MonoBehaviour
{
	//Disable pin buttons when ball predrag phase is on
	public Button equButton = null;
	public Button pinCameraButton = null;
	private AudioSource sfxAudio;

    //Translation and rotation
    private static bool isMoved = false;

    public static bool addforce = false;
    /// <summary>
    /// While true, FixedUpdate overwrites the ball's velocity on every physics step; it is cleared
    /// by Reset and by the ShotEnd trigger.
    /// </summary>
    private bool shootProjectile = false;

	private Rigidbody projectile;
	private float shotForce;

	Vector2 startPos;
	float startTime;

	Vector2 endPos;
	float endTime;
	float distance;
	float speed;

	/// <summary>
	/// vertical limit in pixels. Player can touch the screen below the limit only.
	/// </summary>
	float verticalLimit;

	//for the velocity
	Vector2 start;

	//global variables to simplify
	Ray touchRay;
	RaycastHit hit;
	Touch touch;

	public static bool tiltOn = true;
	//ball reset position
	public Vector3 ballStartPos;
	Vector3 ballPreShootPos;

	public static bool ballOnCenter = false;

	private static bool ballSelected = false;
	private int currentLevel;
	private static bool ready = false;
	public static bool ballLocked = false;
	private Vector3 direction;
	Quaternion ballStartRotation;
	private bool canTilt = false;

	bool wasAudioPlaying;

	bool paused;

	// Use this for initialization
	void Awake()
	{
		projectile = GetComponent<Rigidbody>();
		ballStartPos = projectile.transform.position;
		ballStartRotation = projectile.transform.localRotation;
		// The limit is 1.25 times the ball's screen height. A ball drawn at y = 200 px gives 250
		// px: drags above it start a throw, and drags at or below it slide the ball.
		verticalLimit = Camera.main.WorldToScreenPoint(ballStartPos).y * 1.25f;
		sfxAudio = GetComponentInChildren<AudioSource>();
		// The parent is deactivated after the start pose is cached, so the ball starts hidden
		// until something enables it.
		transform.parent.gameObject.SetActive(false);
	}

	#region OnEnable - OnDisable - EventProceses
	private void OnEnable()
	{
		EventManager.onGameLeaved += EventManager_OnGameLeaved;
        EventManager.onGamePaused += EventManager_OnGamePaused;
        EventManager.onGameUnPaused += EventManager_OnGameUnPaused;
	}

	private void OnDisable()
	{
		EventManager.onGameLeaved -= EventManager_OnGameLeaved;
        EventManager.onGamePaused -= EventManager_OnGamePaused;
        EventManager.onGameUnPaused -= EventManager_OnGameUnPaused;
	}

	#region Event Processes
	private void EventManager_OnGameLeaved()
	{
		StopBallSound();
		Reset();
	}

    private void EventManager_OnGamePaused()
    {
        // Records whether the sound was actually playing, so that unpausing resumes only a sound
        // that was cut off.
        wasAudioPlaying = StopBallSound();
        paused = true;
    }

    private void EventManager_OnGameUnPaused()
    {
        paused = false;
        ResumeBallAudio();
    }

	public bool StopBallSound()
	{
		bool wasPlaying = false;

		if (sfxAudio != null)
		{
			if (sfxAudio.isPlaying)
			{
				sfxAudio.Stop();
				wasPlaying = true;
			}
		}

		return wasPlaying;
	}

	public void ResumeBallAudio()
	{
		// Sound plays only when GameManager.soundOn equals 0, the same condition checked when a
		// shot starts.
		if (wasAudioPlaying && sfxAudio != null && GameManager.soundOn == 0)
		{
			sfxAudio.volume = AudioManager.SFX_VOLUME;
			sfxAudio.Play();
		}
	}
	#endregion
	#endregion

	public void Reset()
	{
		shootProjectile = false;
		projectile.velocity = Vector3.zero;
		projectile.angularVelocity = Vector3.zero;
		// This raises Unity's default angular speed cap so the ball can spin faster. Reset leaves
		// isKinematic as it is.
		projectile.maxAngularVelocity = 50f;
		projectile.transform.position = ballStartPos;
		projectile.transform.localRotation = ballStartRotation;
		projectile.gameObject.layer = 0;
		ready = false;
		ballSelected = false;
		isMoved = false;
		ballLocked = false;
		canTilt = false;
		projectile.GetComponent<Renderer>().enabled = true;

        paused = false;
	}

	// Update is called once per frame
	void Update()
	{
		// Input is read only while pins are set, the game is not paused, the ball is not locked
		// and no shot is in flight, and only from the first touch.
		if (AssemblyManager.pinSet && !paused)
		{
			if (!ballLocked)
			{
				if (!shootProjectile)
				{
					if (Input.touchCount > 0)
					{						
						touch = Input.GetTouch(0);
						//check if touch is on ball
						if (touch.phase == TouchPhase.Began)
						{
							if (!ballLocked)
							{
								touchRay = Camera.main.ScreenPointToRay(touch.position);
								
								// A touch selects the ball only when the ray's first hit is tagged
								// Ball; any other hit or a miss clears the selection. The
								// equipment and camera buttons are hidden once the ball is picked.
								if (Physics.Raycast(touchRay, out hit))								
								{
									if (hit.transform.tag.Equals("Ball"))
									{	
										ready = true;
										ballSelected = true;
										equButton.gameObject.SetActive(false);
										pinCameraButton.gameObject.SetActive(false);
									}
									else
									{
										ballSelected = false;
										ready = false;
									}
								}
								else
								{
									ballSelected = false;
									ready = false;
								}
							}
						}

						//start translation
						if (touch.phase == TouchPhase.Moved)
						{
							if (ballSelected && !isMoved)
							{
								if (touch.position.y > verticalLimit)
								{
									// The throw starts from the ball's own screen position, not
									// from the finger's. Layer 2 is Unity's Ignore Raycast layer,
									// so the release raycast passes through the ball.
									startPos = Camera.main.WorldToScreenPoint(projectile.transform.position);
									startTime = Time.time;
									projectile.gameObject.layer = 2;
									isMoved = true;
								}
								else
								{
									// Only mostly horizontal moves slide the ball. It keeps its
									// screen depth and y, takes the finger's x, and spins about z
									// in proportion to the x delta. Both branches do the same
									// thing.
									if (Mathf.Abs(touch.deltaPosition.y) < Mathf.Abs(touch.deltaPosition.x))
									{										
										if (touch.deltaPosition.x < 0)//move left
										{
											Vector3 position = Camera.main.WorldToScreenPoint(projectile.transform.position);
											position.x = touch.position.x;
											projectile.transform.position = Camera.main.ScreenToWorldPoint(position);
											projectile.transform.Rotate(0, 0, -touch.deltaPosition.x * 150f * Time.deltaTime);
										}
										else//move right
										{
											Vector3 position = Camera.main.WorldToScreenPoint(projectile.transform.position);
											position.x = touch.position.x;
											projectile.transform.position = Camera.main.ScreenToWorldPoint(position);
											projectile.transform.Rotate(0, 0, -touch.deltaPosition.x * 150f * Time.deltaTime);
										}
									}
								}
							}
						}

						//TouchPhase.Canceled should be treated exactly like TouchPhase.Ended, 
						//so that is why Cancel is included in the condition

						if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
						{
							// A release shoots only if the ball was selected and the drag crossed
							// the limit; otherwise lifting the finger does nothing.
							if (ballSelected && ready && isMoved)
							{
								ready = false;
								endPos = touch.position;
								endTime = Time.time;

								touchRay = Camera.main.ScreenPointToRay(touch.position);
								Physics.Raycast(touchRay, out hit);

								// The aim point keeps only the hit's x, with y and z set to zero.
								Vector3 myHitPoint = new Vector3(hit.point.x, 0, 0);
								projectile.transform.LookAt(myHitPoint);

								float t = endTime - startTime;

								//Calculate velocity magnitude
								Vector2 v = endPos - startPos;
								float velocity = v.magnitude;

								//V = S / t
								try
								{
									// Pixels per second divided by 150. For example, 450 px in 0.5
									// s gives 900, which becomes 6; 900 px in 0.3 s gives 20,
									// which is clamped to 17. Float division does not throw, so a
									// zero t yields Infinity or NaN, and the check below turns
									// that into 2.
									shotForce = velocity / t;
									shotForce = shotForce / 150f;
								}
								catch
								{
									shotForce = 0f;
								}
								if (float.IsNaN(shotForce) || float.IsInfinity(shotForce) || shotForce < 2)
								{
									shotForce = 2;
								}

								if (shotForce > 17)
								{
									shotForce = 17;
								}
								
								direction = myHitPoint - projectile.transform.position;
								// Turning off kinematic hands the ball to physics; returnBall sets
								// it back.
								projectile.isKinematic = false;
								shootProjectile = true;

								//play sound effect
								if (sfxAudio != null && GameManager.soundOn == 0)
								{
									sfxAudio.volume = AudioManager.SFX_VOLUME;
									sfxAudio.Play();
								}
							}
						}
					}
				}
			}
		}
	}
	
	void FixedUpdate()
	{
		if (shootProjectile)
		{
			// On every step the y component is forced to -0.75 and the vector is renormalised, so
			// the speed always equals shotForce. Tilt adds acceleration.x / 25 to x on each step,
			// so the steering builds up: 0.5 adds 0.02 per step.
			direction.y = -0.75f;
			if (UIManager.accelerometer == 1 && canTilt)
			{
				direction.x += (Input.acceleration.x / 25);
			}
			projectile.velocity = direction.normalized * shotForce;
		}
	}

	/// <summary>
	/// Set ball to start position
	/// </summary>
	public void returnBall()
	{
		// Hides and freezes the ball at its start pose with physics disabled, and clears the
		// selection flags.
		ballLocked = true;
		projectile.GetComponent<Renderer>().enabled = false;
		projectile.velocity = Vector3.zero;
		projectile.angularVelocity = Vector3.zero;
		projectile.transform.localRotation = ballStartRotation;
		projectile.isKinematic = true;
		projectile.transform.position = ballStartPos;
		projectile.gameObject.layer = 0;
		ready = false;
		ballSelected = false;
		isMoved = false;
		ballLocked = false;
	}

	private void OnTriggerEnter(Collider colider)
	{
		if (colider.tag.Equals("CameraFollow"))
		{
			EventManager.TriggerStartRoll();
			
			// Tilt steering is allowed only with the follow or ball camera and only when tiltOn is
			// set.
			if (CameraManager.activeCameraType == CameraManager.FOLLOW_CAMERA || CameraManager.activeCameraType == CameraManager.BALL_CAMERA)
			{
				canTilt = tiltOn;
			}
		}
		else if (colider.tag.Equals("CameraFollowStop"))
		{
			EventManager.TriggerStopCamera();
			canTilt = false;
		}
		else if (colider.tag.Equals("ShotEnd"))
		{
			EventManager.TriggerEndRoll();
			StopBallSound();
			// Stops FixedUpdate from driving the velocity, so the ball then moves under physics
			// alone.
			shootProjectile = false;
		}
	}
}
