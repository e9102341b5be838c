/*
 * Plays sessions through typed commands and checks the ad lines the game prints: a banner at
 * launch, an interstitial on entering a level, a video at pause, win and fail, and rewarded videos
 * for coins and respawns. Each Type call returns only what was printed since the previous call, so
 * every assert sees just the lines its own commands caused. Removed ads, an offline launch and a
 * skipped video are set through a command, Application.internetReachability or
 * Advertisement.testResult before the session goes on.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : GameTest
{
	[Fact]
	public void TheMenuShowsTheBannerAndEachBreakShowsAnAd()
	{
		Assert.Contains("ad: banner Banner shown", this.Launch());
		Assert.Contains("ad: interstitial", this.Type("click Main.selectLevel 2\nwait 7"));
		Assert.Contains("ad: video", this.Type("click GamePlay.pause"));
		Assert.Contains("ad: video", this.Type("click GamePlay.resume\ntouch Finish\nwait 0.2"));
		// Four falls without a respawn fail the restarted level, so this video comes from the fail
		// screen.
		Assert.Contains("ad: video", this.Type("click GamePlay.restart\nwait 7\ntouch Fall\ntouch Fall\ntouch Fall\ntouch Fall"));
	}

	[Fact]
	public void NoAdShowsAfterAdsAreRemoved()
	{
		this.Launch();
		string printed = this.Type("click Main.rewardRemoveAds\nclick Main.selectLevel 2\nwait 7\nclick GamePlay.pause\nclick GamePlay.resume\ntouch Finish\nwait 0.2\nclick GamePlay.main\nwait 0.1");
		Assert.Contains("ad: banner Banner hidden", printed);
		Assert.DoesNotContain("ad: interstitial", printed);
		Assert.DoesNotContain("ad: video", printed);
		// No printed line may contain "shown", so the banner is never shown in this session, not
		// just hidden after the reward.
		Assert.DoesNotContain("shown", printed);
	}

	[Fact]
	public void AdsLaunchedOfflineAreSetUpOnALaterCall()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.DoesNotContain("ad: banner Banner shown", this.Launch());
		// Reachability is restored before the level, yet no interstitial shows on entering it; the
		// pause below is the first call that shows an ad.
		Assert.DoesNotContain("ad: interstitial", this.Type("online\nclick Main.selectLevel 2\nwait 7"));
		Assert.Contains("ad: video", this.Type("click GamePlay.pause"));
	}

	[Fact]
	public void TheStoreVideoAddsAHundredCoinsAlsoAfterALevelVideo()
	{
		this.StartLevel(2);
		this.Type("touch Finish\nwait 0.2\nclick GamePlay.doubleReward doubleCoinBtn\nclick GamePlay.main\nwait 0.1\nclick Main.showStore");
		Assert.Contains("ad: rewardedVideo", this.Type("click Main.reward100Coins"));
		// No coin was taken in the level, so doubling added 0 and the 100 comes from the store
		// video alone.
		Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
		Assert.Contains("coinTxt = 100", this.Type("show"));
	}

	[Fact]
	public void ASkippedVideoGivesNothing()
	{
		this.Launch();
		Advertisement.testResult = ShowResult.Skipped;
		Assert.Contains("ad: rewardedVideo", this.Type("click Main.showStore\nclick Main.reward100Coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void ARespawnVideoRespawnsAtTheCheckpointAndDrivingResumes()
	{
		this.StartLevel(2);
		this.Type("touch CheckPoint\ntouch Fall\ntouch Fall\ntouch Fall");
		string printed = this.Type("click GamePlay.respawnClicked\nwait 1\nshow");
		Assert.Contains("ad: rewardedVideo", printed);
		Assert.Contains("analytics: LevelRespawn", printed);
		Assert.Contains("car: car0 at (0, 1, 200)", printed);
		Assert.Null(Driver.Find("respawnPanel"));
		Assert.NotNull(Driver.Find("gamePlay"));
		Assert.DoesNotContain("LevelFail", this.Type("wait 7"));
	}

	[Fact]
	public void DoubleCoinsAddsTheLevelsCoinsOnceMore()
	{
		// Two coins at 10 each make 20, doubling makes 40 for the level, and the saved 5 gives 45;
		// the button is then gone, so it can't double twice.
		this.StartLevel(2, "Coins=5");
		string printed = this.Type("touch Coin1\ntouch Coin2\ntouch Finish\nwait 0.2\nclick GamePlay.doubleReward doubleCoinBtn\nshow");
		Assert.Contains("coinTxtWin = 40", printed);
		Assert.Contains("coinsTxt = 45", printed);
		Assert.Equal(45, PlayerPrefs.GetInt("Coins"));
		Assert.Null(Driver.Find("doubleCoinBtn"));
	}
}
