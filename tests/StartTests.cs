/*
 * Checks start-up and the title screen: the timed load into the room, the language list with its
 * flags, scrolling and back key, Arabic and Korean texts, and the fake loading popup after a
 * pause. Each test runs its own Game and reads state through Show lines, which start with error
 * for a missing object.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void Launch_waits_three_seconds_then_loads_the_room_keeping_the_managers()
    {
        using Game game = new Game();
        // At 2.5 seconds the room is not loaded yet: storage permission has been checked, but
        // CMSLoadingHidden has not been called and the loading camera still exists.
        string loading = game.Run("wait 2.5");
        Assert.Contains("native: CheckPermission(STORAGE)", loading);
        Assert.DoesNotContain("CMSLoadingHidden", loading);
        Assert.Contains("active", game.Show("Loading Camera"));

        // One more second, 3.5 in all, passes the three-second wait, so the loading camera is gone
        // and Show returns the error line.
        Assert.Contains("native: CMSLoadingHidden()", game.Run("wait 1"));
        Assert.StartsWith("error", game.Show("Loading Camera"));
        // The room starts with 1000 coins, and SoundClick and Notifikacije are still active after
        // the load.
        Assert.Contains("text \"1000\"", game.Show("Money"));
        Assert.Contains("SoundClick: active", game.Show("SoundClick"));
        Assert.Contains("Notifikacije: active", game.Show("Notifikacije"));
        // The loading popup's background stands one unit in front of the room's Camera.main.
        float[] camera = Game.Vector(game.Show("Camera interfejs"), "position");
        // Vector reads the three numbers after position, so the background sits at x 0, y 0, and
        // the camera's z plus 1.
        Assert.Equal(new[] { 0f, 0f, camera[2] + 1 }, Game.Vector(game.Show("Loading pozadina"), "position"));
    }

    [Fact]
    public void Play_closes_the_languages_and_the_intro_and_the_studio_link_opens()
    {
        using Game game = Game.InRoom();
        Assert.Contains("open url: https://studio.example/", game.Run("tap Interfejs splash ekran_2"));
        game.Run("tap ButtonLanguage");
        // With the list open, 0.2 seconds after tapping Play the list is still animating and Play
        // is still shown.
        string play = game.Run("tap Interfejs splash ekran_1", "wait 0.2");
        Assert.Contains("sound: SoundBuy", play);
        Assert.Contains("Jezici panel: active animation playing", game.Show("Jezici panel"));
        Assert.Contains("ButtonLanguage: inactive", game.Show("ButtonLanguage"));
        Assert.Contains("Play: active", game.Show("Play"));

        // By 1.7 seconds after the tap, Play has gone and the intro camera is on.
        game.Run("wait 1.5");
        Assert.Contains("Play: inactive", game.Show("Play"));
        Assert.Contains("Camera intro: active", game.Show("Camera intro"));
    }

    [Fact]
    public void A_flag_changes_the_language_texts_and_font_the_choice_lasts_and_the_back_key_closes_the_list()
    {
        using Game first = Game.InRoom();
        // A flag tapped on the scrolled list, down or up, changes the language and does not start the intro.
        first.Run("tap ButtonLanguage", "drag _ar 0 -100", "wait 0.5");
        string tapped = first.Run("tap _ar");
        Assert.Contains("native: PromenaJezika(_ar (UnityEngine.GameObject))", tapped);
        Assert.DoesNotContain("usao sam", tapped);
        // "العب" shaped and ordered for left-to-right drawing: beh final, ain medial, lam initial, alef.
        string play = first.Show("Play");
        Assert.Contains("text \"\uFE90\uFECC\uFEDF\uFE8D\"", play);
        // Arabic text uses the fallback material, and the language button takes the chosen flag's
        // sprite.
        Assert.Contains("material Fallback material", play);
        Assert.Contains("sprite _ar", first.Show("ButtonLanguage"));

        // At the next start, on a Saturday, the strip and the reminders are in Arabic too.
        using Game second = first.Restart(3);
        // Restart(3) from Wednesday lands on Saturday, and the Arabic choice persists through the
        // shared data folder.
        Assert.Contains("text \"\uFE90\uFECC\uFEDF\uFE8D\"", second.Show("Play"));
        Assert.Contains("text \"\uFEAE\uFE98\uFEB7\uFE8D\" size 0.0100 renderer off material Fallback material", second.Show("item0_0/BUY/BUY tekst"));
        // The daily reminder's 86400 seconds is one day. The sale reminder's delay is matched only
        // by its first digit, since two values are accepted for it on a Saturday start.
        Assert.Contains("native: SendNotification(\uFE94\uFEF4\uFEE3\uFEEE\uFEF4\uFEDF\uFE8D \uFE95\uFE82\uFED3\uFE8E\uFEDC\uFEE4\uFEDF\uFE8D, 86400, 1112333)", second.Started);
        Assert.Contains("native: SendNotification(\uFEBE\uFED4\uFEA8\uFEE3 \uFEAE\uFECC\uFEB4\uFE91 \uFECA\uFEC4\uFED8\uFEDF\uFE8D \uFEDE\uFEDB, 5", second.Started);

        // The back key closes the list, and a flag tapped then changes nothing.
        second.Run("tap ButtonLanguage", "back", "wait 0.6");
        Assert.DoesNotContain("PromenaJezika", second.Run("tap _en"));
        Assert.Contains("text \"\uFE90\uFECC\uFEDF\uFE8D\"", second.Show("Play"));

        // A 120-pixel drag the other way brings the Korean flag into reach, and Korean brings its
        // own material and the texts of Play, Collect, RemoveAds and the buy label.
        second.Run("tap ButtonLanguage", "drag _kor 0 120", "wait 0.5");
        Assert.Contains("native: PromenaJezika(_kor (UnityEngine.GameObject))", second.Run("tap _kor"));
        Assert.Contains("text \"시작\" size 0.0100 renderer on material Korean material", second.Show("Play"));
        Assert.Contains("text \"받기\"", second.Show("Collect"));
        Assert.Contains("text \"광고 제거\"", second.Show("RemoveAds"));
        Assert.Contains("text \"구매\"", second.Show("item0_0/BUY/BUY tekst"));
        second.Run("tap ButtonLanguage", "tap _en");
        // English returns to the Regular material; this time the flag is tapped without a drag.
        Assert.Contains("text \"Play\" size 0.0100 renderer on material Regular material", second.Show("Play"));
        Assert.Contains("text \"Buy\"", second.Show("item0_0/BUY/BUY tekst"));
    }

    [Fact]
    public void The_language_list_scrolls_only_after_a_drag_of_more_than_40_pixels()
    {
        using Game game = Game.InRoom();
        game.Run("tap ButtonLanguage");
        float start = Game.Vector(game.Show("Jezici slajder"), "position")[1];

        // 100 pixels is past the 40-pixel limit, so the slider's y rises by more than 0.3 and no
        // language is chosen.
        Assert.DoesNotContain("PromenaJezika", game.Run("drag _ar 0 100", "wait 0.5"));
        Assert.True(Game.Vector(game.Show("Jezici slajder"), "position")[1] > start + 0.3f);

        float moved = Game.Vector(game.Show("Jezici slajder"), "position")[1];
        // 36 pixels is under the limit, so the drag counts as a tap on _ar and the slider's y
        // stays the same to one decimal place.
        Assert.Contains("native: PromenaJezika(_ar (UnityEngine.GameObject))", game.Run("drag _ar 0 36", "wait 0.5"));
        Assert.Equal(moved, Game.Vector(game.Show("Jezici slajder"), "position")[1], 1);
    }

    [Fact]
    public void The_Arabic_text_components_show_their_text_reshaped()
    {
        using Game game = Game.InRoom();
        // "مرحبا بكم في اللعبة 2024": the words from the right, letters in their joined forms,
        // the number read from the left in Arabic-Indic digits.
        const string shaped = "\u0662\u0660\u0662\u0664 \uFE94\uFE92\uFECC\uFEE0\uFEDF\uFE8D \uFEF2\uFED3 \uFEE2\uFEDC\uFE91 \uFE8E\uFE92\uFEA3\uFEAE\uFEE3";
        Assert.Contains("text \"" + shaped + "\"", game.Show("Arapski tekst"));
        Assert.Contains("text \"" + shaped + "\"", game.Show("Arapski GUI tekst"));
        string example = game.Show("Arapski primer");
        Assert.Contains("(wrong display):\\nمرحبا بكم في اللعبة 2024\\n", example);
        // Substring(5) drops the four Arabic-Indic digits and the space, because this line writes
        // the number as 2024 before the shaped words.
        Assert.Contains("correctly as:\\n2024 " + shaped.Substring(5) + "\"", example);
    }

    [Fact]
    public void Fake_loading_shows_on_return_and_closes_after_eight_seconds_or_when_told()
    {
        using Game game = Game.InRoom();
        // Pausing reports the loading start. After resume the popup is still up at 7.5 seconds and
        // is hidden by 8.1.
        Assert.Contains("native: CMSLoadingStarted()", game.Run("pause"));
        game.Run("resume");
        Assert.Contains("Loading popup: active", game.Show("Loading popup"));
        game.Run("wait 7.5");
        Assert.Contains("Loading popup: active", game.Show("Loading popup"));
        Assert.Contains("native: CMSLoadingHidden()", game.Run("wait 0.6"));
        Assert.Contains("Loading popup: inactive", game.Show("Loading popup"));

        game.Run("pause", "resume");
        // The second time, the callback hides it at once, and the eight-second timer does not
        // report a second hide.
        Assert.Contains("native: CMSLoadingHidden()", game.Run("send ZenvirixCMS HideFakeLoadingCallback hidden"));
        Assert.Contains("Loading popup: inactive", game.Show("Loading popup"));
        Assert.DoesNotContain("CMSLoadingHidden", game.Run("wait 8.5"));
    }
}
