using UnityEngine;

/// <summary>
/// Emergency fuel panel of the game scene (the out-of-fuel popup); it starts each session hidden
/// until running dry opens it.
/// </summary>
public class FuelShop : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(false);
    }
}
