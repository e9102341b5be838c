/*
 * Drives the settings panel. Three buttons pick button, tilt or steering-wheel steering by writing
 * RCC_Settings flags, and the button of the chosen mode is made non-interactable to mark it
 * selected. The music and effects toggles keep their state in the static isSound and isFX fields,
 * which GamePlay and others read before playing audio; the music toggle also enables or disables
 * SoundManager's AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controls : MonoBehaviour
{
	/// <summary>
	/// Shows the current RCC_Settings choice on the buttons. If both the accelerometer and wheel
	/// flags are true, no branch matches and the buttons keep their scene state.
	/// </summary>
	private void Start()
	{
		Controls.instance = this;
		if (!RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering)
		{
			this.btn.GetComponent<Button>().interactable = false;
			this.tilt.GetComponent<Button>().interactable = true;
			this.steering.GetComponent<Button>().interactable = true;
			return;
		}
		if (!RCC_Settings.Instance.useAccelerometerForSteering && RCC_Settings.Instance.useSteeringWheelForSteering)
		{
			this.btn.GetComponent<Button>().interactable = true;
			this.steering.GetComponent<Button>().interactable = false;
			this.tilt.GetComponent<Button>().interactable = true;
			return;
		}
		if (RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering)
		{
			this.btn.GetComponent<Button>().interactable = true;
			this.steering.GetComponent<Button>().interactable = true;
			this.tilt.GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Runs each time the panel is enabled, so the sound icons are rebuilt from the static flags
	/// rather than from what the panel showed last time.
	/// </summary>
	private void OnEnable()
	{
		this.checkSounds();
	}

	/// <summary>
	/// When a feature is on, its Off object (the button that turns it off) is active; when it is
	/// off, its On object is active.
	/// </summary>
	private void checkSounds()
	{
		if (!Controls.isSound)
		{
			this.musicOff.SetActive(false);
			this.musicOn.SetActive(true);
		}
		else
		{
			this.musicOn.SetActive(false);
			this.musicOff.SetActive(true);
		}
		if (!Controls.isFX)
		{
			this.soundOn.SetActive(true);
			this.soundOff.SetActive(false);
			return;
		}
		this.soundOn.SetActive(false);
		this.soundOff.SetActive(true);
	}

	private void playGUISound()
	{
		if (Controls.isFX)
		{
			this.guiSound.Play();
		}
	}

	public void selectBtns()
	{
		this.playGUISound();
		RCC_Settings.Instance.useAccelerometerForSteering = false;
		RCC_Settings.Instance.useSteeringWheelForSteering = false;
		this.btn.GetComponent<Button>().interactable = false;
		this.steering.GetComponent<Button>().interactable = true;
		this.tilt.GetComponent<Button>().interactable = true;
	}

	public void selectTilt()
	{
		this.playGUISound();
		RCC_Settings.Instance.useAccelerometerForSteering = true;
		RCC_Settings.Instance.useSteeringWheelForSteering = false;
		this.btn.GetComponent<Button>().interactable = true;
		this.steering.GetComponent<Button>().interactable = true;
		this.tilt.GetComponent<Button>().interactable = false;
	}

	public void selectSteering()
	{
		this.playGUISound();
		RCC_Settings.Instance.useAccelerometerForSteering = false;
		RCC_Settings.Instance.useSteeringWheelForSteering = true;
		this.btn.GetComponent<Button>().interactable = true;
		this.steering.GetComponent<Button>().interactable = false;
		this.tilt.GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// The click plays before isFX is set, so turning effects on is silent while turning them off
	/// still clicks.
	/// </summary>
	public void soundOnBtn()
	{
		this.playGUISound();
		this.soundOn.SetActive(false);
		this.soundOff.SetActive(true);
		Controls.isFX = true;
	}

	public void soundOffBtn()
	{
		this.playGUISound();
		this.soundOn.SetActive(true);
		this.soundOff.SetActive(false);
		Controls.isFX = false;
	}

	public void musicOnBtn()
	{
		this.playGUISound();
		this.musicOn.SetActive(false);
		this.musicOff.SetActive(true);
		Controls.isSound = true;
		// Music is switched by enabling or disabling the AudioSource component itself.
		SoundManager.instance.gameObject.GetComponent<AudioSource>().enabled = true;
	}

	public void musicOffBtn()
	{
		this.playGUISound();
		this.musicOn.SetActive(true);
		this.musicOff.SetActive(false);
		Controls.isSound = false;
		SoundManager.instance.gameObject.GetComponent<AudioSource>().enabled = false;
	}

	public GameObject btn;

	public GameObject tilt;

	public GameObject steering;

	public GameObject soundOn;

	public GameObject soundOff;

	public GameObject musicOn;

	public GameObject musicOff;

	public AudioSource guiSound;

	/// <summary>
	/// Static, so these persist across scene loads during the session; nothing here saves them to
	/// PlayerPrefs.
	/// </summary>
	public static bool isFX;

	public static bool isSound;

	public static Controls instance;
}
