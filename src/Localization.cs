/*
 * Applies one language to a fixed set of UI Text labels. The index comes from PlayerPrefs in Awake
 * or from a clicked button's name. UpdateUI sets the font first and then copies the matching
 * semicolon-separated row of the languages text asset into the labels. It then saves the index,
 * reshapes three languages with ArabicFixer and logs the choice to Firebase when GameManager has a
 * Firebase instance. OnClicked also swaps the flag material's texture using FlagsValues.
 */
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour
{
	/// <summary>
	/// Static, so all instances share one index. PlayerPrefs.GetInt returns 0 for a key that was
	/// never saved, so a first run reads row 1 of the languages file.
	/// </summary>
	public static int selectedLanguage = 0;

	public Material flag;

	private Texture2D flagTexture;

	public Font bangla;

	public Font hindi;

	public Font regular;

	public Text gameTitleText;

	public Text gameTitleText1;

	public Text gameTitleTextQuit;

	public Text gameLeaveText;

	public Text languageText;

	public Text shopText;

	public Text equipmentText;

	public Text equModeText;

	public Text infoText;

	public Text quitGameText;

	public Text modeText;

	public Text optionsText;

	public Text onePlayerText;

	public Text twoPlayersText;

	public Text tilt;

	public Text musicVolume;

	public Text sfxVolume;

	public Text autoScoreboard;

	private TextAsset languages;

	private TextAsset hintInfo;

	private string[] translation;

	private void Awake()
	{
		selectedLanguage = PlayerPrefs.GetInt("SelectedLanguage");
		UpdateUI(selectedLanguage);
	}

	public void OnClicked(Button button)
	{
		// Parses the characters after the first six of the button's name and makes the result
		// zero-based, so a name ending in "13" selects index 12. A non-numeric suffix makes
		// int.Parse throw before anything changes.
		selectedLanguage = int.Parse(button.name.Substring(6));
		selectedLanguage--;
		UpdateUI(selectedLanguage);
		// The texture is loaded after UpdateUI, so the flag follows the new index even if its text
		// row failed to load.
		flagTexture = Resources.Load<Texture2D>("Sprites/Flags/" + FlagsValues.SelectedLanguageToCountryCode(selectedLanguage));
		flag.SetTexture(Shader.PropertyToID("_MainTex"), flagTexture);
	}

	public void UpdateUI(int selectedLang)
	{
		selectedLanguage = selectedLang;
		// Any failure, such as a missing asset or a row with fewer than 16 fields, is swallowed.
		// Labels assigned before the failure keep their new text and the rest keep their old text.
		try
		{
			// The asset is reloaded on every call. Rows are split on carriage returns and row n+1
			// belongs to index n, so row 0 is never read.
			languages = Resources.Load<TextAsset>("Localization/Language/languages");
			translation = languages.text.Split('\r');
			// Field 0 is not used; fields 1 to 15 fill the labels, and both equipment labels take
			// field 4.
			string[] fields = translation[selectedLanguage + 1].Split(';');
			SetFont(selectedLanguage);
			string title = fields[1];
			// A '#' marks a line break inside the title, so "A#B" shows on two lines.
			if (title.Contains("#"))
			{
				title = title.Replace("#", "\r\n");
			}
			gameTitleText.text = title;
			gameTitleText1.text = title;
			gameTitleTextQuit.text = gameTitleText.text;
			languageText.text = fields[2];
			shopText.text = fields[3];
			equipmentText.text = fields[4];
			equModeText.text = fields[4];
			infoText.text = fields[5];
			quitGameText.text = fields[6];
			modeText.text = fields[7];
			optionsText.text = fields[8];
			onePlayerText.text = fields[9];
			twoPlayersText.text = fields[10];
			tilt.text = fields[11];
			musicVolume.text = fields[12];
			sfxVolume.text = fields[13];
			autoScoreboard.text = fields[14];
			gameLeaveText.text = fields[15];
		}
		catch
		{
		}
		// This runs whether or not loading succeeded, so an index without a usable row is still
		// saved and restored by the next Awake.
		Resources.UnloadUnusedAssets();
		PlayerPrefs.SetInt("SelectedLanguage", selectedLanguage);
		PlayerPrefs.Save();
		// Indices 15, 29 and 34 have every label passed through ArabicFixer after the raw text is
		// in place.
		if (selectedLanguage == 15 || selectedLanguage == 29 || selectedLanguage == 34)
		{
			gameTitleText.text = ArabicFixer.Fix(gameTitleText.text, true);
			gameTitleText1.text = ArabicFixer.Fix(gameTitleText1.text, true);
			// The quit title is copied from the already fixed title rather than fixed a second
			// time.
			gameTitleTextQuit.text = gameTitleText.text;
			languageText.text = ArabicFixer.Fix(languageText.text, true);
			shopText.text = ArabicFixer.Fix(shopText.text, true);
			equipmentText.text = ArabicFixer.Fix(equipmentText.text, true);
			equModeText.text = ArabicFixer.Fix(equModeText.text, true);
			infoText.text = ArabicFixer.Fix(infoText.text, true);
			quitGameText.text = ArabicFixer.Fix(quitGameText.text, true);
			modeText.text = ArabicFixer.Fix(modeText.text, true);
			optionsText.text = ArabicFixer.Fix(optionsText.text, true);
			onePlayerText.text = ArabicFixer.Fix(onePlayerText.text, true);
			twoPlayersText.text = ArabicFixer.Fix(twoPlayersText.text, true);
			tilt.text = ArabicFixer.Fix(tilt.text, true);
			musicVolume.text = ArabicFixer.Fix(musicVolume.text, true);
			sfxVolume.text = ArabicFixer.Fix(sfxVolume.text, true);
			autoScoreboard.text = ArabicFixer.Fix(autoScoreboard.text, true);
			gameLeaveText.text = ArabicFixer.Fix(gameLeaveText.text, true);
		}
		Debug.Log("SELECTED LANGUAGE: " + selectedLanguage);
		// The event name ends with the FlagsValues code, for example SELECTED_LANGUAGE_uk for
		// index 1.
		if (GameManager.instance.GetFirebase() != null)
		{
			GameManager.instance.GetFirebase().LogFirebaseEvent("SELECTED_LANGUAGE_" + FlagsValues.SelectedLanguageToCountryCode(selectedLanguage));
		}
	}

	/// <summary>
	/// Returns the characters in reverse order, so "abc" becomes "cba"; null is returned as null.
	/// </summary>
	public string Reverse(string text)
	{
		if (text == null)
		{
			return null;
		}
		char[] characters = text.ToCharArray();
		System.Array.Reverse(characters);
		return new string(characters);
	}

	/// <summary>
	/// Index 12 gives every label the hindi font, index 2 the bangla font, and any other index the
	/// regular font, so leaving 12 or 2 restores the regular font.
	/// </summary>
	public void SetFont(int selectedLaguage)
	{
		switch (selectedLaguage)
		{
		case 12:
			gameTitleText.font = hindi;
			gameTitleText1.font = hindi;
			gameTitleTextQuit.font = hindi;
			gameLeaveText.font = hindi;
			languageText.font = hindi;
			shopText.font = hindi;
			infoText.font = hindi;
			quitGameText.font = hindi;
			gameTitleText.font = hindi;
			gameTitleText1.font = hindi;
			languageText.font = hindi;
			shopText.font = hindi;
			equipmentText.font = hindi;
			equModeText.font = hindi;
			infoText.font = hindi;
			quitGameText.font = hindi;
			modeText.font = hindi;
			optionsText.font = hindi;
			onePlayerText.font = hindi;
			twoPlayersText.font = hindi;
			tilt.font = hindi;
			musicVolume.font = hindi;
			sfxVolume.font = hindi;
			autoScoreboard.font = hindi;
			gameLeaveText.font = hindi;
			break;
		case 2:
			gameTitleText.font = bangla;
			gameTitleText1.font = bangla;
			gameTitleTextQuit.font = bangla;
			gameLeaveText.font = bangla;
			languageText.font = bangla;
			shopText.font = bangla;
			infoText.font = bangla;
			quitGameText.font = bangla;
			gameTitleText.font = bangla;
			gameTitleText1.font = bangla;
			languageText.font = bangla;
			shopText.font = bangla;
			equipmentText.font = bangla;
			equModeText.font = bangla;
			infoText.font = bangla;
			quitGameText.font = bangla;
			modeText.font = bangla;
			optionsText.font = bangla;
			onePlayerText.font = bangla;
			twoPlayersText.font = bangla;
			tilt.font = bangla;
			musicVolume.font = bangla;
			sfxVolume.font = bangla;
			autoScoreboard.font = bangla;
			gameLeaveText.font = bangla;
			break;
		default:
			gameTitleText.font = regular;
			gameTitleText1.font = regular;
			gameTitleTextQuit.font = regular;
			gameLeaveText.font = regular;
			languageText.font = regular;
			shopText.font = regular;
			infoText.font = regular;
			quitGameText.font = regular;
			gameTitleText.font = regular;
			gameTitleText1.font = regular;
			languageText.font = regular;
			shopText.font = regular;
			equipmentText.font = regular;
			equModeText.font = regular;
			infoText.font = regular;
			quitGameText.font = regular;
			modeText.font = regular;
			optionsText.font = regular;
			onePlayerText.font = regular;
			twoPlayersText.font = regular;
			tilt.font = regular;
			musicVolume.font = regular;
			sfxVolume.font = regular;
			autoScoreboard.font = regular;
			gameLeaveText.font = regular;
			break;
		}
	}

	/// <summary>
	/// In each space-separated word that contains the vowel sign ि, swaps that sign with the
	/// character before it, scanning left to right. A consonant followed by the sign comes out as
	/// the sign followed by the consonant. A sign at the start of a word stays where it is, and
	/// words without the sign are unchanged.
	/// </summary>
	private string ChangeHindiGlyph(string originalText)
	{
		string[] words = originalText.Split(' ');
		for (int i = 0; i < words.Length; i++)
		{
			if (!words[i].Contains("ि"))
			{
				continue;
			}
			char[] letters = words[i].ToCharArray();
			for (int j = 1; j < letters.Length; j++)
			{
				if (letters[j] == 'ि')
				{
					letters[j] = letters[j - 1];
					letters[j - 1] = 'ि';
				}
			}
			words[i] = new string(letters);
		}
		return string.Join(" ", words);
	}
}
