/*
 * Sends messages to the game's objects by name and checks what it prints: native calls toward the
 * phone, log lines and objects' show lines. The first two tests run the game as its own process
 * through Game, while the third calls Parser and reads AndroidJavaObject.calls inside this test
 * process.
 */
using UnityEngine;
using Xunit;

public class NativeTests
{
    [Fact]
    public void Store_and_ad_answers_show_prices_credit_coins_and_tell_about_videos()
    {
        using Game game = Game.InRoom();
        // Prices arrive as product#text. Medium fills InAppGet_Button0 and mega fills
        // InAppGet_Button2, and a short price keeps the 0.0100 text size.
        game.Run("send ZenvirixManager PriceInApp medium#$1.99", "send ZenvirixManager PriceInApp mega#1.234.567,89 RSD");
        Assert.Contains("text \"$1.99\" size 0.0100", game.Show("InAppGet_Button0 tekst"));
        // A price too long for one row goes onto two, inside its label's box.
        Assert.Contains("text \"1.234.567,89\\nRSD\"", game.Show("InAppGet_Button2 tekst"));

        // From the room's starting 1000 coins, the three purchases together bring the total to
        // 23500.
        string bought = game.Run("send ZenvirixManager InAppPurchased medium", "send ZenvirixManager InAppPurchased large", "send ZenvirixManager InAppPurchased mega");
        Assert.Contains("particles: Plusici play", bought);
        Assert.Contains("text \"23500\"", game.Show("Money"));
        // DodajCoine and the Reward#4 answer together add 1000, taking 23500 to 24500.
        game.Run("send ZenvirixManager DodajCoine", "send ZenvirixCMS VideoRewardStatus Reward#4");
        Assert.Contains("text \"24500\"", game.Show("Money"));

        // Buying RemoveAds must log no exception and must hide Interfejs splash ekran_0.5.
        Assert.DoesNotContain("Exception", game.Run("send ZenvirixManager InAppPurchased RemoveAds"));
        Assert.Contains("Interfejs splash ekran_0.5: inactive", game.Show("Interfejs splash ekran_0.5"));
        // A Ready answer for id 4 shows the video reward for that same id.
        Assert.Contains("native: ShowVideoReward(4)", game.Run("send ZenvirixCMS VideoRewardStatus Ready#4"));

        // The notice is one row, shrunk until it fits its box.
        game.Run("send ZenvirixManager ReklamaTrenutnoNijeDostupna");
        string notice = game.Show("Poruka tekst");
        Assert.Contains("text \"No videos available, please try again later\" size 0.00", notice);
        // Any size starting 0.00 other than 0.0100 means the text was shrunk below its default.
        Assert.DoesNotContain("size 0.0100", notice);
        // After a NotReady answer and 2.5 seconds, the notice still shows and Poruka keeps its
        // SystemMesage animator.
        game.Run("send ZenvirixCMS VideoRewardStatus NotReady#4", "wait 2.5");
        Assert.Contains("text \"No videos available, please try again later\"", game.Show("Poruka tekst"));
        Assert.Contains("animator SystemMesage", game.Show("Poruka"));
    }

    [Fact]
    public void Native_calls_reach_the_phone_its_answers_are_logged_and_permissions_set_the_flags()
    {
        using Game game = Game.InRoom();
        // Each send should come out as a native call with the same argument, checked one by one
        // below.
        string calls = game.Run("send ZenvirixCMS ShowBanner 1", "send ZenvirixCMS HideBanner", "send ZenvirixCMS IsBannerAvailable 1",
            "send ZenvirixCMS ShowInterstitial 2", "send ZenvirixCMS IsInterstitialAvailable 2", "send ZenvirixCMS ShowExitInterstitial 3",
            "send ZenvirixCMS IsVideoRewardAvailable 4", "send ZenvirixCMS ShowStickeeAds 5", "send ZenvirixCMS IsStickeeAdsAvailable 5",
            "send ZenvirixCMS GetCurrentTimeFromServer", "send ZenvirixCMS IsADreadyForActionForID 6");
        foreach (string call in new[] { "ShowBanner(1)", "HideBanner()", "IsBannerAvailable(1)", "ShowInterstitial(2)", "IsInterstitialAvailable(2)",
            "ShowExitInterstitial(3)", "IsVideoRewardAvailable(4)", "ShowStickeeAds(5)", "IsStickeeAdsAvailable(5)", "GetCurrentTimeFromServer()", "IsADreadyForActionForID(6)" })
            Assert.Contains("native: " + call, calls);

        // Answers arrive as status#id or value#option#field, and each is checked by the log line
        // it prints.
        string answers = game.Run("send ZenvirixCMS OnCMSReady true", "send ZenvirixCMS BannerStatus Ready", "send ZenvirixCMS ADstatus NotReady#7",
            "send ZenvirixCMS InterstitialStatus Ready#2", "send ZenvirixCMS StickeeStatus Shown#5", "send ZenvirixCMS CurrentTime 2026-12-16",
            "send ZenvirixCMS ReturnedValueFromServer 42#10#83", "send ZenvirixCMS ReturnedValueFromServer 42#11#83");
        Assert.Contains("CMS je inicijalizovan :)", answers);
        Assert.Contains("BANNER READY", answers);
        Assert.Contains("AD WITH ID: 7 IS NOT READY", answers);
        Assert.Contains("INTERSTITIAL/VIDEO WITH ID: 2 IS READY", answers);
        // Shown#5 is expected to log the StickeeStatus error line, not a status line.
        Assert.Contains("GRESKA. Lose prosledjena poruka f-ji StickeeStatus", answers);
        Assert.Contains("Trenutno vreme na serveru je: 2026-12-16", answers);
        Assert.Contains("Procitana vrednost sa servera je: 42 , za optionID: 10 , za fieldID: 83", answers);
        // With value and field unchanged, option 11 instead of 10 logs the option_ID error.
        Assert.Contains("GRESKA. Lose prosledjena option_ID", answers);

        // The camera asks for its permission until the answer grants it.
        Assert.Contains("native: CheckAndRequestPermission(CAMERA)", game.Run("send PhoneCamera ResizeMaxThumb"));
        game.Run("send ZenvirixCMS OnPermissionStatus DENIED#CAMERA");
        Assert.Contains("native: CheckAndRequestPermission(CAMERA)", game.Run("send PhoneCamera ResizeMaxThumb"));
        game.Run("send ZenvirixCMS OnPermissionStatus GRANTED#CAMERA");
        Assert.DoesNotContain("CheckAndRequestPermission", game.Run("send PhoneCamera ResizeMaxThumb"));
    }

    [Fact]
    public void An_ad_request_through_Parser_ShowAd_reaches_the_phone_once()
    {
        // Only calls added after this count are compared, so earlier entries in the shared list do
        // not matter.
        int before = AndroidJavaObject.calls.Count;
        Parser.ShowAd = 1;
        // The flag reads back as 0 right after being set to 1, and exactly one ShowAd() call is
        // added.
        Assert.Equal(0, Parser.ShowAd);
        Assert.Equal(new[] { "ShowAd()" }, AndroidJavaObject.calls.GetRange(before, AndroidJavaObject.calls.Count - before));
    }
}
