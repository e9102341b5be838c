/*
 * Runs the in-level interface: pause, controls, failure, the respawn countdown, level advance,
 * rating and coin rewards. Pausing sets Time.timeScale to 0.001, and resume, closeControls and
 * main set it back to 1. The coin count lives in the static collectableValue, which the pickup
 * trigger raises, and each point is worth 10 coins on screen and when saved. Failure goes through
 * showRespawnPanel, whose countdown either ends in levelFailed or is cut short by respawnClicked,
 * which hands the outcome to the ad manager's rewarded video.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Resets the static count, because it would otherwise carry over when restart or nextLevel
	/// reloads the scene.
	/// </summary>
	private void Start()
	{
		GamePlay.instance = this;
		GamePlay.collectableValue = 0;
		this.collectableTxt.text = GamePlay.collectableValue.ToString();
	}

	private void playGuiSound()
	{
		if (Controls.isFX)
		{
			this.guiSound.Play();
		}
	}

	/// <summary>
	/// Shows collectableValue times 10, so the third coin displays 30.
	/// </summary>
	public void setCollectableValue()
	{
		if (Controls.isFX)
		{
			this.coinSound.GetComponent<AudioSource>().PlayOneShot(this.coin);
		}
		this.collectableTxt.text = (GamePlay.collectableValue * 10).ToString();
	}

	/// <summary>
	/// A timeScale of 0.001 nearly stops scaled time without reaching 0. The DOTween animations are
	/// restarted so the panel plays its entry each time it opens.
	/// </summary>
	public void pause()
	{
		this.playGuiSound();
		this.gamePlay.SetActive(false);
		this.lvlNumberPause.text = PlayerPrefs.GetInt("OpenedLevel").ToString();
		this.pausePanel.SetActive(true);
		this.pauseImg.SetActive(true);
		this.pauseImg.GetComponent<DOTweenAnimation>().DORestart(false);
		foreach (GameObject pauseBtn in this.pauseBtns)
		{
			pauseBtn.GetComponent<DOTweenAnimation>().DORestart(false);
		}
		this.customAdsPanel.SetActive(true);
		Time.timeScale = 0.001f;
		Ads_Manager.Instance.Show_Unity_Admob();
	}

	public void resume()
	{
		this.playGuiSound();
		this.gamePlay.SetActive(true);
		this.pausePanel.SetActive(false);
		this.pauseImg.SetActive(false);
		this.customAdsPanel.SetActive(false);
		Time.timeScale = 1f;
	}

	/// <summary>
	/// dummyPanel is activated before the active scene starts reloading asynchronously.
	/// </summary>
	public void restart()
	{
		if (this.winSound.activeInHierarchy)
		{
			this.winSound.SetActive(false);
		}
		this.playGuiSound();
		this.dummyPanel.SetActive(true);
		SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Time scale goes back to 1 first, because the pause and fail screens that lead here leave it
	/// at 0.001. allowSceneActivation keeps its default, so Main activates as soon as it loads.
	/// </summary>
	public void main()
	{
		if (this.winSound.activeInHierarchy)
		{
			this.winSound.SetActive(false);
		}
		this.playGuiSound();
		Time.timeScale = 1f;
		this.loadingPanel.SetActive(true);
		this.customAdsPanel.SetActive(false);
		this.sync = SceneManager.LoadSceneAsync("Main");
	}

	private IEnumerator loading()
	{
		yield return new WaitForSeconds(1f);
		if (this.loadingTime > 3)
		{
			this.sync.allowSceneActivation = true;
			yield break;
		}
		this.loadingTime++;
		base.StartCoroutine(this.loading());
	}

	/// <summary>
	/// When OpenedLevel equals Main.totalLevels, the last level is done and the rating panel opens.
	/// Otherwise the next level number is saved and the same scene reloads with it.
	/// </summary>
	public void nextLevel()
	{
		this.playGuiSound();
		if (this.winSound.activeInHierarchy)
		{
			this.winSound.SetActive(false);
		}
		int openedLevel = PlayerPrefs.GetInt("OpenedLevel");
		if (openedLevel != Main.totalLevels)
		{
			PlayerPrefs.SetInt("OpenedLevel", openedLevel + 1);
			this.dummyPanel.SetActive(true);
			this.restart();
			return;
		}
		this.showWinRatePanel();
	}

	public void respawnOnBtn(GameObject btn)
	{
		this.playGuiSound();
		LevelLoading.instance.respawnPlayer();
	}

	/// <summary>
	/// failSound plays only when music is on (isSound, not isFX). The start panel is hidden and
	/// time is slowed before progress is reported and an ad is requested.
	/// </summary>
	public void levelFailed()
	{
		if (Controls.isSound)
		{
			this.failSound.SetActive(true);
		}
		LevelLoading.instance.startPanel.SetActive(false);
		this.lvlNumberFail.text = PlayerPrefs.GetInt("OpenedLevel").ToString();
		this.failPanel.SetActive(true);
		this.customAdsPanel.SetActive(true);
		Time.timeScale = 0.001f;
		LevelLoading.instance.levelProgressionAnalytics(3);
		Ads_Manager.Instance.Show_Unity_Admob();
	}

	/// <summary>
	/// Starts the countdown: the first tick comes after 2 s and later ticks come once per second,
	/// each adding 0.2 to the fill, while the player stays frozen.
	/// </summary>
	public void showRespawnPanel()
	{
		this.gamePlay.SetActive(false);
		this.respawnPanel.SetActive(true);
		this.timer = 0;
		this.respawnTimerBtn.GetComponent<Image>().fillAmount = 0f;
		this.isRoutine = true;
		LevelLoading.instance.freezePlayer();
		this.respawnRoutine = base.StartCoroutine(this.respawnTimerRoutine(2f));
	}

	/// <summary>
	/// The pending tick is stopped before the rewarded video is requested, so the countdown cannot
	/// call levelFailed while the ad runs; clearing isRoutine also keeps a tick that already fired
	/// from scheduling the next one.
	/// </summary>
	public void respawnClicked()
	{
		this.isRoutine = false;
		base.StopCoroutine(this.respawnRoutine);
		Ads_Manager.Instance.respawnReward = true;
		Ads_Manager.Instance.coinsReward = false;
		Ads_Manager.Instance.ShowUnityRewardedVideoAd();
	}

	/// <summary>
	/// Ticks at 2, 3, 4, 5 and 6 s raise timer to 5 and the fill to 1.0, and the fifth tick closes
	/// the panel and fails the level. The waits use scaled time, so the countdown nearly stops if
	/// timeScale is 0.001.
	/// </summary>
	private IEnumerator respawnTimerRoutine(float wait)
	{
		yield return new WaitForSeconds(wait);
		this.respawnTimerBtn.GetComponent<Image>().fillAmount += 0.2f;
		this.timer++;
		if (this.timer < 5)
		{
			if (this.isRoutine)
			{
				this.respawnRoutine = base.StartCoroutine(this.respawnTimerRoutine(1f));
			}
		}
		else
		{
			this.respawnTimerBtn.GetComponent<Image>().fillAmount = 1f;
			this.respawnPanel.SetActive(false);
			this.levelFailed();
		}
	}

	public void openControls()
	{
		if (this.winSound.activeInHierarchy)
		{
			this.winSound.SetActive(false);
		}
		this.playGuiSound();
		this.controlPanel.SetActive(true);
		this.controlImg.GetComponent<DOTweenAnimation>().DORestart(false);
		Time.timeScale = 0.001f;
	}

	public void closeControls()
	{
		this.playGuiSound();
		this.controlPanel.SetActive(false);
		Time.timeScale = 1f;
	}

	private void stopTime()
	{
		Time.timeScale = 0.001f;
	}

	/// <summary>
	/// isControlsSet makes this run once per scene instance; it sets each control image to 70%
	/// opacity.
	/// </summary>
	public void setControlsOpacity()
	{
		if (!this.isControlsSet)
		{
			foreach (GameObject controlBtn in this.controlBtns)
			{
				Color color = controlBtn.GetComponent<Image>().color;
				color.a = 0.7f;
				controlBtn.GetComponent<Image>().color = color;
			}
			this.isControlsSet = true;
		}
	}

	private void showWinRatePanel()
	{
		this.winRatePanel.SetActive(true);
	}

	public void starClicked(int starNumber)
	{
		this.setStarColors(starNumber);
	}

	/// <summary>
	/// starNumber is a zero-based index. Every star is reset to dummyColor, then stars 0 to
	/// starNumber turn yellow, so 2 lights three stars. An index of 3 or more shows the rate
	/// button; a lower index shows the thank-you button.
	/// </summary>
	private void setStarColors(int starNumber)
	{
		foreach (GameObject star in this.stars)
		{
			star.GetComponent<Image>().color = this.dummyColor.GetComponent<Image>().color;
		}
		for (int j = 0; j <= starNumber; j++)
		{
			this.stars[j].GetComponent<Image>().color = Color.yellow;
		}
		if (starNumber >= 3)
		{
			this.rateBtn.SetActive(true);
			this.thankuBtn.SetActive(false);
			return;
		}
		this.rateBtn.SetActive(false);
		this.thankuBtn.SetActive(true);
	}

	/// <summary>
	/// With a connection, this opens the store page, saves Rate as 1 and returns to Main after 0.2
	/// s of real time. Without one, it shows the warning for 1 s and still returns to Main.
	/// </summary>
	public void rateGame()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.gf.real.car.impossible.apps");
			PlayerPrefs.SetInt("Rate", 1);
			base.StartCoroutine(this.internetWarning(0.2f));
			return;
		}
		this.internetWarningImg.SetActive(true);
		base.StartCoroutine(this.internetWarning(1f));
	}

	public void thankuClicked()
	{
		PlayerPrefs.SetInt("Rate", 1);
		this.main();
	}

	/// <summary>
	/// Waits in real time, so the delay is not stretched when timeScale is 0.001.
	/// </summary>
	private IEnumerator internetWarning(float wait)
	{
		yield return new WaitForSecondsRealtime(wait);
		this.main();
	}

	/// <summary>
	/// The button is disabled for 1 s of real time to block repeat taps, and doubleCoinBtn is
	/// remembered so rewardCoins can hide it once the reward is given.
	/// </summary>
	public void doubleReward(Button btn)
	{
		Ads_Manager.Instance.respawnReward = false;
		Ads_Manager.Instance.coinsReward = true;
		btn.interactable = false;
		this.doubleCoinBtn = btn.gameObject;
		base.StartCoroutine(this.enableCoinsBtn(btn));
		Ads_Manager.Instance.ShowUnityRewardedVideoAd();
	}

	public void coinsWarning()
	{
		this.coinsWarningImg.SetActive(true);
		base.StartCoroutine(this.closeCoinsWarning());
	}

	private IEnumerator closeCoinsWarning()
	{
		yield return new WaitForSecondsRealtime(1f);
		this.coinsWarningImg.SetActive(false);
	}

	private IEnumerator enableCoinsBtn(Button btn)
	{
		yield return new WaitForSecondsRealtime(1f);
		btn.interactable = true;
	}

	/// <summary>
	/// For example, 7 coins earn 70, and the win text shows 140. The win already saved 70, so only
	/// the extra 70 (140 / 2) is added to Coins.
	/// </summary>
	public void rewardCoins()
	{
		int doubledCoins = GamePlay.collectableValue * 10;
		doubledCoins *= 2;
		this.coinTxtWin.text = doubledCoins + string.Empty;
		int coins = PlayerPrefs.GetInt("Coins");
		coins += doubledCoins / 2;
		PlayerPrefs.SetInt("Coins", coins);
		this.coinsTxt.text = coins + string.Empty;
		this.doubleCoinBtn.SetActive(false);
	}

	public GameObject pausePanel;

	public GameObject failPanel;

	public GameObject winPanel;

	public GameObject gamePlay;

	public GameObject pauseImg;

	public GameObject controlPanel;

	public GameObject controlImg;

	public GameObject winSound;

	public GameObject failSound;

	public GameObject coinSound;

	public GameObject loadingPanel;

	public GameObject respawnPanel;

	public GameObject respawnTimerBtn;

	public GameObject videoNotAvailable;

	public GameObject dummyPanel;

	public GameObject customAdsPanel;

	public GameObject winRatePanel;

	public GameObject internetWarningImg;

	public GameObject coinsWarningImg;

	public GameObject[] pauseBtns;

	public GameObject[] controlBtns;

	public Text lvlNumberFail;

	public Text lvlNumberPause;

	public Text coinsTxt;

	public AudioClip coin;

	public AudioClip fireWork;

	public AudioSource guiSound;

	public Text collectableTxt;

	/// <summary>
	/// Coins picked up in the current level; multiply by 10 for their value.
	/// </summary>
	public static int collectableValue;

	public static GamePlay instance;

	private bool isControlsSet;

	private int loadingTime;

	private AsyncOperation sync;

	private Coroutine respawnRoutine;

	private int timer;

	private bool isRoutine;

	public GameObject rateBtn;

	public GameObject thankuBtn;

	public GameObject dummyColor;

	public GameObject[] stars;

	public Text coinTxtWin;

	private GameObject doubleCoinBtn;
}
