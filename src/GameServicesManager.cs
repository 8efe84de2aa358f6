/*
 * Activates Google Play Games as the Social platform, registers itself with GameManager, and signs
 * the user in to post a score and open leaderboard views.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GameServicesManager : MonoBehaviour
{
    void Awake()
    {
        PlayGamesPlatform.Activate();
    }

    GameManager gManager;

    void Start()
    {
        gManager = GameManager.instance;
        gManager.SetGameServices(this);
    }

    public void LogIn()
    {
        Social.localUser.Authenticate(success =>
        {
            if(success)
            {
                // Score is TOTAL_SCORE * 10 * (coins + 10), e.g. 50 and 100 coins give 50 * 10 *
                // 110 = 55000; large values wrap in int arithmetic.
                PostScore(PlayersManager.TOTAL_SCORE * 10 * (gManager.coins + 10));
                ShowSpecLeaderboard();
            }
        });
    }

    public void LogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    public void PostScore(int score)
    {
        if(Social.localUser.authenticated)
        {
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID", success => { });
        }
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowSpecLeaderboard()
    {
        if(Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
    }
}
