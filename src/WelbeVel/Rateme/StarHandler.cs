/*
 * Drives the star row and the buttons of the rating popup. Start numbers each child of StarRoot
 * and links it back here. The rate handler's flags choose which buttons show. A click on a star
 * closes the popup, starts the waiting period, then opens the store page and disables further
 * prompts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Rateme
{
	public class StarHandler : MonoBehaviour {

	    public GameObject StarRoot;
        public DestroyRateme DestroyHandler;

        public Sprite SelectedSprite;
        public Sprite UnselectedSprite;

	    public GameObject RateButton;
	    public GameObject NeverButton;
	    public GameObject LaterButton;


		void Start () {
		    // Each child of StarRoot must carry a StarButton, or setting its ID throws.
		    for (int i = 0; i < StarRoot.transform.childCount; i++)
		    {
                var star = StarRoot.transform.GetChild(i).GetComponent<StarButton>();
                star.ID = i;
                star.Handler = this;
		    }

            // Without a rate handler the buttons keep the state they had in the prefab.
            if (Common.Singleton<RatemeHandler>.Instance != null)
            {
                RateButton.SetActive(Common.Singleton<RatemeHandler>.Instance.ShowRateButton);
                NeverButton.SetActive(Common.Singleton<RatemeHandler>.Instance.ShowNeverButton);
                LaterButton.SetActive(Common.Singleton<RatemeHandler>.Instance.ShowMaybeButton);
            }
		}

	    public void StarClicked()
	    {
            // The popup is removed first, and SetNextDisplay runs before ShowGamePage disables the
            // prompt.
            DestroyHandler.Destroy();
            if (Common.Singleton<RatemeHandler>.Instance != null)
            {
                Common.Singleton<RatemeHandler>.Instance.ShowGamePage();
            }
	        
	    }

	    public void NeverClicked()
	    {
	        if (Common.Singleton<RatemeHandler>.Instance != null)
	        {
	            // Sets the disabled flag, which also removes the handler object.
	            Common.Singleton<RatemeHandler>.Instance.DisableRateme();
            }
	    }

	    public void HoverStar(int id)
	    {
	        // Lights every star up to the hovered one: hovering ID 2 lights children 0, 1 and 2.
	        for (int i = 0; i < id+1; i++)
	        {
	            StarRoot.transform.GetChild(i).GetComponent<Image>().sprite = SelectedSprite;
	        }
	    }

	    public void HoverExitStar(int id)
	    {
	        // Clears the same range that HoverStar lit.
	        for (int i = 0; i < id + 1; i++)
	        {
	            StarRoot.transform.GetChild(i).GetComponent<Image>().sprite = UnselectedSprite;
	        }
	    }
	}
}
