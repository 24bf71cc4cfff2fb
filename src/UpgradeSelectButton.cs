/*
 * Forwards a click to the garage with the upgrade type given by SetButton. The Button is cached in
 * Awake, before OnEnable adds the listener, and the listener is removed on disable so re-enabling
 * does not stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSelectButton : MonoBehaviour 
{
	private Button button;
	public Garage garage;
	int upgradeType;



	void Awake()
	{
		button = GetComponent<Button>();
	}

	void OnEnable()
	{
		button.onClick.AddListener(OnClick);
	}

	void OnClick()
	{
		garage.SetSelectedUpdate(upgradeType);
	}

	void OnDisable()
	{
		button.onClick.RemoveListener(OnClick);
	}

	public void SetButton(int buttonType, Garage garage)
	{
		this.garage = garage;
		upgradeType = buttonType;
	}

	

}
