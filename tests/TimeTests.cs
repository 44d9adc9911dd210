/*
 * Tests day-based features by moving the faked clock: items that unlock every two days with the
 * gifts popup, the daily reward streak, and the reminders sent at each start. Restart quits and
 * starts the game again on the same data folder, so saved state carries over; Return instead moves
 * the clock under the running game.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

public class TimeTests
{
    // Coming back to the running game after the given days: the checks run a second after it
    // resumes.
    static string Return(Game game, double days)
    {
        game.Days(days);
        // The clock is moved first, so the checks on resume see the new date, and wait 1.5 leaves
        // half a second beyond them.
        return game.Run("pause", "resume", "wait 1.5");
    }

    // The gifts popup shows the step's items, then, closed, what the next step brings; closing
    // that frees the interface, and the daily reward that came due too shows and is collected.
    static void Gifts(Game game, string[] items, string[] next)
    {
        game.Run("wait 0.5");
        Assert.Contains("Pokloni: active animation stopped", game.Show("Pokloni"));
        Assert.Contains("text \"Great new items\"", game.Show("textGore"));
        for (int i = 0; i < 3; i++) Assert.Contains("material " + items[i], game.Show("Item" + (i + 1)));
        // The reward's collider stays off while the popup is open and comes back on only after the
        // second close.
        Assert.Contains("collider off", game.Show("Claim money_1"));

        game.Run("send Pokloni ClosePokloni", "wait 1");
        Assert.Contains("text \"More items\"", game.Show("textGore"));
        Assert.Contains("text \"coming in ....\"", game.Show("textDole"));
        Assert.Contains("Kartica pokloni_0: active renderer on", game.Show("Kartica pokloni_0"));
        for (int i = 0; i < 3; i++) Assert.Contains("material " + next[i], game.Show("Item" + (i + 1)));

        game.Run("send Pokloni ClosePokloni", "wait 1");
        Assert.Contains("collider on", game.Show("Claim money_1"));
        // Collects the reward that was due, so the caller's later steps start with it paid.
        game.Run("send Claim money_2 GetDailyRewards", "wait 0.6");
    }

    [Fact]
    public void Two_days_later_new_items_unlock_at_the_next_start_and_the_gifts_popup_shows_them_step_by_step()
    {
        using Game first = Game.InRoom();
        using Game second = first.Restart(2);
        // 172800 seconds is two days, the gap between unlock steps, sent with id 1112331.
        Assert.Contains("native: SendNotification(New item received, 172800, 1112331)", second.Started);
        second.Run("tap Pantalone", "wait 0.2");
        // item0_3 now holds suknja_roze with its gift card on, while item0_4 stays hidden.
        Assert.Contains("material suknja_roze", second.Show("item0_3"));
        Assert.Contains("Kartica pokloni_1: active", second.Show("item0_3/Kartica pokloni_1"));
        Assert.Contains("item0_4: inactive", second.Show("item0_4"));
        Gifts(second, new[] { "majica_zuta", "suknja_roze", "haljina_crvena" }, new[] { "majica_zelena", "pantalone_bele", "haljina_zlatna" });

        using Game third = second.Restart(2);
        Gifts(third, new[] { "majica_zelena", "pantalone_bele", "haljina_zlatna" }, new[] { "majica_narandzasta", "suknja_narandzasta", "haljina_narandzasta" });
        third.Run("tap Pantalone", "wait 0.2");
        Assert.Contains("Kartica pokloni_1: active", third.Show("item0_3/Kartica pokloni_1"));
        third.Run("tap item0_3");
        // Tapping the item hides its gift card.
        Assert.Contains("Kartica pokloni_1: inactive", third.Show("item0_3/Kartica pokloni_1"));

        using Game fourth = third.Restart(2);
        Gifts(fourth, new[] { "majica_narandzasta", "suknja_narandzasta", "haljina_narandzasta" }, new[] { "majica_tirkizna", "pantalone_tirkizne", "haljina_tirkizna" });
        // 1300 is the starting 1000 plus 300 from the three rewards collected in Gifts.
        Assert.Contains("text \"1300\"", fourth.Show("Money"));
    }

    [Fact]
    public void Nothing_unlocks_sooner_than_two_days_after_the_last_step()
    {
        using Game first = Game.InRoom();
        using Game second = first.Restart(1.9);
        // At 1.9 days, short of two, no unlock reminder is sent and item0_3 stays hidden.
        Assert.DoesNotContain("New item received", second.Started);
        second.Run("tap Pantalone", "wait 0.2");
        Assert.Contains("item0_3: inactive", second.Show("item0_3"));
    }

    [Fact]
    public void A_day_after_the_last_reward_the_next_start_shows_it_and_Collect_pays_it()
    {
        using Game first = Game.InRoom();
        using Game second = first.Restart(0.9);
        // At 0.9 days, less than one, no reward is shown.
        Assert.DoesNotContain("ShowDailyRewards", second.Started);

        using Game third = second.Restart(0.2);
        // Another 0.2 days makes 1.1, so the reward shows at start worth 100, and the reminder is
        // set one day ahead.
        Assert.Contains("native: SendNotification(Daily rewards, 86400, 1112333)", third.Started);
        Assert.Contains("sound: SoundPopout", third.Started);
        Assert.Contains("text \"100\"", third.Show("Claim money_0 tekst"));
        Assert.Contains("collider on", third.Show("Claim money_1"));

        // Collecting raises 1000 to 1100 and turns the collider off again.
        string collect = third.Run("send Claim money_2 GetDailyRewards");
        Assert.Contains("particles: coins collected emit 30", collect);
        Assert.Contains("sound: SoundPoeni", collect);
        Assert.Contains("text \"1100\"", third.Show("Money"));
        Assert.Contains("collider off", third.Show("Claim money_1"));
    }

    static void Collect(Game game, int coins)
    {
        Assert.Contains("text \"" + coins + "\"", game.Show("Claim money_0 tekst"));
        game.Run("send Claim money_2 GetDailyRewards", "wait 0.6");
    }

    [Fact]
    public void The_daily_streak_restarts_after_the_fifth_day_and_after_a_missed_day()
    {
        // A player past the last unlock step on the fifth day of a streak, whose reward is due.
        string data = Directory.CreateTempSubdirectory("dressup").FullName;
        // Each line holds a letter, the key and the value, separated by tabs, with dates in the
        // invariant format.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "i\tdayNotification\t15\ns\tLastStartTime\t" + Game.Wednesday.ToString(CultureInfo.InvariantCulture)
            + "\ni\tDailyRewadsLevel\t4\ns\tLastDailyRewards\t" + Game.Wednesday.AddDays(-1).ToString(CultureInfo.InvariantCulture) + "\n");
        using Game fifth = new Game(Game.Wednesday, data);
        fifth.Run("wait 3.5");
        // Level 4, with the last reward a day back, makes today the fifth day, worth 900. A day
        // later it restarts at 100, then 300, and a 2.1-day gap drops it back to 100.
        Collect(fifth, 900);
        using Game first = fifth.Restart(1);
        Collect(first, 100);
        using Game second = first.Restart(1);
        Collect(second, 300);
        using Game missed = second.Restart(2.1);
        Collect(missed, 100);
    }

    [Fact]
    public void Reminders_carry_their_own_ids_and_coming_back_to_the_running_game_checks_again_and_schedules_the_sale_once()
    {
        using Game game = new Game(Game.Saturday);
        string start = game.Run("wait 3.5");
        Assert.Contains("native: SendNotification(New item received, 172800, 1112331)", start);
        Assert.Contains("native: SendNotification(Daily rewards, 86400, 1112333)", start);
        // Next Saturday at midnight, a week less ten hours away.
        Assert.Matches(@"native: SendNotification\(All items on sale, 5687(99|800), 1112332\)", start);
        // The sale price 560 shows on Saturday, and still on Sunday after Return(game, 1).
        Assert.Contains("Cena spustena: active text \"560\"", game.Show("item0_2/Cena spustena"));

        string back = Return(game, 1);
        Assert.DoesNotContain("All items on sale", back);
        Assert.Contains("native: SendNotification(Daily rewards, 86400, 1112333)", back);
        Assert.Contains("Cena spustena: active text \"560\"", game.Show("item0_2/Cena spustena"));
        // Six days more, a week in all, schedules the sale reminder again.
        Assert.Contains("All items on sale", Return(game, 6));
    }
}
