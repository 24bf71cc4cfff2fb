/*
 * Per-screen component that shows the banner only when its serialized location is on
 * BannerAdHandler's allow list. For the InGame location it moves the banner to the top center
 * first. Hiding ignores the location and always goes through.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerAdHelper : MonoBehaviour
{
    [SerializeField]
    private BannerAdHandler.BannerLocation _bannerLocation;

    public void Show()
    {
        Debug.Log(this + " Show : " + _bannerLocation);
        if (BannerAdHandler.CheckIfAllowed(_bannerLocation))
        {
            Debug.Log("This location is allowed to show");
            if (_bannerLocation == BannerAdHandler.BannerLocation.InGame)
            {
                BannerAdHandler.RepositionBannerAd(AdmobAd.AdLayout.Top_Centered);
            }
            BannerAdHandler.ShowBannerAd();
        }
    }

    public void Hide()
    {
        Debug.Log(this + " HIDE");
        BannerAdHandler.HideBannerAd();
    }
}
