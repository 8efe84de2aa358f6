/*
 * Runs the pin scanner after each roll. When the roll ends it waits 1.75 s, enables the scanner
 * and disables it 0.5 s later, so pin counting runs in the scanner's own enable and disable
 * handlers. Leaving the game stops both coroutines.
 */
using UnityEngine;
using System.Collections;

public class PinScanerController : MonoBehaviour
{
	public GameObject pinScaner;

	private void OnEnable()
	{
		EventManager.onRollEnd += EventManager_onRollEnd;
		EventManager.onGameLeaved += EventManager_OnGameLeaved;
	}

	private void OnDisable()
	{
		EventManager.onRollEnd -= EventManager_onRollEnd;
		EventManager.onGameLeaved -= EventManager_OnGameLeaved;
	}

	private void EventManager_OnGameLeaved()
	{
		// The flag is set before Cancel disables the scanner, so the scanner's disable handler
		// skips counting.
		GameManager.GAME_LEAVED = true;		
		Cancel();
	}

	private void EventManager_onRollEnd()
	{
		StartCoroutine("Calculate");
	}

	IEnumerator Calculate()
	{
		yield return new WaitForSeconds(1.75f);
		pinScaner.SetActive(true);
		StartCoroutine("DisableScaner");
	}

	IEnumerator DisableScaner()
	{
		yield return new WaitForSeconds(0.5f);
		pinScaner.SetActive(false);
	}

	public void Cancel()
	{
		StopCoroutine("Calculate");
		StopCoroutine("DisableScaner");
		pinScaner.SetActive(false);
	}
}
