/*
 * Shows and hides a pause menu through an Animator. ShowButtons hides the game panel, raises the
 * pause event, lets the screen sleep and freezes time. HideButtonsEvent reverses each of those
 * steps.
 */
using UnityEngine;

public class ButtonsAnimation : MonoBehaviour
{
	public Animator animator;
	public GameObject panelGame;
	public GameManager gManager;

private void OnEnable()
	{
		// The object drops to zero scale each time it is enabled or disabled.
		gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
	}

	private void OnDisable()
	{
		animator.Play("idle");
		gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
	}

	public void ShowButtons()
	{
		gameObject.SetActive(true);
		panelGame.SetActive(false);

        gManager.GetNewsEffect().Reset(0);
        EventManager.TriggerGamePaused();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
		animator.Play("buttonsShow");
		Time.timeScale = 0f;
	}

	public void HideButtons()
	{
		animator.Play("buttonsHide");
	}

	public void HideButtonsEvent()
	{
		panelGame.SetActive(true);
        EventManager.TriggerGameUnPaused();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1f;
	}
}
