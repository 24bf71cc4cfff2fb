using UnityEngine;

/// <summary>
/// A fuel stop. Its DropOff zone opens it once the truck stands still: the station hands itself to
/// GameManager (which later reactivates it, see CloseFuelShop) and hides while the truck tanks.
/// </summary>
public class GasStation : MonoBehaviour {

    public void OpenGasStation()
    {
        GameManager.instance.OpenFuelShop(this);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The truck drove off: the station shows again, also when the shop was never opened.
    /// </summary>
    public void CloseGasStation()
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }
}
