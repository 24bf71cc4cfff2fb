/*
 * Confirms leaving a mission. If no game has started, enabling it sends the player straight back
 * to the main menu. Otherwise GoToHomeMenu charges 500 soft currency, saves the account, and
 * returns to the menu only when the balance covers the charge.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LeaveMissionWarning : MonoBehaviour {

    public MenuMediationLayer menuMediationLayer;


    public event Action OnAccept;

    void OnEnable()
    {
        if (!GameData.instance.GameStarted)
        {
            menuMediationLayer.BackToMainMenu();
        }
    }

    public void GoToHomeMenu()
    {
        // GameStarted is checked first, so the coins are spent, once, only when a game is left.
        if (GameData.instance.GameStarted && RemoveMoney(500))
            menuMediationLayer.BackToMainMenu();
        else if(GameData.instance.GameStarted)
        {
            Debug.LogWarning("not enough money!");
        }
    }

    private bool RemoveMoney(int amount)
    {
        // A balance of exactly 500 is enough and leaves 0.
        if(Account.instance.SoftCurrency >= 500)
        {
            Account.instance.SoftCurrency -= 500;
            Account.instance.Save();
            return true;
        }
        return false;
    }

    void OnDisable()
    {
        // Clearing the event on disable drops every subscriber, so listeners must subscribe again
        // each time the warning is shown.
        OnAccept = null;
    }
}
