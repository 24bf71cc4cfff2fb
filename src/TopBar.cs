/*
 * Runs the menu's top bar: currency, fuel, level, licence and mute display, and the back and
 * navigation buttons. Init registers a single instance and subscribes UpdateTopBar to
 * MenuManager's refresh event. Escape calls Back, which closes the innermost open screen through
 * the screen singletons.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBar : MonoBehaviour {

	public static TopBar instance = null;
	public Button EmpireBtn;
	public Button BackBtn;
	public Text SoftCurrency;
	public Text HardCurrency;
	public Text Fuel;
	public Text License;
	public Text Level;
	public Slider LevelFill;

	public Toggle MuteMusic;

	/// <summary>
	/// Only the first caller becomes the instance and subscribes, so later copies never register a
	/// second refresh handler.
	/// </summary>
	public void Init()
	{
		if (instance != null)
		{
			return;
		}
		instance = this;
		MenuManager.instance.OnRefresh += UpdateTopBar;
	}

	void OnEnable()
	{
		// OnEnable can run before the managers exist, so the refresh waits until both are present.
		if (Account.instance != null && MenuManager.instance != null)
		{
			UpdateTopBar();
		}
	}

	// Use this for initialization
	void Start () {

		UpdateTopBar();
	}

	public void ShowBackButton(bool state)
	{
		BackBtn.gameObject.SetActive(state);
	}

	void Update() 
	{
        // Escape is ignored during the tutorial, so it cannot back out of tutorial screens.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameData.instance.IsTutorial)
		{
			Back();
		}
	}

	public void UpdateTopBar()
	{
		if (MenuManager.instance != null)
		{
			SoftCurrency.text = MenuManager.instance.ConvertToMoney(Account.instance.SoftCurrency);
			HardCurrency.text = MenuManager.instance.ConvertToMoney(Account.instance.HardCurrency);
			Fuel.text = MenuManager.instance.ConvertToMoney(Account.instance.Fuel);
		}

		// PlayerLevel is zero-based, so level 0 shows as "Level 1". The same index selects the
		// experience needed for the next level, which becomes the slider's maximum.
		Level.text = "Level " + (Account.instance.PlayerLevel + 1).ToString();

		LevelFill.maxValue = Constants.instance.ExperienceRequired[Account.instance.PlayerLevel];
		LevelFill.value = Account.instance.Experience;

		License.text = Account.instance.License.ToString() + " License";

		// The toggle is on only when SoundMuted is exactly 1.
		MuteMusic.isOn = (Account.instance.SoundMuted == 1);
	}

	public void MutePressed(bool state)
	{
		MenuManager.instance.DisableSounds(state);
	}

	public void BackToGame()
	{
	}

	/// <summary>
	/// Closes the innermost open screen first: customization back to the garage, then the garage,
	/// then missions, then the hub or Christmas popup; with nothing open it asks to quit. Ignored
	/// while a fade is running.
	/// </summary>
	public void Back()
	{
		if (FadeManager.instance.inTransition)
			return;

		if (CustomizationHandler.instance != null && CustomizationHandler.instance.gameObject.activeSelf)
		{
			CustomizationHandler.instance.ValidateSetup();
			CustomizationHandler.instance.gameObject.SetActive(false);
			Garage.instance.gameObject.SetActive(true);
		}
		else if (Garage.instance.gameObject.activeSelf)
		{
			Garage.instance.CloseGarage();

            MenuManager.instance.CheckAskForRating();
		}
		else if (MissionScreen.instance.gameObject.activeSelf)
		{
			MissionScreen.instance.GoBack();
		}
		else if (MenuManager.instance.christmasPopup != null && MenuManager.instance.christmasPopup.gameObject.activeSelf || MenuManager.instance.hub.gameObject.activeSelf)
		{
			MenuManager.instance.CheckCurrentScreen();
		}
		else
		{
			MenuManager.instance.OpenQuitConfirm();
		}
	}

	public void UpgradeLicense()
	{
	}

	public void MoreGames()
	{
		// Tries the store app's market URI first and falls back to the web store page if opening
		// it throws. The analytics event is sent in either case.
		try
		{
			Application.OpenURL("market://search?q=pub:WelbeVel");
		}
		catch
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=WelbeVel");
		}
		AnalyticsManager.instance.CreateEvent("Social", "More Games");
	}

	public void OpenShop()
	{
		MenuManager.instance.OpenShop();
	}

	public void OpenGarage()
	{
		Garage.instance.OpenGarage();
	}


}
