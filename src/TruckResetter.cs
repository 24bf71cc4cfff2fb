using UnityEngine;

/// <summary>
/// Puts a stuck or flipped player truck back on its wheels (TruckReset button).
/// </summary>
public class TruckResetter : MonoBehaviour
{
    public static TruckResetter Instance;

    void Awake()
    {
        if (Instance != null)
            return;
        Instance = this;
    }

    public void ResetTruck()
    {
        if (GameData.instance.curPlayer != null)
            GameData.instance.curPlayer.ResetCar();
    }
}
