/*
 * Switches to the container camera while a Player-tagged collider is inside this trigger and
 * switches back when it leaves, through LevelLoading.
 */
using UnityEngine;

public class ContainerEnter : MonoBehaviour
{
	private void Start()
	{
		ContainerEnter.container_switch_cam_1 = false;
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			LevelLoading.instance.activateContainerCam();
		}
	}

	private void OnTriggerExit(Collider col)
	{
		if (col.tag == "Player")
		{
			LevelLoading.instance.deactivateContainerCam();
		}
	}

	public static bool container_switch_cam_1;
}
