// Issue 6: trial end, quit popup, loading-screen ads, supporter store, full ending, editor and logo.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class EndTests
{
    /// <summary>
    /// Captures what the commands print so that OpenURL calls can be checked as text; the finally
    /// restores Console.Out even if a command throws, so later tests still print normally.
    /// </summary>
    static string Printed(params string[] commands)
    {
        TextWriter saved = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Play.Do(commands); }
        finally { Console.SetOut(saved); }
        return output.ToString();
    }

    /// <summary>
    /// Picker entry 11 with sub-room 1 is the room the trial ends in, the same place
    /// Play.Editor(14, 1) opens later in the test.
    /// </summary>
    static void ToTrialEnd()
    {
        Play.Start();
        Play.Wait(5f);
        Play.PickRoom(11, 1);
        Play.Wait(1f);
    }

    [Fact]
    public void TrialEndsAtRoomFourteenStageOneAndGoesBackToTheTitle()
    {
        ToTrialEnd();
        Assert.True(Play.Shown("GameOverTrial/DownApp"));
        Assert.False(Play.Shown("GameCtrl"));
        // iRePlay counts trial ends: it is 1 after the first and 2 after Continue leads into the
        // end again.
        Assert.Equal(1, Play.Core.iRePlay);
        Assert.Contains("OpenURL fb://", Printed("click GameOverTrial/FB"));
        Assert.Contains("OpenURL sinaweibo://", Printed("click GameOverTrial/WEIBO"));
        Play.Do("click GameOverTrial/RewardedAD", "click GameOverTrial/Title");
        Play.Wait(3f);
        Assert.False(Play.Shown("GameOverTrial"));
        // Returning to the title must not leave a second GlobalSetting root.
        Assert.Single(Engine.Roots, r => r.name == "GlobalSetting");
        Assert.True(Play.Shown("Title/Panel/Continue"));
        Play.Do("click Title/Panel/Continue");
        Play.Wait(1f);
        Assert.True(Play.Shown("GameOverTrial"));
        Assert.Equal(2, Play.Core.iRePlay);
        Play.Do("click GameOverTrial/CloseApp");
        Assert.True(Engine.QuitRequested);

        Play.Editor(14, 1);
        Assert.True(Play.Shown("GameOverTrial"));
    }

    [Fact]
    public void GameOverLineEndsTheTrial()
    {
        // In room 2, taking Item_202 and advancing one line leads to the trial end.
        Play.Editor(2);
        Play.Do("click Root/Seek/Object/Item_202");
        Play.Wait(1f);
        Play.Next();
        Play.Wait(0.5f);
        Assert.True(Play.Shown("GameOverTrial"));
    }

    [Fact]
    public void QuitPopupOpensOnceStopsBootAndLeavesThreeWays()
    {
        Play.Editor();
        Play.Do("key Escape");
        Play.Wait(0.1f);
        // Escape is pressed twice with frames in between, yet only one AppQuit popup may exist.
        Play.Do("key Escape");
        Play.Wait(0.1f);
        Assert.Single(Play.Find("Root").GetComponentsInChildren<AppQuit>());
        Assert.Contains("OpenURL fb://", Printed("click Root/AppQuit/FB"));
        Assert.Contains("OpenURL sinaweibo://", Printed("click Root/AppQuit/WEIBO"));
        // ShowAD is expected to reset the counter from 1 to 0.
        LoadingAD.iLoadingADAndShowAD = 1;
        Play.Do("click Root/AppQuit/ShowAD");
        Assert.Equal(0, LoadingAD.iLoadingADAndShowAD);
        Play.Do("click Root/AppQuit/ReturnGame");
        Assert.False(Play.Shown("Root/AppQuit"));
        // ReturnGame clears isShowApplicationWaitPopUp; the boot below shows that this flag holds
        // back the logo while it is set.
        Assert.False(Play.Core.isShowApplicationWaitPopUp);

        Play.Do("key Escape");
        Play.Wait(0.1f);
        Play.Do("click Root/AppQuit/GotoMainTitle");
        Play.Wait(3f);
        Assert.True(Play.Shown("Title/Panel"));
        Assert.True(File.Exists(Path.Combine(Play.SaveDir, "GlobalData.xml")));
        // Leaving through the popup saves GlobalData.xml and counts one replay.
        Assert.Equal(1, Play.Core.iRePlay);

        Play.Start();
        // The flag is set before any wait, so no logo appears in 3 s; the logo appears within 0.1
        // s of clearing it.
        Play.Do("set GlobalSetting isShowApplicationWaitPopUp true");
        Play.Wait(3f);
        Assert.False(Play.Shown("LOGO"));
        Play.Do("set GlobalSetting isShowApplicationWaitPopUp false");
        Play.Wait(0.1f);
        Assert.True(Play.Shown("LOGO"));

        Play.Editor();
        Play.Do("key Escape");
        Play.Wait(0.1f);
        Play.Do("click Root/AppQuit/ExitGame");
        Assert.True(Engine.QuitRequested);
    }

    /// <summary>
    /// Asks GameCtrl to reset, which brings up a new loading screen, and waits 0.5 s so that its
    /// first panel is showing.
    /// </summary>
    static void NewLoadingScreen()
    {
        Play.Do("set GameCtrl Reset true");
        Play.Wait(0.5f);
    }

    [Fact]
    public void LoadingScreensShowAdsInTurnButNeverToABuyer()
    {
        Play.Start("Editor");
        Play.Do("set GlobalSetting RoomST 999");
        Play.Wait(0.2f);
        // The loading screen in this run is expected to be the plain one and to close by itself
        // within 1.2 s.
        Assert.True(Play.Shown("Root/Loading/Loading"));
        Play.Wait(1f);
        Assert.False(Play.Shown("Root/Loading"));

        NewLoadingScreen();
        // The next screen shows an ad that is still up after 3 s and closes only on Skip.
        Assert.True(Play.Shown("Root/Loading/Ad"));
        Play.Wait(3f);
        Assert.True(Play.Shown("Root/Loading/Ad"));
        Play.Do("click Root/Loading/Ad/Skip");
        Play.Wait(0.1f);
        Assert.False(Play.Shown("Root/Loading"));

        NewLoadingScreen();
        // The third is a notice that closes by itself after about 2.2 s, leaving the counter at 0;
        // the fourth brings the ad back.
        Assert.StartsWith("休息一下", Play.Text("Root/Loading/AdWillShow/Text"));
        Play.Wait(1f);
        Assert.True(Play.Shown("Root/Loading"));
        Play.Wait(1.2f);
        Assert.False(Play.Shown("Root/Loading"));
        Assert.Equal(0, LoadingAD.iLoadingADAndShowAD);

        NewLoadingScreen();
        Assert.True(Play.Shown("Root/Loading/Ad"));
        Play.Do("click Root/Loading/Ad/ShowAD");
        Play.Wait(0.6f);
        Assert.False(Play.Shown("Root/Loading"));

        // With buy_like_game set, the plain screen shows and the counter stays 0, whatever the
        // turn.
        Play.Core.account.buy_like_game = 1;
        NewLoadingScreen();
        Assert.True(Play.Shown("Root/Loading/Loading"));
        Assert.Equal(0, LoadingAD.iLoadingADAndShowAD);

        Play.Core.account.buy_like_game = 0;
        // Each TestLoadingAD mode forces its own panel: test_no_ad gives Loading, test_skip_ad
        // gives Ad and test_none_skip_ad gives AdWillShow.
        foreach (var mode in new[] { ("test_no_ad", "Loading"), ("test_skip_ad", "Ad"), ("test_none_skip_ad", "AdWillShow") })
        {
            Play.Do("set GlobalSetting TestLoadingAD " + mode.Item1);
            NewLoadingScreen();
            Assert.True(Play.Shown("Root/Loading/" + mode.Item2));
            Play.Wait(3f);
        }
    }

    [Fact]
    public void StoreSellsNothingHereUnlessATestPays()
    {
        Play.Editor();
        // The store opens on top of the room, which stays loaded.
        Play.Do("scene IAP additive");
        Play.Wait(0.1f);
        Assert.True(Play.Shown("IAP/PayList/Cafe/Buy") && Play.Shown("IAP/PayList/NoAds/Buy"));
        Assert.True(Play.Shown("Root/Seek"));
        Play.Do("click IAP/PayList/Cafe/Buy");
        Assert.Contains("PurchasingUnavailable", Play.Text("IAP/Error/Text"));
        Assert.Equal(0, Play.Core.account.buy_1_cafe);
        // Play.Do returns text here; both order commands for no-ads are expected to be refused,
        // with nothing bought and no order recorded.
        Assert.StartsWith("refused", Play.Do("click GlobalSetting newOrder X1 " + IAPManager.PRODUCT_ID_AH2_NO_ADS, "click GlobalSetting renewOrder X2 " + IAPManager.PRODUCT_ID_AH2_NO_ADS));
        Assert.Equal(0, Play.Core.account.buy_no_ads);
        Assert.Empty(Play.Core.account_Orders.buy_order_list);
        // The debug panel opens only on the fourth click of ShowDebug.
        Play.Do("click IAP/ShowDebug", "click IAP/ShowDebug", "click IAP/ShowDebug");
        Assert.False(Play.Shown("IAP/Debug"));
        Play.Do("click IAP/ShowDebug");
        Assert.Contains("account_Orders", Play.Text("IAP/Debug/Text"));
        Play.Do("click IAP/Close");
        Play.Wait(0.1f);
        Assert.False(Play.Shown("IAP"));

        Play.Do("scene IAP additive");
        Play.Wait(0.1f);
        // AnswerPaidForTest makes a paid purchase arrive; it is expected to show the thanks panel,
        // count one coffee and write the order into account_orders.xml.
        Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.AnswerPaidForTest(IAPManager.PRODUCT_ID_AH2_1_CAFE));
        Assert.True(Play.Shown("IAP/Thanks"));
        Assert.Contains("咖啡", Play.Text("IAP/Thanks/Text"));
        Assert.Equal(1, Play.Core.account.buy_1_cafe);
        Assert.Contains("1咖啡招待", File.ReadAllText(Path.Combine(Play.SaveDir, "account_orders.xml")));
        // A second answer for the same product must not add a second order.
        UnityPurchasing.AnswerPaidForTest(IAPManager.PRODUCT_ID_AH2_1_CAFE);
        Assert.Single(Play.Core.account_Orders.buy_order_list);
        Play.Do("click IAP/Close", "scene IAP additive");
        Play.Wait(0.1f);
        Assert.True(Play.Shown("IAP/PayList/Cafe/Image_Thanks"));
        Assert.False(Play.Shown("IAP/PayList/Cafe/Image_Not_buy"));
        Assert.True(Play.Shown("IAP/PayList/NoAds/Image_Not_buy"));
        Play.Do("click IAP/Close");

        // After the coffee purchase, two new loading screens in a row are expected to end on the
        // plain one.
        NewLoadingScreen();
        NewLoadingScreen();
        Assert.True(Play.Shown("Root/Loading/Loading"));

        TextWriter saved = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        // RestorePurchases reports through Console.Error, which is captured here and restored in
        // the finally.
        try { IAPManager.Instance.RestorePurchases(); }
        finally { Console.SetError(saved); }
        Assert.Contains("Not supported on this platform", log.ToString());
    }

    [Fact]
    public void FullEndingShowsEachStepInTurn()
    {
        Play.Start();
        Play.Wait(5f);
        Play.Do("scene GameOver");
        Play.Wait(0.5f);
        // Step1 shows at 0.5 s, Step2 replaces it by 2.5 s and is fully opaque by 4.3 s, and Step3
        // follows by 4.8 s and stays.
        Assert.True(Play.Shown("GameOver/Step1"));
        Assert.False(Play.Shown("GameOver/Step2"));
        Play.Wait(2f);
        Assert.False(Play.Shown("GameOver/Step1"));
        Assert.True(Play.Shown("GameOver/Step2"));
        Play.Wait(1.8f);
        Assert.Equal(1f, Play.Get<CanvasGroup>("GameOver/Step2").alpha);
        Play.Wait(0.5f);
        Assert.True(Play.Shown("GameOver/Step3"));
        Play.Wait(6f);
        Assert.True(Play.Shown("GameOver/Step3"));
        Assert.Contains("OpenURL fb://", Printed("click GameOver/Step3/FB"));
        Play.Do("click GameOver/Step3/AD", "click GameOver/Step3/Title");
        Play.Wait(5f);
        Assert.True(Play.Shown("Title/Panel"));
        Play.Do("click Title/Panel/Setup", "click Title/Setting/ExitGame");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void EditorBuildsItsRoomWithoutTheSaveAndGivesItems()
    {
        Play.Start("Editor");
        // The save files name room 2, but the editor is expected to build room 1 regardless.
        GlobalData saved = new GlobalData();
        saved.init();
        saved.RoomID = 2;
        Directory.CreateDirectory(Play.SaveDir);
        GT.Seialize(Path.Combine(Play.SaveDir, "GlobalData.xml"), saved);
        GT.Seialize_a(Path.Combine(Play.SaveDir, "account.xml"), new Account { RoomID = 2 });
        Play.Do("set GlobalSetting RoomST 999");
        Play.Wait(1.5f);
        Assert.Equal(1, Play.Core.GD.RoomID);
        Assert.True(Play.Seeking);
        // Setting Item and then AddItem puts item 109 last in the bag data and in the first bag
        // slot.
        Play.Do("set GlobalSetting Item 109", "set GlobalSetting AddItem true");
        Play.Wait(0.1f);
        Assert.Equal("109", Play.Core.GD.ItemFlag.Last().ID);
        Assert.Equal("Pic/Item/109", Play.Get<UnityEngine.UI.Image>("Root/UserInterFace/Bag/Panel/Item1").sprite.name);
        GameObject seek = Play.Find("Root/Seek");
        Play.Do("set GameCtrl Reset true");
        Play.Wait(0.1f);
        // The reset destroys the old Seek object; the stale reference then tests false, as a
        // destroyed Unity object does.
        Assert.False(seek);
        Play.Do("click Root/Loading/Ad/Skip");
        // After Skip the room is rebuilt and searching resumes with Chara_5 present.
        Play.Wait(1.5f);
        Assert.True(Play.Seeking);
        Assert.True(Play.Shown("Root/Seek/Object/Chara_5"));
    }

    [Fact]
    public void LogoSceneLoadsStart()
    {
        Play.Start("Logo");
        // The Logo scene stays at least 2.5 s and is gone by 3.1 s, by which time GlobalSetting
        // has been created.
        Play.Wait(2.5f);
        Assert.True(Play.Shown("Logo"));
        Play.Wait(0.6f);
        Assert.DoesNotContain(Engine.Roots, r => r.name == "Logo");
        Assert.True(Play.Shown("GlobalSetting"));
        Play.Wait(5f);
        Assert.True(Play.Shown("Title/Panel"));
    }
}
