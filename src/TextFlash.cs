using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits beside the Scoreboard and makes the active player's name blink between a colour and white.
/// </summary>
public class TextFlash : MonoBehaviour
{
	private Color flashColor = new Color(1f, 0.6f, 0f);

	/// <summary>
	/// Restarts the blinking; started by name so StopTextFlash can stop it by name.
	/// </summary>
	public void PlayColorChange()
	{
		StopTextFlash();
		StartCoroutine("Flash");
	}

	public void StopTextFlash()
	{
		StopCoroutine("Flash");
	}

	private IEnumerator Flash()
	{
		Scoreboard scoreboard = GetComponent<Scoreboard>();
		while (true)
		{
			Text activeName = PlayersManager.ACTIVE_PLAYER == 1 ? scoreboard.playerOneName : scoreboard.playerTwoName;
			activeName.color = flashColor;
			yield return new WaitForSeconds(0.5f);
			activeName.color = Color.white;
			yield return new WaitForSeconds(0.5f);
		}
	}
}
