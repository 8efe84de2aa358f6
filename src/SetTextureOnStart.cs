/*
 * Loads the saved equipment choices into EquipmentManager and applies language-based textures to
 * the billboard and flag materials.
 */
using UnityEngine;

public class SetTextureOnStart : MonoBehaviour
{
	public Material billboard;

	public Material lane;

	public Material flag;

	public Material pin;

	public Material ball;

	private int selectedLanguage;

	private void Awake()
	{
		// This runs in Awake, so the equipment indices are set before Start methods in the scene
		// read them. PlayerPrefs.GetInt returns 0 for a missing key.
		EquipmentManager.activeBall = PlayerPrefs.GetInt("ActiveBall");
		EquipmentManager.activePin = PlayerPrefs.GetInt("ActivePin");
		EquipmentManager.activeLane = PlayerPrefs.GetInt("ActiveLane");
		EquipmentManager.activeClub = PlayerPrefs.GetInt("ActiveClub");
	}

	private void Start()
	{
		selectedLanguage = PlayerPrefs.GetInt("SelectedLanguage");
		SetBillboardTexture();
		SetPinFlagTexture();
	}

	public void SetBillboardTexture()
	{
		// The billboard uses the language saved in PlayerPrefs, while the flag below uses
		// Localization.selectedLanguage. Both set the texture as the main map and the emission
		// map.
		Texture2D billboardTexture = Resources.Load<Texture2D>("BillboardTextures/" + FlagsValues.SelectedLanguageToCountryCode(selectedLanguage));
		billboard.SetTexture(Shader.PropertyToID("_MainTex"), billboardTexture);
		billboard.SetTexture(Shader.PropertyToID("_EmissionMap"), billboardTexture);
	}

	public void SetPinFlagTexture()
	{
		Texture2D flagTexture = Resources.Load<Texture2D>("Sprites/Flags/" + FlagsValues.SelectedLanguageToCountryCode(Localization.selectedLanguage));
		flag.SetTexture(Shader.PropertyToID("_MainTex"), flagTexture);
		flag.SetTexture(Shader.PropertyToID("_EmissionMap"), flagTexture);
	}

	public void SetPinTexture()
	{
	}

	public void SetLaneTexture()
	{
	}

	public void SetBallTexture()
	{
	}
}
