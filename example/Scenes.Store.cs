// The menu scene's store and services part: the shop with its packs and the gold video, the special
// offer, the Christmas offer, the rate-me prompt, more games and the quit popup with its banner,
// the house ad, and the loading screen. Set HOUSE_AD=1 to start the house-ad server stand-in here.
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common;
using WelbeVel.Rateme;
using static Example.SceneKit;
using Obj = UnityEngine.Object;

namespace Example
{
  public static partial class Scenes
  {
    /// <summary>
    /// Static, so it outlives each menu scene: the server is started at most once per process,
    /// however often the menu loads.
    /// </summary>
    static HouseAdServer houseAd;

    /// <summary>
    /// A button on a new child object whose click is bound, through AddPersistentListener, to the
    /// method of target given by name.
    /// </summary>
    static Button StoreButton(string name, Transform parent, Obj target, string method)
    {
      var b = Add<Button>(name, parent);
      b.onClick.AddPersistentListener(target, method);
      return b;
    }

    /// <summary>
    /// The text defaults to an empty string, so a label made without text has an empty string
    /// rather than null.
    /// </summary>
    static Text StoreText(string name, Transform parent, string text = "")
    {
      var t = Add<Text>(name, parent);
      t.text = text;
      return t;
    }

    /// <summary>
    /// One shop entry: a UnibillMenuItem with its UnibillPack on the same object, plus child
    /// labels, an icon and a promotion container the item fills in. The pack is returned so callers
    /// can set extra fields such as RemovesAds or UnlockThisTruck.
    /// </summary>
    static UnibillPack Pack(Transform shop, string id, float price, int reward, string description, bool nonConsumable = false)
    {
      var item = Add<UnibillMenuItem>(id, shop);
      var pack = item.myPack = item.gameObject.AddComponent<UnibillPack>();
      pack.ID = id; pack.Price = price; pack.Reward = reward; pack.NonConsumable = nonConsumable; pack.DescriptionText = description;
      item.Price = StoreText("Price", item.transform);
      item.Reward = StoreText("Reward", item.transform);
      item.Icon = Add<Image>("Icon", item.transform);
      item.PromotionalContainer = Make("Promotion", item.transform);
      item.PromotionalText = StoreText("Text", item.PromotionalContainer.transform);
      item.CallToActionText = StoreText("CallToAction", item.PromotionalContainer.transform);
      item.Description = StoreText("Description", item.transform);
      // Only non-consumable packs get a Purchased marker; for the others item.Purchased stays
      // unset.
      if (nonConsumable) item.Purchased = Make("Purchased", item.transform);
      item.gameObject.AddComponent<Button>().onClick.AddPersistentListener(item, "OnClick");
      return pack;
    }

    /// <summary>
    /// Registers two prefabs, RatePopup and MoreGamesItem. Only RatePopup is checked, so on a
    /// second menu load the early return also skips MoreGamesItem, which was registered in the same
    /// first call.
    /// </summary>
    static void RatePopupPrefab()
    {
      if (EngineHost.FindAsset("RatePopup", typeof(GameObject)) != null) return;
      EngineHost.Prefab("RatePopup", go => {
        var stars = go.AddComponent<StarHandler>();
        var close = go.AddComponent<DestroyRateme>();
        // The close handler gets the popup's root object, and the star handler reaches it through
        // DestroyHandler.
        close.Root = go; stars.DestroyHandler = close;
        stars.StarRoot = Make("Stars", go.transform);
        // Five star objects, Star 1 to Star 5, each with an Image and a StarButton, under
        // StarRoot.
        for (int i = 0; i < 5; i++) { Add<Image>("Star " + (i + 1), stars.StarRoot.transform).gameObject.AddComponent<StarButton>(); }
        stars.SelectedSprite = new Sprite { name = "star on" }; stars.UnselectedSprite = new Sprite { name = "star off" };
        StoreText("Title", go.transform, "Do you like the game? Rate it!");
        stars.RateButton = StoreButton("Rate", go.transform, stars, "StarClicked").gameObject;
        var never = StoreButton("Never", go.transform, stars, "NeverClicked");
        // Never has two listeners: NeverClicked on the star handler, and SetActive with the text
        // argument "false" on the popup root.
        never.onClick.AddPersistentListener(go, "SetActive", "false");
        stars.NeverButton = never.gameObject;
        stars.LaterButton = StoreButton("Later", go.transform, close, "Destroy").gameObject;
      });
      EngineHost.Prefab("MoreGamesItem", go => {
        var item = go.AddComponent<BannerItem>();
        item.NameField = StoreText("Name", go.transform);
        item.MessageText = StoreText("Message", go.transform);
        go.AddComponent<Button>().onClick.AddPersistentListener(item, "OnClicked");
        // projectTypes is false here, so an empty field of a game component type is not given a
        // new component inside the prefab.
        Wire(new[] { go }, false);
      });
    }

    /// <summary>
    /// Builds the menu's store part on the menu's canvas. It expects an object named Managers in
    /// the scene; the VideoAdHandler step uses it without a null check.
    /// </summary>
    static partial void MenuStore(MenuManager menu)
    {
      var canvas = menu.transform;
      var managers = GameObject.Find("Managers");

      // The shop: packs, the gold-for-a-video button with its lock, and the close button.
      var shop = menu.Shop = Make("Shop", canvas, false);
      // Besides starting inactive, the shop gets a CanvasGroup, and the show command skips a panel
      // whose group alpha is 0 or less.
      shop.AddComponent<CanvasGroup>();
      var gold = Pack(shop.transform, "gold_small", 1.99f, 100, "A bag of gold");
      var bigGold = Pack(shop.transform, "gold_big", 9.99f, 1200, "A chest of goldNEWLINEbest value");
      // Only the big gold pack sets promotional text and a call to action.
      bigGold.PromotionalText = "Best value"; bigGold.CallToActionText = "Buy now!";
      var noAds = Pack(shop.transform, "no_ads", 2.99f, 0, "No more banners", true);
      noAds.RemovesAds = true;
      // UnlockThisTruck = 3 selects the fourth truck, since the session prefabs are Truck 0 to
      // Truck 3.
      var truck = Pack(shop.transform, "e34_pack_santatruck", 4.99f, 50, "Santa's truck and 50 gold", true);
      truck.UnlockThisTruck = 3;
      var companies = Pack(shop.transform, "companies_pack", 3.99f, 0, "Unlocks Odessa Logistics and Lubbock Haulers", true);
      // The companies pack unlocks companies 1 and 2 together.
      companies.unlockMultipleCompanies = new[] { 1, 2 };
      var store = Add<UnibillManager>("Store", canvas);
      store.shop = shop;
      store.VideoRewardButton = StoreButton("FreeGold", shop.transform, store, "WatchVideoForGold");
      store.VideoRewardDisabled = Make("FreeGoldLocked", shop.transform, false);
      store.LockedTime = StoreText("Time", store.VideoRewardDisabled.transform);
      StoreButton("Close", shop.transform, menu, "CloseShop");
      // The same video button on the not-enough-currency screen, when the profile's scene has one.
      var shortOnFunds = menu.confirmPurchase != null && menu.confirmPurchase.NotEnoughCurrencyScreen != null
        ? menu.confirmPurchase.NotEnoughCurrencyScreen.transform : shop.transform;
      // When the menu has no confirmPurchase or no NotEnoughCurrencyScreen, this second video
      // button also lands in the shop. Both buttons call WatchVideoForGold.
      store.ShortOnFundsVideoRewardButton = StoreButton("ShortOnFundsGold", shortOnFunds, store, "WatchVideoForGold");
      store.ShortOnFundsVideoRewardDisabled = Make("ShortOnFundsLocked", shortOnFunds, false);
      store.ShortOnFundsLockedTime = StoreText("Time", store.ShortOnFundsVideoRewardDisabled.transform);
      // Added only if missing, so later menu loads do not stack a second handler.
      if (managers.GetComponent<VideoAdHandler>() == null) managers.AddComponent<VideoAdHandler>();
      // Built only when the profile's scene has no video error panel.
      if (menu.VideoError == null)
      {
        menu.VideoError = Make("VideoError", canvas);
        menu.VideoError.AddComponent<CanvasGroup>();
        StoreText("Message", menu.VideoError.transform, "No video available, try again later");
        StoreButton("Close", menu.VideoError.transform, menu, "CloseVideoError");
      }

      // The special offer on the main menu, picked from the offer packs.
      var offer = menu.SpecialTruckOffer = Add<UnibillMenuItem>("SpecialTruckOffer", canvas, false);
      // The offer object starts inactive and holds the truck pack. SpecialOffers lists the truck
      // and companies packs the menu picks from.
      offer.myPack = truck;
      offer.Price = StoreText("Price", offer.transform);
      offer.Description = StoreText("Description", offer.transform);
      offer.gameObject.AddComponent<Button>().onClick.AddPersistentListener(offer, "OnClick");
      menu.SpecialOffers = new[] { truck, companies };

      // The Christmas offer: checked at start, shown once.
      var xmas = menu.christmasPopup = Add<ChristmasPopup>("ChristmasPopup", canvas);
      xmas.TruckPack = truck;
      StoreText("Title", xmas.transform, "Merry Christmas! Santa's truck is waiting for you");
      StoreButton("Claim", xmas.transform, xmas, "Claim");
      StoreButton("Close", xmas.transform, xmas, "Close");

      // Rating: the prompt counts menu loads; the main menu's rate button opens the store page.
      RatePopupPrefab();
      // Only the first menu load makes the handler, at the scene root. Later loads find the
      // existing instance and leave it alone.
      if (Singleton<RatemeHandler>.Instance == null)
      {
        var rate = Add<RatemeHandler>("Rateme");
        rate.Prefab = (GameObject)EngineHost.FindAsset("RatePopup", typeof(GameObject));
        rate.ShowRateButton = rate.ShowNeverButton = rate.ShowMaybeButton = true;
        // The Menu table shows the prompt after a count of 3.
        rate.TimeTables.Add(new RatemeTimeTable { Name = "Menu", ShowAfterCount = 3 });
        Wire(new[] { rate.gameObject }, false);
      }
      StoreButton("Rate", menu.MainMenu.transform, menu, "Rate");

      // More games: the main menu's button, the top bar's developer page, the list screen.
      var more = Add<MoreGamesManager>("MoreGamesManager", canvas);
      // The panel starts inactive, and its Close button calls SetActive with "false" on it.
      more.Panel = Make("MoreGamesPanel", canvas, false);
      more.Content = Make("Content", more.Panel.transform).transform;
      Add<Button>("Close", more.Panel.transform).onClick.AddPersistentListener(more.Panel, "SetActive", "false");
      // This depends on RatePopupPrefab, called above, having registered MoreGamesItem. FindAsset
      // would give null otherwise, and GetComponent would fail on it.
      more.ItemPrefab = ((GameObject)EngineHost.FindAsset("MoreGamesItem", typeof(GameObject))).GetComponent<BannerItem>();
      more.Games.Add(new MoreGamesManager.GameEntry { Name = "Bus Driver 2016", Message = "Drive the city bus", URL = "market://details?id=com.example.busdriver" });
      more.Games.Add(new MoreGamesManager.GameEntry { Name = "Tractor Farm", Message = "Harvest the fields", URL = "market://details?id=com.example.tractor" });
      Add<Button>("MoreGames", menu.MainMenu.transform).gameObject.AddComponent<ShowMoreGames>();
      StoreButton("MoreGames", menu.topBar.transform, menu.topBar, "MoreGames");

      // The quit popup (the profile's, asked by Escape) offers more games and shows a banner.
      if (menu.QuitConfirm == null) { menu.QuitConfirm = Make("QuitConfirm", canvas, false); menu.QuitConfirm.AddComponent<CanvasGroup>(); }
      // Reuses the profile's OnMainMenuQuit, even an inactive one, since the true argument
      // includes inactive children. Otherwise a new one is made under MainMenu.
      var quit = menu.GetComponentInChildren<OnMainMenuQuit>(true) ?? Add<OnMainMenuQuit>("MenuQuit", menu.MainMenu.transform);
      // A QuitConfirm the profile already set is kept.
      if (quit.QuitConfirm == null) quit.QuitConfirm = menu.QuitConfirm;
      StoreButton("MoreGames", quit.QuitConfirm.transform, quit, "ShowMoreGames");
      // The banner helper sits on the popup. The popup's show and hide events are created if null,
      // then wired to the helper's Show and Hide.
      var banner = quit.QuitConfirm.AddComponent<BannerAdHelper>();
      (quit.OnPopupShowed ??= new UnityEngine.Events.UnityEvent()).AddPersistentListener(banner, "Show");
      (quit.OnPopupHided ??= new UnityEngine.Events.UnityEvent()).AddPersistentListener(banner, "Hide");

      // The house ad, asked at the menu until it closes; the server stand-in starts on HOUSE_AD=1.
      if (Environment.GetEnvironmentVariable("HOUSE_AD") == "1" && houseAd == null)
      {
        houseAd = HouseAdServer.Start();
        WWW.Hosts[HouseAdServer.Host] = houseAd.Address;
      }
      // Left out when no ad server is reachable (WWW.Hosts has none): its request would only fail.
      if (WWW.Hosts.ContainsKey(HouseAdServer.Host) && Obj.FindObjectOfType<vg_interstitialingame>() == null)
      {
        // Made at the scene root, and only if no ad object exists yet. It has its own canvas, a
        // clickable image and a close button.
        var ad = Add<vg_interstitialingame>("HouseAd");
        ad.instcanvas = Make("AdCanvas", ad.transform);
        ad.instcanvas.AddComponent<Canvas>(); ad.instcanvas.AddComponent<CanvasScaler>();
        ad.instImage = Add<RectTransform>("AdImage", ad.instcanvas.transform).gameObject.AddComponent<Image>();
        ad.instImage.gameObject.AddComponent<Button>().onClick.AddPersistentListener(ad, "clicked");
        StoreButton("Close", ad.instcanvas.transform, ad, "closenow");
      }
      // Made after the Christmas popup, so it marks "vginstsecondtime" after the popup's check.
      Add<vg_interstitial>("Publisher", canvas);

      // The loading screen, with its spinner and its ad switch, kept across scenes.
      if (GameObject.Find("LoadingScreen") == null)
      {
        // Found by name on later loads, since DontDestroyOnLoad keeps it alive, so it is built
        // once. Two LoadingScreen types from different namespaces share this one object.
        var loading = Add<WelnoliaLoadingScreen.LoadingScreen>("LoadingScreen");
        Obj.DontDestroyOnLoad(loading.gameObject);
        var ad = loading.gameObject.AddComponent<LoadingScreenAD>();
        ad.loadingScreen = loading.gameObject.AddComponent<SidarLoadingScreen.LoadingScreen>();
        // The visible screen starts inactive.
        loading.Screen = Make("Screen", loading.transform, false);
        var spinner = Add<Image>("Spinner", loading.Screen.transform);
        // The spinner's LoadingAnimation is given the spinner's own Image.
        spinner.gameObject.AddComponent<LoadingAnimation>().image = spinner;
      }
    }
  }
}
