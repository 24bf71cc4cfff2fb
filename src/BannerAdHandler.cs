/*
 * Wraps the shared AdmobAd instance behind static calls, and keeps a per-location allow list that
 * screens check before they show the banner. Instantiation marks the handler ready and loads a
 * top-centered banner that starts hidden. The overload that takes a dictionary swaps in that allow
 * list first. The allow-list methods all go through CheckForKey, which logs whether the location
 * is present; a location that is missing reads as not allowed. Each ad call asks
 * AdmobAd.Instance() afresh through GetInstance, and ShowBannerAd forwards only when
 * Account.instance.NoAds is zero.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BannerAdHandler
{
    /// <summary>
    /// This value is negated when passed as the hide argument, so false here means the banner loads
    /// hidden.
    /// </summary>
    private const bool DefaultAutoShow = false;

    private static bool _isInstantiated;

    /// <summary>
    /// Maps each location to whether a banner may show there. A location with no key counts as not
    /// allowed.
    /// </summary>
    private static Dictionary<BannerLocation, bool> _allowed = new Dictionary<BannerLocation, bool>();

    public static bool IsInstantiated { get { return _isInstantiated; } }
    #region Constructors

    /// <summary>
    /// Marks the handler ready without touching the allow list, so any previously added locations
    /// stay, and loads the banner, hidden unless DefaultAutoShow.
    /// </summary>
    public static void Instantiation()
    {
        _isInstantiated = true;
        LoadBannerAd(AdmobAd.BannerAdType.Banner, AdmobAd.AdLayout.Top_Centered, !DefaultAutoShow);
    }

    public static void Instantiation(Dictionary<BannerLocation, bool> allowed)
    {
        // The dictionary is kept by reference, so later changes the caller makes to it also change
        // what CheckIfAllowed sees. A null here makes every later lookup throw.
        _allowed = allowed;
        Instantiation();
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Adding a location that is already present is ignored and keeps the first value. To change a
    /// value, remove the location and then add it again.
    /// </summary>
    public static void AddAllowedBannerLocation(BannerLocation bannerLocation, bool isAllowed)
    {
        if (!CheckForKey(bannerLocation))
        {
            _allowed.Add(bannerLocation, isAllowed);
        }
    }

    /// <summary>
    /// Removing a location that is absent does nothing except write the log line from CheckForKey.
    /// </summary>
    public static void RemoveAllowedBannerLocation(BannerLocation bannerLocation)
    {
        if (!CheckForKey(bannerLocation))
        {
            return;
        }
        _allowed.Remove(bannerLocation);
    }

    /// <summary>
    /// Returns false both for locations never added and for locations added with false.
    /// </summary>
    public static bool CheckIfAllowed(BannerLocation bannerLocation)
    {
        if (!CheckForKey(bannerLocation))
        {
            return false;
        }
        var isAllowed = _allowed[bannerLocation];
        return isAllowed;
    }

    #endregion

    #region Show & Hide

    private static void Show()
    {
        ShowBannerAd();
    }

    private static void Hide()
    {
        HideBannerAd();
    }

    #endregion

    #region Check

    private static bool CheckForKey(BannerLocation bannerLocation)
    {
        if (!_allowed.ContainsKey(bannerLocation))
        {
            Debug.Log("_allowed doesn't contains key " + bannerLocation);
            return false;
        }
        Debug.Log("_allowed does contains key " + bannerLocation);
        return true;
    }

    #endregion

    #region AdmobAdLib

    public static void RepositionBannerAd(AdmobAd.AdLayout adLayout) { GetInstance().RepositionBannerAd(adLayout); }
    public static void RepositionBannerAd(AdmobAd.AdLayout adLayout, int top, int left) { GetInstance().RepositionBannerAd(adLayout, left, top); }
    public static void HideBannerAd() { GetInstance().HideBannerAd(); }
    /// <summary>
    /// Forwards only when NoAds is exactly zero, so any other value suppresses showing. Loading,
    /// hiding and destroying the banner are not gated this way.
    /// </summary>
    public static void ShowBannerAd() { if (Account.instance.NoAds == 0) GetInstance().ShowBannerAd(); }
    public static void DestroyBannerAd() { GetInstance().DestroyBannerAd(); }
    public static void RefreshBannerAd() { GetInstance().RefreshBannerAd(); }
    public static bool IsAdEnabled() { return GetInstance().IsAdEnabled(); }

    public static void LoadBannerAd(AdmobAd.BannerAdType bannerAdType, AdmobAd.AdLayout adLayout) { GetInstance().LoadBannerAd(bannerAdType, adLayout); }
    public static void LoadBannerAd(Vector2 adSize, AdmobAd.AdLayout adLayout) { GetInstance().LoadBannerAd(adSize, adLayout); }
    public static void LoadBannerAd(AdmobAd.BannerAdType bannerAdType, AdmobAd.AdLayout adLayout, bool hide) { GetInstance().LoadBannerAd(bannerAdType, adLayout, hide); }
    public static void LoadBannerAd(AdmobAd.BannerAdType bannerAdType, int top, int left) { GetInstance().LoadBannerAd(bannerAdType, top, left); }

    public static void LoadBannerAd(AdmobAd.BannerAdType bannerAdType, AdmobAd.AdLayout adLayout, Vector2 offset, bool hide) { GetInstance().LoadBannerAd(bannerAdType, adLayout, offset, hide); }
    public static void LoadBannerAd(AdmobAd.BannerAdType bannerAdType, int top, int left, bool hide) { GetInstance().LoadBannerAd(bannerAdType, top, left, hide); }
    public static void LoadBannerAd(AdmobAd.BannerAdType bannerAdType, AdmobAd.AdLayout adLayout, Vector2 offset, bool hide, Dictionary<string, string> extras) { GetInstance().LoadBannerAd(bannerAdType, adLayout, offset, hide, extras); }
    public static void LoadBannerAd(AdmobAd.BannerAdType bannerAdType, AdmobAd.AdLayout adLayout, Vector2 offset, bool hide, Dictionary<string, string> extras, AdmobAd.TagForChildrenDirectedTreatment tagForChildren) { GetInstance().LoadBannerAd(bannerAdType, adLayout, offset, hide, extras, tagForChildren); }
    public static void LoadBannerAd(AdmobAd.BannerAdType bannerAdType, int top, int left, bool hide, Dictionary<string, string> extras, AdmobAd.TagForChildrenDirectedTreatment tagForChildren) { GetInstance().LoadBannerAd(bannerAdType, top, left, hide, extras, tagForChildren); }
    public static void LoadBannerAd(Vector2 adSize, AdmobAd.AdLayout adLayout, Vector2 offset, bool hide, Dictionary<string, string> extras, AdmobAd.TagForChildrenDirectedTreatment tagForChildren) { GetInstance().LoadBannerAd(adSize, adLayout, offset, hide, extras, tagForChildren); }

    /// <summary>
    /// Looked up on every call instead of cached, so each wrapper talks to whatever
    /// AdmobAd.Instance() returns at that moment.
    /// </summary>
    private static AdmobAd GetInstance()
    {
        return AdmobAd.Instance();
    }

    #endregion

    /// <summary>
    /// The explicit values keep fields that Unity has serialized as integers, such as
    /// BannerAdHelper's location, pointing at the same member if the members are reordered.
    /// </summary>
    public enum BannerLocation
    {
        MainMenu = 0,
        MissionHub = 1,
        MissionJournal = 2,
        Settings = 3,
        Garage = 4,
        InGame = 5,
        MoreGames = 6
    }
}
