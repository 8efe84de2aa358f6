/*
 * When the ball collides with this object, it plays audio entry 3 and counts a gutter for player
 * one. It then clears the static CAN_PLAY flag, so later hits stay silent until other code sets
 * the flag true again.
 */
using UnityEngine;

public class GutterBallAudio : MonoBehaviour
{
	public static bool CAN_PLAY = true;

	public GameManager gManager;

	private AudioManager aManager;

	private void Start()
	{
		gManager = GameManager.instance;
		aManager = gManager.GetAudioManager();
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (CAN_PLAY && collision.gameObject.tag.Equals("Ball"))
		{
			if (PlayersManager.ACTIVE_PLAYER == 1)
			{
				LocalStats.GUTERS++;
			}
			Debug.Log("GUTTER BALL ENTERED");
			aManager.Play(3);
			CAN_PLAY = false;
		}
	}
}
