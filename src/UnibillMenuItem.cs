/*
 * Shows one store pack: price, reward, icon, promotional texts and description. The values come
 * from the linked UnibillPack when the item is enabled, or when the pack calls SetPack after a
 * purchase. A click hands the purchase to the pack.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnibillMenuItem : MonoBehaviour
{

	public UnibillPack myPack;


	public Text Price;
	public Text Reward;
	public Image Icon;
	public GameObject PromotionalContainer;
	public Text PromotionalText;
	public Text CallToActionText;
	public Text Description;
	public GameObject Purchased;

	void OnEnable()
	{
		SetPack();
	}

	public void SetPack()
	{
		// Every element is null-checked, so the same script works on layouts that lack some of
		// them.
		if (Price != null)
			Price.text = myPack.Price.ToString();
		if (Reward != null)
			Reward.text = "X" + MenuManager.instance.ConvertToMoney(myPack.Reward);
		if (Reward != null)
			Reward.gameObject.SetActive(myPack.Reward != 0);
		if (Icon != null)
			Icon.sprite = myPack.sprite;

		// An empty call to action hides the promotional container; the call-to-action text is only
		// set when the container is kept or missing.
		if (myPack.CallToActionText == string.Empty && PromotionalContainer != null )
		{
			PromotionalContainer.SetActive(false);
		}
		else if (CallToActionText != null)
		{
			CallToActionText.text = myPack.CallToActionText;
		}
		if (PromotionalText != null)
			PromotionalText.text = myPack.PromotionalText;
		if (Description != null)
		{
			string temp = myPack.DescriptionText;
			// The literal token NEWLINE in the stored description becomes a line break.
			temp = temp.Replace("NEWLINE", "\n");

            Description.text = temp;
		}
		// Bought non-consumables are marked by the PlayerPrefs flag set in CompletePurchase. A
		// Purchased marker is shown when one exists; otherwise the whole item is hidden.
		if (myPack.NonConsumable)
		{
			bool purchased = PlayerPrefs.GetInt(myPack.ID, 0) == 1;
			if (Purchased != null)
			{
				Purchased.SetActive(purchased);
			}
			else
			{
				gameObject.SetActive(!purchased);
			}
			
		}
	}

	public void OnClick()
	{
		myPack.InitiatePurchase();
	}


}
