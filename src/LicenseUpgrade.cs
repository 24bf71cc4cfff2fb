/*
 * Drives the license upgrade panel: SetLicenseUpgrade shows each license tier as locked by player
 * level or already owned by the account's license, and prints both prices for each tier. A
 * purchase picks the soft or hard price and hands it to ConfirmPurchase, with the matching Upgrade
 * method as the callback. That callback raises the license, saves, refreshes this panel and
 * regenerates missions and dailies. Init must run before use; it registers the first instance and
 * hides the panel until OpenLicenseUpgrade fades it in.
 */
using UnityEngine;
using UnityEngine.UI;

public class LicenseUpgrade : MonoBehaviour
{
    public static LicenseUpgrade instance;

    [Header("B License")]
    public GameObject BLocked;
    public GameObject BPurchased;
    public int BSoftCost;
    public int BHardCost;
    public Text BSoftPrice;
    public Text BHardPrice;

    [Header("C License")]
    public GameObject CLocked;
    public GameObject CPurchased;
    public int CSoftCost;
    public int CHardCost;
    public Text CSoftPrice;
    public Text CHardPrice;


    public void Init()
    {
        // Only the first Init registers itself; later calls leave the existing instance and its
        // panel untouched.
        if (instance != null)
            return;
        instance = this;
        gameObject.SetActive(false);
    }

    public void OpenLicenseUpgrade()
    {
        SetLicenseUpgrade();
        FadeManager.instance.DoFade(null, gameObject.GetComponent<CanvasGroup>());
    }

    public void SetLicenseUpgrade()
    {
        // Tier B unlocks at level 4 and tier C at level 14; below those levels the lock overlay
        // covers the offer.
        if (Account.instance.PlayerLevel < 4)
            BLocked.SetActive(true);
        else
            BLocked.SetActive(false);

        if (Account.instance.PlayerLevel < 14)
            CLocked.SetActive(true);
        else
            CLocked.SetActive(false);

        // Relies on LicenseType ordering: any license above ClassA counts as owning B, and any
        // above ClassB as owning C.
        if (Account.instance.License > Account.LicenseType.ClassA)
            BPurchased.SetActive(true);
        else
            BPurchased.SetActive(false);

        if (Account.instance.License > Account.LicenseType.ClassB)
            CPurchased.SetActive(true);
        else
            CPurchased.SetActive(false);

        BSoftPrice.text = MenuManager.instance.ConvertToMoney(BSoftCost);
        BHardPrice.text = MenuManager.instance.ConvertToMoney(BHardCost);
        CSoftPrice.text = MenuManager.instance.ConvertToMoney(CSoftCost);
        CHardPrice.text = MenuManager.instance.ConvertToMoney(CHardCost);
    }

    public void CloseLicenseUpgrade()
    {
        FadeManager.instance.DoFade(gameObject.GetComponent<CanvasGroup>(), null);
    }

    public void BuyBLicense(bool withSoft)
    {
        // withSoft chooses both the price and the currency flag passed on; the license change
        // itself is left to UpgradeBLicense, which is handed to ConfirmPurchase as the callback.
        int cost = withSoft ? BSoftCost : BHardCost;
        ConfirmPurchase.instance.HandlePayment(cost, withSoft, UpgradeBLicense);
    }
    public void BuyCLicense(bool withSoft)
    {
        int cost = withSoft ? CSoftCost : CHardCost;
        ConfirmPurchase.instance.HandlePayment(cost, withSoft, UpgradeCLicense);
    }

    public void UpgradeBLicense()
    {
        // Saves the account and flushes PlayerPrefs right after the change. It then redraws this
        // panel so the B offer shows as purchased, and rebuilds missions and dailies for the new
        // license.
        Account.instance.License = Account.LicenseType.ClassB;
        MenuManager.instance.topBar.UpdateTopBar();
        Account.instance.Save();
        PlayerPrefs.Save();
        SetLicenseUpgrade();
        MissionManager.instance.GenerateMissions();
        MissionManager.instance.GenerateDailies();

        // The garage's truck selection is refreshed only when the garage is open.
        if (Garage.instance.gameObject.activeSelf)
            Garage.instance.SelectTruck();
        AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.GetLicense, 1);
        AnalyticsManager.instance.CreateEvent("License", "Buy B");
    }
    public void UpgradeCLicense()
    {
        Account.instance.License = Account.LicenseType.ClassC;
        MenuManager.instance.topBar.UpdateTopBar();
        Account.instance.Save();
        PlayerPrefs.Save();
        SetLicenseUpgrade();
        MissionManager.instance.GenerateMissions();
        MissionManager.instance.GenerateDailies();

        if (Garage.instance.gameObject.activeSelf)
            Garage.instance.SelectTruck();
        AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.GetLicense, 1);
        AnalyticsManager.instance.CreateEvent("License", "Buy C");
    }

}
