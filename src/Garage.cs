/*
 * Runs the garage screen, where the player browses, buys, equips and upgrades trucks. OpenGarage
 * starts on the account's equipped truck and calls SelectTruck. SelectTruck spawns a frozen,
 * silent preview copy of every database truck the first time it runs, then sets the buttons for
 * the viewed truck: equipped, sold through an IAP pack, unlocked, or locked behind a price and
 * license. Buying and upgrading pass a cost and a callback (UnlockTruck or Upgrade) to
 * ConfirmPurchase.HandlePayment, and the callback changes the stats and saves them. The curTruck
 * index is shared across these methods and must stay within Database.instance.AllTrucks.
 * CloseGarage destroys the previews, so the next open spawns them again.
 */
using UnityEngine;
using TruckControls;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Garage : MonoBehaviour {

	/// <summary>
	/// The values 0, 1 and 2 matter, because Upgrade casts sellectedUpdate to int and compares it
	/// against those numbers.
	/// </summary>
	public enum UpgradeType
    {
        Engine,
        Tires,
        Exhaust
    }

    /// <summary>
    /// Init sets this only once, so any later Garage that calls Init leaves the first one in place.
    /// </summary>
    public static Garage instance;
    public Text rewardText;
    public Transform TruckCamera;
    /// <summary>
    /// Anchor transforms that run parallel to Database.instance.AllTrucks. Preview t is parented
    /// under Trucks[t], and the camera jumps to Trucks[curTruck], so this list needs at least as
    /// many entries as there are trucks.
    /// </summary>
    public List<Transform> Trucks = new List<Transform>();
    public List<UpgradeSelectButton> UpgradeButtons = new List<UpgradeSelectButton>();
    /// <summary>
    /// Index of the truck on show, in both AllTrucks and PreviewInstances. It can differ from
    /// Account.instance.CurrentTruck, which is the equipped truck.
    /// </summary>
    private int curTruck;
    /// <summary>
    /// The database truck itself, not its preview copy, so upgrades and unlocks write into the
    /// database's stats.
    /// </summary>
    public Player selectedTruck;
    /// <summary>
    /// SetSelectedUpdate sets this, but Upgrade overwrites it from sellectedUpdate before reading
    /// it.
    /// </summary>
    public int curUpgrade;
    /// <summary>
    /// The soft and hard prices from the most recent UpgradeSelected call.
    /// </summary>
    private int curSoftCost;
    private int curHardCost;
    private int curSoftHandling;
    private int curHardHandling;
    private int curSoftExhaust;
    private int curHardExhaust;
    private int curSoftHorsePower;
    private int curHardHorsePower;
    public bool NotActive;
    public Text Name;
    public Text BuySoftPrice;
    public Text BuyHardPrice;
    public GameObject LicenseRequired;
    public Text LicenseText;

    public GameObject Shop;
    public GameObject Equipped;
    public GameObject NotEquipped;
    public GameObject BuyButton;
    public GameObject EquipButton;
    public GameObject BuyUpgradesButtons;

    public Button CustomizeButton;

    public GameObject IAPbutton;
    public UnibillMenuItem IAPPack;

    public GameObject Blocker;
    public GameObject GoldBonus;
    public Text GoldTextBonus;
    public Text FuelAmount;
    public System.Action OnUpgraded;

    /// <summary>
    /// One entry per database truck, in the same order. SetupVehicles fills it and ClearVehicles
    /// destroys its contents.
    /// </summary>
    private GameObject[] PreviewInstances;
    public GameObject CurrentPreviewModel;

    public UpgradeType sellectedUpdate;
    public int CurrentVehicleIndex { get { return curTruck; } }

    /// <summary>
    /// Guards SetupVehicles so previews spawn only once per opening of the garage.
    /// </summary>
    private bool VehiclesAreSetup;

    public StatContainerGroup statContainerGroup;
    public GarageManager garageManager;

	/// <summary>
	/// Hides the screen right after registering, so it stays hidden until OpenGarage activates it.
	/// </summary>
	public void Init()
    {
        if (instance != null)
        {
            return;
        }

        instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each preview is an inert copy: its sound controller, audio listener, flares and wheels are
    /// disabled, and its rigidbody is frozen without gravity or collisions, so it neither drives,
    /// falls nor plays audio. It throws if Trucks has fewer anchors than the database has trucks.
    /// </summary>
    void SetupVehicles()
    {
        // -- Spawns Trucks
        PreviewInstances = new GameObject[Database.instance.AllTrucks.Count];
        for (int t = 0; t < PreviewInstances.Length; t++)
        {
            // Instantiates the prefab's gameObject, so the changes below affect only the copy.
            GameObject Instance = Instantiate(Database.instance.AllTrucks[t].gameObject);
            PreviewInstances[t] = Instance;

            Instance.GetComponent<SoundController>().enabled = false;
            // Assigning parent keeps the world position, which is why the local position is zeroed
            // below to sit the copy exactly on its anchor.
            Instance.transform.parent = Trucks[t];
            Instance.GetComponent<AudioListener>().enabled = false;
            Instance.GetComponent<Rigidbody>().detectCollisions = false;
            Instance.GetComponent<Rigidbody>().useGravity = false;
            Instance.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            Instance.GetComponent<AudioSource>().mute = true;
            Instance.transform.localPosition = new Vector3(0, 0, 0);

            Instance.GetComponent<Player>().Flares.SetActive(false);

            Axles MyAxles = Instance.GetComponent<Axles>();
            MyAxles.frontAxle.leftWheel.enabled = false;
            MyAxles.frontAxle.rightWheel.enabled = false;
            MyAxles.rearAxle.leftWheel.enabled = false;
            MyAxles.rearAxle.rightWheel.enabled = false;
            // Trucks with more than two axles also have their extra wheels disabled.
            for (int o = 0; o < MyAxles.otherAxles.Length; o++)
            {
                MyAxles.otherAxles[o].leftWheel.enabled = false;
                MyAxles.otherAxles[o].rightWheel.enabled = false;
            }
        }
        // Needs at least one truck. SelectTruck replaces this with the viewed truck's preview.
        CurrentPreviewModel = PreviewInstances[0];
        VehiclesAreSetup = true;
    }

    /// <summary>
    /// Clearing the flag makes the next SelectTruck spawn fresh previews.
    /// </summary>
    void ClearVehicles()
    {
        foreach (GameObject vehicle in PreviewInstances)
        {
            Destroy(vehicle);
        }

        VehiclesAreSetup = false;
    }
	
    /// <summary>
    /// Starting on the equipped truck means SelectTruck shows the equipped button layout first.
    /// </summary>
    public void OpenGarage()
    {
        curTruck = Account.instance.CurrentTruck;
        SelectTruck();

        MenuManager.instance.MenuTrucks.SetActive(true);
        MenuManager.instance.MainMenu.SetActive(false);
        gameObject.SetActive(true);
        garageManager.UpdateValues();
		AnalyticsManager.instance.CreateScreen("Garage");

    }

    /// <summary>
    /// The previews are destroyed here rather than hidden, so each opening rebuilds them.
    /// </summary>
    public void CloseGarage()
    {
        ClearVehicles();

        MenuManager.instance.MainMenu.SetActive(true);
        gameObject.SetActive(false);
        MenuManager.instance.MenuTrucks.SetActive(false);
    }

    public void SetSelectedUpdate(int SelectedUpgrade)
    {
        curUpgrade = SelectedUpgrade;
    }

    /// <summary>
    /// Price is the base price times (counter + 1) squared. For example, an EngineSoftPrice of 100
    /// with EngineUpgradeCounter 2 gives 100 × 9 = 900, and counter 0 gives the base price. The
    /// soft or hard cost goes to HandlePayment together with Upgrade as the callback.
    /// </summary>
    public void UpgradeSelected(bool withSoft)
    {
        switch (sellectedUpdate)
        {
            case UpgradeType.Engine:
                // Mathf.Pow returns a float, which is cast to int before multiplying.
                curSoftCost = selectedTruck.myStats.EngineSoftPrice * (int)Mathf.Pow(selectedTruck.myStats.EngineUpgradeCounter + 1, 2);
                curHardCost = selectedTruck.myStats.EngineHardPrice * (int)Mathf.Pow(selectedTruck.myStats.EngineUpgradeCounter + 1, 2);
                break;
            case UpgradeType.Tires:
                curSoftCost = selectedTruck.myStats.TiresSoftPrice * (int)Mathf.Pow(selectedTruck.myStats.TiresUpgradeCounter + 1, 2);
                curHardCost = selectedTruck.myStats.TiresHardPrice * (int)Mathf.Pow(selectedTruck.myStats.TiresUpgradeCounter + 1, 2);
                break;
            case UpgradeType.Exhaust:
                curSoftCost = selectedTruck.myStats.ExhaustSoftPrice * (int)Mathf.Pow(selectedTruck.myStats.ExhaustUpgradeCounter + 1, 2);
                curHardCost = selectedTruck.myStats.ExhaustHardPrice * (int)Mathf.Pow(selectedTruck.myStats.ExhaustUpgradeCounter + 1, 2);
                break;
            // Covers values cast to UpgradeType that are not one of the three members; no payment
            // is requested for them.
            default:
                return;
        }

        int cost = withSoft ? curSoftCost : curHardCost;
        
        ConfirmPurchase.instance.HandlePayment(cost, withSoft, Upgrade);
    }

    /// <summary>
    /// Returns false once the chosen counter reaches 7; counter 6 still returns true. Any unknown
    /// type is treated as already maxed.
    /// </summary>
    public bool CheckIfCanUpgrade(UpgradeType upgradeType)
    {
        bool ret = true;

        // You can now upgrade everything.
        Stats myTruck = selectedTruck.myStats;
        int UpgradeCounter = 0, MaxUpgrades = 7;

        switch (upgradeType)
        {
            case UpgradeType.Engine: UpgradeCounter = myTruck.EngineUpgradeCounter; break;
            case UpgradeType.Exhaust: UpgradeCounter = myTruck.ExhaustUpgradeCounter; break;
            case UpgradeType.Tires: UpgradeCounter = myTruck.TiresUpgradeCounter; break;
            default: UpgradeCounter = MaxUpgrades; break;
        }

        if (UpgradeCounter >= MaxUpgrades)
        {
            return false;
        }


        return ret;
    }

    /// <summary>
    /// Raises the counter picked by sellectedUpdate by one, logs it, saves the stat group,
    /// refreshes the shop and then notifies OnUpgraded listeners.
    /// </summary>
    public void Upgrade()
    {
		garageManager.UpdateValues();


		Debug.LogError ("i've updated: " + curUpgrade);
        // From here on, sellectedUpdate decides which counter rises, not the value given to
        // SetSelectedUpdate.
        curUpgrade = (int)sellectedUpdate;
        if (curUpgrade == 0)
        {
            selectedTruck.myStats.EngineUpgradeCounter++;

			AnalyticsManager.instance.CreateEvent ("Truck", "Upgrade: " + selectedTruck.myStats.Name + " Engine " + selectedTruck.myStats.EngineUpgradeCounter);
        }
        if (curUpgrade == 1)
        {
            selectedTruck.myStats.TiresUpgradeCounter++;
			AnalyticsManager.instance.CreateEvent ("Truck", "Upgrade: " + selectedTruck.myStats.Name + " Tires " + selectedTruck.myStats.TiresUpgradeCounter);
        }

        if (curUpgrade == 2)
        {
            selectedTruck.myStats.ExhaustUpgradeCounter++;
			AnalyticsManager.instance.CreateEvent ("Truck", "Upgrade: " + selectedTruck.myStats.Name + " Exhaust " + selectedTruck.myStats.ExhaustUpgradeCounter);
        }

        // Exact equality means the full-upgrade achievement fires only on the upgrade that brings
        // all three counters to 4 together.
        if (selectedTruck.myStats.EngineUpgradeCounter == 4 && selectedTruck.myStats.TiresUpgradeCounter == 4 && selectedTruck.myStats.ExhaustUpgradeCounter == 4)
        {
            AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.FullyUpgradeTruck, 1);
			AnalyticsManager.instance.CreateEvent ("Truck", "Upgrade: " + selectedTruck.myStats.Name + " Full Upgrade");
        }
        statContainerGroup.Save();
        statContainerGroup.SetShopReady();

        if (OnUpgraded != null)
        {
            OnUpgraded();
        }
    }

    /// <summary>
    /// On the first run for a truck object, frees its rigidbody for one second and then freezes it
    /// again. The TempBool component marks the truck so later runs skip the physics step and only
    /// wait.
    /// </summary>
    IEnumerator TempTimescale()
    {
        if (selectedTruck.gameObject.GetComponent<TempBool>() == null)
        {
            Debug.Log("Timescale 1");
            selectedTruck.GetComponent<Rigidbody>().isKinematic = false;
            selectedTruck.GetComponent<Rigidbody>().useGravity = true;
            selectedTruck.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            selectedTruck.GetComponent<Rigidbody>().detectCollisions = true;
            selectedTruck.gameObject.AddComponent<TempBool>();
            yield return new WaitForSeconds(1);
            selectedTruck.GetComponent<Rigidbody>().detectCollisions = false;
            selectedTruck.GetComponent<Rigidbody>().isKinematic = true;
            selectedTruck.GetComponent<Rigidbody>().useGravity = false;
            selectedTruck.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            Debug.Log("Timescale 0");

        }
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Rebuilds the whole screen for curTruck: it sets the title, the gold bonus, the purchase and
    /// equip buttons, and which preview is visible. Every purchase, equip and navigation path ends
    /// here.
    /// </summary>
    public void SelectTruck()
    {
        // -- Setup vehicles
        if (!VehiclesAreSetup)
        {
            SetupVehicles();
        }

        // -- Set main vehicle
        selectedTruck = Database.instance.AllTrucks[curTruck];

        // -- Set titles

        Name.text = selectedTruck.myStats.Name;

        IAPbutton.SetActive(false);
        IAPPack.gameObject.SetActive(false);
        GoldBonus.SetActive(false);

        // Shows the bonus as a percentage above 1; a multiplier of 1.25 gives (1.25 - 1) × 100 =
        // 25, so "25% more Cash!".
        if (selectedTruck.myStats.GoldMultiplier > 1)
        {
            float bonus = selectedTruck.myStats.GoldMultiplier;
            bonus -= 1;
            bonus *= 100;
            GoldBonus.SetActive(true);
            GoldTextBonus.text = bonus.ToString() + "% more Cash!";
        }
        // If this is true, the truck is active and we should have buttons differently
        if (Account.instance.CurrentTruck == curTruck)
        {
            Debug.Log("NOT ACTIVE");
            NotActive = false;
            // The upgrade panel shows only for trucks whose stats allow upgrading.
            Equipped.SetActive(selectedTruck.myStats.CanUpgrade);
            NotEquipped.SetActive(false);
            LicenseRequired.SetActive(false);
            BuyUpgradesButtons.SetActive(true);
        }
        else
        {
            Equipped.SetActive(false);
            NotEquipped.SetActive(true);
            NotActive = true;
            BuyUpgradesButtons.SetActive(false);
            rewardText.gameObject.SetActive(false);
            if (selectedTruck.myStats.BoughtByIAP != string.Empty) // this truck can be bought with IAP
            {
                // The reward text shows only while the truck is still locked, but its text is
                // assigned either way.
                if (selectedTruck.myStats.rewaredTextString != string.Empty)
                {
                    if (!selectedTruck.myStats.Unlocked)
                    {
                        rewardText.gameObject.SetActive(true);
                    }
                    else
                    {
                       rewardText.gameObject.SetActive(false);
                    }
                    rewardText.text = selectedTruck.myStats.rewaredTextString;
                }

				BuyButton.SetActive(false);
				LicenseRequired.SetActive(false);
                UnibillPack ContainedPack = null;
                
                //check for pack
                UnibillPack[] Packs = FindObjectsOfType(typeof(UnibillPack)) as UnibillPack[];
                // Takes the first pack in the scene whose ID matches the truck's IAP ID.
                foreach (UnibillPack Pack in Packs)
                {
                    if (Pack.ID == selectedTruck.myStats.BoughtByIAP)
                    {
                        // pack is found
                        ContainedPack = Pack;
                        break;
                    }
                }

                //set pack
                if (ContainedPack != null)
                {
                    IAPPack.myPack = ContainedPack;
                    IAPPack.SetPack();
                    IAPPack.gameObject.SetActive(true);
                    EquipButton.SetActive(false);
                }
                else
                {
                    // Pack is not couple in script, so it can't be bought
                    IAPbutton.SetActive(true);
                    EquipButton.SetActive(false);
                }

                // Once unlocked, the truck gets the Equip button in place of the fallback IAP
                // button; the pack item set above is left as it is.
                if (selectedTruck.myStats.Unlocked)
                {
                    IAPbutton.SetActive(false);
                    EquipButton.SetActive(true);
                }
            }
            else
            { 
                // Trucks not sold through IAP are either equipped directly or bought with one of
                // the two currencies.
                if (selectedTruck.myStats.Unlocked)
                {
                    EquipButton.SetActive(true);
                    BuyButton.SetActive(false);
                    LicenseRequired.SetActive(false);
                    IAPbutton.SetActive(false);
                    
                }
                else
                {
                    EquipButton.SetActive(false);
                    BuyButton.SetActive(true);

                    BuySoftPrice.text = MenuManager.instance.ConvertToMoney(selectedTruck.myStats.SoftCost);
                    BuyHardPrice.text = MenuManager.instance.ConvertToMoney(selectedTruck.myStats.HardCost);
                    // Shows a notice when the truck needs a higher license; licenseRequired 3 with
                    // an account License of 2 shows "3 License required".
                    if (selectedTruck.myStats.licenseRequired > Account.instance.License)
                    {
                        LicenseRequired.SetActive(true);
                        LicenseText.text = selectedTruck.myStats.licenseRequired + " License required";
                    }
                    else
                    {
                        LicenseRequired.SetActive(false);
                    }
                }
            }
        }


        // -- set Preview vehicle

        TruckCamera.transform.position = Trucks[curTruck].position;
        // Hides every preview and then activates only the viewed one.
        foreach (GameObject truck in PreviewInstances)
        {
            truck.SetActive(false);
        }

        CurrentPreviewModel = PreviewInstances[curTruck];
        CurrentPreviewModel.SetActive(true);

        if (CustomizeButton != null)
        {
            
            // The customize flag is read from the preview copy's Stats. A disabled button is drawn
            // at half opacity, which needs a CanvasGroup on the button.
            CustomizeButton.interactable = CurrentPreviewModel.GetComponent<Stats>().CanCustomize;
            CustomizeButton.GetComponent<CanvasGroup>().alpha = CurrentPreviewModel.GetComponent<Stats>().CanCustomize ? 1 : .5f;
        }

         statContainerGroup.SetShopReady();
    }

    /// <summary>
    /// The caller must pass an index within AllTrucks.
    /// </summary>
    public void SetTruckTo(int truckIndex)
    {
        curTruck = truckIndex;
        SelectTruck();
    }

    /// <summary>
    /// Wraps for steps of +1 or -1: with 8 trucks, 7 + 1 = 8 becomes 0, and 0 - 1 becomes 7.
    /// </summary>
    public void ChangeTruck(int change)
    {
        curTruck += change;
        if (curTruck == Database.instance.AllTrucks.Count)
        {
            curTruck = 0;
        }
        else if (curTruck < 0)
        {
            curTruck = Database.instance.AllTrucks.Count - 1;
        }
        SelectTruck();
    }

    public void BuyTruck(bool withSoft)
    {
        // The truck price in the chosen currency goes to HandlePayment, with UnlockTruck as the
        // callback.
        var truckCost = withSoft ? selectedTruck.myStats.SoftCost : selectedTruck.myStats.HardCost;

        // Display the confirm popup
        ConfirmPurchase.instance.HandlePayment(truckCost, withSoft, UnlockTruck);        
    }

    /// <summary>
    /// Unlocks the viewed truck and equips it, saves the account and the database, logs the
    /// purchase, refreshes the screen and counts the achievement.
    /// </summary>
    public void UnlockTruck()
    {
        garageManager.UpdateValues();
        Account.instance.CurrentTruck = curTruck;
        selectedTruck = Database.instance.AllTrucks[curTruck];
        selectedTruck.myStats.Unlocked = true;
        Account.instance.Save();
        Database.instance.Save();

        AnalyticsManager.instance.CreateEvent("Truck", "Buy: " + Database.instance.AllTrucks[curTruck].myStats.Name);
        
        // Trucks at indices 5 and 6 start with every upgrade counter at 4. These counters are set
        // after the Account and Database saves above.
        if(curTruck == 5 || curTruck == 6){
            selectedTruck.myStats.EngineUpgradeCounter = 4;
            selectedTruck.myStats.ExhaustUpgradeCounter = 4;
            selectedTruck.myStats.TiresUpgradeCounter = 4;
        }
        SelectTruck();
        AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.BuyTruck, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// No unlock check is made here; SelectTruck activates EquipButton only for unlocked trucks.
    /// </summary>
    public void EquipTruck()
    {
        Account.instance.CurrentTruck = curTruck;
        Account.instance.Save();

        SelectTruck();
        
    }

}
