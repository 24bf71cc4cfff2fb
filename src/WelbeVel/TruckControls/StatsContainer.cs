/*
 * Start takes ColorButton from the same GameObject, replacing any value set in the inspector.
 * StatChecker shows or hides Upgrade and sets color from that button, or to 1000000 when there is
 * none.
 */
using UnityEngine;

namespace WelbeVel.TruckControls{
	public class StatsContainer : MonoBehaviour {

		public GameObject Upgrade;
		public ColorButton ColorButton;

		int color;

        void Start()
        {
            ColorButton = GetComponent<ColorButton>();
        }

		public void StatChecker(bool setActive)
		{
			if (ColorButton == null)
				color = 1000000;

			if (ColorButton != null)
				color = ColorButton.Color;
			
			Upgrade.SetActive (setActive);
			
			if (Garage.instance.NotActive || PlayerPrefs.GetInt ("curcolor") == color)
				return;
		}
	}
}
