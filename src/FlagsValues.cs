using UnityEngine;

public class FlagsValues : MonoBehaviour
{
	/// <summary>
	/// Maps a language index to the flag file name under Sprites/Flags. The same name is also used
	/// in the analytics event. Indices 36 to 39 and any unknown value fall back to "uk".
	/// </summary>
	public static string SelectedLanguageToCountryCode(int selected)
	{
		string text = "uk";
		switch (selected)
		{
		case 0:
			text = "us";
			break;
		case 1:
			text = "uk";
			break;
		case 2:
			text = "bd";
			break;
		case 3:
			text = "br";
			break;
		case 4:
			text = "cn";
			break;
		case 5:
			text = "cz";
			break;
		case 6:
			text = "de";
			break;
		case 7:
			text = "dk";
			break;
		case 8:
			text = "es";
			break;
		case 9:
			text = "fi";
			break;
		case 10:
			text = "fr";
			break;
		case 11:
			text = "gr";
			break;
		case 12:
			text = "hi";
			break;
		case 13:
			text = "hk";
			break;
		case 14:
			text = "id";
			break;
		case 15:
			text = "il";
			break;
		case 16:
			text = "it";
			break;
		case 17:
			text = "jp";
			break;
		case 18:
			text = "jw";
			break;
		case 19:
			text = "kr";
			break;
		case 20:
			text = "mx";
			break;
		case 21:
			text = "my";
			break;
		case 22:
			text = "nl";
			break;
		case 23:
			text = "no";
			break;
		case 24:
			text = "ph";
			break;
		case 25:
			text = "pl";
			break;
		case 26:
			text = "pt";
			break;
		case 27:
			text = "rs";
			break;
		case 28:
			text = "ru";
			break;
		case 29:
			text = "sa";
			break;
		case 30:
			text = "se";
			break;
		case 31:
			text = "th";
			break;
		case 32:
			text = "tr";
			break;
		case 33:
			text = "ua";
			break;
		case 34:
			text = "ur";
			break;
		case 35:
			text = "vn";
			break;
		case 36:
			text = "uk";
			break;
		case 37:
			text = "uk";
			break;
		case 38:
			text = "uk";
			break;
		case 39:
			text = "uk";
			break;
		default:
			text = "uk";
			break;
		}
		return text;
	}
}
