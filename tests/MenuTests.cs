/*
 * Launches the menu with chosen prefs and checks how it reflects and changes them: coins and
 * unlocks read from saved progress, browsing, buying and selecting cars, level pages and loading,
 * quitting, sound and steering settings carried into a level, links, rating, the store and in-app
 * rewards. Prefs are given as space-separated Key=value pairs, and PlayerPrefs is read back
 * directly to check what the game saved. The last test runs one whole session and launches a
 * second on the same prefs file to check that progress carries over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LaunchSetsTheMenuFromTheSavedProgress()
	{
		// Owning every car and having ADSUNLOCK set hide both purchase buttons, and Rate=1 swaps
		// the rate button for its dummy.
		string printed = this.Launch("Coins=55 PlayedLevel=3 Rate=1 ADSUNLOCK=1 Player1=1 Player2=1 Player3=1 Player4=1") + this.Type("click Main.selectCar\nshow");
		Assert.Contains("analytics: Version_10", printed);
		Assert.Contains("coinTxt = 55", printed);
		Assert.True(Controls.isFX && Controls.isSound);
		// Player0 is not in the given prefs, yet it is 1 after launch, so the first car is owned
		// without a purchase.
		Assert.Equal(1, PlayerPrefs.GetInt("Player0"));
		// PlayedLevel=3 unlocks levels up to 4 and keeps level 5 locked.
		Assert.Null(Driver.Find("lock4"));
		Assert.NotNull(Driver.Find("lock5"));
		Assert.Null(Driver.Find("rateMain"));
		Assert.NotNull(Driver.Find("rateDummy"));
		Assert.Null(Driver.Find("removeAdsBtn"));
		Assert.Null(Driver.Find("unlockVehiclesBtn"));
	}

	[Fact]
	public void EveryLevelDoneUnlocksThemAllAndStillOpensThePanel()
	{
		// With all 40 levels played, the level panel must still open and page without printing an
		// exception, and level 40 must show unlocked.
		string printed = this.Launch("PlayedLevel=40") + this.Type("click Main.selectCar\nclick Main.nextPanel 3");
		Assert.DoesNotContain("exception", printed);
		Assert.NotNull(Driver.Find("level40"));
		Assert.Null(Driver.Find("lock40"));
	}

	[Fact]
	public void CarsWrapAroundShowingTheirPriceOrSelectButton()
	{
		this.Launch();
		// Car1 costs 350; two steps back from it wrap past car0 to the last car, priced 2000, and
		// one step forward wraps to car0, which is owned, so it shows select instead of purchase.
		Assert.Contains("carPriceTxt = 350", this.Type("click Main.play\nclick Main.nextCar\nshow"));
		Assert.Contains("carPriceTxt = 2000", this.Type("click Main.previousCar\nclick Main.previousCar\nshow"));
		this.Type("click Main.nextCar");
		Assert.NotNull(Driver.Find("selectBtn"));
		Assert.Null(Driver.Find("purchaseBtn"));
		this.Type("click Main.backCarPanel");
		Assert.Null(Driver.Find("car0"));
		Assert.NotNull(Driver.Find("mainPanel"));
	}

	[Fact]
	public void BuyingACarTakesItsPriceOrOpensTheStore()
	{
		// 400 minus car1's 350 leaves 50, which does not cover car2, so the second purchase saves
		// nothing and opens the store instead.
		this.Launch("Coins=400");
		this.Type("click Main.play\nclick Main.nextCar\nclick Main.purchaseCar");
		Assert.Equal(1, PlayerPrefs.GetInt("Player1"));
		Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
		Assert.NotNull(Driver.Find("selectBtn"));
		this.Type("click Main.nextCar\nclick Main.purchaseCar");
		Assert.Equal(0, PlayerPrefs.GetInt("Player2"));
		Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
		Assert.NotNull(Driver.Find("storePanel"));
	}

	[Fact]
	public void SelectingACarOpensThePageOfTheNextLevel()
	{
		// PlayedLevel=12 makes level 13 the next one, which is on the second level page; the car
		// panel is still up 1.9 seconds after selecting, and the choice is saved as Player 1.
		this.Launch("PlayedLevel=12 Player1=1");
		this.Type("click Main.play\nclick Main.nextCar\nclick Main.selectCar\nwait 1.9");
		Assert.Equal(1, PlayerPrefs.GetInt("Player"));
		Assert.NotNull(Driver.Find("levelPage2"));
		Assert.NotNull(Driver.Find("carPanel"));
		this.Type("wait 0.2\nclick Main.nextPanel 2");
		Assert.Null(Driver.Find("carPanel"));
		Assert.NotNull(Driver.Find("levelPage3"));
		Assert.Null(Driver.Find("levelPage2"));
		this.Type("click Main.previousPanel 2\nclick Main.backLevelPanel");
		Assert.Null(Driver.Find("levelPanel"));
		Assert.NotNull(Driver.Find("car1"));
	}

	[Fact]
	public void ABackTapWithinTwoSecondsKeepsTheCarPanel()
	{
		this.Launch();
		// Going back one second after selecting, while the car panel is still up, keeps it open
		// even after the delay has passed.
		this.Type("click Main.play\nclick Main.selectCar\nwait 1\nclick Main.backLevelPanel\nwait 2");
		Assert.NotNull(Driver.Find("carPanel"));
	}

	[Fact]
	public void SelectingALevelOpensItAfterTheLoading()
	{
		this.Launch();
		// OpenedLevel is saved at once, but the scene switches only after the loading, which lasts
		// between 4.5 and 5.5 seconds.
		this.Type("click Main.selectLevel 3\nwait 4.5");
		Assert.Equal(3, PlayerPrefs.GetInt("OpenedLevel"));
		Assert.NotNull(Driver.Find("loadingPanel"));
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		this.Type("wait 1");
		Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
		Assert.NotNull(Driver.Find("level3"));
	}

	[Fact]
	public void QuitAsksFirstThenEndsTheProgram()
	{
		this.Launch();
		// Declining the quit closes the panel and leaves Driver.quit false; only the confirmed
		// quit sets it.
		this.Type("click Main.quitGame\nclick Main.quitNo");
		Assert.Null(Driver.Find("quitPanel"));
		Assert.False(Driver.quit);
		this.Type("click Main.quitGame\nclick Main.quit");
		Assert.True(Driver.quit);
	}

	[Fact]
	public void SettingsHoldFromTheMenuIntoALevel()
	{
		this.Launch();
		// Tilt, sound off and music off set in the menu must hold in the gameplay scene, where the
		// tilt button is disabled and the on buttons show.
		this.Type("click Main.controls\nclick Controls.selectTilt\nclick Controls.soundOffBtn\nclick Controls.musicOffBtn\nclick Main.closeControl");
		Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
		Assert.False(Controls.isFX);
		Assert.False(SoundManager.instance.GetComponent<AudioSource>().enabled);
		this.Type("click Main.selectLevel 2\nwait 7\nclick GamePlay.openControls\nwait 0.1");
		Assert.False(Driver.Find("tilt").GetComponent<Button>().interactable);
		Assert.NotNull(Driver.Find("musicOn"));
		Assert.NotNull(Driver.Find("soundOn"));
		// Only music is turned back on in the level, so the music source and the steering wheel
		// return while isFX stays false.
		this.Type("click Controls.musicOnBtn\nclick Controls.selectSteering\nclick GamePlay.main\nwait 0.1");
		Assert.True(SoundManager.instance.GetComponent<AudioSource>().enabled);
		Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.False(Controls.isFX);
	}

	[Fact]
	public void LinksOpenTheirPageOrWarnWhenOffline()
	{
		this.Launch();
		Assert.Contains("url: https://studio.example/p/privacy-policy.html", this.Type("click Main.privacyPolicy"));
		// Offline, rateUs opens no page and shows a warning that is gone between 1.9 and 2.1
		// seconds later.
		Assert.DoesNotContain("url:", this.Type("offline\nclick Main.rateUs\nwait 1.9"));
		Assert.NotNull(Driver.Find("internetWarning"));
		this.Type("wait 0.2");
		Assert.Null(Driver.Find("internetWarning"));
	}

	[Fact]
	public void RatingFourStarsOffersTheStoreAndHidesTheRateButton()
	{
		this.Launch();
		// starClicked 2 gives a low rating with the thank-you button; starClicked 3 lights star4
		// but not star5, a four-star rating that offers the rate button.
		this.Type("click Main.showRatePanel\nclick Main.starClicked 2");
		Assert.NotNull(Driver.Find("thankuBtn"));
		this.Type("click Main.starClicked 3");
		Assert.Equal(Color.yellow, Driver.Find("star4").GetComponent<Image>().color);
		Assert.NotEqual(Color.yellow, Driver.Find("star5").GetComponent<Image>().color);
		Assert.NotNull(Driver.Find("rateBtn"));
		Assert.Contains("url: ", this.Type("click Main.rateClicked\nwait 0.3"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
		Assert.Null(Driver.Find("ratePanel"));
		Assert.Null(Driver.Find("rateMain"));
	}

	[Fact]
	public void StoreSwapsTheBackButtonsAndWarnsWithoutAVideo()
	{
		this.Launch();
		this.Type("click Main.showStore");
		Assert.Null(Driver.Find("mainBack"));
		Assert.NotNull(Driver.Find("storeBack"));
		// Offline, the coin video gives nothing; its warning is gone within 1.3 seconds, and
		// closing the store swaps the back buttons again.
		this.Type("offline\nclick Main.reward100Coins");
		Assert.NotNull(Driver.Find("storeWarning"));
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		this.Type("wait 1.3\nclick Main.closeStore");
		Assert.Null(Driver.Find("storeWarning"));
		Assert.NotNull(Driver.Find("mainBack"));
		Assert.Null(Driver.Find("storeBack"));
	}

	[Fact]
	public void InAppRewardsRemoveAdsAndUnlockTheCars()
	{
		this.Launch();
		// The rewards save ADSUNLOCK, own the cars up to Player4 and remove both purchase buttons.
		this.Type("click Main.rewardRemoveAds\nclick Main.rewardUnlockVehicles");
		Assert.Equal(1, PlayerPrefs.GetInt("ADSUNLOCK"));
		Assert.Null(Driver.Find("removeAdsBtn"));
		Assert.Null(Driver.Find("unlockVehiclesBtn"));
		Assert.Equal(1, PlayerPrefs.GetInt("Player4"));
	}

	[Fact]
	public void ProgressSurvivesARestartOfTheProgram()
	{
		Main.isMainOnce = false;
		// Program.Run plays a whole session from a reader against this prefs file, and Launch then
		// starts a second one on the same file, so the new menu can show only what the first
		// saved: 10 coins from one coin, level 2 played, the rating and the unlocked cars.
		Program.Run(new System.IO.StringReader("click Main.selectLevel 2\nwait 7\ntouch Coin1\ntouch Finish\nwait 1\nclick GamePlay.main\nwait 0.1\nclick Main.rateClicked\nclick Main.rewardUnlockVehicles"), this.prefsPath);
		Main.isMainOnce = false;
		Program.Launch(this.prefsPath);
		Assert.Contains("coinTxt = 10", this.Type("show"));
		Assert.Equal(2, PlayerPrefs.GetInt("PlayedLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
		Assert.Equal(1, PlayerPrefs.GetInt("Player3"));
	}
}
