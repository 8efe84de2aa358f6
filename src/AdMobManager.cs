/*
 * Loads and shows Google Mobile Ads for the game: one rewarded video, four separate interstitials
 * and one bottom smart banner, all tied to a GameManager found on a parent object. Start registers
 * the component with that GameManager, attaches event handlers and issues load requests. It skips
 * the interstitials and banner when gManager.NO_ADS is nonzero but still loads the rewarded video.
 * Load and fail callbacks keep public static ready flags current for other classes to read, and
 * the close callbacks, except the start interstitial's, request a fresh ad. A granted reward is
 * only flagged in its callback and is paid out as coins on the next Update.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdMobManager : MonoBehaviour
{
	/// <summary>
	/// Set once Start has attached the five reward handlers to the shared RewardBasedVideoAd
	/// instance, and checked before attaching them.
	/// </summary>
	private bool rewardBasedEventHandlersSet;
	private RewardBasedVideoAd rewardBasedVideo;
	
	/// <summary>
	/// Public so other components can reach the ad objects. Each of these except interstitialStart
	/// is destroyed by its close handler and then rebuilt by its Request method.
	/// </summary>
	public InterstitialAd interstitial;
	public InterstitialAd interstitialStart;
	public InterstitialAd interstitialBack;
	public InterstitialAd interstitialGutter;
	private BannerView bannerView;

	private GameManager gManager;

	/// <summary>
	/// Static, so other classes can read them without a reference to this component, and they keep
	/// their values between instances. Load handlers set them, and fail handlers clear them, as do
	/// most close handlers.
	/// </summary>
	public static bool interstitialReady;
	public static bool interstitialStartReady;
	public static bool interstitialBackReady;
	public static bool interstitialGutterReady;
	public static bool rewardVideoReady;
	public static bool bannerReady;

	public static int AD_TYPE_INTERSTITIAL = 1;
	/// <summary>
	/// Has no initializer, so it is 0, while AD_TYPE_INTERSTITIAL is 1.
	/// </summary>
	public static int AD_TYPE_REWARD_VIDEO;

	private int caller;

	/// <summary>
	/// Raised by HandleRewardBasedVideoRewarded and consumed by Update, which pays out once and
	/// clears it.
	/// </summary>
	private bool rewardPlayer;

	/// <summary>
	/// The reward size from the last rewarded-video callback. It starts at 10 and is truncated to
	/// an int when paid out.
	/// </summary>
	private double amount = 10;

	void Update() 
	{
		// Runs once per grant. For example, an amount of 25.7 casts to 25, so coins rise by 25 and
		// adMobReward records 25.
		if(rewardPlayer) 
		{
			try 
			{
				gManager.coins = gManager.coins + (int)amount;
				gManager.adMobReward = (int)amount;
			} catch
			{
				gManager.coins = gManager.coins + 10;
				gManager.adMobReward = 10;
			}

			// SaveSettings is called only after both coin fields hold their new values.
			gManager.SaveSettings();

			// Clearing rewardPlayer makes the grant one-shot; rewardVideoReady is cleared too
			// because the shown video is used up.
			rewardVideoReady = false;
			rewardPlayer = false;
		}
	}

	void Start()
	{
		// This must come first, since the NO_ADS check below and every ad callback read gManager.
		gManager = GetComponentInParent<GameManager>();
		gManager.SetAdMob(this);

		//////////////////// ADMOB
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;
		
		// RewardBasedVideoAd is a singleton, so handlers should only be registered once.
		if (!rewardBasedEventHandlersSet)
		{
			// Ad event fired when the rewarded video ad
			// has been loaded.
			rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
			// Ad event fired when the rewarded video ad
			// failes to load.
			rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
			// Ad event fired when the user is rewarded
			// by the rewarded video ad.
			rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
			// Ad event fired when the rewarded video ad is closed.
			rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
			// Ad event fired when the rewarded video ad
			// is leaving to app.
			rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
			
			rewardBasedEventHandlersSet = true;
		}
		//////////////////// ADMOB

		//REQUEST ADS
		if(gManager.NO_ADS == 0) 
		{
			// With NO_ADS nonzero, none of these ad objects is created, so their Show methods find
			// null and do nothing.
			RequestInterstitial();
			RequestStartInterstitial();
			RequestBackInterstitial();
			RequestGutterInterstitial();
			RequestBanner();
		}
		// The rewarded video is requested whatever the NO_ADS setting is.
		RequestRewardBasedVideo();
		
		caller = 0;

		// These flags are cleared after the requests are issued, which drops any values the static
		// fields still hold from an earlier instance.
		interstitialReady = false;
		rewardVideoReady = false;
		rewardPlayer = false;
	}
	
	private void RequestRewardBasedVideo()
	{
		string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
		AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").AddTestDevice("TEST_DEVICE_ID_4").Build();
		// The shared instance takes the ad unit id with each load call, while the interstitials
		// and banner take theirs at construction.
		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}
	
	/// <summary>
	/// Stores callerNum, then shows the video only if one is loaded; otherwise the call does
	/// nothing more.
	/// </summary>
	public void ShowRewardBasedVideo(int callerNum)
	{
		caller = callerNum;
		if (this.rewardBasedVideo != null && this.rewardBasedVideo.IsLoaded())
		{
			this.rewardBasedVideo.Show();
		}
	}
	
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs e)
	{
		// Enables the watch-ad button, so the button is only offered once a video is loaded.
		gManager.GetUIManager().buttonWatchAd.gameObject.SetActive(true);

		rewardVideoReady = true;
	}
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, System.EventArgs e)
	{
		rewardVideoReady = false;

		gManager.GetUIManager().buttonWatchAd.gameObject.SetActive(false);
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		try 
		{
			// Takes the amount the ad network reports; if reading it throws, 10 is used.
			amount = args.Amount;
		} catch
		{
			amount = 10;
		}

		// Only flags the grant. Update applies it on the next frame, so coin changes happen in the
		// frame loop rather than inside the ad event handler.
		rewardPlayer = true;

		// The button is hidden at once and comes back only when the next video finishes loading.
		gManager.GetUIManager().buttonWatchAd.gameObject.SetActive(false);

	}
	
	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs e)
	{
		rewardVideoReady = false;
		gManager.GetUIManager().buttonWatchAd.gameObject.SetActive(false);
		// Loads the next video straight away; its loaded callback re-enables the button when it
		// arrives.
		RequestRewardBasedVideo();
	}
	
	public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs e)
	{
		// Logs a click to Firebase when the video sends the user out of the app.
		gManager.GetFirebase().LogFirebaseEvent("REWARD_VIDEO_AD_CLICK");
	}








	private void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		// On a reused object, the handlers are removed before being added again below, so each one
		// fires once per event. A null object is built fresh instead.
		if(interstitial != null) 
		{
			interstitial.OnAdLoaded -= HandleInterstitialLoaded;
			interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
			interstitial.OnAdClosed -= HandleInterstitialClosed;
			interstitial.OnAdLeavingApplication -= HandleOnAdLeavingApplication;
		} else
		{
			interstitial = new InterstitialAd(adUnitId);
		}

		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

		AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").AddTestDevice("TEST_DEVICE_ID_4").Build();

		interstitial.LoadAd(request);
	}
	
	public void ShowInterstitial() //InterstitialAd
	{
		// NO_ADS is checked again here at show time, as well as in Start.
		if (interstitial != null && interstitial.IsLoaded())
		{
			// Handle the ad loaded event.
			if (gManager.NO_ADS == 0)
			{
				interstitial.Show();
			}
		}
	}
	
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		interstitialReady = true;
	}
	
	public void HandleInterstitialFailedToLoad(object sender, EventArgs args)
	{
		interstitialReady = false;
	}

	public void HandleInterstitialClosed(object sender, EventArgs e)
	{
		// Destroying and nulling before RequestInterstitial sends that call into its else branch,
		// so the next ad is a newly constructed InterstitialAd.
		interstitialReady = false;
		interstitial.Destroy();
		interstitial = null;

		RequestInterstitial();
	}
	
	public void HandleOnAdLeavingApplication(object sender, EventArgs e)
	{
		// Logs a Firebase click event when the interstitial takes the user out of the app.
		gManager.GetFirebase().LogFirebaseEvent("INTERSTITIAL_AD_CLICK");
	}










	private void RequestStartInterstitial()
	{
		string adUnitId = "YOUR_START_INTERSTITIAL_AD_UNIT_ID";
		
		if(interstitialStart != null) 
		{
		} else
		{
			interstitialStart = new InterstitialAd(adUnitId);
		}

		// Called when an ad request has successfully loaded.
		interstitialStart.OnAdLoaded += HandleStartInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitialStart.OnAdFailedToLoad += HandleStartInterstitialFailedToLoad;
		// Called when the ad is closed.
		interstitialStart.OnAdClosed += HandleStartInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitialStart.OnAdLeavingApplication += HandleStartOnAdLeavingApplication;

		AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").AddTestDevice("TEST_DEVICE_ID_4").Build();
		interstitialStart.LoadAd(request);
	}
	
	public void ShowStartInterstitial() //InterstitialAd
	{
		// Same rule as ShowInterstitial: the ad must be loaded and NO_ADS must be 0.
		if (interstitialStart != null && interstitialStart.IsLoaded())
		{
			// Handle the ad loaded event.
			if (gManager.NO_ADS == 0)
			{
				interstitialStart.Show();
			}
		}
	}
	
	public void HandleStartInterstitialLoaded(object sender, EventArgs args)
	{
		interstitialStartReady = true;
	}
	
	public void HandleStartInterstitialFailedToLoad(object sender, EventArgs args)
	{
		interstitialStartReady = false;
	}

	/// <summary>
	/// Unlike the other close handlers, this one detaches its handlers and requests no new ad.
	/// interstitialStart then stays null, and ShowStartInterstitial does nothing until
	/// RequestStartInterstitial runs again, which in this class happens only from Start.
	/// </summary>
	public void HandleStartInterstitialClosed(object sender, EventArgs e)
	{
		interstitialStartReady = false;
		interstitialStart.Destroy();
		interstitialStart.OnAdLoaded -= this.HandleStartInterstitialLoaded;
		interstitialStart.OnAdFailedToLoad -= this.HandleStartInterstitialFailedToLoad;
		interstitialStart.OnAdClosed -= this.HandleStartInterstitialClosed;
		interstitialStart.OnAdLeavingApplication -= this.HandleStartOnAdLeavingApplication;
		interstitialStart = null;
	}
	
	public void HandleStartOnAdLeavingApplication(object sender, EventArgs e)
	{
		gManager.GetFirebase().LogFirebaseEvent("INTERSTITIAL_START_AD_CLICK");
	}








	private void RequestBackInterstitial()
	{
		string adUnitId = "YOUR_BACK_INTERSTITIAL_AD_UNIT_ID";
		
		if(interstitialBack != null) 
		{
		} else
		{
			interstitialBack = new InterstitialAd(adUnitId);
		}

		// Called when an ad request has successfully loaded.
		interstitialBack.OnAdLoaded += HandleBackInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitialBack.OnAdFailedToLoad += HandleBackInterstitialFailedToLoad;
		// Called when the ad is closed.
		interstitialBack.OnAdClosed += HandleBackInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitialBack.OnAdLeavingApplication += HandleBackOnAdLeavingApplication;

		AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").AddTestDevice("TEST_DEVICE_ID_4").Build();
		interstitialBack.LoadAd(request);
	}
	
	public void ShowBackInterstitial() //InterstitialAd
	{
		// Shows only a loaded back interstitial, and only while NO_ADS is 0.
		if (interstitialBack != null && interstitialBack.IsLoaded())
		{
			// Handle the ad loaded event.
			if (gManager.NO_ADS == 0)
			{
				interstitialBack.Show();
			}
		}
	}
	
	public void HandleBackInterstitialLoaded(object sender, EventArgs args)
	{
		interstitialBackReady = true;
	}
	
	public void HandleBackInterstitialFailedToLoad(object sender, EventArgs args)
	{
		interstitialBackReady = false;
	}

	public void HandleBackInterstitialClosed(object sender, EventArgs e)
	{
		// Same destroy, null and request cycle as HandleInterstitialClosed, so a new back
		// interstitial is built and loaded after each viewing.
		interstitialBackReady = false;
		interstitialBack.Destroy();
		interstitialBack = null;
		
		RequestBackInterstitial();
	}
	
	public void HandleBackOnAdLeavingApplication(object sender, EventArgs e)
	{
		gManager.GetFirebase().LogFirebaseEvent("INTERSTITIAL_BACK_AD_CLICK");
	}



	private void RequestGutterInterstitial()
	{
		string adUnitId = "YOUR_GUTTER_INTERSTITIAL_AD_UNIT_ID";
		
		if(interstitialGutter != null) 
		{
		} else
		{
			interstitialGutter = new InterstitialAd(adUnitId);
		}

		// Called when an ad request has successfully loaded.
		interstitialGutter.OnAdLoaded += HandleGutterInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitialGutter.OnAdFailedToLoad += HandleGutterInterstitialFailedToLoad;
		// Called when the ad is closed.
		interstitialGutter.OnAdClosed += HandleGutterInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitialGutter.OnAdLeavingApplication += HandleGutterOnAdLeavingApplication;

		AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").AddTestDevice("TEST_DEVICE_ID_4").Build();
		interstitialGutter.LoadAd(request);
	}
	
	public void ShowGutterInterstitial() //InterstitialAd
	{
		// Shows only a loaded gutter interstitial, and only while NO_ADS is 0.
		if (interstitialGutter != null && interstitialGutter.IsLoaded())
		{
			// Handle the ad loaded event.
			if (gManager.NO_ADS == 0)
			{
				interstitialGutter.Show();
			}
		}
	}
	
	public void HandleGutterInterstitialLoaded(object sender, EventArgs args)
	{
		interstitialGutterReady = true;
	}
	
	public void HandleGutterInterstitialFailedToLoad(object sender, EventArgs args)
	{
		interstitialGutterReady = false;
	}

	public void HandleGutterInterstitialClosed(object sender, EventArgs e)
	{
		// Follows the same cycle: the closed gutter ad is destroyed and a new one is constructed
		// and loaded.
		interstitialGutterReady = false;
		interstitialGutter.Destroy();
		interstitialGutter = null;
		RequestGutterInterstitial();
	}
	
	public void HandleGutterOnAdLeavingApplication(object sender, EventArgs e)
	{
		gManager.GetFirebase().LogFirebaseEvent("INTERSTITIAL_GUTTER_AD_CLICK");
	}








	private void RequestBanner()
	{
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

		// As with the main interstitial, a reused banner has its handlers removed before they are
		// re-added. A null banner is created as a smart banner anchored to the bottom of the
		// screen.
		if(bannerView != null) 
		{
			bannerView.OnAdLoaded -= HandleBannerAdLoaded;
			bannerView.OnAdFailedToLoad -= HandleBannerAdFailedToLoad;
			bannerView.OnAdOpening -= HandleBannerAdOpened;
			bannerView.OnAdClosed -= HandleBannerAdClosed;
			bannerView.OnAdLeavingApplication -= HandleBannerAdLeavingApplication;
		} else
		{
			bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		}
		
		bannerView.OnAdLoaded += HandleBannerAdLoaded;
		bannerView.OnAdFailedToLoad += HandleBannerAdFailedToLoad;
		bannerView.OnAdOpening += HandleBannerAdOpened;
		bannerView.OnAdClosed += HandleBannerAdClosed;
		bannerView.OnAdLeavingApplication += HandleBannerAdLeavingApplication;
		AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID_1").AddTestDevice("TEST_DEVICE_ID_2").AddTestDevice("TEST_DEVICE_ID_3").AddTestDevice("TEST_DEVICE_ID_4").Build();
		bannerView.LoadAd(request);
	}

	public void ShowBannerAd() 
	{
		// All three conditions are needed: the object exists, a load has completed, and ads are
		// enabled. bannerReady stays false until HandleBannerAdLoaded runs.
		if (bannerView != null && bannerReady && gManager.NO_ADS == 0)
		{
			bannerView.Show();
		}
	}

	public void HideBannerAd() 
	{
		// Hiding needs only an existing object, so it works even before a load completes or when
		// ads are disabled.
		if (bannerView != null)
		{
			bannerView.Hide();
		}
	}
	
	public void HandleBannerAdLoaded(object sender, EventArgs e)
	{
		bannerReady = true;

		// A freshly loaded banner is hidden at once, so it appears only when ShowBannerAd is
		// called.
		if(bannerView != null) 
		{
			bannerView.Hide();
		}
	}
	
	public void HandleBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		bannerReady = false;
	}
	
	public void HandleBannerAdOpened(object sender, EventArgs e)
	{
		gManager.GetFirebase().LogFirebaseEvent("BANNER_AD_OPENED");
	}

	public void HandleBannerAdClosed(object sender, EventArgs e)
	{
		// Destroying and nulling makes RequestBanner build a new BannerView, which is hidden again
		// as soon as it loads.
		bannerView.Destroy();
		bannerView = null;
		
		RequestBanner();
	}
	
	public void HandleBannerAdLeavingApplication(object sender, EventArgs e)
	{
		gManager.GetFirebase().LogFirebaseEvent("BANNER_AD_CLICK");
	}



















	/// <summary>
	/// Detaches every handler this class attaches from each ad object still held, so callbacks from
	/// ads that outlive this component no longer reach it. The ad objects themselves are not
	/// destroyed here.
	/// </summary>
	void OnDisable () 
	{
		if(rewardBasedVideo != null) 
		{
			rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
		}
		
		if(interstitial != null) 
		{
			interstitial.OnAdLoaded -= this.HandleInterstitialLoaded;
			interstitial.OnAdFailedToLoad -= this.HandleInterstitialFailedToLoad;
			interstitial.OnAdClosed -= this.HandleInterstitialClosed;
			interstitial.OnAdLeavingApplication -= this.HandleOnAdLeavingApplication;
		}
		
		if(interstitialStart != null) 
		{
			interstitialStart.OnAdLoaded -= this.HandleStartInterstitialLoaded;
			interstitialStart.OnAdFailedToLoad -= this.HandleStartInterstitialFailedToLoad;
			interstitialStart.OnAdClosed -= this.HandleStartInterstitialClosed;
			interstitialStart.OnAdLeavingApplication -= this.HandleStartOnAdLeavingApplication;
		}
		
		if(interstitialBack != null) 
		{
			interstitialBack.OnAdLoaded -= this.HandleBackInterstitialLoaded;
			interstitialBack.OnAdFailedToLoad -= this.HandleBackInterstitialFailedToLoad;
			interstitialBack.OnAdClosed -= this.HandleBackInterstitialClosed;
			interstitialBack.OnAdLeavingApplication -= this.HandleBackOnAdLeavingApplication;
		}

		if(interstitialGutter != null) 
		{
			interstitialGutter.OnAdLoaded -= this.HandleGutterInterstitialLoaded;
			interstitialGutter.OnAdFailedToLoad -= this.HandleGutterInterstitialFailedToLoad;
			interstitialGutter.OnAdClosed -= this.HandleGutterInterstitialClosed;
			interstitialGutter.OnAdLeavingApplication -= this.HandleGutterOnAdLeavingApplication;
		}
		
		if(bannerView != null) 
		{
			bannerView.OnAdLoaded -= HandleBannerAdLoaded;
			bannerView.OnAdFailedToLoad -= HandleBannerAdFailedToLoad;
			bannerView.OnAdOpening -= HandleBannerAdOpened;
			bannerView.OnAdClosed -= HandleBannerAdClosed;
			bannerView.OnAdLeavingApplication -= HandleBannerAdLeavingApplication;
		}
	}
}
