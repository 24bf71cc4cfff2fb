/*
 * Builds the garage upgrade panel for the selected truck's stats. SetShopReady loads the saved
 * upgrade counters and starts a chain: prices, then amount labels, then the coloured blocks, each
 * step reading the same currentStats. The engine counter drives the handling row, the tires
 * counter the weight row and the exhaust counter the horsepower row. Save writes the three
 * counters back to PlayerPrefs under keys built from the stats name.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatContainerGroup : MonoBehaviour {

	[Header("Colors")]
	public Color bought;
	public Color active;
	public Color empty;

	[Header("Handling")]
	public Image[] handlingBlocks;
	public Text amountHandlingText;
	public Text handlingSoftPrice;
	public Text handlingHardPrice;

	Stats currentStats;
	int curSoftHandling;
	int curHardHandling;

	[Header("Weight")]
	public Image[] Weightblocks;
	public Text amountWeightText;
	public Text weightSoftPrice;
	public Text weightHardPrice;

	int curSoftWeight;
	int curHardWeight;

	[Header("HorsePower")]
	public Image[] HorsePowerblocks;
	public Text amountHorsePowerText;
	public Text horsePowerSoftPrice;
	public Text horsePowerHardPrice;

	int curSoftHorsepower;
	int curHardHorsepower;
	float horsePower;
	float acceleration;
	float brake;

	/// <summary>
	/// Must be called before any other method here, because they all read currentStats.
	/// </summary>
	public void SetShopReady()
	{
		currentStats = Garage.instance.selectedTruck.myStats;
		currentStats.LoadPlayerPref();
		SetPriceLabels();
	}

	void SetPriceLabels()
	{
		// Each price is the base price times (counter + 1) squared, so it grows with every
		// upgrade; for example, a base of 100 at counter 2 gives 100 × 9 = 900.
		curSoftHandling = currentStats.EngineSoftPrice * (int)Mathf.Pow((currentStats.EngineUpgradeCounter + 1), 2);
		curHardHandling = currentStats.EngineHardPrice * (int)Mathf.Pow((currentStats.EngineUpgradeCounter + 1), 2);

		curSoftWeight = currentStats.TiresSoftPrice * (int)Mathf.Pow(currentStats.TiresUpgradeCounter + 1, 2);
		curHardWeight = currentStats.TiresHardPrice * (int)Mathf.Pow(currentStats.TiresUpgradeCounter + 1, 2);

		curSoftHorsepower = currentStats.ExhaustSoftPrice * (int)Mathf.Pow(currentStats.ExhaustUpgradeCounter + 1, 2);
		curHardHorsepower = currentStats.ExhaustHardPrice * (int)Mathf.Pow(currentStats.ExhaustUpgradeCounter + 1, 2);

		handlingSoftPrice.text = MenuManager.instance.ConvertToMoney(curSoftHandling);
		handlingHardPrice.text = MenuManager.instance.ConvertToMoney(curHardHandling);

		weightSoftPrice.text = MenuManager.instance.ConvertToMoney(curSoftWeight);
		weightHardPrice.text = MenuManager.instance.ConvertToMoney(curHardWeight);

		horsePowerSoftPrice.text = MenuManager.instance.ConvertToMoney(curSoftHorsepower);
		horsePowerHardPrice.text = MenuManager.instance.ConvertToMoney(curHardHorsepower);

		SetAmountLabels();
	}

	void SetAmountLabels()
	{
		// Each value moves linearly from its start to its end value in five equal steps; for
		// example, start 100, end 200 and counter 2 give 100 + 20 × 2 = 140.
		horsePower = currentStats.MaxPowerStart + ((currentStats.MaxPowerEnd - currentStats.MaxPowerStart) / 5f * currentStats.EngineUpgradeCounter);
		acceleration = currentStats.EngineInertiaStart + ((currentStats.EngineInertiaEnd - currentStats.EngineInertiaStart) / 5f * currentStats.ExhaustUpgradeCounter);
		brake = currentStats.TiresStart + ((currentStats.TiresEnd - currentStats.TiresStart) / 5f * currentStats.TiresUpgradeCounter);

		// Each label follows the counter that drives its row's price and blocks: the handling row the
		// engine, the horsepower row the exhaust.
		amountHorsePowerText.text = Mathf.Round(acceleration).ToString();
		amountHandlingText.text = Mathf.Round(horsePower).ToString();
		amountWeightText.text = Mathf.Round(brake).ToString();
		SetBlocks();
	}

	void SetBlocks()
	{
		SetHandling();
		SetWeight();
		SetHorsePower();
	}

	void SetHandling()
	{
		// Every block is switched on, then coloured by position: with counter 2 and five blocks,
		// blocks 0 and 1 are bought, 2 is active and 3 and 4 are empty. A counter at or past the
		// block count leaves every block bought.
		for (int i = 0; i < handlingBlocks.Length; i++)
		{
			handlingBlocks[i].gameObject.SetActive(true);
			if (i < currentStats.EngineUpgradeCounter)       // Bought Block
			{
				handlingBlocks[i].color = bought;
			}
			else if (i == currentStats.EngineUpgradeCounter) // Current upgradeable
			{
				handlingBlocks[i].color = active;
			}
			else                                            // Empty Block
			{
				handlingBlocks[i].color = empty;
			}
		}
	}

	void SetWeight()
	{
		for (int i = 0; i < Weightblocks.Length; i++)
		{
			Weightblocks[i].gameObject.SetActive(true);
			if (i < currentStats.TiresUpgradeCounter)       // Bought Block
			{
				Weightblocks[i].color = bought;
			}
			else if (i == currentStats.TiresUpgradeCounter) // Current upgradeable
			{
				Weightblocks[i].color = active;
			}
			else                                            // Empty Block
			{
				Weightblocks[i].color = empty;
			}
		}
	}

	void SetHorsePower()
	{
		for (int i = 0; i < HorsePowerblocks.Length; i++)
		{
			HorsePowerblocks[i].gameObject.SetActive(true);
			if (i < currentStats.ExhaustUpgradeCounter)       // Bought Block
			{
				HorsePowerblocks[i].color = bought;
			}
			else if (i == currentStats.ExhaustUpgradeCounter) // Current upgradeable
			{
				HorsePowerblocks[i].color = active;
			}
			else                                            // Empty Block
			{
				HorsePowerblocks[i].color = empty;
			}
		}
	}



	public void Save()
	{
		// PlayerPrefs keys need a string, so the name is concatenated with 0, 1 or 2, one key per
		// counter. The same key order must be used wherever the counters are read back.
		PlayerPrefs.SetInt(currentStats.Name + 0, currentStats.EngineUpgradeCounter);
		PlayerPrefs.SetInt(currentStats.Name + 1, currentStats.TiresUpgradeCounter);
		PlayerPrefs.SetInt(currentStats.Name + 2, currentStats.ExhaustUpgradeCounter);
		PlayerPrefs.Save();
	}
}
