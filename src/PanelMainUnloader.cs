/*
 * Shows the selected language's flag on the main panel's image. The language is mapped to a
 * country code and the sprite is loaded from Sprites/Flags; the same flag texture is also set on a
 * material.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMainUnloader : MonoBehaviour
{
    public Image flag;
    public Material flagMaterial;

    /// <summary>
    /// Unity runs OnEnable before Start, so the first showing loads the sprite twice; only Start
    /// sets the pin material.
    /// </summary>
    private void Start()
    {
        flag.sprite = Resources.Load<Sprite>("Sprites/Flags/" + FlagsValues.SelectedLanguageToCountryCode(Localization.selectedLanguage));
        flag.SetAllDirty();

        SetPinFlagTexture();
    }

    private void OnEnable()
    {
        flag.sprite = Resources.Load<Sprite>("Sprites/Flags/" + FlagsValues.SelectedLanguageToCountryCode(Localization.selectedLanguage));
        flag.SetAllDirty();
    }

    public void SetPinFlagTexture()
    {
        Texture2D flagTexture = Resources.Load<Texture2D>("Sprites/Flags/" + FlagsValues.SelectedLanguageToCountryCode(Localization.selectedLanguage));
        flagMaterial.SetTexture(Shader.PropertyToID("_MainTex"), flagTexture);
    }
}
