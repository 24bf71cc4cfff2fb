/*
 * Connects the ignition button, engine controller, interface and fuel shop during a truck session.
 * Start subscribes to the engine controller's ready event, which enables ignition. DelayedStart
 * fetches the interface and game manager singletons, selects the starting camera, hides the
 * interface and disables ignition. Turning the engine on shows the interface and turning it off
 * hides it. If a park-for-tanking event arrived before that, turning the engine off also opens the
 * fuel shop and locks ignition until CloseFuelShop notifies the game manager and unlocks it.
 */
using Alteracia.GDXToolbox.Stage3D;
using UnityEngine;
using UnityEngine.UI;

public class GameMediationLayer : MonoBehaviour
{
    public int CameraIndexToStartWith = 2;// 2 - is the third person camera

    public Ignition IgnitionButton;

    public GameObject fuelShop;

    public Slider FuelSlider;
    public Slider HealthSlider;

    private InterfaceManager _interfaceManager;
    private GameManager _gameManager;
    /// <summary>
    /// Set when the game manager reports the truck parked for tanking and cleared when the fuel
    /// shop closes; while it is set, switching the engine off opens the shop.
    /// </summary>
    private bool _wantToTank;
    private bool _truckOn;

    public void EnableIgnitionButton()
    {
        if (IgnitionButton != null)
            IgnitionButton.Enable();
    }

    public void DisableIgnitionButton()
    {
        if (IgnitionButton != null)
            IgnitionButton.Disable();
    }

    public void OpenFuelShop()
    {
        fuelShop.SetActive(true);
    }

    public void CloseFuelShop()
	{
		fuelShop.SetActive(false);
        _gameManager.CloseFuelShop();
		_wantToTank = false;
        EnableIgnitionButton();
    }

	public void TruckEngineTurnedOn () {
        EngineController.Instance.TurnOn();
        _interfaceManager.gameObject.SetActive(true);
    }

	public void TruckEngineTurnedOff () {
		EngineController.Instance.TurnOff();
        _interfaceManager.gameObject.SetActive(false);
        Debug.LogError("@@------@@  Ive turned the engine off!");
		if (_wantToTank)
		{
			OpenFuelShop();
			DisableIgnitionButton();
        }
        
    }


    private void Start()
    {

        if (EngineController.Instance != null) //if engine controller is spawned at game start
        {
            EngineController.Instance.OnReady += OnEngineControllerReady; //subscribe to event of being initalised & ready 

        }

        // The singletons are read 0.4 seconds later in DelayedStart, and _interfaceManager and
        // _gameManager stay null until then, so the engine and shop handlers depend on it having
        // run.
        Invoke("DelayedStart", 0.4f);
    }

    void OnDestroy()
    {
        if (_gameManager != null)
        {
            _gameManager.OnParkedForTanking -= OnParkedForTanking;
        }

        if (EngineController.Instance != null)
        { 
            EngineController.Instance.OnReady -= OnEngineControllerReady;
        }
    }

    private void DelayedStart()
    {

        _interfaceManager = InterfaceManager.instance;
        _interfaceManager.SwitchCamera(CameraIndexToStartWith);
        _interfaceManager.gameObject.SetActive(false);

		_gameManager = GameManager.instance;
		_gameManager.OnParkedForTanking += OnParkedForTanking;

        DisableIgnitionButton();


    }

	private void OnParkedForTanking()
	{
		_wantToTank = true;
		EnableIgnitionButton();
	}

    private void OnEngineControllerReady()
    {
        EnableIgnitionButton();
    }

}
