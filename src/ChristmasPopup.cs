/*
 * Decides once at start whether to show a truck offer popup. If the offer for TruckPack.ID has not
 * been marked seen, it shows the popup when a stored flag is 1, and otherwise schedules a local
 * notification and removes the popup. Close marks the offer as seen, so later starts destroy the
 * popup at once; Claim only starts the purchase and leaves the popup open.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using DG.Tweening;
using UnityEngine.UI;

public class ChristmasPopup : MonoBehaviour
{
    public UnibillPack TruckPack;

    void Start()
    {
        CheckPopup();
    }

    public void CheckPopup()
    {
        // Ready to show?
        if (PlayerPrefs.GetInt("SeenTruckOffer" + TruckPack.ID, 0) == 0)
        {
            if (PlayerPrefs.GetInt("vginstsecondtime") == 1)
            {
                ShowPopup();
            }
            else
            {
                Dictionary<string, string> userData = new Dictionary<string, string>();
                NativeNotification.CreateNotification(123, null, null, "Open Truck Simulator 2016 for a special gift!", "Receive a new Truck and unique mission!", userData, false, new Color(0, 0, 0, 0), true, null, true, 60 * 30f);
                // Trigger Notification after 30 mins
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void ShowPopup()
    {
        gameObject.SetActive(true);
    }

    public void Claim()
    {
        TruckPack.InitiatePurchase();
    }

    public void Close()
    {
        // The key includes the pack ID, so each pack's offer is tracked separately.
        PlayerPrefs.SetInt("SeenTruckOffer" + TruckPack.ID, 1);
        Destroy(gameObject);
    }
}
