/*
 * Counts Player entries into this trigger: the first two respawn the player, the third opens the
 * respawn offer, and any later one fails the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class failed : MonoBehaviour
{
	private void Start()
	{
		this.failpanel.SetActive(false);
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			this.failIndex++;
			if (this.failIndex == 3)
			{
				GamePlay.instance.showRespawnPanel();
				return;
			}
			if (this.failIndex < 3)
			{
				LevelLoading.instance.respawnPlayer();
				return;
			}
			if (this.failIndex > 3)
			{
				GamePlay.instance.levelFailed();
			}
		}
	}

	public GameObject failpanel;

	private int failIndex;

	public bool adbool1 = true;
}
