using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to one shop entry's UI fields. The entry itself has no behaviour.
/// </summary>
public class BuyItem : MonoBehaviour
{
    /// <summary>
    /// Identifies the item this entry shows.
    /// </summary>
    public int id;
    public Button ButtonComp;
    public GameObject BoughtContainer;
    public GameObject PriceContainer;
    public Text SoftPrice;
    public Text HardPrice;
    public Text Title;
    public Toggle IsSelectedToggle;
    public Image Face;
}
