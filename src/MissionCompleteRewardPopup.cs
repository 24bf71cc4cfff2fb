/*
 * Shows the popup for an unlocked truck and marks that truck unlocked when it closes. SetPopup
 * picks the sprite by ID and only shows the popup when the ID is inside the sprite array.
 * ClosePopup, when the ID is inside the stats array, sets that Stats entry unlocked, saves both
 * databases and records the reward. Both arrays use the same ID, so their orders must match.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Missions.Persistence;

public class MissionCompleteRewardPopup : MonoBehaviour {
    [Header("Sprites from the trucks that can be unlocked needs to be set in the right order")]
    public Sprite[] unlockTrucks;
    [Header("trucks that can be unlocked need (right order)")]
    public Stats[] stats;

    public Image truckUnlockImage;

    public Button CloseButton;

    public CampaignDatabase Database;

    int truckID;
	
    public void SetPopup(int ID)
    {
        truckID = ID;
        // An ID past the sprite array leaves the popup hidden, but truckID is still stored for
        // ClosePopup.
        if (ID < unlockTrucks.Length)
        {
            truckUnlockImage.sprite = unlockTrucks[ID];
            gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        if (Database == null)
            Database = (CampaignDatabase)Resources.Load("CampaignDatabase");

        CloseButton.onClick.AddListener(ClosePopup);
    }

    void OnDisable()
    {
        CloseButton.onClick.RemoveListener(ClosePopup);
    }

    public void ClosePopup()
    {
        if (truckID < stats.Length)
        {
            stats[truckID].Unlocked = true;
            Debug.Log("Unlocked and Saved: " + stats[truckID].Name);
            Database.Save();
            // global:: selects the top-level Database type rather than the field with the same
            // name.
            global::Database.instance.Save();

            GameData.instance.SetCatReward(truckID);
        }
        this.gameObject.SetActive(false);
    }
}
