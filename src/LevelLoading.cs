/*
 * Sets up a gameplay level from saved choices and runs its intro camera, win shot, respawns and
 * analytics events. Awake turns the saved level number into a zero-based index and picks the road
 * texture through the LevelsData asset. Start then activates that level, places the chosen car on
 * the level's start cube and begins the intro. Level 1 gets a camera flight along startAnimCubes
 * before the controls appear, while later levels get only a short panel animation. The static
 * instance is assigned in Start, and respawnPlayer uses the static checkPoint whenever it is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class LevelLoading : MonoBehaviour
{
	public GameObject[] levels;
	public GameObject[] startCubes;
	public GameObject[] startAnimCubes;
	public GameObject[] playerCars;
	public Material roadMat;
	public Texture[] roadTexture;
	public GameObject mainCam, mainCamSub,startCam;
	public GameObject startPanel;
	public GameObject levelTxt;
	public GameObject demoPanel,leftBtn,rightBtn,steering;

	/// <summary>
	/// Static, so it is shared by every script; when null, respawnPlayer falls back to the level's
	/// start cube.
	/// </summary>
	public static Transform checkPoint;

	/// <summary>
	/// Holds one one-based road texture number per level index.
	/// </summary>
	public LevelsData levelRoad;

	private GameObject player;
	private float dist;
	/// <summary>
	/// openedLevel is the zero-based level index, playerCar indexes playerCars, and startIndex is
	/// the intro cube the camera is flying toward.
	/// </summary>
	private int openedLevel, playerCar, startIndex;

	public static LevelLoading instance;

	void Awake()
	{
		Application.targetFrameRate = 60;

		openedLevel = PlayerPrefs.GetInt("OpenedLevel");
		// The saved value is one-based, so level 1 becomes index 0 for levels, startCubes and
		// levelRoad.
		openedLevel = openedLevel - 1;
		// Texture numbers are one-based too: a levelRoad value of 2 selects roadTexture[1]; this
		// runs in Awake, before Start activates the level object.
		int texIndex = levelRoad.levelRoad[openedLevel] - 1;
		roadMat.mainTexture = roadTexture[texIndex];

	}

	void Start()
	{
		// instance is assigned here rather than in Awake.
		instance = this;
		// Restores normal game speed on every level load, whatever value a previous scene left
		// behind.
		Time.timeScale = 1;
		playerCar = PlayerPrefs.GetInt("Player");
		levels[openedLevel].SetActive(true);
		// Shows the one-based number, so index 4 displays 5.
		levelTxt.GetComponent<Text>().text = (openedLevel + 1).ToString();
		loadPlayer();
		// Argument 1 selects the LevelStart event.
		levelProgressionAnalytics(1);
	}

	void loadPlayer()
	{
		// The car objects already exist in the scene; the saved index picks which one is moved and
		// enabled.
		player = playerCars[playerCar];
		// Copies the start cube's pose; respawnPlayer repeats this when no checkpoint is set.
		player.transform.position = new Vector3(startCubes[openedLevel].transform.position.x, startCubes[openedLevel].transform.position.y, startCubes[openedLevel].transform.position.z);
		player.transform.eulerAngles = new Vector3(startCubes[openedLevel].transform.eulerAngles.x, startCubes[openedLevel].transform.eulerAngles.y, startCubes[openedLevel].transform.eulerAngles.z);
		player.SetActive(true);

		// Only the first level plays the camera flight; the others go through enableStartCam.
		if (openedLevel == 0)
		{
			playStartAnim();
		}
		else
		{
			StartCoroutine(enableStartCam());
		}

		mainCam.SetActive(true);

		// Car 0 sends no event; cars 1 to 3 send Player2 to Player4.
		if (playerCar == 1)
		{
			player2Analytics();
		}else if (playerCar == 2)
		{
			player3Analytics();
		}else if (playerCar == 3)
		{
			player4Analytics();
		}


	}

	/// <summary>
	/// Puts startCam on the first intro cube and raises startIndex from 0 to 1, so that moveCam,
	/// after a one-second pause, flies toward the second cube.
	/// </summary>
	void playStartAnim()
	{
		startCam.transform.position = startAnimCubes[0].transform.position;
		startCam.transform.eulerAngles = startAnimCubes[0].transform.eulerAngles;
		startCam.SetActive(true);
		startIndex++;
		StartCoroutine(moveCam(1));
	}

	/// <summary>
	/// Each step moves startCam at most 30 units per second of frame time toward
	/// startAnimCubes[startIndex], then starts a fresh copy of itself instead of looping. Within
	/// 0.5 units of a cube it targets the next one. After the last cube it shows the start panel,
	/// switches to the main sub-camera, turns on gameplay and shows the steering controls.
	/// </summary>
	IEnumerator moveCam(float wait)
	{
		yield return new WaitForSeconds(wait);
		dist = Vector3.Distance(startCam.transform.position, startAnimCubes[startIndex].transform.position);
		if (dist > 0.5f)
		{
			// MoveTowards never overshoots, so the distance eventually drops below 0.5 and the
			// camera moves on to the next cube.
			startCam.transform.position = Vector3.MoveTowards(startCam.transform.position, startAnimCubes[startIndex].transform.position, Time.deltaTime * 30);
			yield return new WaitForSeconds(0.001f);
			StartCoroutine(moveCam(0));

		}
		else
		{

			if (startIndex < startAnimCubes.Length - 1)
			{
				startIndex++;
				yield return new WaitForSeconds(0.001f);
				StartCoroutine(moveCam(0));
			}
			else
			{
				startPanel.SetActive(true);
				yield return new WaitForSeconds(0.3f);
				startPanel.GetComponent<DOTweenAnimation>().DOPlay();
				startCam.SetActive(false);
				mainCamSub.GetComponent<Camera>().enabled = true;
				yield return new WaitForSeconds(2);
				startPanel.SetActive(false);
				GamePlay.instance.gamePlay.SetActive(true);
				// Left and right buttons appear only when neither accelerometer nor steering wheel
				// is set; the wheel appears when only the wheel is set; with the accelerometer
				// neither is shown.
				if (!RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering)
				{
					leftBtn.SetActive(true);
					rightBtn.SetActive(true);
				}
				else if (!RCC_Settings.Instance.useAccelerometerForSteering && RCC_Settings.Instance.useSteeringWheelForSteering)
				{
					steering.SetActive(true);
				}
				// Shown only after the level-1 intro; closeDemo hides it.
				demoPanel.SetActive(true);
			}

		}
	}

	/// <summary>
	/// Later levels skip the flight: the main sub-camera is enabled at once, the panel animates
	/// after 0.6 s, and one second later gameplay starts.
	/// </summary>
	IEnumerator enableStartCam()
	{
		mainCamSub.GetComponent<Camera>().enabled = true;
		startPanel.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		startPanel.GetComponent<DOTweenAnimation>().DOPlay();
		yield return new WaitForSeconds(1);		
		startPanel.SetActive(false);
		GamePlay.instance.gamePlay.SetActive(true);
		yield return null;
	}

	/// <summary>
	/// A kinematic body ignores forces, so the car stays still until unfreezePlayer.
	/// </summary>
	public void freezePlayer()
	{
		player.GetComponent<Rigidbody>().isKinematic = true;
	}

	public void unfreezePlayer()
	{
		player.GetComponent<Rigidbody>().isKinematic = false;
	}

	public void closeDemo()
	{
		demoPanel.SetActive(false);		
	}

	/// <summary>
	/// Both container-camera methods keep distance 6; only the height differs, 1 here and 3 in
	/// deactivateContainerCam.
	/// </summary>
	public void activateContainerCam()
	{
		mainCam.GetComponent<RCC_Camera>().distance = 6;
		mainCam.GetComponent<RCC_Camera>().height = 1;
	}

	public void deactivateContainerCam()
	{
		mainCam.GetComponent<RCC_Camera>().distance = 6;
		mainCam.GetComponent<RCC_Camera>().height = 3;
	}


	// win cam
	public void levelWin()
	{
		StartCoroutine(levelWinAnim());
	}

	/// <summary>
	/// Disables the RCC_Camera component before moving mainCam onto the finish camera's pose, then
	/// freezes the car one second later.
	/// </summary>
	IEnumerator levelWinAnim()
	{
		mainCam.GetComponent<RCC_Camera>().enabled = false;
		mainCam.transform.position = Collectables.instance.finishCam.transform.position;
		mainCam.transform.eulerAngles = Collectables.instance.finishCam.transform.eulerAngles;
		yield return new WaitForSeconds(1);
		player.GetComponent<Rigidbody>().isKinematic = true;
	}

	public void respawnPlayer()
	{
		// Without a checkpoint, the car jumps straight back to the start cube with no panel
		// animation.
		if (checkPoint != null)
		{
			StartCoroutine(respawnRoutine());
		}
		else
		{
			player.transform.position = new Vector3(startCubes[openedLevel].transform.position.x, startCubes[openedLevel].transform.position.y, startCubes[openedLevel].transform.position.z);
			player.transform.eulerAngles = new Vector3(startCubes[openedLevel].transform.eulerAngles.x, startCubes[openedLevel].transform.eulerAngles.y, startCubes[openedLevel].transform.eulerAngles.z);
		}
	}

	/// <summary>
	/// FreezeAll holds the car still while it is moved under the panel; 0.7 s later the constraints
	/// are set to None, which also clears any constraints the car had before.
	/// </summary>
	IEnumerator respawnRoutine()
	{
		startPanel.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		startPanel.GetComponent<DOTweenAnimation>().DORestart();
		player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		player.transform.position = checkPoint.transform.position;
		player.transform.eulerAngles = checkPoint.transform.eulerAngles;
		yield return new WaitForSeconds(0.7f);
		player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		startPanel.SetActive(false);
		yield return null;
	}

	void player2Analytics()
	{
		AnalyticsEvent.Custom("Player2");
	}

	void player3Analytics()
	{
		AnalyticsEvent.Custom("Player3");
	}

	void player4Analytics()
	{
		AnalyticsEvent.Custom("Player4");
	}

	/// <summary>
	/// 1 is start, 2 complete, 3 fail and 4 respawn; each sends the one-based level number, and any
	/// other value sends nothing.
	/// </summary>
	public void levelProgressionAnalytics(int index)
	{
		switch (index)
		{
			case 1:
				AnalyticsEvent.LevelStart(openedLevel + 1);
				break;
			case 2:
				AnalyticsEvent.LevelComplete(openedLevel + 1);
				break;
			case 3:
				AnalyticsEvent.LevelFail(openedLevel + 1);
				break;
			case 4:
				AnalyticsEvent.Custom("LevelRespawn", new Dictionary<string, object>
				{
					{ "Level",openedLevel + 1},
				});
				break;
		}
	}

}
