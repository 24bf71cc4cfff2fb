/*
 * Shows Prefix, the app's product name, then PostFix in the attached Text on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameNameTextSetter : MonoBehaviour
{
    public string Prefix = string.Empty;
    public string PostFix = "?";
    void Start()
    {
       GetComponent<Text>().text = Prefix + Application.productName + PostFix;     
    }
}
