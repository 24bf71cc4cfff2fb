// Stand-ins for the ad plugins: AdmobAd (banner calls only record state and log) and Unity Ads (a video never finishes).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdmobAd
{
    public enum AdLayout { Top_Centered, Top }
    public enum BannerAdType { Banner }
    public enum TagForChildrenDirectedTreatment { Unset }

    static AdmobAd instance;
    public static AdmobAd Instance() => instance ?? (instance = new AdmobAd());

    public bool Loaded, Visible;
    public AdLayout Layout;

    void Log(string what) => Debug.Log("AdMob banner: " + what);
    public void RepositionBannerAd(AdLayout layout) { Layout = layout; Log("reposition " + layout); }
    public void RepositionBannerAd(AdLayout layout, int x, int y) { Layout = layout; Log("reposition " + layout + " " + x + "," + y); }
    public void HideBannerAd() { Visible = false; Log("hide"); }
    public void ShowBannerAd() { Visible = Loaded; Log("show"); }
    public void DestroyBannerAd() { Loaded = Visible = false; Log("destroy"); }
    public void RefreshBannerAd() => Log("refresh");
    public bool IsAdEnabled() => Loaded;

    void Load(AdLayout layout, bool hide) { Loaded = true; Visible = !hide; Layout = layout; Log("load " + layout + (hide ? " hidden" : "")); }
    public void LoadBannerAd(BannerAdType type, AdLayout layout) => Load(layout, false);
    public void LoadBannerAd(Vector2 size, AdLayout layout) => Load(layout, false);
    public void LoadBannerAd(BannerAdType type, AdLayout layout, bool hide) => Load(layout, hide);
    public void LoadBannerAd(BannerAdType type, int x, int y) => Load(Layout, false);
    public void LoadBannerAd(BannerAdType type, AdLayout layout, Vector2 offset, bool hide) => Load(layout, hide);
    public void LoadBannerAd(BannerAdType type, int x, int y, bool hide) => Load(Layout, hide);
    public void LoadBannerAd(BannerAdType type, AdLayout layout, Vector2 offset, bool hide, Dictionary<string, string> extras) => Load(layout, hide);
    public void LoadBannerAd(BannerAdType type, AdLayout layout, Vector2 offset, bool hide, Dictionary<string, string> extras, TagForChildrenDirectedTreatment tag) => Load(layout, hide);
    public void LoadBannerAd(BannerAdType type, int x, int y, bool hide, Dictionary<string, string> extras, TagForChildrenDirectedTreatment tag) => Load(Layout, hide);
    public void LoadBannerAd(Vector2 size, AdLayout layout, Vector2 offset, bool hide, Dictionary<string, string> extras, TagForChildrenDirectedTreatment tag) => Load(layout, hide);
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // For tests only: the result the next videos report. Left null, no ad network answers and the result is Failed.
        internal static ShowResult? TestOnlyResult;

        public static void Show(string placementId, ShowOptions options)
        {
            var r = TestOnlyResult ?? ShowResult.Failed;
            Debug.Log("Unity Ads: show " + placementId + " -> " + r);
            // The callback runs synchronously inside Show, before it returns; Unity Ads reports
            // the result only after the ad has played or failed.
            options?.resultCallback?.Invoke(r);
        }
    }
}
