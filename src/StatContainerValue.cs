/*
 * On enable, tells the garage which upgrade this container shows, both as enum and as int.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatContainerValue : MonoBehaviour {
	public Garage.UpgradeType upgradeValue;
	public Garage garage;

	void OnEnable()
	{
		SetGarageInt();
	}

	public void SetGarageInt()
	{
		garage.sellectedUpdate = upgradeValue;
		garage.curUpgrade = (int)upgradeValue;
	}
}
