using System;
using UnityEngine;

/// <summary>
/// Every in-game purchase pays here: the price is taken from the account and the purchase callback
/// runs, or, when the player is short, the "not enough currency" screen shows and nothing is paid.
/// </summary>
public class ConfirmPurchase : MonoBehaviour
{
    public static ConfirmPurchase instance;

    public GameObject NotEnoughCurrencyScreen;

    public void Init()
    {
        if (instance != null)
            return;
        instance = this;
        NotEnoughCurrencyScreen.SetActive(false);
    }

    public void HandlePayment(int price, bool withSoft, Action onPaid)
    {
        Account account = Account.instance;
        if ((withSoft ? account.SoftCurrency : account.HardCurrency) < price)
        {
            NotEnoughCurrencyScreen.SetActive(true);
            return;
        }

        if (withSoft)
        {
            account.LoseSoftCurrency(price);
        }
        else
        {
            account.LoseHardCurrency(price);
            AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.SpendGold, price);
        }
        account.Save();

        if (onPaid != null)
            onPaid();
        if (TopBar.instance != null)
            TopBar.instance.UpdateTopBar();
    }
}
