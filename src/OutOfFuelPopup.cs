/*
 * Pauses the game while the out-of-fuel popup is shown and offers two ways out. A rewarded video
 * fills every tank of the current player's drivetrain and then closes the popup, or the player
 * returns to the menu with the mission marked inactive.
 */
using UnityEngine;

public class OutOfFuelPopup : MonoBehaviour {

    public float fuelReward;
    
    public void WatchvideoAD()
    {
        startVideo();
    }

    public void startVideo()
    {
        // VideoReward is handed to the ad handler as its reward callback.
        VideoAdHandler.instance.ShowAdvertisement(VideoReward);
    }

    public void VideoReward()
    {
        GameData.instance.curPlayer.GetMaxFuel();
        TruckControls.Drivetrain drivetrain = GameData.instance.curPlayer.myDriveTrain;
        var fuelTanks = drivetrain.fuelTanks;
        for (int i = 0; i < fuelTanks.Length; i++)
        {
            drivetrain.fuelTanks[i].currentFuel = drivetrain.fuelTanks[i].tankCapacity;
        }

        // Sums the refilled tanks; the popup closes only when the total is above zero, so no tanks
        // or zero capacity keep it open. The analytics event is sent in either case.
        float fuelAmount = 0;

        for (int i = 0; i < fuelTanks.Length; i++)
        {
            fuelAmount += fuelTanks[i].currentFuel;
        }

        

        if (fuelAmount > 0)
        {
            gameObject.SetActive(false);
        }
        AnalyticsManager.instance.CreateEvent("Video Reward", "Out of Fuel");
    }

    public void LoadMainMenu()
    {
		GameData.instance.IsMissionActive = false;
		Debug.LogError ("MISSION FAILED!");
        MenuManager.instance.CloseToMenu();
    }

    public void OnEnable()
    {
        Time.timeScale = 0;
    }

    public void OnDisable()
    {
        Time.timeScale = 1;
    }
}
