/*
 * Drives a fuel-buying screen. Start takes the two tanks from the current player's drive train and
 * shows a per-gallon price. Tank starts a coroutine that, each frame, adds to the requested
 * gallons and the price while the request fits the free capacity and the balance exceeds the
 * price; StopTank ends it. BuyFuel charges the whole-number price, converts the gallons to litres,
 * adds them to the tanks, pushes the new total to GameData and resets the request.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TruckControls;
using WelbeVel.Common;
using DigitalRuby.SimpleLUT;

namespace WelbeVel.TruckControls
{
	public class Refuel : MonoBehaviour 
	{
		public Text FuelLeft;
		public Text GallonPriceText;
		public Text AmountWant;
		public Text Price;
		public Text Money;

		float fuelleft;
		float amounttank;
		float softprice;
		int curmoney;

		bool isTanking = false;
		public Button TankButton;
		public Button BuyButton;
		public FuelTank FuelTank1;
		public FuelTank FuelTank2;

		public GasStation GasStation;
	   
		void Start () 
		{
			GasStation = FindObjectOfType<GasStation>();
			FuelTank1 = GameData.instance.curPlayer.myDriveTrain.fuelTanks [0];
			FuelTank2 = GameData.instance.curPlayer.myDriveTrain.fuelTanks [1];

			// GallonPrice draws a fresh value between 4 and 5 on each call, so this label shows
			// one sample while Tanking draws again every frame.
			GallonPriceText.text = System.Math.Round (GallonPrice(),2).ToString();
			UpdateTexts ();
		}

		void UpdateTexts()
		{
			curmoney = Account.instance.SoftCurrency;
			Money.text = ""+curmoney;
			FuelLeft.text = System.Math.Round (GetGallonleft(), 0) + " GL OF " + System.Math.Round (MaxFuelinGallon (), 0)+" GL";
			AmountWant.text = System.Math.Round (amounttank,2).ToString ();
			Price.text = System.Math.Round (softprice,2).ToString(); 
			BuyButton.GetComponentInChildren<Text> ().text = "" + Mathf.Round(softprice);
		}

		float _counter;
		float _curTankSpeed;
		/// <summary>
		/// Gallons added per frame when tanking starts.
		/// </summary>
		float _tankSpeed = .01f;
		
		float GallonPrice()
		{ 
			return Random.Range (4.0f, 5.0f);
		}

		float MaxFuelinGallon()
		{
			// 0.264172 converts litres to US gallons, so a 400 litre maximum shows as about 105.7
			// gallons.
			return GameData.instance.curPlayer.GetMaxFuel()*0.264172f; //0.264172
		}
		
		float GetGallonleft()
		{ 
			// Also stores the result in fuelleft. GameData.Fuel is already the sum of both tanks.
			return fuelleft = GameData.instance.Fuel*0.264172f; //0.264172
		}

		float BoughtGallons()
		{ 
			return amounttank ;
		}

		public void Tank()
		{   
			StartCoroutine (Tanking ());
		}

		public void StopTank()
		{ 
			TankButton.GetComponent<Image> ().color = Color.green;
			isTanking = false;
			_curTankSpeed = 0;
		}
		
		bool EnoughMoney(float price){ return curmoney > price; }
		
		IEnumerator Tanking()
		{
			isTanking = true;
			_curTankSpeed = _tankSpeed;

			while (isTanking) 
			{
				Debug.Log (string.Format("Amount to tank {0}    maxfuel {1}   getgallonleft {2}", amounttank, MaxFuelinGallon(), GetGallonleft()));
				// The free capacity is recomputed every frame from GameData, so the request stops
				// growing once it reaches what the tanks can still hold.
				if (amounttank < MaxFuelinGallon () - GetGallonleft () && curmoney > softprice) 
				{
					_counter += Time.deltaTime;
					// After more than one second of tanking, the per-frame amount grows by
					// deltaTime until it reaches 0.1; at 60 fps it rises by about 0.0167 a frame,
					// so it passes 0.1 within about six frames.
					if (_counter > 1f && _curTankSpeed < 0.1f) {
						_curTankSpeed += Time.deltaTime;
					}
					TankButton.GetComponent<Image> ().color = Color.yellow;

					amounttank += _curTankSpeed;
					// The price grows by the rate drawn this frame times the gallons added, so
					// 0.01 gallons at 4.5 adds 0.045.
					softprice += GallonPrice () * _curTankSpeed;
						
					AmountWant.text = System.Math.Round (amounttank, 2).ToString ();
					Price.text = System.Math.Round (softprice, 2).ToString ();
					BuyButton.GetComponentInChildren<Text> ().text = "" + Mathf.Round(softprice);
				}
				if (isTanking == false) 
				{
					TankButton.GetComponentInChildren<Text> ().text = "Tanked";
					StopCoroutine (Tanking ());
				}
				
				yield return null;
			}
		}

		public void BuyFuel()
		{ 
			// The price is truncated, so a price of 12.9 checks for and charges 12.
			if (curmoney >= (int)softprice)
			{
				Account.instance.LoseSoftCurrency ((int)softprice);

				float litres = BoughtGallons();
				// 3.78541 converts gallons to litres, so 10 gallons become about 37.85 litres,
				// about 18.93 for each tank.
				litres *= 3.78541f; // Per gallons

				// The bought amount is shared between both tanks.
				FuelTank1.currentFuel += litres / 2;
				FuelTank2.currentFuel += litres / 2;

				// GameData's fuel total is set to the sum of both tanks after the purchase.
				GameData.instance.UpdateFuel(FuelTank1.currentFuel+FuelTank2.currentFuel);
				AchievementManager.instance.IncrementAchievement(AchievementManager.AchievementType.Refuel, 1);

				// Reset comes before UpdateTexts so the screen shows zero request and the new balance.
				Reset ();
				UpdateTexts ();
			}
		}

		/// <summary>
		/// Only the request and the price are cleared; the tank speed and any running Tanking
		/// coroutine are left as they are.
		/// </summary>
		public void Reset()
		{ 
			amounttank = 0;
			softprice = 0;
		}
	}
}
