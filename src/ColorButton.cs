/*
 * Links a Toggle to one paint index. Turning it on previews that color through Customization, and
 * turning it off resets to the truck's saved paint.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.TruckControls;

public class ColorButton : MonoBehaviour 
{
	public Customization customization;

	public int Color;

	Toggle toggle;
	
	// Use this for initialization
	void Start () 
	{
		customization = FindObjectOfType<Customization>();	
	}

	void OnEnable()
	{
		toggle = GetComponent<Toggle>();

		if (toggle != null) 
		{
			toggle.onValueChanged.AddListener(ParseColor);
		}
	}

	void OnDisable()
	{
		if (toggle != null) 
		{
			toggle.onValueChanged.RemoveListener(ParseColor);
		}
	}

	public void ParseColor(bool toggleOn)
	{
		// A StatsContainer must sit on this same object. It is told of both on and off changes.
		GetComponent<StatsContainer>().StatChecker(toggleOn);

		if (toggleOn == true)
		{
			// A color that already matches the saved "curcolor" value is not previewed again.
			if (PlayerPrefs.GetInt("curcolor") == Color ) 
			{
				return;
			}
			customization.SetColor(Color);
		}
		else
		{
			customization.ResetColor();
		}
	}
}
