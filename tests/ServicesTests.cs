/*
 * Exercises purchases, ads, game services, Android sharing, push messages and translation through
 * clicks. It reads the tagged lines printed for store, ad, games and open calls, the values kept
 * in the settings file, and what survives a relaunch. Translation is run against a local HTTP
 * listener that WWW reaches through WWW_BASE_URL.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>What goes through the services: purchases, ads, leaderboard, share, push and translation.</summary>
public class ServicesTests : Play
{
    [Fact]
    public void PurchasesPayOnlyWhenTheStoreDoes()
    {
        // While the store doesn't pay, a purchase prints "not paid", the coins stay at 100 and
        // clicking NoAds leaves NO_ADS at 0.
        Assert.Contains("[store] bowling3d.300.mobi.coins.0.99 not paid", Run("click IAPManager.Buy300Gold", "click UIManager.NoAds"));
        Assert.Equal((100, 0), (GameManager.instance.coins, GameManager.instance.NO_ADS));

        UnityPurchasing.TestStorePays = true;
        Run("click IAPManager.Buy300Gold", "click IAPManager.Buy900Gold", "click IAPManager.Buy1500Gold");
        // 100 starting coins plus 300, 900 and 1500 give 2800.
        Assert.Equal("2800", Shown("textCoinsStart"));
        // Buying NoAds while the quit dialog is open leaves NO_ADS at 0, and clicking NoAds after
        // cancelling sets it to 1 and disables the button.
        Run("click UIManager.Quit", "click IAPManager.BuyNoAds");
        Assert.Equal(0, GameManager.instance.NO_ADS);
        Run("click UIManager.QuitCanceled", "click UIManager.NoAds");
        Assert.Equal((1, false), (GameManager.instance.NO_ADS, UI.buttonNoAds.interactable));
        Run("click IAPManager.BuyPremium");
        // Premium adds 3000 coins (2800 to 5800), sets PREMIUM and hides its button.
        Assert.Equal((5800, 1, false), (GameManager.instance.coins, GameManager.instance.PREMIUM, UI.premiumButton.gameObject.activeSelf));

        Launch();
        Assert.Equal("5800", Shown("textCoinsStart"));
        // With the flag kept over the relaunch, LetsPlay no longer shows an interstitial.
        Assert.DoesNotContain("[ad] interstitial", Run("click UIManager.Play", "click UIManager.OnePlayer", "click UIManager.LetsPlay"));
    }

    [Fact]
    public void AdsShowAtStartOnLetsPlayAndBackAndAVideoPaysCoins()
    {
        // The start interstitial is requested within the first tenth of a second after launch.
        Assert.Contains("[ad] interstitial YOUR_START_INTERSTITIAL_AD_UNIT_ID", Run("wait 0.1"));
        string chooser = Run("click UIManager.Play");
        Assert.Contains("[ad] banner shown", chooser);
        string options = Run("click UIManager.Options 0", "click UIManager.BackFromOptions");
        // Only the last banner line is checked: after Options and back, the banner ends up shown
        // again.
        Assert.StartsWith("[ad] banner shown", options.Split('\n').Last(l => l.StartsWith("[ad] banner")));
        string back = Run("click UIManager.BackFromChooser");
        Assert.Contains("[ad] banner hidden", back);
        Assert.Contains("[ad] interstitial YOUR_BACK_INTERSTITIAL_AD_UNIT_ID", back);
        Assert.Contains("[ad] interstitial YOUR_INTERSTITIAL_AD_UNIT_ID", Run("click UIManager.Play", "click UIManager.OnePlayer", "click UIManager.LetsPlay"));
        Assert.Contains("[ad] interstitial YOUR_GUTTER_INTERSTITIAL_AD_UNIT_ID", Run("click AdMobManager.ShowGutterInterstitial"));

        Assert.True(UI.buttonWatchAd.gameObject.activeSelf);
        RewardBasedVideoAd.Instance.reward.Amount = 25;
        // The reward of 25 takes the coins from 100 to 125 and is saved as AdMobReward, which the
        // relaunch shows as +25.
        Assert.Contains("pays 25 coins", Run("click AdMobManager.ShowRewardBasedVideo 0"));
        Assert.Equal((125, 25), (GameManager.instance.coins, PlayerPrefs.GetInt("AdMobReward")));
        Launch();
        Assert.Equal(("125", "+25"), (Shown("textCoinsStart"), UI.textReward.text));
    }

    [Fact]
    public void StatsSignsInPostsTheScoreAndShowsTheBoard()
    {
        PlayerPrefs.SetInt("TotalScore", 120);
        // The total is saved before relaunching, so Stats finds it at start; the board reports it
        // as 132000.
        PlayerPrefs.Save();
        Launch();
        string first = Run("click UIManager.Stats");
        Assert.Contains("[games] signed in", first);
        Assert.Contains("[games] score 132000 posted to YOUR_LEADERBOARD_ID", first);
        Assert.Contains("[games] leaderboard YOUR_LEADERBOARD_ID: best 132000", first);
        // A second Stats click uses the session that is already open, and after LogOut the next
        // click signs in again.
        Assert.DoesNotContain("signed in", Run("click UIManager.Stats"));
        Assert.Contains("[games] signed out", Run("click GameServicesManager.LogOut"));
        Assert.Contains("[games] signed in", Run("click UIManager.Stats"));
    }

    [Fact]
    public void ShareRateAndGamesOpenWhatThePlayerPicks()
    {
        string share = Run("click ShareAndRate.OnTextSharingClick");
        // The share intent is printed when startActivity is called on it, and the printed line
        // shows the chooser built around a plain text send.
        Assert.Contains("startActivity(android.content.Intent.createChooser(android.content.Intent setAction(android.content.Intent.ACTION_SEND) setType(text/plain)", share);
        Assert.Contains("EXTRA_TEXT, https://play.google.com/store/apps/details?id=", share);
        Assert.Contains("Share Via)", share);
        Assert.Contains("[open] market://details?id=", Run("click ShareAndRate.RateUs"));
        Assert.Contains("[open] http://www.bowling-site.example/", Run("click GameManager.Games"));
    }

    [Fact]
    public void APushMessageFillsTheNotificationPanel()
    {
        AudioSource music = GameManager.instance.GetAudioManager().GetBackgroundAudio();
        Run("push Hello|Big news today|https://news.example/today", "click FirebaseManager.ShowNotification");
        Assert.Equal(("PanelMain, PanelNotification", "Hello", "Big news today", false), (Panels(), Shown("title"), Shown("message"), music.isPlaying));
        Assert.Contains("[open] https://news.example/today", Run("click FirebaseManager.CallForAction"));
        Assert.Contains("[sound] regularMusic", Run("click FirebaseManager.CloseNotification"));
        Assert.Equal("PanelMain", Panels());
    }

    [Fact]
    public void TranslationHandsOnTheFirstSegment()
    {
        // Port 0 lets the system pick a free port; the listener is stopped so that HttpListener
        // can take the same port.
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        using var server = new HttpListener();
        server.Prefixes.Add(address);
        server.Start();
        string asked = null;
        int status = 200;
        // Each request is answered with the same translation JSON and the current status, and its
        // path and query are recorded. GetContext throws once the listener stops, and the loop
        // then ends as IsListening turns false.
        var answering = new Thread(() =>
        {
            while (server.IsListening)
            {
                try
                {
                    HttpListenerContext call = server.GetContext();
                    asked = call.Request.Url.PathAndQuery;
                    byte[] body = Encoding.UTF8.GetBytes("[[[\"Hola mundo\",\"Hello world\",null,null,10]],null,\"en\"]");
                    call.Response.StatusCode = status;
                    call.Response.OutputStream.Write(body, 0, body.Length);
                    call.Response.Close();
                }
                catch (Exception) { }
            }
        }) { IsBackground = true };
        answering.Start();
        // WWW swaps its scheme and host for this address and keeps the path and query, so the
        // translation request reaches the listener.
        Environment.SetEnvironmentVariable("WWW_BASE_URL", address);
        try
        {
            string Translate(string text)
            {
                string result = null;
                GameManager.instance.StartCoroutine(global::Translate.Process("es", text, r => result = r));
                // Polls up to 300 frames, 5 ms apart, and gives null if no result arrives in that
                // time.
                for (int i = 0; i < 300 && result == null; i++)
                {
                    Engine.Frame();
                    Thread.Sleep(5);
                }
                return result;
            }
            Assert.Equal("Hola mundo", Translate("Hello world"));
            // Form encoding turns the space in "Hello world" into '+'.
            Assert.Equal("/translate_a/single?client=gtx&sl=auto&tl=es&dt=t&q=Hello+world", asked);
            status = 500;
            // With a 500 answer the result stays null, whether the callback got null or never ran.
            Assert.Null(Translate("Hello"));
        }
        finally
        {
            // Clearing the variable sends later WWW requests to their own addresses again.
            Environment.SetEnvironmentVariable("WWW_BASE_URL", null);
            server.Stop();
        }
    }
}
