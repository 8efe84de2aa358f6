/*
 * Plays the game's sound effects through the one shared sfxAudio source, choosing a clip from an
 * integer code. Both play methods stay silent unless GameManager.soundOn equals 0; PlayScoreSound
 * maps roll results to clips, while Play maps the SOUND_ constants plus two more codes. Getters
 * hand both sources to other code.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource backgroundMusic;
	public AudioSource sfxAudio;

	public AudioClip dialogSound;
	public AudioClip pin0;
	public AudioClip pin1;
	public AudioClip pin2;
	public AudioClip pin3;
	public AudioClip pin4;
	public AudioClip pin5;
	public AudioClip pin6;
	public AudioClip pin7;
	public AudioClip pin8;
	public AudioClip pin9;
	public AudioClip strike;
	public AudioClip spare;
	public AudioClip gutterBall;
	public AudioClip pinAssembly;
	public AudioClip sweep;
    public AudioClip clear;
	public AudioClip cameraShutter;
    /// <summary>
    /// Static, so every instance shares it; each PlayOneShot call here passes it as the volume
    /// scale.
    /// </summary>
    public static float SFX_VOLUME = 0.5f;
    public static float MUSIC_VOLUME = .5f;
    public const int SOUND_SWEEP = 0;
    public const int SOUND_PIN_ASSEMBLY = 1;
    public const int SOUND_CLEAR = 2;

	void Start () {
		
	}
	
	/// <summary>
	/// Codes 0 to 9 play the clip for that pin count, 10 plays strike, 11 spare and 12 gutter ball,
	/// so pinsDown 7 plays pin7; any other value plays nothing.
	/// </summary>
	public void PlayScoreSound(int pinsDown) {
		// A soundOn value of 0 means sound is enabled; only this method also skips a null
		// sfxAudio.
		if (GameManager.soundOn==0 && sfxAudio!=null) {
			switch (pinsDown) {
			case 0:
				sfxAudio.PlayOneShot(pin0, SFX_VOLUME);
				break;
			case 1:
				sfxAudio.PlayOneShot(pin1, SFX_VOLUME);
				break;
			case 2:
				sfxAudio.PlayOneShot(pin2, SFX_VOLUME);
				break;
			case 3:
				sfxAudio.PlayOneShot(pin3, SFX_VOLUME);
				break;
			case 4:
				sfxAudio.PlayOneShot(pin4, SFX_VOLUME);
				break;
			case 5:
				sfxAudio.PlayOneShot(pin5, SFX_VOLUME);
				break;
			case 6:
				sfxAudio.PlayOneShot(pin6, SFX_VOLUME);
				break;
			case 7:
				sfxAudio.PlayOneShot(pin7, SFX_VOLUME);
				break;
			case 8:
				sfxAudio.PlayOneShot(pin8, SFX_VOLUME);
				break;
			case 9:
				sfxAudio.PlayOneShot(pin9, SFX_VOLUME);
				break;
			case 10:
				sfxAudio.PlayOneShot(strike, SFX_VOLUME);
				break;
			case 11:
				sfxAudio.PlayOneShot(spare, SFX_VOLUME);
				break;
			case 12:
				sfxAudio.PlayOneShot(gutterBall, SFX_VOLUME);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Stops only the effects source and leaves backgroundMusic untouched.
	/// </summary>
	public void StopAll() {
		sfxAudio.Stop ();
	}

	public AudioSource GetBackgroundAudio() {
		return backgroundMusic;
	}

	public AudioSource GetSfxAudio() {
		return sfxAudio;
	}

	/// <summary>
	/// Codes 3 and 4 play the gutter-ball and camera-shutter clips; unmatched codes are ignored.
	/// </summary>
	public void Play(int sound) {
		if (GameManager.soundOn==0) {
			switch (sound) {
				case SOUND_SWEEP:
					sfxAudio.PlayOneShot(sweep, SFX_VOLUME);
					break;
				case SOUND_PIN_ASSEMBLY:
					sfxAudio.PlayOneShot(pinAssembly, SFX_VOLUME);
					break;
				case SOUND_CLEAR:
					sfxAudio.PlayOneShot(clear, SFX_VOLUME);
					break;
				case 3:
					sfxAudio.PlayOneShot(gutterBall, SFX_VOLUME);
					break;
				case 4:
					sfxAudio.PlayOneShot(cameraShutter, SFX_VOLUME);
					break;
				default:
					break;
			}
		}
	}
}
