/*
 * Sets up Firebase analytics and messaging, wraps a few analytics logging calls, and stages
 * incoming push messages for an in-game notification panel. Start checks dependencies and repairs
 * them asynchronously if needed; only then does it subscribe to token and message events and
 * enable analytics. A message that did not come from opening a notification fills the title and
 * body texts, records an optional link and raises NOTIFICATION_READY. ShowNotification and
 * CloseNotification toggle the panel and pause or resume music through GameManager, and
 * CallForAction opens the stored link.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Firebase;
using Firebase.Analytics;
using Firebase.Messaging;


public class FirebaseManager : MonoBehaviour
{
    private GameManager gManager;
    public Text title;
    public Text message;
    public GameObject panelNotification;
    private string httpLink;
    public bool NOTIFICATION_READY;

    /// <summary>
    /// Starts as unavailable until Start checks it.
    /// </summary>
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    void Start()
    {

        // The flag is cleared before any message handler can be attached.
        NOTIFICATION_READY = false;
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            // The continuation may run off the Unity main thread.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                // Checks again after the repair. If dependencies are still unavailable, no
                // handlers are attached and analytics is not set up.
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    FirebaseMessaging.TokenReceived += OnTokenReceived;
                    FirebaseMessaging.MessageReceived += OnMessageReceived;
                    InitializeFirebase();
                }
                else
                {
                }
            });
        }
        else
        {
            FirebaseMessaging.TokenReceived += OnTokenReceived;
            FirebaseMessaging.MessageReceived += OnMessageReceived;
            InitializeFirebase();
        }

        // Assigned after the dependency branch, so it does not wait for the asynchronous repair.
        // ShowNotification and CloseNotification need it.
        gManager = GameManager.instance;
    }

    private void InitializeFirebase()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
    }

    // this function acccepts a string name an d simply logs an event with that name
    public void LogFirebaseEvent(String name)
    {
        FirebaseAnalytics.LogEvent(name);
    }

    // this function accepts an integer 'level' and logs an event as a piece over overall progress
    public void FirebaseLogCurrentLevel(int level)
    {
        FirebaseAnalytics.LogEvent("progress", "level", level);
    }

    public void FirebaseLogScore(int score)
    {

        // Uses the standard post-score event with the score as its single parameter.
        FirebaseAnalytics.LogEvent(
        FirebaseAnalytics.EventPostScore,
        FirebaseAnalytics.ParameterScore,
        score
        );
    }

    public void FirebaseMultipleLog()
    {
    }

    // this function logs both the EventLevelUp message and a parameter message of FirebaseAnalytics.ParameterLevel with the value of 'level'
    public void FirebaseLogLevelUp(int level)
    {
        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventLevelUp,
            FirebaseAnalytics.ParameterLevel,
            level);
    }

    #region HTTP_MESSAGE_RELATED
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {

        // A message that came from the user opening a notification only clears the flag and leaves
        // the panel texts unchanged.
        if (!e.Message.NotificationOpened)
        {

            // Each field has its own try, so a failure on one does not skip the rest. A message
            // without a notification part sets the text to null through ?..
            try
            {
                title.text = e.Message.Notification?.Title;
            }
            catch (Exception exp) { }

            try
            {
                message.text = e.Message.Notification?.Body;
            }
            catch (Exception exp) { }

            try
            {
                foreach (KeyValuePair<string, string> keyValuePair in e.Message.Data)
                {
                    if (!String.IsNullOrEmpty(keyValuePair.Key))
                    {
                        // Only the "HTTP_LINK" data key is kept. A message without it leaves any
                        // earlier link in place.
                        if (keyValuePair.Key.Equals("HTTP_LINK"))
                        {
                            httpLink = keyValuePair.Value;
                        }
                    }
                }
            }
            catch (Exception exp) { }

            NOTIFICATION_READY = true;
        }
        else
        {
            NOTIFICATION_READY = false;
        }
    }

    public void ShowNotification()
    {
        gManager.PauseBackgroundMusic(true);
        panelNotification.SetActive(true);
    }

    public void CloseNotification()
    {
        // Clearing the flag stops the same message from being treated as pending again.
        NOTIFICATION_READY = false;
        panelNotification.SetActive(false);
        gManager.PauseBackgroundMusic(false);
    }

    public void CallForAction()
    {

        try
        {
            // A null or empty link opens nothing.
            if (!String.IsNullOrEmpty(httpLink))
            {
                Application.OpenURL(httpLink);
            }
        }
        catch (Exception exp) { }
    }
    #endregion
}
