/*
 * Previews and buys metallic paint for the garage's current truck. SetColor swaps the preview's
 * material, and BuyWithSoft or BuyWithHard picks the currency. BuyColor then passes the price to
 * ConfirmPurchase with BoughtColor as the callback, which saves the color in PlayerPrefs, on the
 * truck's Stats and in the Database. Disabling resets the preview to the saved paint.
 */
using UnityEngine;
using UnityEngine.UI;

public class Customization : MonoBehaviour 
{
	private GarageManager garageManager;
	
	private GameObject currentVehiclePreview;
	
	public enum Colors
	{
		Orange,
		Yellow,
		DarkGreen,
		Blue,
		Purple,
		Lime,
		Red,
		DarkBlue,
		LightOrange,
		Brown,
		White,
		Black,
		Pink,
		BabyBlue,
		LimeGreen,
	};

	Colors currentcolor = new Colors();

	int curcolor;

	Stats CurrentTruck;

	bool BuySoftCur;

	bool BuyHardCur;

	public ConfirmPurchase confirmPurchase;

	void OnEnable ()
	{
		garageManager = FindObjectOfType<GarageManager>();

		CurrentTruck = Database.instance.AllTrucks[Garage.instance.CurrentVehicleIndex].GetComponent<Stats>();

		currentVehiclePreview = Garage.instance.CurrentPreviewModel;
		
		if (curcolor == PlayerPrefs.GetInt("curcolor"))
		{
			return;
		}
	}

	void OnDisable ()
	{
		ResetColor();
	}

	/// <summary>
	/// The last previewed index, which BuyColor tries to buy. It starts at 0.
	/// </summary>
	int newColor;

	public void SetColor(int color)
	{
		newColor = color;

		// color must be a valid index into CarMetalMaterials.
		Material newMat = Database.instance.CarMetalMaterials[color];

		currentVehiclePreview.GetComponent<MaterialModifier>().SetMaterial(newMat);
	}

	public void BuyWithSoft()
	{
		BuySoftCur = true;
		BuyHardCur = false;
	}

	public void BuyWithHard()
	{
		BuyHardCur = true;
		BuySoftCur = false;
	}


	public void BuyColor()
	{
		// A color that is already owned charges nothing and skips UpdateValues.
		if (newColor == PlayerPrefs.GetInt("curcolor"))
		{
			return;
		}
		
		if (BuySoftCur)
		{
				// Soft costs 3000 and passes true; hard costs 300 and passes false. The flag
				// clears after the request, so each purchase needs a fresh currency choice. With
				// neither chosen, nothing is charged.
				confirmPurchase.HandlePayment(3000, 
				true, 
				BoughtColor);

				BuySoftCur =! BuySoftCur;
		}

		if (BuyHardCur)
		{
				confirmPurchase.HandlePayment(300, 
				false, 
				BoughtColor);

				BuyHardCur =! BuyHardCur;
		}

		garageManager.UpdateValues();
	}

	void BoughtColor ()
	{
				// "curcolor" is one key that is not tied to the truck index.
				PlayerPrefs.SetInt("curcolor", newColor);

				curcolor = PlayerPrefs.GetInt("curcolor");

				CurrentTruck.MetalMaterial = curcolor;

				currentVehiclePreview.GetComponent<Stats>().MetalMaterial = curcolor;

				AnalyticsManager.instance.CreateEvent("Truck", "Customization: " + CurrentTruck.Name + " Metallic Paint " + curcolor.ToString());

				Database.instance.SetMetalMaterial(Garage.instance.CurrentVehicleIndex, curcolor, true);
	}

	public void ResetColor()
	{
		// The truck's own saved paint; an unpainted truck (-1) takes the first.
		SetColor(Mathf.Max(0, CurrentTruck.MetalMaterial));
	}

}
