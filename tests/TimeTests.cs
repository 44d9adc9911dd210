using System;
using System.Globalization;
using System.IO;
using Xunit;

public class TimeTests
{
    // Coming back after the given days: the checks run a second after the game resumes.
    static string Return(Game game, double days)
    {
        game.Days(days);
        return game.Run("pause", "resume", "wait 1.5");
    }

    [Fact]
    public void Two_days_later_new_items_unlock_in_the_open_category_and_the_gifts_popup_shows_them()
    {
        using Game first = Game.InRoom();
        first.Run("tap Pantalone", "wait 0.2");
        Assert.Contains("item0_3: inactive", first.Show("item0_3"));

        string back = Return(first, 2);
        Assert.Contains("native: SendNotification(New item received, 172800, 1112331)", back);
        // The daily reward came due too and holds the interface until it is collected.
        Assert.Contains("Pokloni: active animation stopped", first.Show("Pokloni"));
        first.Run("send Claim money_2 GetDailyRewards", "wait 0.2");
        Assert.Contains("material suknja_roze", first.Show("item0_3"));
        Assert.Contains("Kartica pokloni_1: active", first.Show("item0_3/Kartica pokloni_1"));
        Assert.Contains("item0_4: inactive", first.Show("item0_4"));
        Assert.Contains("Pokloni: active animation playing", first.Show("Pokloni"));
        Assert.Contains("text \"Great new items\"", first.Show("textGore"));
        Assert.Contains("material majica_zuta", first.Show("Item1"));
        Assert.Contains("material suknja_roze", first.Show("Item2"));
        Assert.Contains("material haljina_crvena", first.Show("Item3"));

        // Closing shows what the next step brings, then frees the interface.
        first.Run("send Pokloni ClosePokloni", "wait 1");
        Assert.Contains("text \"More items\"", first.Show("textGore"));
        Assert.Contains("text \"coming in ....\"", first.Show("textDole"));
        Assert.Contains("material majica_zelena", first.Show("Item1"));
        Assert.Contains("Kartica pokloni_0: active renderer on", first.Show("Kartica pokloni_0"));
        first.Run("send Pokloni ClosePokloni", "wait 1");
        Assert.Contains("Pokloni: active animation stopped", first.Show("Pokloni"));

        using Game second = first.Restart();
        second.Run("tap Pantalone", "wait 0.2");
        Assert.Contains("Kartica pokloni_1: active", second.Show("item0_3/Kartica pokloni_1"));
        second.Run("tap item0_3");
        Assert.Contains("Kartica pokloni_1: inactive", second.Show("item0_3/Kartica pokloni_1"));
    }

    [Fact]
    public void Items_unlock_one_step_at_a_time()
    {
        using Game game = Game.InRoom();
        game.Run("tap Haljine", "wait 0.2");
        Assert.DoesNotContain("novaDreska", Return(game, 1.9));
        game.Run("send Claim money_2 GetDailyRewards", "wait 0.5");
        Assert.Contains("item0_2: inactive", game.Show("item0_2"));

        Return(game, 0.2);
        Assert.Contains("material haljina_crvena", game.Show("item0_2"));
        Assert.Contains("item0_3: inactive", game.Show("item0_3"));
    }

    [Fact]
    public void A_day_later_the_daily_reward_shows_and_Collect_pays_it()
    {
        using Game game = Game.InRoom();
        Assert.DoesNotContain("ShowDailyRewards", Return(game, 0.9));

        string back = Return(game, 0.2);
        Assert.Contains("native: SendNotification(Daily rewards, 86400, 1112333)", back);
        Assert.Contains("sound: SoundPopout", back);
        Assert.Contains("text \"100\"", game.Show("Claim money_0 tekst"));
        Assert.Contains("collider on", game.Show("Claim money_1"));

        string collect = game.Run("send Claim money_2 GetDailyRewards");
        Assert.Contains("particles: coins collected emit 30", collect);
        Assert.Contains("sound: SoundPoeni", collect);
        Assert.Contains("text \"1100\"", game.Show("Money"));
        Assert.Contains("collider off", game.Show("Claim money_1"));
    }

    [Fact]
    public void The_daily_streak_restarts_after_a_missed_day_and_after_the_fifth_day()
    {
        // A player past the last unlock step, so only the daily rewards come.
        string data = Directory.CreateTempSubdirectory("dressup").FullName;
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "i\tdayNotification\t15\ns\tLastStartTime\t" + Game.Wednesday.ToString(CultureInfo.InvariantCulture) + "\n");
        using Game game = new Game(Game.Wednesday, data);
        game.Run("wait 3.5");
        // Days between returns and the reward each brings: the third day is missed, then five
        // days in a row.
        double[] days = { 1, 1, 2.1, 1, 1, 1, 1, 1 };
        int[] coins = { 100, 300, 100, 300, 500, 700, 900, 100 };
        for (int i = 0; i < days.Length; i++)
        {
            Return(game, days[i]);
            Assert.Contains("text \"" + coins[i] + "\"", game.Show("Claim money_0 tekst"));
            game.Run("send Claim money_2 GetDailyRewards", "wait 0.6");
        }
    }

    [Fact]
    public void Reminders_carry_their_own_ids_and_the_weekend_sale_is_scheduled_once()
    {
        using Game game = new Game(Game.Saturday);
        string start = game.Run("wait 3.5");
        Assert.Contains("native: SendNotification(New item received, 172800, 1112331)", start);
        Assert.Contains("native: SendNotification(Daily rewards, 86400, 1112333)", start);
        // Next Saturday at midnight, a week less ten hours away.
        Assert.Matches(@"native: SendNotification\(All items on sale, 5687(99|800), 1112332\)", start);
        Assert.Contains("Cena spustena: active text \"560\"", game.Show("item0_2/Cena spustena"));

        Assert.DoesNotContain("All items on sale", Return(game, 1));
        Assert.Contains("Cena spustena: active text \"560\"", game.Show("item0_2/Cena spustena"));
        Assert.Contains("All items on sale", Return(game, 6));
    }
}
