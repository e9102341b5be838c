/*
 * Plays levels through typed commands and checks what the gameplay scene holds afterwards: road
 * and chosen car, coin pickup, checkpoint respawns, the fail countdown, the win panel with saved
 * progress, pause, restart and menu, the rate panel after the last level, control settings and the
 * follow camera. Each test starts with StartLevel or Launch on its own prefs file, uses wait
 * commands to pass the loading, intro and panel timers, and then checks objects through
 * Driver.Find, time scale and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void ALevelStartsWithItsRoadTheChosenCarAndTheDrivingControls()
	{
		// Player2=1 makes car2 owned; two nextCar clicks from car0 reach it, and the analytics
		// line for it reads Player3, one above its index.
		this.Launch("Player2=1");
		this.Type("click Main.play\nclick Main.nextCar\nclick Main.nextCar\nclick Main.selectCar");
		string printed = this.Type("click Main.selectLevel 5\nwait 7\nshow");
		Assert.Contains("analytics: LevelStart 5", printed);
		Assert.Contains("analytics: Player3", printed);
		Assert.Contains("levelTxt = 5", printed);
		Assert.Contains("road: road2", printed);
		Assert.Contains("car: car2 at (0, 1, 0)", printed);
		Assert.NotNull(Driver.Find("gamePlay"));
		Assert.Null(Driver.Find("demoPanel"));
	}

	[Fact]
	public void TheFirstLevelFliesTheIntroThenShowsTheChosenSteeringAndTheDemo()
	{
		this.Launch();
		// Seven seconds after selecting level 1 its intro camera is still up, and five more
		// seconds reach driving, which is why StartLevel waits 12 for level 1.
		this.Type("click Main.controls\nclick Controls.selectSteering\nclick Main.selectLevel 1\nwait 7");
		Assert.NotNull(Driver.Find("startCam"));
		Assert.Null(Driver.Find("gamePlay"));
		this.Type("wait 5");
		Assert.Null(Driver.Find("startCam"));
		Assert.NotNull(Driver.Find("steering"));
		// Steering was chosen in the menu, so the wheel shows and the left button does not.
		Assert.Null(Driver.Find("leftBtn"));
		Assert.NotNull(Driver.Find("demoPanel"));
		this.Type("click LevelLoading.closeDemo");
		Assert.Null(Driver.Find("demoPanel"));
	}

	[Fact]
	public void ACoinCountsTenAndIsGoneHalfASecondLater()
	{
		this.StartLevel(2);
		this.Type("touch Coin1");
		// A touched coin stops rendering at once, but it stays in the scene until about half a
		// second later.
		Assert.False(Driver.Find("Coin1").GetComponent<MeshRenderer>().enabled);
		// Two coins at 10 each give 20.
		Assert.Contains("collectableTxt = 20", this.Type("touch Coin2\nshow"));
		Assert.NotNull(Driver.Find("coinEffect"));
		this.Type("wait 0.6");
		Assert.Null(Driver.Find("Coin1"));
		Assert.Null(Driver.Find("Coin2"));
	}

	[Fact]
	public void FallsRespawnAtTheCheckpointThenOpenTheRespawnPanelThenFail()
	{
		this.StartLevel(2);
		// With no checkpoint touched, a fall returns the car to z 0; after the checkpoint, a fall
		// returns it to z 200 within a second.
		Assert.Contains("car: car0 at (0, 1, 0)", this.Type("touch Fall\nshow"));
		Assert.Contains("car: car0 at (0, 1, 200)", this.Type("touch CheckPoint\ntouch Fall\nwait 1\nshow"));
		Assert.Null(Driver.Find("flag"));
		// The third fall opens the respawn panel; it is still up after 5.5 seconds, and the level
		// has failed by 6.1.
		this.Type("touch Fall\nwait 5.5");
		Assert.NotNull(Driver.Find("respawnPanel"));
		Assert.Contains("analytics: LevelFail 2", this.Type("wait 0.6"));
		Assert.Null(Driver.Find("respawnPanel"));
		Assert.NotNull(Driver.Find("failPanel"));
	}

	[Fact]
	public void AFourthFallFailsTheLevel()
	{
		this.StartLevel(2);
		// The free respawn after the third fall leaves no retry, so the fourth fall fails the
		// level at once.
		this.Type("touch Fall\ntouch Fall\ntouch Fall\nclick GamePlay.respawnOnBtn");
		Assert.Contains("analytics: LevelFail 2", this.Type("touch Fall"));
	}

	[Fact]
	public void RespawnWithoutAVideoWarnsAndStopsTheCountdown()
	{
		this.StartLevel(2);
		// Offline, the respawn video can't play: a warning shows and the countdown stops, so no
		// LevelFail is printed even 7 seconds later, and the free respawn still returns the car to
		// the start.
		this.Type("offline\ntouch Fall\ntouch Fall\ntouch Fall\nclick GamePlay.respawnClicked");
		Assert.NotNull(Driver.Find("videoNotAvailable"));
		Assert.DoesNotContain("LevelFail", this.Type("wait 7"));
		Assert.Null(Driver.Find("videoNotAvailable"));
		this.Type("click GamePlay.respawnOnBtn");
		Assert.Contains("car: car0 at (0, 1, 0)", this.Type("show"));
	}

	[Fact]
	public void AFailedLevelShowsItsNumberAndSlowsTime()
	{
		this.StartLevel(3);
		this.Type("touch Fall\ntouch Fall\ntouch Fall\ntouch Fall");
		Assert.Contains("lvlNumberFail = 3", this.Type("show"));
		Assert.NotNull(Driver.Find("failSound"));
		// The fail panel sets the time scale to 0.001 rather than zero, the same value that the
		// pause and controls panels set.
		Assert.Equal(0.001f, Time.timeScale);
	}

	[Fact]
	public void TheFinishShowsTheWinPanelAndSavesTheProgress()
	{
		// Two coins make 20, which added to the saved 100 gives 120, and PlayedLevel rises from 3
		// to 4.
		this.StartLevel(4, "PlayedLevel=3 Coins=100");
		string printed = this.Type("touch Coin1\ntouch Coin3\ntouch Finish\nwait 0.2\nshow");
		Assert.Contains("analytics: LevelComplete 4", printed);
		Assert.Contains("lvlNumberWin = 4", printed);
		Assert.Contains("coinTxtWin = 20", printed);
		Assert.Contains("coinsTxt = 120", printed);
		Assert.Equal(4, PlayerPrefs.GetInt("PlayedLevel"));
		Assert.Equal(120, PlayerPrefs.GetInt("Coins"));
		Assert.NotNull(Driver.Find("winSound"));
		// On a win the follow camera is turned off and the main camera takes the finish camera's
		// position.
		Assert.False(Driver.Find("mainCam").GetComponent<RCC_Camera>().enabled);
		Assert.Equal(Driver.Find("finishCam").transform.position, Driver.Find("mainCam").transform.position);
	}

	[Fact]
	public void ReplayingAnEarlierLevelKeepsPlayedLevel()
	{
		// PlayedLevel is not lowered: finishing level 2 leaves the saved 5.
		this.StartLevel(2, "PlayedLevel=5");
		this.Type("touch Finish\nwait 0.2");
		Assert.Equal(5, PlayerPrefs.GetInt("PlayedLevel"));
	}

	[Fact]
	public void DoubleCoinsWithoutAVideoWarnsForASecond()
	{
		this.StartLevel(2);
		// One coin before the finish saves 10, and the failed doubling must leave that total
		// unchanged.
		this.Type("offline\ntouch Coin1\ntouch Finish\nwait 0.2\nclick GamePlay.doubleReward doubleCoinBtn");
		Assert.NotNull(Driver.Find("coinsWarningImg"));
		Assert.False(Driver.Find("doubleCoinBtn").GetComponent<Button>().interactable);
		// The warning and the disabled button last between 1 and 1.1 seconds.
		this.Type("wait 1.1");
		Assert.Null(Driver.Find("coinsWarningImg"));
		Assert.True(Driver.Find("doubleCoinBtn").GetComponent<Button>().interactable);
		Assert.Equal(10, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void PauseResumeRestartAndMenu()
	{
		this.StartLevel(2);
		Assert.Contains("lvlNumberPause = 2", this.Type("click GamePlay.pause\nshow"));
		Assert.Equal(0.001f, Time.timeScale);
		this.Type("click GamePlay.resume");
		Assert.Null(Driver.Find("pausePanel"));
		Assert.Equal(1f, Time.timeScale);
		// Restart reloads the level, so the taken coin is back and LevelStart is printed again.
		Assert.Contains("analytics: LevelStart 2", this.Type("touch Coin1\nclick GamePlay.restart\nwait 0.1"));
		Assert.NotNull(Driver.Find("Coin1"));
		this.Type("click GamePlay.main\nwait 0.1");
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void NextLevelOpensTheFollowingOneAndAfterTheLastTheRatePanel()
	{
		this.StartLevel(2);
		Assert.Contains("analytics: LevelStart 3", this.Type("touch Finish\nwait 0.2\nclick GamePlay.nextLevel\nwait 0.1"));
		// Level 40 is the last, so nextLevel opens the rate panel instead of loading another;
		// rating there saves Rate as 1 and returns to the menu.
		this.StartLevel(40);
		this.Type("touch Finish\nwait 0.2\nclick GamePlay.nextLevel");
		Assert.NotNull(Driver.Find("winRatePanel"));
		Assert.Contains("url: ", this.Type("click GamePlay.starClicked 4\nclick GamePlay.rateGame\nwait 0.3"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ThankYouOnTheLastLevelReturnsToTheMenu()
	{
		this.StartLevel(40);
		this.Type("touch Finish\nwait 0.2\nclick GamePlay.nextLevel\nclick GamePlay.thankuClicked\nwait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ControlsSlowTimeAndOpacityIsSetOnce()
	{
		this.StartLevel(2);
		this.Type("click GamePlay.openControls");
		Assert.Equal(0.001f, Time.timeScale);
		this.Type("click GamePlay.closeControls\nclick GamePlay.setControlsOpacity");
		Assert.Equal(1f, Time.timeScale);
		// setControlsOpacity gives the control button an alpha of 0.7.
		Assert.Equal(0.7f, Driver.Find("controlBtn1").GetComponent<Image>().color.a);
	}

	[Fact]
	public void TheContainerLowersTheFollowCamera()
	{
		this.StartLevel(2);
		this.Type("touch Container");
		// Inside the container the follow camera height drops to 1, and leaving it restores 3.
		Assert.Equal(1f, Driver.Find("mainCam").GetComponent<RCC_Camera>().height);
		this.Type("leave Container");
		Assert.Equal(3f, Driver.Find("mainCam").GetComponent<RCC_Camera>().height);
	}
}
