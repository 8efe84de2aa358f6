/*
 * Turns a numeric language index into a two-letter code, which Localization uses as a flag sprite
 * name under Sprites/Flags and as the suffix of its SELECTED_LANGUAGE_ analytics event.
 */
using UnityEngine;

public class FlagsValues : MonoBehaviour
{
	/// <summary>
	/// Indices 0 to 35 each return a distinct code. Index 1, indices 36 to 39 and any other value,
	/// negative ones included, return "uk", which is also the variable's starting value. Example:
	/// index 12 returns "hi", so the flag texture is loaded from Sprites/Flags/hi.
	/// </summary>
	public static string SelectedLanguageToCountryCode(int selected)
	{
		string countryCode = "uk";
		switch (selected)
		{
		case 0:
			countryCode = "us";
			break;
		case 1:
			countryCode = "uk";
			break;
		case 2:
			countryCode = "bd";
			break;
		case 3:
			countryCode = "br";
			break;
		case 4:
			countryCode = "cn";
			break;
		case 5:
			countryCode = "cz";
			break;
		case 6:
			countryCode = "de";
			break;
		case 7:
			countryCode = "dk";
			break;
		case 8:
			countryCode = "es";
			break;
		case 9:
			countryCode = "fi";
			break;
		case 10:
			countryCode = "fr";
			break;
		case 11:
			countryCode = "gr";
			break;
		case 12:
			countryCode = "hi";
			break;
		case 13:
			countryCode = "hk";
			break;
		case 14:
			countryCode = "id";
			break;
		case 15:
			countryCode = "il";
			break;
		case 16:
			countryCode = "it";
			break;
		case 17:
			countryCode = "jp";
			break;
		case 18:
			countryCode = "jw";
			break;
		case 19:
			countryCode = "kr";
			break;
		case 20:
			countryCode = "mx";
			break;
		case 21:
			countryCode = "my";
			break;
		case 22:
			countryCode = "nl";
			break;
		case 23:
			countryCode = "no";
			break;
		case 24:
			countryCode = "ph";
			break;
		case 25:
			countryCode = "pl";
			break;
		case 26:
			countryCode = "pt";
			break;
		case 27:
			countryCode = "rs";
			break;
		case 28:
			countryCode = "ru";
			break;
		case 29:
			countryCode = "sa";
			break;
		case 30:
			countryCode = "se";
			break;
		case 31:
			countryCode = "th";
			break;
		case 32:
			countryCode = "tr";
			break;
		case 33:
			countryCode = "ua";
			break;
		case 34:
			countryCode = "ur";
			break;
		case 35:
			countryCode = "vn";
			break;
		// These cases return the same code as default, so a language added at one of these indices
		// needs its own case here to get a distinct flag.
		case 36:
			countryCode = "uk";
			break;
		case 37:
			countryCode = "uk";
			break;
		case 38:
			countryCode = "uk";
			break;
		case 39:
			countryCode = "uk";
			break;
		default:
			countryCode = "uk";
			break;
		}
		return countryCode;
	}
}
