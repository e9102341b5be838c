using System;
using UnityEngine;

/// <summary>
/// Sits on the player and handles coin pickups and checkpoints.
/// </summary>
public class Collectables : MonoBehaviour
{
	private void Start()
	{
		Collectables.instance = this;
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Coin")
		{
			GamePlay.collectableValue++;
			GamePlay.instance.setCollectableValue();
			// The coin's mesh is hidden and its first child is shown at once. The object itself is
			// destroyed 0.5 s later, or at once when the next coin is taken before that.
			col.gameObject.GetComponent<MeshRenderer>().enabled = false;
			col.transform.GetChild(0).gameObject.SetActive(true);
			this.destroy();
			base.CancelInvoke("destroy");
			this.destroyObject = col.gameObject;
			base.Invoke("destroy", 0.5f);
			return;
		}
		if (col.tag == "CheckPoint")
		{
			// The most recently touched checkpoint is stored for LevelLoading. Its first child is
			// removed on each touch.
			LevelLoading.checkPoint = col.gameObject.transform;
			if (col.transform.childCount != 0)
			{
				UnityEngine.Object.Destroy(col.transform.GetChild(0).gameObject);
			}
		}
	}

	private void destroy()
	{
		if (this.destroyObject != null)
		{
			UnityEngine.Object.Destroy(this.destroyObject);
		}
	}

	public GameObject winParticle;

	public GameObject finishCam;

	public static Collectables instance;

	private GameObject destroyObject;
}
