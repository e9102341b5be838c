/*
 * Runs the main menu scene: car choice and purchase with saved coins, level choice, settings,
 * rating and store panels, and the asynchronous load of the gameplay scene. Progress lives in
 * PlayerPrefs under Coins, PlayedLevel, OpenedLevel, Player, the PlayerN ownership flags, Rate and
 * ADSUNLOCK. The flow goes from play to the car panel, from selectCar to the level panel, and then
 * to selectLevel. selectLevel saves the level and loads GamePlay, holding activation back until
 * the loading coroutine releases it. Show methods hide back buttons that their close methods
 * restore, so the two must stay paired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class Main : MonoBehaviour
{
	/// <summary>
	/// Static fields persist across scene loads, so the first-run block in Start runs once per app
	/// session.
	/// </summary>
	public static bool isMainOnce;

	public GameObject mainPanel;
	public GameObject levelPanel, carPanel, loadingPanel, levelImg, quitPanel, quitImg, mainBack, carBack, settingBack;
	public GameObject purchaseBtn, customAdsPanel, selectBtn;
	public GameObject controlPanel, controlImg,guiSound,internetWarning;
	public GameObject bikeAd, carAd, levelDummyPanel;
	public GameObject rateMain,rateDummy,removeAdsBtn,unlockVehiclesBtn,carPriceBtn;

	public GameObject[] locks, cars, levels, levelPanels;
	public Text coinTxt, carPriceTxt;

	public static int totalLevels;

	public static Main instance;

	/// <summary>
	/// carIndex indexes cars, the PlayerN keys and the price table; loadingTime counts the
	/// one-second loading waits.
	/// </summary>
	private int carIndex, loadingTime;
	private AsyncOperation async;

	void Awake()
	{
		instance = this;
		Application.targetFrameRate = 30;
	}

	void Start()
	{
		Time.timeScale = 1;
		totalLevels = levels.Length;
		mainPanel.SetActive(true);
		bikeAd.SetActive(false);
		coinTxt.text = PlayerPrefs.GetInt("Coins").ToString();

		if (!isMainOnce)
		{
			isMainOnce = true;
			Controls.isFX = true;
			Controls.isSound = true;
			// Marks car 0 as owned; its price in _price is 0.
			PlayerPrefs.SetInt("Player0", 1);
			Analytics.CustomEvent("Version_10");
		}

		unlockLevels();
		setRateButton();
		setInAppButton();

		// Resets the chosen car to 0 each time the menu opens; selectCar saves the player's pick
		// later.
		PlayerPrefs.SetInt("Player", 0);
		Ads_Manager.Instance.ShowSmallAdmobBanner();
	}

	private void closeLevelDummyPanel()
	{
		levelDummyPanel.SetActive(false);
	}

	void playGuiSound()
	{
		if (Controls.isFX)
		{
			guiSound.GetComponent<AudioSource>().Play();
		}
	}

	public void play()
	{
		playGuiSound();
		carIndex = 0;
		activateCurrentCar();
		customAdsPanel.SetActive(false);
		// Cancels a pending hide scheduled by selectCar, so the car panel stays open.
		CancelInvoke("deactiveCarPanel");
		carPanel.SetActive(true);
		mainBack.SetActive(false);
		carBack.SetActive(true);
		mainPanel.SetActive(false);
	}

	public void quitGame()
	{
		playGuiSound();
		quitPanel.SetActive(true);
		quitImg.GetComponent<DOTweenAnimation>().DORestart();
	}

	public void quit()
	{
		playGuiSound();
		Application.Quit();
	}

	public void quitNo()
	{
		playGuiSound();
		quitPanel.SetActive(false);
	}

	public void controls()
	{
		playGuiSound();
		customAdsPanel.SetActive(false);
		controlPanel.SetActive(true);
		controlImg.GetComponent<DOTweenAnimation>().DORestart();
		settingBack.SetActive(true);
		mainBack.SetActive(false);
	}

	public void closeControl()
	{
		playGuiSound();
		controlPanel.SetActive(false);
		customAdsPanel.SetActive(true);
		settingBack.SetActive(false);
		mainBack.SetActive(true);
	}

	public void rateUs()
	{
		playGuiSound();

		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.stuntcar");
		}
		else
		{
			internetWarning.SetActive(true);
			internetWarning.GetComponent<DOTweenAnimation>().DORestart();
			Invoke("closeInternetWarning", 2);
		}
	}

	public void moreGames()
	{
		playGuiSound();
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
		}
		else
		{
			internetWarning.SetActive(true);
			internetWarning.GetComponent<DOTweenAnimation>().DORestart();
			Invoke("closeInternetWarning", 2);
		}
	}

	public void privacyPolicy()
	{
		playGuiSound();
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL("https://studio.example/p/privacy-policy.html");
		}
		else
		{
			internetWarning.SetActive(true);
			internetWarning.GetComponent<DOTweenAnimation>().DORestart();
			Invoke("closeInternetWarning", 2);
		}
	}

	void closeInternetWarning()
	{
		internetWarning.SetActive(false);
	}

	public void selectCar()
	{
		playGuiSound();
		int playedLevel = PlayerPrefs.GetInt("PlayedLevel");
		levelPanel.SetActive(true);
		activateCurrentLevelPanel(playedLevel);
		levelImg.GetComponent<DOTweenAnimation>().DORestart();
		// Once every level has been played, PlayedLevel equals totalLevels and there is no
		// next-level button to animate.
		if (playedLevel != totalLevels)
		{
			levels[PlayerPrefs.GetInt("PlayedLevel")].GetComponent<DOTweenAnimation>().DOPlay();
		}
		// The car panel stays behind the level panel for two seconds; backLevelPanel cancels this
		// hide.
		Invoke("deactiveCarPanel", 2);
		carBack.SetActive(false);
		// LevelLoading reads this Player key to pick the car.
		PlayerPrefs.SetInt("Player", carIndex);
	}

	void deactiveCarPanel()
	{
		carPanel.SetActive(false);
	}

	public void backCarPanel()
	{
		playGuiSound();
		mainPanel.SetActive(true);
		carPanel.SetActive(false);
		mainBack.SetActive(true);
		carBack.SetActive(false);
		customAdsPanel.SetActive(true);
	}

	public void nextCar()
	{
		playGuiSound();
		// Wraps around: next from the last car returns to 0, and previous from 0 goes to the last
		// car.
		if (carIndex < cars.Length - 1)
		{
			carIndex++;
		}
		else
		{
			carIndex = 0;
		}
		activateCurrentCar();
	}

	public void previousCar()
	{
		playGuiSound();
		if (carIndex > 0)
		{
			carIndex--;
		}
		else
		{
			carIndex = cars.Length - 1;
		}
		activateCurrentCar();
	}

	public void purchaseCar()
	{
		playGuiSound();
		int tempCoin = PlayerPrefs.GetInt("Coins");
		int pCoin = _price();
		// With enough coins, the price is deducted and PlayerN is set to 1; otherwise the coin
		// text animation restarts and the store opens.
		if (tempCoin >= pCoin)
		{
			PlayerPrefs.SetInt("Player" + carIndex, 1);
			tempCoin = tempCoin - pCoin;
			PlayerPrefs.SetInt("Coins", tempCoin);
			coinTxt.text = tempCoin + string.Empty;
			unlockCar();
		}
		else
		{
			coinTxt.gameObject.GetComponent<DOTweenAnimation>().DORestart();
			showStore();
		}
	}

	void activateCurrentCar()
	{
		foreach (GameObject go in cars)
		{
			go.SetActive(false);
		}
		cars[carIndex].SetActive(true);
		unlockCar();
	}

	void unlockCar()
	{
		// Owned cars show the select button; unowned cars show the purchase button and their
		// price.
		if (PlayerPrefs.GetInt("Player" + carIndex).Equals(1))
		{
			selectBtn.SetActive(true);
			purchaseBtn.SetActive(false);
			carPriceBtn.SetActive(false);
		}
		else
		{
			selectBtn.SetActive(false);
			purchaseBtn.SetActive(true);
			showPrice();
			carPriceBtn.SetActive(true);
		}
		setInAppButton();
	}

	void showPrice()
	{
		carPriceTxt.text = _price() + string.Empty;
	}

	int _price()
	{
		// Indexed by carIndex, so carIndex must stay below 5; car 0 costs 0 and car 4 costs 2000.
		int[] prices = { 0, 350, 700, 1200, 2000 };
		return prices[carIndex];
	}

	void activateCurrentLevelPanel(int playedLevel)
	{
		// Shows the page of ten levels that holds PlayedLevel: 0–9 is page 0, 10–19 page 1, 20–29
		// page 2, and anything higher page 3. For example, 14 shows levelPanels[1].
		if (playedLevel < 10)
		{
			foreach (GameObject go in levelPanels)
			{
				go.SetActive(false);
			}
			levelPanels[0].SetActive(true);
		}
		else if (playedLevel >= 10 && playedLevel < 20)
		{
			foreach (GameObject go in levelPanels)
			{
				go.SetActive(false);
			}
			levelPanels[1].SetActive(true);
		}
		else if (playedLevel >= 20 && playedLevel < 30)
		{
			foreach (GameObject go in levelPanels)
			{
				go.SetActive(false);
			}
			levelPanels[2].SetActive(true);
		}
		else
		{
			foreach (GameObject go in levelPanels)
			{
				go.SetActive(false);
			}
			levelPanels[3].SetActive(true);
		}
	}

	public void selectLevel(int _level)
	{
		playGuiSound();
		// LevelLoading subtracts 1 from this value, so level buttons pass one-based numbers.
		PlayerPrefs.SetInt("OpenedLevel", _level);
		loadingPanel.SetActive(true);
		// The coroutine reads async only after its first one-second wait, by which time the next
		// line has set it.
		StartCoroutine(loading());
		async = SceneManager.LoadSceneAsync("GamePlay");
		// Holds the loaded scene back until loading() sets this to true.
		async.allowSceneActivation = false;
		PlayerPrefs.SetInt("LevelAnalytics", 0);
		Ads_Manager.Instance.ShowInterstitial();
	}

	public void backLevelPanel()
	{
		playGuiSound();
		CancelInvoke("deactiveCarPanel");
		carPanel.SetActive(true);
		levelPanel.SetActive(false);
		carBack.SetActive(true);
	}

	void unlockLevels()
	{
		int _playedLevel = PlayerPrefs.GetInt("PlayedLevel");
		// Hides the locks below PlayedLevel, so 3 hides locks 0, 1 and 2; index totalLevels - 1 is
		// skipped, so the last lock is never hidden here.
		for (int i = 0; i < _playedLevel; i++)
		{
			if (i != (totalLevels - 1))
			{
				locks[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Pages forward: shows levelPanels[index] and hides the page before it, so index must be at
	/// least 1; previousPanel reverses this.
	/// </summary>
	public void nextPanel(int index)
	{
		levelPanels[index].SetActive(true);
		levelPanels[index - 1].SetActive(false);
	}

	public void previousPanel(int index)
	{
		levelPanels[index].SetActive(false);
		levelPanels[index - 1].SetActive(true);
	}

	public void callLoading()
	{
		loadingTime = 0;
		StartCoroutine(loading());
	}

	/// <summary>
	/// Restarts itself every second while loadingTime is 3 or less, then lets the scene activate.
	/// Starting from 0, the count runs 1, 2, 3, 4, so activation comes after five seconds.
	/// </summary>
	IEnumerator loading()
	{
		yield return new WaitForSeconds(1);
		if (loadingTime <= 3)
		{
			loadingTime++;
			StartCoroutine(loading());
		}
		else
		{
			async.allowSceneActivation = true;
		}
	}

	//rate panel functions

	public GameObject ratePanel, rateImg, dummyColor, rateBtn, thankuBtn,warning,closeBtn;
	public GameObject[] stars;

	public void showRatePanel()
	{
		ratePanel.SetActive(true);
		rateImg.GetComponent<DOTweenAnimation>().DORestart();
		closeBtn.SetActive(true);
		closeBtn.GetComponent<DOTweenAnimation>().DORestart();
		setStarColors(-1);
	}

	public void enableCloseBtn()
	{
		closeBtn.GetComponent<Button>().interactable = true;
	}

	public void starClicked(int starNumber)
	{
		setStarColors(starNumber);
	}

	/// <summary>
	/// Greys every star with dummyColor, then colours stars 0 through starNumber yellow. Index 3 or
	/// above, which is four stars, shows the rate button; fewer stars show thank-you. A value of -1
	/// leaves all stars grey and hides both buttons.
	/// </summary>
	void setStarColors(int starNumber)
	{
		foreach (GameObject gm in stars)
		{
			gm.GetComponent<Image>().color = dummyColor.GetComponent<Image>().color;
		}

		if (starNumber >= 0)
		{
			for (int i = 0; i <= starNumber; i++)
			{
				stars[i].GetComponent<Image>().color = Color.yellow;
			}
			if (starNumber >= 3)
			{
				rateBtn.SetActive(true);
				thankuBtn.SetActive(false);
			}
			else
			{
				rateBtn.SetActive(false);
				thankuBtn.SetActive(true);
			}
		}
		else
		{
			rateBtn.SetActive(false);
			thankuBtn.SetActive(false);
		}
	}

	public void rateClicked()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.stuntcar");
			// Rate set to 1 makes setRateButton swap the main rate button for its dummy.
			PlayerPrefs.SetInt("Rate", 1);
			Invoke("closeRatePanel", 0.2f);
		}
		else
		{
			warning.SetActive(true);
			Invoke("closeRatePanel", 1.5f);
		}

	}

	public void thankuClicked()
	{
		PlayerPrefs.SetInt("Rate", 1);
		closeRatePanel();
	}

	public void closeRatePanel()
	{
		// Hides the offline warning if rateClicked showed it, then refreshes the rate button from
		// the saved flag.
		if (warning.activeInHierarchy)
		{
			warning.SetActive(false);
		}
		setRateButton();
		ratePanel.SetActive(false);
	}

	void setRateButton()
	{
		if (PlayerPrefs.GetInt("Rate") == 1)
		{
			rateMain.SetActive(false);
			rateDummy.SetActive(true);
		}
		else
		{
			rateMain.SetActive(true);
			rateDummy.SetActive(false);
		}
	}

	// store in-app purchase
	public GameObject storePanel,storeBack,storeImg,storeBtn,storeWarning;
	/// <summary>
	/// Blocks repeated video taps; it is cleared one second after a request, or at once when
	/// offline.
	/// </summary>
	bool clickCoin = true;

	public void showStore()
	{
		storePanel.SetActive(true);
		storeImg.GetComponent<DOTweenAnimation>().DORestart();
		// Hides the back button of whichever panel is underneath; closeStore checks the same
		// panels in the same order to restore it.
		if (carPanel.activeInHierarchy)
		{
			carBack.SetActive(false);
		}else if (controlPanel.activeInHierarchy)
		{
			settingBack.SetActive(false);
		}
		else
		{
			mainBack.SetActive(false);
		}
		storeBack.SetActive(true);
		customAdsPanel.SetActive(false);
		storeBtn.SetActive(false);
	}

	public void closeStore()
	{
		storePanel.SetActive(false);
		if (carPanel.activeInHierarchy)
		{
			carBack.SetActive(true);
		}else if (controlPanel.activeInHierarchy)
		{
			settingBack.SetActive(true);
		}
		else
		{
			// Only on the main screen does the custom ads panel come back.
			mainBack.SetActive(true);
			customAdsPanel.SetActive(true);
		}
		storeBack.SetActive(false);
		storeBtn.SetActive(true);
	}

	public void reward100Coins()
	{
		if (clickCoin)
		{
			clickCoin = false;
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				// clickCoin is re-enabled after one second, whatever the ad does.
				Invoke("enableVideoBtn", 1);
				// The flags tell the ad manager that this reward came from the store button; a level's
				// flag left set would be tested first.
				Ads_Manager.Instance.respawnReward = false;
				Ads_Manager.Instance.coinsReward = false;
				Ads_Manager.Instance.storeReward = true;
				Ads_Manager.Instance.ShowUnityRewardedVideoAd();
			}
			else
			{
				showStoreWarning();
			}
			
		}
	}

	public void showStoreWarning()
	{
		storeWarning.SetActive(true);
		Invoke("closeStoreWarning", 1.2f);
		clickCoin = true;
	}

	void closeStoreWarning()
	{
		storeWarning.SetActive(false);
	}

	void enableVideoBtn()
	{
		clickCoin = true;
	}

	public void rewardCoinsStore()
	{
		rewardCoins(100);
	}

	public void rewardRemoveAds()
	{
		PlayerPrefs.SetInt("ADSUNLOCK",1);
		Ads_Manager.Instance.HideSmallOnRemoveAds();
		Ads_Manager.Instance.HideLargeOnRemoveAd();
		removeAdsBtn.SetActive(false);
	}

	public void rewardUnlockVehicles()
	{
		// Starts at 1 because car 0 is marked owned on first run.
		for (int i = 1; i < cars.Length; i++)
		{
			PlayerPrefs.SetInt("Player" + i, 1);
		}
		unlockVehiclesBtn.SetActive(false);
	}

	void setInAppButton()
	{
		if(PlayerPrefs.GetInt("ADSUNLOCK") == 1)
		{
			removeAdsBtn.SetActive(false);
		}

		bool unlockVehicleBool = false;
		// The unlock-all button hides only when every car from index 1 up is owned; the first
		// unowned car stops the check, and with one car the loop never runs.
		for (int i = 1; i < cars.Length; i++)
		{
			if(!PlayerPrefs.GetInt("Player" + i).Equals(1)){
				unlockVehicleBool = false;
				break;
			}
			else
			{
				unlockVehicleBool = true;
			}
		}
		if (unlockVehicleBool)
		{
			unlockVehiclesBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Adds reward to the saved coins and refreshes the label; rewardCoinsStore passes 100.
	/// </summary>
	public void rewardCoins(int reward)
	{
		int temp = PlayerPrefs.GetInt("Coins");
		temp = temp + reward;
		PlayerPrefs.SetInt("Coins", temp);
		coinTxt.text = temp + string.Empty;
	}


}
