using UnityEngine;

/// <summary>
/// Fuel shop panel of the game scene; it starts each session hidden until a stop for fuel opens it.
/// </summary>
public class FuelShop : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(false);
    }
}
