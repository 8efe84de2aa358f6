/*
 * Plays a clip when the pin hits the floor, the ball or another pin, at a volume derived from the
 * impact speed. Sound plays only between the game-start and game-leave events, and only while
 * GameManager.soundOn equals 0.
 */
using UnityEngine;

public class PinHitSound : MonoBehaviour {
    private AudioSource source;
    public AudioClip clip;
    /// <summary>
    /// Starts false, so collisions before the first game-start event stay silent.
    /// </summary>
    private bool canPlay;

	private void EventManager_OnGameLeaved()
	{
		canPlay = false;
	}

	/// <summary>
	/// The handlers added in Start stay while the pin is only disabled, and go when it is destroyed.
	/// </summary>
	private void OnDestroy()
	{
        EventManager.onGameStart -= EventManager_OnGameStart;
        EventManager.onGameLeaved -= EventManager_OnGameLeaved;

	}

    private void EventManager_OnGameStart()
    { 
        canPlay = true;
    }

	// Use this for initialization
	void Start () {
        source = GetComponentInChildren<AudioSource>();
        EventManager.onGameStart += EventManager_OnGameStart;
        EventManager.onGameLeaved += EventManager_OnGameLeaved;
    }

    void OnCollisionEnter(Collision collision)
    {
        if(canPlay && GameManager.soundOn == 0){
                            
        if (collision.gameObject.tag.Equals("Floor") || collision.gameObject.tag.Equals("Ball") || collision.gameObject.tag.Contains("Pin"))
        { 
            if (source != null && clip != null)
            {
                // Passes the impact speed to Map with a range of 0 to 15 and a target of 0 to
                // SFX_VOLUME, and uses the result as the one-shot volume.
                float fixedSFXVol = UtilityMethods.Map(collision.relativeVelocity.magnitude,0, 15, 0, AudioManager.SFX_VOLUME);
                source.PlayOneShot(clip, fixedSFXVol);
            }
        }
        }
    }
}
