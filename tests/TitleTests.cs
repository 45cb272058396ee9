// The Title and Stage scenes: start, panels, back key, leaderboard, shop purchases, world select, missions, sound.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

public class TitleTests : SceneTest
{
    /// <summary>
    /// Shortcut to the title canvas singleton. It is only meaningful after "load Title" has run in
    /// the current test.
    /// </summary>
    static TitleCanvasHandler T { get { return TitleCanvasHandler.instance; } }

    /// <summary>
    /// Checks every live AudioSource for one looping and playing the named clip. This separates
    /// running music from the one-shot clips recorded in AudioSource.log.
    /// </summary>
    static bool Looping(string clip) { return Object.FindObjectsOfType<AudioSource>().Any(a => a.loop && a.isPlaying && a.clip.name == clip); }

    /// <summary>
    /// Opens the Title scene, clicks the shop button and waits, then returns the IAP manager found
    /// in the scene. Each purchase test starts from this.
    /// </summary>
    static MyIAPManager OpenShop()
    {
        Do("load Title", "wait 1", "click TitleCanvasHandler ClickShowShopPanel", "wait 2");
        return Find<MyIAPManager>();
    }

    [Fact]
    public void TheTitleStartsWithItsSoundAdsSignInBadgesAndThenItsMusic()
    {
        // The statistics and coins are set before the scene loads. The title reads them at start,
        // so 100 jumps and one boss give the mission badge "2".
        StatisticManager.numOfJump = 100;
        StatisticManager.numOfBoss = 1;
        Config.addCoin(250);
        Do("load Title", "wait 1");
        Assert.True(Played("startGameSound"));
        Assert.True(UnityEngine.Advertisements.Advertisement.isInitialized && AdmobAds.instance != null);
        Assert.True(Social.localUser.authenticated);
        Assert.True(T.missionNoticeImg.activeSelf);
        Assert.Equal("2", T.txtMissionAvailable.text);
        Assert.False(T.shopNoticeImg.activeSelf);
        // The shop badge is hidden right after loading. It shows "4" only after the longer wait,
        // with 250 coins held.
        Do("wait 30");
        Assert.True(T.shopNoticeImg.activeSelf);
        Assert.Equal("4", T.txtShopAvailable.text);
        // After 31 waits the title music is not looping yet. It is looping after 181.
        Assert.False(Looping("titleMusic"));
        Do("wait 150");
        Assert.True(Looping("titleMusic"));
    }

    [Fact]
    public void TheTitleButtonsOpenTheirPanels()
    {
        Do("load Title", "wait 1", "click TitleCanvasHandler ClickPlay", "click TitleCanvasHandler ClickShowDailyRewardPanel");
        Assert.True(T.modeSelectPanel.activeSelf && T.dailyRewardPanel.activeSelf);
        // Opening the mode select and daily reward panels leaves the ad banner at "top".
        Assert.Equal("top", AdmobAds.instance.banner);
        foreach (string panel in new[] { "Option", "Free", "Mission", "Account" })
            Do("click TitleCanvasHandler ClickShow" + panel + "Panel");
        Assert.True(T.optionPanel.activeSelf && T.freecoinPanel.activeSelf && T.missionPanel.activeSelf && T.accountPanel.activeSelf);
        Do("click TitleCanvasHandler ClickSkill", "wait 1");
        Assert.True(T.shopPanel.activeSelf);
        // ClickSkill opens the shop on its second tab; only that tab is active.
        Assert.Equal(new[] { false, true }, ShopSkillUI.instance.tabs.Select(t => t.activeSelf));
    }

    [Fact]
    public void TheShopOpensOnTheSkillTabOnlyWhenAnUpgradeIsAffordable()
    {
        // 99 coins: the shop opens on the first tab. One more coin, for 100, moves it to the
        // second tab.
        Config.addCoin(99);
        Do("load Title", "wait 40", "click TitleCanvasHandler ClickShop", "wait 1");
        Assert.Equal(new[] { true, false }, ShopSkillUI.instance.tabs.Select(t => t.activeSelf));
        Assert.Equal("99", ShopSkillUI.instance.txtCoin.text);
        Config.addCoin(1);
        // The availability is refreshed by hand after adding the coin, before the shop is clicked
        // again.
        T.updateShopAvailable();
        Do("click TitleCanvasHandler ClickShop");
        Assert.Equal(new[] { false, true }, ShopSkillUI.instance.tabs.Select(t => t.activeSelf));
        Assert.Equal("100", ShopSkillUI.instance.txtCoin.text);
    }

    [Fact]
    public void EscapeClosesTheFirstOpenPanelInOrderThenAsksToQuit()
    {
        Do("load Title", "wait 1");
        foreach (string click in new[] { "ClickPlay", "ClickShowShopPanel", "ClickShowOptionPanel", "ClickShowMissionPanel", "ClickShowDailyRewardPanel", "ClickShowAccountPanel", "ClickShowFreePanel" })
            Do("click TitleCanvasHandler " + click);
        // Expected closing order, one panel per Escape press. It is the reverse of the order the
        // clicks above opened them.
        var order = new[] { T.freecoinPanel, T.accountPanel, T.dailyRewardPanel, T.missionPanel, T.optionPanel, T.shopPanel, T.modeSelectPanel };
        for (int i = 0; i < order.Length; i++)
        {
            Do("hold Escape 1");
            // After press i, panels 0 to i are closed and the rest still open. For example, press
            // 0 closes only the free coin panel.
            Assert.Equal(order.Select((p, j) => j > i), order.Select(p => p.activeSelf));
        }
        // With every panel closed the banner is hidden.
        Assert.Equal("hidden", AdmobAds.instance.banner);
        // Escape with nothing open asks to quit, showing yes and no but no ok button, and moves
        // the banner to the bottom.
        Do("hold Escape 1");
        var box = T.confirmBoxPanel.GetComponent<ConfirmBoxUI>();
        Assert.True(T.confirmBoxPanel.activeSelf && box.yesButton.activeSelf && box.noButton.activeSelf && !box.okButton.activeSelf);
        Assert.Equal("ARE YOU SURE YOU WANT TO QUIT?", box.txtInfo.text);
        Assert.Equal("bottom", AdmobAds.instance.banner);
        // A further Escape dismisses the question without quitting and hides the banner again.
        Do("hold Escape 1");
        Assert.False(T.confirmBoxPanel.activeSelf);
        Assert.Equal("hidden", AdmobAds.instance.banner);
        // No only closes the box. Yes alone sets Engine.quitRequested.
        Do("hold Escape 1", "click ConfirmBoxUI ClickNo");
        Assert.False(T.confirmBoxPanel.activeSelf || Engine.quitRequested);
        Do("hold Escape 1", "click ConfirmBoxUI ClickYes");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void AnInfoBoxShowsItsMessageWithOneButton()
    {
        Do("load Title", "wait 1");
        // The info box reuses the confirm panel, with only the ok button shown.
        Config.showInfoBox("Hello");
        var box = T.confirmBoxPanel.GetComponent<ConfirmBoxUI>();
        Assert.True(T.confirmBoxPanel.activeSelf && box.okButton.activeSelf && !box.yesButton.activeSelf && !box.noButton.activeSelf);
        Assert.Equal("Hello", box.txtInfo.text);
    }

    [Fact]
    public void TheLeaderboardSignsInWhenNeededAndAnAchievementIsReportedOnceAfterAFailedTry()
    {
        Do("load Stage");
        // The Stage scene starts signed out. The check-report here leaves "archivement_A" at 0.
        MyGamePlayService.reportArchivementWithCheck("A");
        Assert.Equal(0, PlayerPrefs.GetInt("archivement_A"));
        var printed = new StringWriter();
        // Console output is captured, because the score report is only observed through what it
        // prints.
        Console.SetOut(printed);
        // Showing the leaderboard signs the user in.
        MyGamePlayService.showLeaderBoard();
        Assert.True(Social.localUser.authenticated);
        MyGamePlayService.reportScore(42);
        Do("load Title", "wait 1", "click TitleCanvasHandler ClickShowLeaderBoard");
        // Standard output is restored before asserting, so a failure here leaves later output
        // uncaptured.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        // The last printed line is the leaderboard id with the reported score 42.
        Assert.EndsWith("YOUR_LEADERBOARD_ID: 42", printed.ToString().Trim());
        MyGamePlayService.reportArchivementWithCheck("A");
        // Once signed in, the report sets the pref to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("archivement_A"));
        // The platform's list is cleared. The second report adds nothing because the pref already
        // marks "A" as sent.
        PlayGamesPlatform.Instance.achievements.Clear();
        MyGamePlayService.reportArchivementWithCheck("A");
        Assert.Empty(PlayGamesPlatform.Instance.achievements);
    }

    [Fact]
    public void TheUnpaidStoreDeclinesAPurchase()
    {
        var iap = OpenShop();
        Assert.Equal("(*) Buy any coin pack will include REMOVE ADS!", iap.messageUI.text);
        // With no approval set for this app, the store declines, the message says so and no coins
        // are credited.
        Do("click MyIAPManager OnPurchaseClicked na_coin_1k", "wait 1");
        Assert.Equal("Payment Declined", iap.messageUI.text);
        Assert.Equal(0, Config.getCoin());
    }

    [Fact]
    public async Task ApprovedPurchasesCreditTheirContentReportToTheServerAndPushTheAccount()
    {
        var server = new HttpListener();
        // A random port between 20000 and 59999 makes a clash with another listener on the same
        // port less likely.
        int port = new System.Random().Next(20000, 60000);
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // The listener is started and waiting before the purchase, so the report sent during it is
        // received.
        var request = server.GetContextAsync();
        // Approving receipts for this app's identifier makes the purchases succeed.
        UnityPurchasing.approveForApp = Application.identifier;
        var iap = OpenShop();
        iap.serverAPIURL = "http://127.0.0.1:" + port + "/";
        Do("click MyIAPManager OnPurchaseClicked na_coin_5k", "wait 1");
        Assert.Equal(5000, Config.getCoin());
        Assert.Equal("5000", ShopSkillUI.instance.txtCoin.text);
        // The wait is bounded at five seconds, so a missing report fails the test instead of
        // hanging.
        HttpListenerContext report = await request.WaitAsync(TimeSpan.FromSeconds(5));
        // The report body is form-encoded and starts with the action and the product id, followed
        // by the purchase date.
        Assert.StartsWith("act=reportpurchase&productid=na_coin_5k&purchasedate=", new StreamReader(report.Request.InputStream).ReadToEnd());
        // Closing the response completes the client's request.
        report.Response.Close();
        server.Stop();
        Do("click MyIAPManager OnPurchaseClicked na_vip1", "wait 1");
        // vip1 sets VIP 1, adds 5000 coins (5000 to 10000) and doubles the coin multiple.
        Assert.Equal((1, 10000, 2), (Config.getVIP(), Config.getCoin(), Config.getCoinMultiple()));
        // Buying VIP 1 marks it READY and disables its button, while VIP 2 stays on sale.
        Assert.Equal(("READY", false, "VIP 2", true), (iap.vip1Txt.text, iap.vip1Btn.enabled, iap.vip2Txt.text, iap.vip2Btn.enabled));
        Do("click MyIAPManager OnPurchaseClicked na_vip2", "click MyIAPManager OnPurchaseClicked na_offerpack1", "wait 1");
        // vip2 and offerpack1 together take the coins from 10000 to 65000, a gain of 55000. They
        // set VIP 2, multiple 5, and 1100 shuriken at level 1.
        Assert.Equal((2, 65000, 5), (Config.getVIP(), Config.getCoin(), Config.getCoinMultiple()));
        Assert.Equal((1100, 1), (WeaponManager.instance.getNumberOfShuriken(), WeaponManager.instance.getShurikenLevel()));
        Assert.False(iap.vip2Btn.enabled);
        // Four approved purchases here, and four account pushes.
        Assert.Equal(4, AccountManager.instance.numberOfPushes);
    }

    [Fact]
    public void AReceiptForAnotherAppIsRefusedAndVipIsNotSoldOnIOS()
    {
        // A receipt approved for another app identifier is refused and credits nothing.
        UnityPurchasing.approveForApp = "com.other.app";
        var iap = OpenShop();
        Do("click MyIAPManager OnPurchaseClicked na_coin_1k", "wait 1");
        Assert.Equal("Invalid receipt, not unlocking content", iap.messageUI.text);
        Assert.Equal(0, Config.getCoin());
        // The platform is switched before the shop is reopened. On iPhone, vip1 reports
        // ProductUnavailable and VIP stays 0.
        Application.platform = RuntimePlatform.IPhonePlayer;
        UnityPurchasing.approveForApp = Application.identifier;
        iap = OpenShop();
        Do("click MyIAPManager OnPurchaseClicked na_vip1", "wait 1");
        Assert.Equal("ProductUnavailable", iap.messageUI.text);
        Assert.Equal(0, Config.getVIP());
    }

    [Fact]
    public void AnUnknownProductShowsUnknownError()
    {
        var iap = OpenShop();
        // The receipt carries this app's identifier, so it passes the app check but names a
        // product the manager does not know.
        string receipt = "{\"productID\":\"na_x\",\"transactionID\":\"1\",\"purchaseDate\":\"2026-01-01\",\"appIdentifier\":\"" + Application.identifier + "\"}";
        // ProcessPurchase is called directly with that receipt, without going through a store
        // click.
        iap.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product { definition = new ProductDefinition { id = "na_x" }, receipt = receipt } });
        Assert.Equal("Unknown Error!", T.confirmBoxPanel.GetComponent<ConfirmBoxUI>().txtInfo.text);
        Assert.Equal(0, Config.getCoin());
    }

    [Fact]
    public void TheWorldScreenOpensOnTheWorldOfTheBestStageAndStopsOrWrapsAtItsEnds()
    {
        // A best stage of 13 opens on WORLD #3, the third of five worlds, with background bg2.
        PlayerPrefs.SetInt("max_stage_available", 13);
        Do("load Stage", "wait 1");
        var s = Find<StageCanvasHandler>();
        Assert.Equal("WORLD #3", s.titleInfo.text);
        Assert.Equal(new[] { false, false, true, false, false }, s.worlds.Select(w => w.activeSelf));
        Assert.Equal("bg2", s.backgroundImg.sprite.name);
        Do("click StageCanvasHandler ClickNextWorld", "click StageCanvasHandler ClickNextWorld");
        // Two next clicks reach WORLD #5, the last one. There the next button hides and the
        // previous button shows.
        Assert.Equal(("WORLD #5", "bg0", false, true), (s.titleInfo.text, s.backgroundImg.sprite.name, s.nextButton.activeSelf, s.preButton.activeSelf));
        // lastActivatedWorld is zero-based: 4 for WORLD #5.
        Assert.Equal(4, s.lastActivatedWorld);
        Do("click StageCanvasHandler ClickNextWorld", "click StageCanvasHandler ClickPreviousWorld");
        // From the last world, a next and then a previous click end on WORLD #1, where only the
        // next button shows.
        Assert.Equal(("WORLD #1", true, false), (s.titleInfo.text, s.nextButton.activeSelf, s.preButton.activeSelf));
        Do("click StageCanvasHandler ClickBack");
        // Back loads the Title scene.
        Assert.Equal("Title", Engine.sceneName);
    }

    [Fact]
    public void MissionTracksGiveTheirTierClaimingMovesOnAndTheCountFeedsTheBadge()
    {
        Do("load Title", "wait 1");
        // No statistics are set yet, so the mission badge is hidden.
        Assert.False(T.missionNoticeImg.activeSelf);
        StatisticManager.numOfJump = 150;
        StatisticManager.numOfKill = 50;
        MissionData jump = MissionManager.getJumpMission();
        // 150 jumps against a target of 100 makes the jump mission ready, with a 100-coin reward.
        Assert.Equal(("150/100", true, 100), (jump.progressString, jump.isReady, jump.coinReward));
        // Two missions are available: jump, and kill with 50 kills.
        Assert.Equal(2, MissionManager.getNumberOfAvailableMission());
        MissionManager.claimJumpMission();
        jump = MissionManager.getJumpMission();
        // Claiming raises the jump target to 200 and makes numOfMission read 1.
        Assert.Equal(("150/200", false, 1), (jump.progressString, jump.isReady, MissionManager.numOfMission));
        Assert.Equal(("0/1", "0/100"), (MissionManager.getBossMission().progressString, MissionManager.getRunNoKillMission().progressString));
        T.updateMissionAvailable();
        // After refreshing, the badge counts only the kill mission left.
        Assert.Equal("1", T.txtMissionAvailable.text);
        // An index past the last kill mission makes getKillMission return null, and that track no
        // longer counts.
        MissionManager.killMissionIndex = MissionManager.killMissions.Length;
        Assert.Null(MissionManager.getKillMission());
        Assert.Equal(0, MissionManager.getNumberOfAvailableMission());
    }

    [Fact]
    public void SoundSettingsAreKeptStopOrRestartTheMusicAndSilenceEffects()
    {
        Do("load Title", "wait 200", "click SoundManager setMusicOn false");
        Assert.False(Looping("titleMusic"));
        Do("click SoundManager setMusicOn true");
        // Turning music back on plays backgroundMusic, not titleMusic.
        Assert.True(Looping("backgroundMusic"));
        Do("click SoundManager setSoundOn false", "click SoundManager setMusicOn false");
        // The log is cleared so only the reloaded title's sounds are checked.
        AudioSource.log.Clear();
        Do("load Title", "wait 200");
        // Both settings survive the reload. No clip is played and no title music loops.
        Assert.False(SoundManager.instance.isSoundOn() || SoundManager.instance.isMusicOn());
        Assert.Empty(AudioSource.log);
        Assert.False(Looping("titleMusic"));
    }
}
