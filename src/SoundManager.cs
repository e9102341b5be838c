using UnityEngine;

/// <summary>
/// Carries the music AudioSource. One copy is kept across scenes, so the music choice made in
/// Controls holds in the menu and in a level.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private void Awake()
	{
		// A copy arriving with a later scene destroys itself, as Ads_Manager's does.
		if (SoundManager.instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		SoundManager.instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public static SoundManager instance;
}
