using UnityEngine;

/// <summary>
/// Publisher house-ad companion: holds the bundle id that store links and the ad server use, and
/// marks every launch after the first ("vginstsecondtime"), after which offers may show.
/// </summary>
public class vg_interstitial : MonoBehaviour
{
    public static string GBundleId;

    public string BundleId;

    void Awake()
    {
        GBundleId = string.IsNullOrEmpty(BundleId) ? Application.bundleIdentifier : BundleId;
    }

    void Start()
    {
        // Set after this launch's checks have read it, so the first launch shows no offer.
        PlayerPrefs.SetInt("vginstsecondtime", 1);
    }
}
