/*
 * Drives the main menu. Awake sends the player back to scene 0 unless a SettingManager object
 * exists, then matches the sound button and the global audio pause to the saved "Is Sound"
 * preference. The buttons open URLs, toggle and save sound, pick a starting night on the shared
 * SettingsManager, or quit through AdsController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuCanvas : MonoBehaviour 
{
	public SettingsManager settingManager;

	public string rateUsUrl;

	public string moreGamesUrl;


	public GameObject go_PanelMainMenu;

	public GameObject go_TextLoading;

	public Image SoundButton;

	public Sprite SoundOn;

	public Sprite SoundOff;



	void Awake()
	{
		// SettingManager - first scene element so, if we start from this scene - we will return to start
		if (!GameObject.Find ("SettingManager")) 
		{
			SceneManager.LoadScene (0);
			return;
		}

		settingManager = GameObject.Find ("SettingManager").GetComponent<SettingsManager>();

		// With no saved value the default of 1 counts as sound on.
		bool isSound = PlayerPrefs.GetInt ("Is Sound", 1) == 1;

		SoundButton.sprite = isSound ? SoundOn : SoundOff;

		// Pausing AudioListener silences all audio while sound is off.
		AudioListener.pause = isSound ? false : true;
	}

	void _Quit()
	{
		Application.Quit();
	}

	public void StartGame()
	{
		go_PanelMainMenu.SetActive (false);

		go_TextLoading.SetActive (true);

		settingManager.StartGame ();
	}

	public void MoreGames()
	{
		Application.OpenURL(moreGamesUrl);
	}

	public void RateUs()
	{
		Application.OpenURL(rateUsUrl);
	}

	public void SoundChange()
	{
		bool isSound = PlayerPrefs.GetInt ("Is Sound", 1) == 1;

		isSound = !isSound;

		// Saving the flag lets the next Awake restore the same button sprite and pause state.
		PlayerPrefs.SetInt ("Is Sound", isSound ? 1 : 0);

		SoundButton.sprite = isSound ? SoundOn : SoundOff;

		AudioListener.pause = isSound ? false : true;
	}

	public void QuitButton()
	{
		// Quitting is passed to AdsController as the _Quit callback instead of being called here.
		AdsController.This.MY_ShowRewardedVideo (_Quit);
	}

	/// <summary>
	/// Days 1 to 5 become nights 0 to 4. Any other value, such as 0 or 7, falls to night 4.
	/// StartGame then loads the game scene.
	/// </summary>
	public void LoadCustomDay(int dayNum)
	{
		switch (dayNum) 
		{
		case 1:
			settingManager.currentNight = dayNum - 1;

			break;
		case 2:
			settingManager.currentNight = dayNum - 1;

			break;
		case 3:
			settingManager.currentNight = dayNum - 1;

			break;
		case 4:
			settingManager.currentNight = dayNum - 1;

			break;
		case 5:
			settingManager.currentNight = dayNum - 1;

			break;
		default:
			settingManager.currentNight = 4;

			break;
		}

		StartGame ();
	}
}
