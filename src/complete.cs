/*
 * Ends a level when the Player enters this trigger. The win sound starts if music is on and
 * LevelLoading is told of the win; 0.1 s later the win panel shows the level number and coins,
 * progress and coins are saved, and an ad is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class complete : MonoBehaviour
{
	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			if (Controls.isSound)
			{
				GamePlay.instance.winSound.SetActive(true);
			}
			LevelLoading.instance.levelWin();
			base.StartCoroutine(this.winRoutine());
		}
	}

	private IEnumerator winRoutine()
	{
		yield return new WaitForSeconds(0.1f);
		GamePlay.instance.gamePlay.SetActive(false);
		this.lvlNumberWin.GetComponent<Text>().text = PlayerPrefs.GetInt("OpenedLevel").ToString();
		this.coinTxtWin.GetComponent<Text>().text = (GamePlay.collectableValue * 10).ToString();
		this.complete_panel.SetActive(true);
		GamePlay.instance.customAdsPanel.SetActive(true);
		this.setWinPlayerPrefs();
		LevelLoading.instance.levelProgressionAnalytics(2);
		Ads_Manager.Instance.Show_Unity_Admob();
		yield return null;
	}

	public void wait()
	{
		Time.timeScale = 0.001f;
	}

	/// <summary>
	/// PlayedLevel keeps the highest level completed, so replaying an earlier one does not lower
	/// it; Coins gets collectableValue times 10 added.
	/// </summary>
	public void setWinPlayerPrefs()
	{
		int openedLevel = PlayerPrefs.GetInt("OpenedLevel");
		if (openedLevel > PlayerPrefs.GetInt("PlayedLevel"))
		{
			PlayerPrefs.SetInt("PlayedLevel", openedLevel);
		}
		int coins = PlayerPrefs.GetInt("Coins");
		coins += GamePlay.collectableValue * 10;
		PlayerPrefs.SetInt("Coins", coins);
		GamePlay.instance.coinsTxt.text = coins + string.Empty;
	}

	public GameObject complete_panel;

	public GameObject particleSystem;

	public GameObject lvlNumberWin;

	public GameObject coinTxtWin;
}
