/*
 * Plays floor-hit sounds and passes sweep, assembly, reset and start-position calls to the
 * AssemblyManager on the parent object.
 */
using UnityEngine;

public class SweepUpHelper : MonoBehaviour
{
	private AudioSource source;

	public AudioClip clip;

	private void Start()
	{
		source = GetComponentInChildren<AudioSource>();
	}

	public void PlayFloorHit(float value)
	{
		if (GameManager.soundOn == 0 && source != null && clip != null)
		{
			// Volume is divided by value. With SFX_VOLUME at 1, a value of 4 plays at 0.25.
			source.PlayOneShot(clip, AudioManager.SFX_VOLUME / value);
		}
	}

	private void SweepBack()
	{
		// Looks up the parent's AssemblyManager on every call instead of caching it.
		transform.parent.GetComponent<AssemblyManager>().SweepBack();
	}

	private void PinAssembly()
	{
		transform.parent.GetComponent<AssemblyManager>().PinAssembly();
	}

	private void ResetPins()
	{
		transform.parent.GetComponent<AssemblyManager>().ResetPins();
	}

	private void SetStarPosition()
	{
		transform.parent.GetComponent<AssemblyManager>().SetStartPosition();
	}
}
