/*
 * Confirms a mission start: charges a fee, unpauses time, passes the mission number to OnAccept
 * subscribers and starts a loading screen with Empty, which unpauses audio.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionPopupWarning : MonoBehaviour
{
	public int missionToStart;

	public Button CancelButton;



	public event System.Action<int> OnAccept;

	public void StartMission ()
	{
		// Charges 500, or the whole balance when it is lower, so a balance of 320 drops to 0.
		if (Account.instance.SoftCurrency >= 500) {
			Account.instance.LoseSoftCurrency (500);
		} else {
			Account.instance.LoseSoftCurrency (Account.instance.SoftCurrency);
		}

		Time.timeScale = 1;
		AudioListener.pause = true;

		if (OnAccept != null)
			OnAccept (missionToStart);
		
		WelnoliaLoadingScreen.LoadingScreen.Instance.LoadFake (Empty);

		gameObject.SetActive (false);
	}

	void Empty(){
		AudioListener.pause = false;
		Debug.LogError ("Loading new mission");

	}

	void OnDisable ()
	{
		OnAccept = null;
	}
}
