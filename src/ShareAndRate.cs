/*
 * Shares the game's store link as plain text through an Android share chooser and opens its store
 * page. Each action logs a Firebase event when GameManager has a Firebase instance. Start appends
 * the package id to body once, so sharing relies on Start having run.
 */
using System.Collections;
using UnityEngine;

public class ShareAndRate : MonoBehaviour
{
	private GameManager gManager;

	private string subject = "3D BOWLING PRO";

	private string id = "com.elvofen.bowling3d.android";

	private string body = "https://play.google.com/store/apps/details?id=";

	private void Start()
	{
		gManager = GameManager.instance;
		body += id;
	}

	public void OnTextSharingClick()
	{
		StartCoroutine(ShareText());
	}

	private IEnumerator ShareText()
	{
		// Waits for the end of the frame before building the send intent; AndroidJavaClass calls
		// work only in the Android player.
		yield return new WaitForEndOfFrame();
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		// Wrapping the intent in a chooser lets the user pick the target app.
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
		currentActivity.Call("startActivity", jChooser);
		if (gManager.GetFirebase() != null)
		{
			gManager.GetFirebase().LogFirebaseEvent("SHARE_BUTTON");
		}
	}

	public void RateUs()
	{
		// Opens the store page through the market scheme with the same package id.
		Application.OpenURL("market://details?id=" + id);
		if (gManager.GetFirebase() != null)
		{
			gManager.GetFirebase().LogFirebaseEvent("RATE_BUTTON");
		}
	}
}
