/*
 * Stops all audio through the audio manager whenever the game panel is deactivated.
 */
using UnityEngine;

public class PanelGameUnloader : MonoBehaviour
{
    private GameManager gManager;

	void Start ()
    {
        gManager = GameManager.instance;
	}
	
	private void OnDisable()
    {
        gManager.GetAudioManager().StopAll();
    }

}
