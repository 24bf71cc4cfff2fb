/*
 * Each physics step writes the rounded MPH speed, the raw RPM and the gear from GameData into
 * labels, and fills the fuel bar with Fuel divided by MaxFuel, so 150 of 300 gives half.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.TruckControls
{
	public class SideBar : MonoBehaviour {

		public Text Speedometer;
		public Text RPMmeter;
		public Text CurGear;
		
		public Image FuelBar;
		
		void FixedUpdate()
		{
			Speedometer.text = "MPH: " + Mathf.Round (GameData.instance.GetSpeedinMiles ());
			RPMmeter.text = "RPM: " + Mathf.Round (GameData.instance.GetRawRPM ());
			CurGear.text = "Gear: " + GameData.instance.Gear;
			
			FuelBar.fillAmount = GameData.instance.Fuel / GameData.instance.MaxFuel;
		}
	}
}
