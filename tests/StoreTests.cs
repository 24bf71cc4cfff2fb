// Store, special offers, gold for a video, banners, the house ad, rating, the Christmas offer, more games
// and quit, the loading screen, analytics and notifications: run from the program's start.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using WelbeVel.Common;
using WelbeVel.Missions.Persistence;
using WelbeVel.Rateme;
using Xunit;

public class StoreTests
{
  /// <summary>
  /// Finds an object by its path in the scene through the command layer.
  /// </summary>
  static GameObject Find(string path) => Commands.Find(path);
  /// <summary>
  /// An ArgumentException from Find is read as not shown; activeInHierarchy also counts an object
  /// under a hidden parent as hidden.
  /// </summary>
  static bool Shown(string path) { try { return Find(path).activeInHierarchy; } catch (ArgumentException) { return false; } }
  static T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();

  /// <summary>Runs frames until the condition holds, giving the house-ad server real time to answer.</summary>
  static void Until(Func<bool> condition)
  {
    // Up to 1000 frames, each followed by 10 ms of real sleep, so a local server gets at least
    // about ten seconds to answer.
    for (int i = 0; i < 1000 && !condition(); i++) { EngineHost.Step(); Thread.Sleep(10); }
    // Checked once more, so a condition still false at the end of the loop fails the test.
    Assert.True(condition());
  }

  /// <summary>A tap, failing on an error the program reports.</summary>
  static void Click(string path) => Assert.DoesNotContain("error:", Play.Run("click \"" + path + "\""));

  static void Start(Action<string> before = null)
  {
    // Both lists are static and collect across tests, so they are emptied before each run; checks
    // such as a single notification count only this run.
    GoogleAnalyticsV3.Logged.Clear();
    NativeNotification.Notifications.Clear();
    Play.Start(before);
  }

  [Fact]
  public void ShopShowsThePacksAndAnUnpaidPurchaseGrantsNothing()
  {
    Start();
    Click("Canvas/MainMenu/Shop");
    Assert.True(Shown("Canvas/Shop"));
    // Opening the shop logs a screen view for it.
    Assert.Contains("Analytics screen Shop", GoogleAnalyticsV3.Logged);
    Assert.Equal("1.99", Play.Text("Canvas/Shop/gold_small/Price"));
    Assert.Equal("X100", Play.Text("Canvas/Shop/gold_small/Reward"));
    Assert.False(Shown("Canvas/Shop/gold_small/Promotion"));
    // The big pack pays 1200, shown with the same dot grouping.
    Assert.Equal("X1.200", Play.Text("Canvas/Shop/gold_big/Reward"));
    Assert.Equal("Buy now!", Play.Text("Canvas/Shop/gold_big/Promotion/CallToAction"));
    Assert.Equal("A chest of gold\nbest value", Play.Text("Canvas/Shop/gold_big/Description"));
    // The no-ads pack shows no reward count and, while unbought, no purchased mark.
    Assert.False(Shown("Canvas/Shop/no_ads/Reward"));
    Assert.False(Shown("Canvas/Shop/no_ads/Purchased"));

    Click("Canvas/Shop/gold_big");
    Click("Canvas/Shop/no_ads");
    Assert.Equal(0, Account.instance.HardCurrency);
    Assert.Equal(0, Account.instance.NoAds);
    Assert.False(PlayerPrefs.HasKey("no_ads"));
    Assert.False(Shown("Canvas/Shop/no_ads/Purchased"));
    Click("Canvas/Shop/Close"); // in the menu it only closes: no quit of a game
    EngineHost.Wait(0.5f);
    Assert.False(Shown("Canvas/Shop"));
    // No quit event is logged when the shop closes from the menu.
    Assert.DoesNotContain(GoogleAnalyticsV3.Logged, l => l.Contains("Quit"));
  }

  [Fact]
  public void PaidPurchasesGrantGoldNoAdsAndCompaniesAndAreSaved()
  {
    Start();
    Unibiller.TestOnlyPaid = true;
    Click("Canvas/MainMenu/Shop");
    Click("Canvas/Shop/gold_big");
    Click("Canvas/Shop/no_ads");
    Click("Canvas/Shop/companies_pack");
    // Only the big pack paid gold here: 1200.
    Assert.Equal(1200, Account.instance.HardCurrency);
    Assert.Equal("1.200", Play.Text("Canvas/TopBar/HardCurrency"));
    Assert.True(Shown("Canvas/Shop/no_ads/Purchased"));
    Assert.True(Shown("Canvas/Shop"));

    Play.Relaunch();
    Assert.Equal(1200, Account.instance.HardCurrency);
    Assert.Equal(1, Account.instance.NoAds);
    // The campaign database is loaded from resources to check that the companies pack unlocked
    // every category.
    var campaigns = Resources.Load<CampaignDatabase>("CampaignDatabase");
    campaigns.Load();
    Assert.All(campaigns.CampaignContainer.Categories, c => Assert.False(c.IsLocked));
    Click("Canvas/MainMenu/Shop");
    Assert.True(Shown("Canvas/Shop/no_ads/Purchased"));
    // A consumable can be bought again; a bought non-consumable keeps its mark.
    Unibiller.TestOnlyPaid = true;
    Click("Canvas/Shop/gold_small");
    // The small pack adds 100, giving 1300.
    Assert.Equal(1300, Account.instance.HardCurrency);
    // No banner with the no-ads pack: the quit popup's stays away.
    Play.Run("key Escape");
    Assert.True(Shown("QuitConfirm") && !AdmobAd.Instance().Visible);
  }

  [Fact]
  public void TruckPackUnlocksItsTruckWhenPaid()
  {
    Start();
    Click("Canvas/MainMenu/Shop");
    Click("Canvas/Shop/e34_pack_santatruck");
    // The first tap is unpaid and leaves the truck at index 3 locked.
    Assert.False(Database.instance.AllTrucks[3].myStats.Unlocked);
    Unibiller.TestOnlyPaid = true;
    Click("Canvas/Shop/e34_pack_santatruck");
    Assert.True(Database.instance.AllTrucks[3].myStats.Unlocked);
    // The truck pack also pays 50 gold.
    Assert.Equal(50, Account.instance.HardCurrency);
    Play.Relaunch();
    Assert.True(Database.instance.AllTrucks[3].myStats.Unlocked);
    // The purchase is kept under the pack's ID as 1.
    Assert.Equal(1, PlayerPrefs.GetInt("e34_pack_santatruck"));
  }

  [Fact]
  public void MainMenuOffersOnePackNotYetBoughtAndMovesOnAfterAPurchase()
  {
    // Marking the tutorial done lets the special offer show; the next test shows it hidden before.
    Start(dir => PlayerPrefs.SetInt(GameData.Tutorial_Save_key, 1));
    var offer = Get<UnibillMenuItem>("Canvas/SpecialTruckOffer");
    Assert.True(offer.gameObject.activeSelf);
    // The offer is one of the two packs not yet bought.
    Assert.Contains(offer.myPack.ID, new[] { "e34_pack_santatruck", "companies_pack" });
    Assert.Equal(offer.myPack.Price.ToString(), Play.Text("Canvas/SpecialTruckOffer/Price"));

    Unibiller.TestOnlyPaid = true;
    Click("Canvas/MainMenu/Shop");
    Click("Canvas/Shop/companies_pack");
    // Buying the companies pack moves the offer on to the truck pack.
    Assert.Equal("e34_pack_santatruck", offer.myPack.ID);

    // Both bought: the offer hides.
    PlayerPrefs.SetInt("e34_pack_santatruck", 1);
    Play.Relaunch();
    Assert.False(Shown("Canvas/SpecialTruckOffer"));
  }

  [Fact]
  public void SpecialOfferWaitsForTheTutorial()
  {
    Start();
    Assert.False(Shown("Canvas/SpecialTruckOffer"));
  }

  [Fact]
  public void FinishedGoldVideosPayFiveEachAndTheThirdLocksTheButtons()
  {
    Start();
    Advertisement.TestOnlyResult = ShowResult.Finished;
    Click("Canvas/MainMenu/Shop");
    Click("Canvas/Shop/FreeGold");
    // Each finished video pays 5 gold and logs a reward event.
    Assert.Equal(5, Account.instance.HardCurrency);
    Assert.Contains("Analytics event Video Reward/Free Gold Shop", GoogleAnalyticsV3.Logged);
    var reminder = Assert.Single(NativeNotification.Notifications, n => n.Title.Contains("companies"));
    // The first reward also schedules a reminder three hours ahead, 10800 seconds.
    Assert.Equal(3 * 60 * 60, reminder.DelaySeconds);
    Click("Canvas/Shop/FreeGold");
    Assert.True(Get<Button>("Canvas/Shop/FreeGold").interactable);
    Click("Canvas/Shop/FreeGold");
    Assert.Equal(15, Account.instance.HardCurrency);
    // The third video brings the total to 15 and locks both gold-video buttons.
    Assert.False(Get<Button>("Canvas/Shop/FreeGold").interactable);
    Assert.False(Get<Button>("ShortOnFundsGold").interactable);
    Assert.True(Shown("Canvas/Shop/FreeGoldLocked"));
    // The lock's countdown starts at three hours; a second may pass, so 2:59 with any seconds also
    // matches.
    Assert.Matches(@"^(3:00:00|2:59:\d\d)$", Play.Text("Canvas/Shop/FreeGoldLocked/Time"));
    // A tap while locked pays nothing.
    Click("Canvas/Shop/FreeGold");
    Assert.Equal(15, Account.instance.HardCurrency);

    // The lock and the gold are kept; a new day ends the lock.
    Play.Relaunch();
    Assert.Equal(15, Account.instance.HardCurrency);
    Assert.False(Get<Button>("FreeGold").interactable);
    // Moving the cooldown's start day back to a day other than today ends the lock; on the first
    // day of the year, 2 is used, so that the value is still not today, where a value of 0 would
    // not be a real day.
    PlayerPrefs.SetInt("cooldownStartDay", DateTime.Now.DayOfYear == 1 ? 2 : DateTime.Now.DayOfYear - 1);
    Play.Relaunch();
    Assert.True(Get<Button>("FreeGold").interactable);
    // The end of the lock also resets the click counter to zero.
    Assert.Equal(0, PlayerPrefs.GetInt("clicksPerHourCounter"));
  }

  [Fact]
  public void SkippedVideoPaysNothingAndFailedOneOpensTheVideoError()
  {
    Start();
    Click("Canvas/MainMenu/Shop");
    Advertisement.TestOnlyResult = ShowResult.Skipped;
    Click("Canvas/Shop/FreeGold");
    Assert.Equal(0, Account.instance.HardCurrency);
    Assert.False(Shown("Canvas/VideoError"));
    // With no result set, the video counts as failed, which pays nothing and opens the video
    // error.
    Advertisement.TestOnlyResult = null;
    Click("Canvas/Shop/FreeGold");
    Assert.Equal(0, Account.instance.HardCurrency);
    Assert.True(Shown("Canvas/VideoError"));
    // Neither a skipped nor a failed video schedules the reminder.
    Assert.DoesNotContain(NativeNotification.Notifications, n => n.Title.Contains("companies"));
  }

  [Fact]
  public void BannerShowsOnlyOnAllowedScreens()
  {
    Start();
    var ad = AdmobAd.Instance();
    // The banner is loaded at start but hidden on the main menu.
    Assert.True(ad.Loaded);
    Assert.False(ad.Visible);
    // Opening the missions hub shows the banner and logs the show from the hub's helper.
    Assert.Contains("Hub (BannerAdHelper) Show : MissionHub", Play.Console(() => Click("Canvas/MainMenu/Missions")));
    Assert.True(ad.Visible);
    Click("Canvas/Hub/BackButton");
    Assert.False(ad.Visible);
    Play.Run("key Escape");
    Assert.True(Shown("QuitConfirm"));
    Assert.True(ad.Visible);
    // Leaving the quit popup for More Games hides its banner again.
    Click("QuitConfirm/MoreGames");
    Assert.False(ad.Visible);

    var helper = Find("QuitConfirm").GetComponent<BannerAdHelper>();
    // With the helper's location set to Settings, Show leaves the banner hidden.
    Play.Run("set QuitConfirm BannerAdHelper _bannerLocation Settings");
    helper.Show();
    Assert.False(ad.Visible);
    Play.Run("set QuitConfirm BannerAdHelper _bannerLocation InGame");
    // For InGame, a Top layout is turned into Top_Centered when the banner is shown.
    ad.Layout = AdmobAd.AdLayout.Top;
    helper.Show();
    Assert.True(ad.Visible);
    Assert.Equal(AdmobAd.AdLayout.Top_Centered, ad.Layout);
  }

  [Fact]
  public void HouseAdLoadsShowsReportsTheImpressionAndAClickAndCloses()
  {
    using var server = HouseAdServer.Start();
    WWW.Hosts[HouseAdServer.Host] = server.Address;
    try
    {
      Start();
      // The first start loads an ad and reports one impression.
      Until(() => server.Impressions.Count == 1);
      Assert.StartsWith("load=0&bid=com.example.truckgame&deviceid=", Assert.Single(server.Loads));
      Assert.StartsWith("impressieok=1&spotid=7&adid=42", server.Impressions[0]);
      Assert.True(Shown("HouseAd/AdCanvas"));
      // A shown house ad stops game time until it closes.
      Assert.Equal(0f, Time.timeScale);
      // The ad image is the texture the server sent, one pixel wide.
      Assert.Equal(1, Get<Image>("HouseAd/AdCanvas/AdImage").sprite.texture.width);
      var next = PlayerPrefs.GetInt("vginstshowtimeoutpromo") - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
      // The next allowed show is saved as Unix seconds about 30 minutes ahead.
      Assert.InRange(next, 29 * 60, 30 * 60);

      Click("HouseAd/AdCanvas/AdImage");
      Until(() => !Shown("HouseAd"));
      // Tapping the image reports a single click, closes the ad and restores the time scale.
      Assert.StartsWith("clicked=1&spotid=7&adid=42", Assert.Single(server.Clicks));
      Assert.Equal(1f, Time.timeScale);

      // The next start waits (the timeout has not passed); the one after loads again.
      Play.Relaunch();
      // A real pause plus a few frames give an unwanted request time to arrive before the load
      // count is checked.
      Thread.Sleep(200); EngineHost.Step(5);
      Assert.Single(server.Loads);
      Play.Relaunch();
      Until(() => server.Loads.Count == 2);
      Until(() => server.Impressions.Count == 2);
      Play.Relaunch(); // a new timeout: the next start waits again
      Thread.Sleep(200); EngineHost.Step(5);
      Assert.Equal(2, server.Loads.Count);
    }
    finally { WWW.Hosts.Remove(HouseAdServer.Host); }
  }

  [Fact]
  public void HouseAdAnsweringZeroShowsNothing()
  {
    using var server = HouseAdServer.Start();
    // The server answers zero, which means no ad: nothing is shown or reported, time runs and no
    // timeout is saved.
    server.Packed = "zero";
    WWW.Hosts[HouseAdServer.Host] = server.Address;
    try
    {
      Start();
      Until(() => server.Loads.Count == 1);
      Thread.Sleep(200); EngineHost.Step(5);
      Assert.False(Shown("HouseAd/AdCanvas"));
      Assert.Empty(server.Impressions);
      Assert.Equal(1f, Time.timeScale);
      Assert.False(PlayerPrefs.HasKey("vginstshowtimeoutpromo"));
    }
    finally { WWW.Hosts.Remove(HouseAdServer.Host); }
  }

  [Fact]
  public void RatePromptShowsEveryThirdMenuLoadLaterPutsItOffAndNeverEndsIt()
  {
    Start();
    // The start counts as the first menu load, so the popup waits for the third.
    Play.Load("Menu");
    Assert.False(Shown("RatePopup(Clone)"));
    Play.Load("Menu");
    Assert.True(Shown("RatePopup(Clone)"));
    Assert.Equal(new[] { true, true, true }, new[] { "Rate", "Never", "Later" }.Select(b => Shown("RatePopup(Clone)/" + b)));
    Click("RatePopup(Clone)/Later");
    Assert.False(Shown("RatePopup(Clone)"));
    // Later saves a date and puts the prompt off for the next three menu loads.
    Assert.True(PlayerPrefs.HasKey("ratemedate"));
    for (int i = 0; i < 3; i++) Play.Load("Menu");
    Assert.True(Shown("RatePopup(Clone)"));

    Click("RatePopup(Clone)/Never");
    Assert.False(Shown("RatePopup(Clone)"));
    Assert.Equal(1, PlayerPrefs.GetInt("ratemeDisabled"));
    // Never disables the prompt for good and removes the handler.
    Assert.True(Singleton<RatemeHandler>.Instance == null);
    for (int i = 0; i < 3; i++) Play.Load("Menu");
    Assert.False(Shown("RatePopup(Clone)"));
  }

  [Fact]
  public void ThePromptsGameTimeClockKeepsEverySessionsTime()
  {
    Start();
    // Ten seconds of play are added to the saved game-time clock when the program quits.
    EngineHost.Wait(10f);
    Play.Run("quit");
    var first = PlayerPrefs.GetFloat("timeroffset");
    Assert.InRange(first, 10f, 12f);
    Play.Relaunch();
    EngineHost.Wait(5f);
    Play.Run("quit");
    // The next session's five seconds are added to the value saved before.
    Assert.InRange(PlayerPrefs.GetFloat("timeroffset"), first + 5f, first + 7f);
  }

  [Fact]
  public void AStarOpensTheStorePageAndEndsThePrompt()
  {
    Start();
    // The prompt is forced open, and one frame lets it appear.
    Singleton<RatemeHandler>.Instance.ShowNow();
    EngineHost.Step();
    // Four stars open the store page and disable the prompt.
    var printed = Play.Console(() => Click("RatePopup(Clone)/Stars/Star 4"));
    Assert.Contains("OpenURL market://details?id=com.example.truckgame", printed);
    Assert.False(Shown("RatePopup(Clone)"));
    Assert.Equal(1, PlayerPrefs.GetInt("ratemeDisabled"));
  }

  [Fact]
  public void MenuRateButtonOpensTheStorePageAndStopsTheAskOnce()
  {
    Start();
    // The command sets the menu's ask flag so that CheckAskForRating shows the prompt at once.
    Play.Run("set Canvas MenuManager AskToRate true");
    MenuManager.instance.CheckAskForRating();
    EngineHost.Step();
    Assert.True(Shown("RatePopup(Clone)"));
    Click("RatePopup(Clone)/Later");
    // The menu's own rate button opens the store page, logs a rate event and saves NoRate.
    var printed = Play.Console(() => Click("Canvas/MainMenu/Rate"));
    Assert.Contains("OpenURL market://details?id=com.example.truckgame", printed);
    Assert.Contains("Analytics event Social/Rate", GoogleAnalyticsV3.Logged);
    Play.Run("set Canvas MenuManager AskToRate true");
    MenuManager.instance.CheckAskForRating();
    EngineHost.Step();
    // With NoRate saved, the next ask shows nothing even with the flag set.
    Assert.False(Shown("RatePopup(Clone)"));
    Assert.Equal(1, PlayerPrefs.GetInt("NoRate"));
  }

  [Fact]
  public void ChristmasOfferWaitsForTheSecondLaunchAndShowsOnceUntilClosed()
  {
    Start();
    Assert.False(Shown("ChristmasPopup"));
    // The first launch only schedules one notification, 30 minutes ahead; the offer waits for the
    // second launch.
    var gift = Assert.Single(NativeNotification.Notifications);
    Assert.Equal(30 * 60, gift.DelaySeconds);

    Play.Relaunch();
    Assert.True(Shown("ChristmasPopup"));
    Click("ChristmasPopup/Claim");
    // An unpaid claim leaves the truck at index 3 locked; a paid one unlocks it.
    Assert.False(Database.instance.AllTrucks[3].myStats.Unlocked);
    Unibiller.TestOnlyPaid = true;
    Click("ChristmasPopup/Claim");
    Assert.True(Database.instance.AllTrucks[3].myStats.Unlocked);
    Click("ChristmasPopup/Close");
    Assert.False(Shown("ChristmasPopup"));
    Play.Relaunch();
    // Once closed, the offer does not come back on a later launch.
    Assert.False(Shown("ChristmasPopup"));
  }

  [Fact]
  public void EscapeAsksToQuitAndThePopupOrTheMenuShowsMoreGames()
  {
    Start();
    Play.Run("key Escape");
    Assert.True(Shown("QuitConfirm/MoreGames"));
    Click("QuitConfirm/MoreGames");
    Assert.True(Shown("MoreGamesPanel"));
    var names = new[] { "Bus Driver 2016", "Tractor Farm" };
    // The panel lists the two other games in a fixed order.
    Assert.Equal(names, Find("MoreGamesPanel/Content").GetComponentsInChildren<BannerItem>().Select(b => b.NameField.text));
    // Tapping the first item opens that game's store page.
    var printed = Play.Console(() => Click("MoreGamesPanel/Content/MoreGamesItem(Clone)"));
    Assert.Contains("OpenURL market://details?id=com.example.busdriver", printed);

    // The main menu's button shows the same list again, the items taken back from the pool.
    Click("MoreGamesPanel/Close");
    Click("Canvas/MainMenu/MoreGames");
    Assert.Equal(names, Find("MoreGamesPanel/Content").GetComponentsInChildren<BannerItem>().Select(b => b.NameField.text));
    // The second opening reuses the pooled items, so the content still holds exactly two children.
    Assert.Equal(2, Find("MoreGamesPanel/Content").transform.childCount);

    printed = Play.Console(() => Click("Canvas/TopBar/MoreGames"));
    // The top bar's button opens a search of the publisher's games and logs an event.
    Assert.Contains("OpenURL market://search?q=pub:WelbeVel", printed);
    Assert.Contains("Analytics event Social/More Games", GoogleAnalyticsV3.Logged);
  }

  [Fact]
  public void LoadingScreenCoversTheLoadWithItsSpinnerAndTakesItsAdFlag()
  {
    // A saved flag of 1 turns the loading screen's ad on; without it, the last test shows the ad
    // off.
    Start(dir => PlayerPrefs.SetInt("overidead", 1));
    Assert.True(Get<SidarLoadingScreen.LoadingScreen>("LoadingScreen").EnableAd);
    Assert.False(Shown("LoadingScreen/Screen"));
    var called = false;
    // A fake load shows the screen without changing scenes and calls back when done.
    WelnoliaLoadingScreen.LoadingScreen.Instance.LoadFake(() => called = true);
    EngineHost.Step(3);
    var fill = Get<Image>("LoadingScreen/Screen/Spinner").fillAmount;
    EngineHost.Step(3);
    Assert.True(Shown("LoadingScreen/Screen/Spinner"));
    // The spinner's fill changes between frames, so it is moving.
    Assert.NotEqual(fill, Get<Image>("LoadingScreen/Screen/Spinner").fillAmount);
    // About 0.6 seconds later the callback has run and the screen has hidden.
    EngineHost.Wait(0.6f);
    Assert.True(called);
    Assert.False(Shown("LoadingScreen/Screen"));

    var printed = Play.Console(() => Click("FreeRide"));
    // Free Ride goes through the same loading screen, which shows until the game scene has loaded.
    Assert.Contains("LoadingScreen: load GameScene", printed);
    Assert.True(Shown("LoadingScreen/Screen"));
    EngineHost.Wait(0.6f);
    Assert.NotNull(GameManager.instance);
    Assert.False(Shown("LoadingScreen/Screen"));
  }

  [Fact]
  public void LoadingScreenAdIsOffWithoutTheFlag()
  {
    Start();
    Assert.False(Get<SidarLoadingScreen.LoadingScreen>("LoadingScreen").EnableAd);
  }
}
