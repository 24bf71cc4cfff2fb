/*
 * Holds the UI references for one banner entry and opens GameURL in the platform's handler when
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerItem : MonoBehaviour
{
    public string GameURL;

    public Text NameField;
    
    public RawImage Face;
    public RawImage Icon;

    public Text MessageText;
    [HideInInspector]
    public string bundleID;

    public void OnClicked()
    {
        Application.OpenURL(GameURL);
    }
}
