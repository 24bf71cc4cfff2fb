/*
 * A popup that hides itself on start. While it is enabled, its shop button hides the popup and
 * opens the shop through MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedCompanyesPopUp : MonoBehaviour {

    public Text             title;

    public Button           shopButton;

    void Start()
    {
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        shopButton.onClick.AddListener(GoToShop);
    }

    void OnDisable()
    {
        shopButton.onClick.RemoveListener(GoToShop);

    }

    void GoToShop()
    {
        // Hiding first runs OnDisable, which removes this listener before the shop opens.
        this.gameObject.SetActive(false);

        MenuManager.instance.OpenShop();
    }
}
