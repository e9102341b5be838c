/*
 * Keeps one ad controller alive across scenes; it initializes the Google Mobile Ads and Unity Ads
 * SDKs, loads a small banner, a medium-rectangle banner and an interstitial, and shows them when
 * gameplay screens ask. Most show and hide calls first check that the ADSUNLOCK preference is 0,
 * that a loaded flag has been set by the SDK's load event, and CheckInitialization, which starts
 * initialization late if Start found no connection. Rewarded videos go through Unity Ads. The
 * caller first sets one of the respawnReward, coinsReward or storeReward flags, and
 * HandleShowResult reads those flags to decide who gets the reward or who shows the not-available
 * warning.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Ads_Manager : MonoBehaviour
{
	private void Awake()
	{
		// The screen stays on for as long as the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// A second copy, which arrives with a newly loaded scene that also contains this object,
		// destroys itself so the first instance and its loaded ads stay in use.
		if (Ads_Manager.Instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		Ads_Manager.Instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// Returns true only when initialization has already run. Otherwise it starts initialization
	/// now and still returns false, so the caller skips this one show or hide and a later call can
	/// succeed.
	/// </summary>
	private bool CheckInitialization()
	{
		if (this.isAdInitialized)
		{
			this.isAdInitialized = true;
			return this.isAdInitialized;
		}
		this.isAdInitialized = false;
		this.InitializeAds();
		return false;
	}

	/// <summary>
	/// Refreshes isInternet from the platform's reachability on every call; this reports whether a
	/// network is available, not whether an ad request will succeed.
	/// </summary>
	public bool IsInternetConnection()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			this.isInternet = true;
		}
		else
		{
			this.isInternet = false;
		}
		return this.isInternet;
	}

	/// <summary>
	/// When enableTestMode is set, fixed test unit IDs replace the configured banner and
	/// interstitial IDs before any request is built. Without a connection, initialization waits for
	/// the first CheckInitialization call.
	/// </summary>
	private void Start()
	{
		if (this.enableTestMode)
		{
			this.bannerID = "ca-app-pub-3940256099942544/6300978111";
			this.interstitialID = "ca-app-pub-3940256099942544/1033173712";
		}
		this.SmallBannerOnceLoaded = false;
		this.LargeBannerOnceLoaded = false;
		if (this.IsInternetConnection())
		{
			this.InitializeAds();
			return;
		}
		this.isAdInitialized = false;
	}

	/// <summary>
	/// isAdInitialized is set before the SDK calls, so a failure inside them does not make
	/// CheckInitialization retry. Ads are requested only while ADSUNLOCK is 0, which is also what
	/// PlayerPrefs.GetInt returns for a key never stored.
	/// </summary>
	private void InitializeAds()
	{
		this.isAdInitialized = true;
		MobileAds.Initialize(this.appID);
		this.InitUnityAds();
		if (PlayerPrefs.GetInt("ADSUNLOCK").Equals(0))
		{
			this.RequestBanner();
			this.RequestLargeBanner();
			this.RequestInterstitial();
		}
	}

	private void SetFalse()
	{
	}

	private AdRequest CreateAdRequest()
	{
		return new AdRequest.Builder().Build();
	}

	/// <summary>
	/// The null check builds the small banner only once, so a repeated initialization does not
	/// stack views or handlers. bannerSmallPosition is never assigned in this class, so it holds
	/// the enum's default value.
	/// </summary>
	private void RequestBanner()
	{
		if (this.smallbannerView == null)
		{
			this.smallbannerView = new BannerView(this.bannerID, AdSize.Banner, this.bannerSmallPosition);
			this.smallbannerView.OnAdLoaded += this.HandleAdLoaded;
			this.smallbannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
			this.smallbannerView.LoadAd(this.CreateAdRequest());
		}
	}

	/// <summary>
	/// The medium rectangle is hidden right after its load is requested, so it starts off screen;
	/// HandleLargeBannerAdLoaded sets LargeBannerOnceLoaded when the load finishes.
	/// </summary>
	private void RequestLargeBanner()
	{
		if (this.largebannerView == null)
		{
			this.largebannerView = new BannerView(this.bannerID, AdSize.MediumRectangle, this.bannerLargePosition);
			this.largebannerView.OnAdLoaded += this.HandleLargeBannerAdLoaded;
			this.largebannerView.OnAdLeavingApplication += this.HandleLargeBannerAdLeftApplication;
			this.largebannerView.LoadAd(this.CreateAdRequest());
			this.largebannerView.Hide();
		}
	}

	/// <summary>
	/// The loaded flag keeps Show from being called on a view whose load has not completed. When
	/// ADSUNLOCK is non-zero nothing happens.
	/// </summary>
	public void ShowSmallAdmobBanner()
	{
		if (PlayerPrefs.GetInt("ADSUNLOCK").Equals(0) && this.SmallBannerOnceLoaded && this.CheckInitialization())
		{
			this.smallbannerView.Show();
		}
	}

	public void HideSmallAdmobBanner()
	{
		if (PlayerPrefs.GetInt("ADSUNLOCK").Equals(0) && this.SmallBannerOnceLoaded && this.CheckInitialization())
		{
			this.smallbannerView.Hide();
		}
	}

	public void ShowLargeAdmobBanner()
	{
	}

	public void HideLargeAdmobBanner()
	{
		if (PlayerPrefs.GetInt("ADSUNLOCK").Equals(0) && this.LargeBannerOnceLoaded && this.CheckInitialization())
		{
			this.largebannerView.Hide();
		}
	}

	/// <summary>
	/// Unlike HideLargeAdmobBanner, this skips the ADSUNLOCK check, so it can still hide the banner
	/// after the preference has turned ads off.
	/// </summary>
	public void HideLargeOnRemoveAd()
	{
		if (this.LargeBannerOnceLoaded && this.CheckInitialization())
		{
			this.largebannerView.Hide();
		}
	}

	public void HideSmallOnRemoveAds()
	{
		if (this.SmallBannerOnceLoaded && this.CheckInitialization())
		{
			this.smallbannerView.Hide();
		}
	}

	/// <summary>
	/// The field is not cleared, so RequestBanner's null check still sees a view and will not build
	/// a replacement.
	/// </summary>
	public void DestroySmallBanner()
	{
		this.smallbannerView.Destroy();
	}

	public void DestroyLargeBanner()
	{
		this.largebannerView.Destroy();
	}

	/// <summary>
	/// Each call builds a new interstitial and subscribes its handlers. HandleInterstitialClosed
	/// calls this again, so each closed ad is replaced by one that starts loading.
	/// </summary>
	private void RequestInterstitial()
	{
		this.interstitial = new InterstitialAd(this.interstitialID);
		this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
		this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
		this.interstitial.LoadAd(this.CreateAdRequest());
	}

	/// <summary>
	/// IsLoaded keeps Show from running before the load finishes. If the ad is not ready, the call
	/// does nothing and no retry is scheduled.
	/// </summary>
	public void ShowInterstitial()
	{
		if (PlayerPrefs.GetInt("ADSUNLOCK").Equals(0) && this.CheckInitialization() && this.interstitial.IsLoaded())
		{
			this.interstitial.Show();
		}
	}

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		this.SmallBannerOnceLoaded = true;
	}

	/// <summary>
	/// Once the user leaves the app through the banner, its handlers are removed, so further events
	/// from this view are ignored.
	/// </summary>
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		this.smallbannerView.OnAdLoaded -= this.HandleAdLoaded;
		this.smallbannerView.OnAdLeavingApplication -= this.HandleAdLeftApplication;
	}

	public void HandleLargeBannerAdLoaded(object sender, EventArgs args)
	{
		this.LargeBannerOnceLoaded = true;
	}

	public void HandleLargeBannerAdLeftApplication(object sender, EventArgs args)
	{
		this.largebannerView.OnAdLoaded -= this.HandleLargeBannerAdLoaded;
		this.largebannerView.OnAdLeavingApplication -= this.HandleLargeBannerAdLeftApplication;
	}

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
	}

	/// <summary>
	/// The shown ad is destroyed before a new one replaces the field, so ShowInterstitial always
	/// checks the latest request.
	/// </summary>
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		this.interstitial.Destroy();
		this.RequestInterstitial();
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		this.interstitial.OnAdLoaded -= this.HandleInterstitialLoaded;
		this.interstitial.OnAdClosed -= this.HandleInterstitialClosed;
		this.interstitial.OnAdLeavingApplication -= this.HandleInterstitialLeftApplication;
	}

	/// <summary>
	/// The checks run in order: a missing ID logs an error, an unsupported platform returns
	/// silently, and an SDK that is already initialized only logs. enableTestMode is passed through
	/// as the SDK's test-mode flag.
	/// </summary>
	public void InitUnityAds()
	{
		if (string.IsNullOrEmpty(this.unityAdID))
		{
			Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
			return;
		}
		if (!Advertisement.isSupported)
		{
			return;
		}
		if (Advertisement.isInitialized)
		{
			Debug.Log("Unity Ads is already initialized.");
			return;
		}
		Advertisement.Initialize(this.unityAdID, this.enableTestMode);
	}

	public void ShowUnityVideoAd()
	{
	}

	/// <summary>
	/// True only when a network is reachable, initialization has run and the rewardedVideo
	/// placement is ready. A false from CheckInitialization also starts initialization as a side
	/// effect.
	/// </summary>
	public bool isRewardedReady()
	{
		bool result = false;
		if (this.IsInternetConnection() && this.CheckInitialization() && Advertisement.IsReady("rewardedVideo"))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// The reward flags are checked in the order respawn, coins, store, both here and in
	/// HandleShowResult, so if more than one is set the first one wins. If the video is not ready,
	/// the matching warning is shown instead, and the respawn warning is turned off one second
	/// later by showRespawnWarning.
	/// </summary>
	public void ShowUnityRewardedVideoAd()
	{
		ShowOptions showOptions = new ShowOptions();
		showOptions.resultCallback = this.HandleShowResult;
		if (Advertisement.IsReady("rewardedVideo"))
		{
			Advertisement.Show("rewardedVideo", showOptions);
			if (this.respawnReward)
			{
				GamePlay.instance.respawnPanel.SetActive(false);
			}
			return;
		}
		if (this.respawnReward)
		{
			GamePlay.instance.videoNotAvailable.SetActive(true);
			base.Invoke("showRespawnWarning", 1f);
			return;
		}
		if (this.coinsReward)
		{
			GamePlay.instance.coinsWarning();
			return;
		}
		if (this.storeReward)
		{
			Main.instance.showStoreWarning();
		}
	}

	private void showRespawnWarning()
	{
		GamePlay.instance.videoNotAvailable.SetActive(false);
	}

	/// <summary>
	/// Only Finished grants a reward, and Skipped has no branch. A respawn reward unfreezes and
	/// respawns the player and brings back the gameplay UI before it reports progress.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			if (this.respawnReward)
			{
				LevelLoading.instance.unfreezePlayer();
				LevelLoading.instance.respawnPlayer();
				GamePlay.instance.gamePlay.SetActive(true);
				LevelLoading.instance.levelProgressionAnalytics(4);
				return;
			}
			if (this.coinsReward)
			{
				GamePlay.instance.rewardCoins();
				return;
			}
			if (this.storeReward)
			{
				Main.instance.rewardCoinsStore();
			}
		}
		else if (result == ShowResult.Failed)
		{
			Debug.LogError("Video failed to show.");
		}
	}

	public void Show_Unity()
	{
	}

	/// <summary>
	/// Plays the Unity Ads video placement when ads are on and it is ready; otherwise it falls back
	/// to ShowInterstitial, which repeats the ADSUNLOCK check.
	/// </summary>
	public void Show_Unity_Admob()
	{
		if (PlayerPrefs.GetInt("ADSUNLOCK").Equals(0) && Advertisement.IsReady("video"))
		{
			Advertisement.Show("video");
			return;
		}
		this.ShowInterstitial();
	}

	/// <summary>
	/// Set by the first Awake; other classes reach the manager only through this field.
	/// </summary>
	public static Ads_Manager Instance;

	private AdPosition bannerSmallPosition;

	[SerializeField]
	private bool enableTestMode;

	private string appID = "YOUR_ADMOB_APP_ID";

	private string bannerID = "YOUR_ADMOB_BANNER_ID";

	private BannerView smallbannerView;

	private AdPosition bannerLargePosition = AdPosition.BottomLeft;

	private BannerView largebannerView;

	private string interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";

	private InterstitialAd interstitial;

	/// <summary>
	/// Set by the load event and never cleared here, so it means the banner has loaded at least
	/// once.
	/// </summary>
	private bool SmallBannerOnceLoaded;

	private bool LargeBannerOnceLoaded;

	private bool isInternet;

	private bool isAdInitialized;

	private string unityAdID = "YOUR_UNITY_GAME_ID";

	/// <summary>
	/// Callers in GamePlay set respawnReward and coinsReward just before ShowUnityRewardedVideoAd
	/// so that the result handler knows which reward to grant.
	/// </summary>
	public bool storeReward;

	public bool respawnReward;

	public bool coinsReward;
}
