using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the garage's money labels and the top bar in step with the account around a payment.
/// </summary>
public class GarageManager : MonoBehaviour
{
    public Text SoftCurrency;
    public Text HardCurrency;

    public void UpdateValues()
    {
        if (SoftCurrency != null)
            SoftCurrency.text = MenuManager.instance.ConvertToMoney(Account.instance.SoftCurrency);
        if (HardCurrency != null)
            HardCurrency.text = MenuManager.instance.ConvertToMoney(Account.instance.HardCurrency);
        if (TopBar.instance != null)
            TopBar.instance.UpdateTopBar();
    }
}
