/*
 * Coroutines that fetch a translation from Google's public translate endpoint and pass the first
 * translated segment to a callback. The shorter overload lets the service detect the source
 * language.
 */
using System;
using System.Collections;
using UnityEngine;

public class Translate
{
	public static IEnumerator Process(string targetLang, string sourceText, Action<string> result)
	{
		yield return Process("auto", targetLang, sourceText, result);
	}

	public static IEnumerator Process(string sourceLang, string targetLang, string sourceText, Action<string> result)
	{
		string url = "https://translate.googleapis.com/translate_a/single?client=gtx&sl=" + sourceLang + "&tl=" + targetLang + "&dt=t&q=" + WWW.EscapeURL(sourceText);
		WWW www = new WWW(url);
		yield return www;
		// On a network error the callback is never invoked.
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			// The reply is a JSON array whose first element lists the translated segments.
			string translatedText = System.Text.Json.JsonDocument.Parse(www.text).RootElement[0][0][0].GetString();
			result(translatedText);
		}
	}
}
