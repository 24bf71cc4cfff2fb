/*
 * Holds one store pack and applies its contents. A purchase goes out through
 * UnibillManager.BuyPack. When it completes, CompletePurchase grants the ads flag, hard currency,
 * trucks and companies, then saves and refreshes every menu item.
 */
using UnityEngine;
using WelbeVel.Missions.Persistence;

public class UnibillPack : MonoBehaviour 
{
	public string ID;

	public float Price;
	public int Reward;
	public bool NonConsumable;

	public bool RemovesAds;

	public int[] unlockMultipleCompanies;
	public int[] unlockMultipleTrucks;
	public bool GetASantaHelper;

	public string CallToActionText;
	public string PromotionalText;
	public string DescriptionText;

	public int Bought;
	public int UnlockThisTruck = -1;


	public Sprite sprite;

    public string[] otherPackNames;

    #region IAmInputs
    public void InitiatePurchase()
	{
		UnibillManager.instance.BuyPack(this);
	}

	public void CompletePurchase()
	{
		if (RemovesAds == true)
		{
			Account.instance.NoAds =1;
		}

		// Reward is granted even when it is 0.
		Account.instance.GainHardCurrency(Reward);

		// The pack ID and each name in otherPackNames are flagged as bought, so menu items for
		// those packs also show as purchased.
		PlayerPrefs.SetInt(ID, 1);

        foreach(var itemName in otherPackNames)
        {
            PlayerPrefs.SetInt(itemName, 1);
        }

		// -1 means no single truck. Each unlock first selects the truck, then unlocks the selected
		// one, so the two calls must stay in this order.
		if (UnlockThisTruck != -1)
		{
			Garage.instance.SetTruckTo(UnlockThisTruck);
			Garage.instance.UnlockTruck();
			MenuManager.instance.SetSpecialOffers();
		}

		// Each entry is an index into the campaign categories; the database is saved once after
		// all of them are unlocked.
		CampaignDatabase campaignDatabase = Resources.Load<CampaignDatabase>("CampaignDatabase");
		for (int i = 0; i < unlockMultipleCompanies.Length; i++)
		{
			campaignDatabase.CampaignContainer.Categories[unlockMultipleCompanies[i]].IsLocked = false;
		}
		campaignDatabase.Save();
		for (int i = 0; i < unlockMultipleTrucks.Length; i++)
		{
			Garage.instance.SetTruckTo(unlockMultipleTrucks[i]);
			Garage.instance.UnlockTruck();
		}

        MenuManager.instance.topBar.UpdateTopBar();

		Account.instance.Save();
		Database.instance.Save();
		PlayerPrefs.Save();

		// Every menu item in the scene re-reads its pack, so bought non-consumables update at
		// once.
		foreach (UnibillMenuItem i in FindObjectsOfType(typeof(UnibillMenuItem)) as UnibillMenuItem[])
		{
			i.SetPack();
		}

	}

	/// <summary>
	/// Adds an employee slot and fills the last owned trucker slot with randomized data. It then
	/// fixes the face, name and starting city, hires the trucker, starts three jobs and saves
	/// before the slot redraws.
	/// </summary>
	void GetSantasHelp()
	{
		EmployeeManager.instance.AddEployeeSlots();
		TruckerSlot truckerSlot = EmployeeManager.instance.OwnedTruckers[EmployeeManager.instance.OwnedTruckers.Count - 1];
		Debug.Log(truckerSlot);
		truckerSlot.myData = new TruckerData();
		truckerSlot.myData.mySlot = truckerSlot;
		truckerSlot.myData.randomize();
		truckerSlot.myData.imgIndex = 8;
		truckerSlot.myData.truckerImage = TruckerDatabase.instance.maleTruckerFaces[8];
		truckerSlot.myData.humanName = "Santa Claus";
		truckerSlot.myData.hasPenis = true;
		truckerSlot.myData.onJob = -1;
		truckerSlot.myData.CurrentLocation = CityDatabase.instance.cityDataList[0];
		truckerSlot.SetState(SlotState.Hired);
		JobManager.instance.StartCoroutine(JobManager.instance.GiveThreeJobs(truckerSlot.myData));
		EmployeeManager.instance.Save();
		truckerSlot.SetData(truckerSlot.myData);
	}

	#endregion
}
