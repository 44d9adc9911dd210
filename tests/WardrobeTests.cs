/*
 * Drives the wardrobe room through a Game harness and checks its visible state. Run feeds input
 * such as taps, drags and waits and returns log lines. Show describes one scene object. Tests that
 * save an outfit or a purchase call Restart on the same game, and the second game reads that saved
 * state. Each test starts in the room with the default tops strip, a top and trousers worn, and a
 * coin balance.
 */
using System.IO;
using Xunit;

public class WardrobeTests
{
    [Fact]
    public void A_category_fills_the_strip_with_its_items_and_prices_and_the_camera_glides_there()
    {
        using Game game = Game.InRoom();
        // Before any tap the strip holds the default category, and all six pool slots are in use,
        // so item0_5 is active too.
        Assert.Contains("material majica_bela", game.Show("item0_0"));
        Assert.Contains("item0_5: active", game.Show("item0_5"));

        // The tap log names camera vector 1 as the glide target and plays the category sound.
        string tap = game.Run("tap Pantalone");
        Assert.Contains("getCameraVector:1", tap);
        Assert.Contains("sound: SoundStars", tap);
        // The checks on the strip follow a 0.2 s wait, the same wait the other tests put between a
        // category tap and an item tap.
        game.Run("wait 0.2");
        Assert.Contains("material farmerke", game.Show("item0_0"));
        // The free first item shows no Cena spustena label, while the priced third item shows only
        // Cena spustena with 200, and its Cena and Kartica pokloni_1 stay off.
        Assert.Contains("Cena spustena: inactive", game.Show("item0_0/Cena spustena"));
        Assert.Contains("material pantalone_kozne", game.Show("item0_2"));
        Assert.Contains("Cena spustena: active text \"200\"", game.Show("item0_2/Cena spustena"));
        Assert.Contains("Cena: inactive", game.Show("item0_2/Cena"));
        Assert.Contains("Kartica pokloni_1: inactive", game.Show("item0_2/Kartica pokloni_1"));
        // The Pantalone category fills only the first three slots, so item0_3 and the slots after
        // it are switched off.
        Assert.Contains("item0_3: inactive", game.Show("item0_3"));

        // Parser.getCameraVector(1) lowered by 0.1: (-6.29, 27.2988, 5.9632).
        game.Run("wait 10");
        // Game.Vector reads the named vector out of the Show text as floats, and indexes 1 and 2
        // are y and z.
        float[] camera = Game.Vector(game.Show("Main Camera"), "position");
        // The glide ends within 0.05 of its target.
        Assert.InRange(camera[1], 27.2988f - 0.05f, 27.2988f + 0.05f);
        Assert.InRange(camera[2], 5.9632f - 0.05f, 5.9632f + 0.05f);
    }

    [Fact]
    public void Dragging_the_strip_reuses_its_pooled_items_and_it_springs_back_at_the_end()
    {
        using Game game = Game.InRoom();
        float start = Game.Vector(game.Show("scroll_Camera"), "position")[0];
        // The drag of -680 on item0_4 pulls the scroll camera forward along x.
        game.Run("drag item0_4 -680 0");
        // The pool holds six items: the first two now show the seventh and eighth tops.
        Assert.Contains("material majica_zlatna", game.Show("item0_0"));
        Assert.Contains("material majica_ljubicasta", game.Show("item0_1"));
        float pulled = Game.Vector(game.Show("scroll_Camera"), "position")[0];
        // Mid-drag the camera stands past the strip's end, and the wait below lets it spring back.
        Assert.True(pulled > start + 4.425f);

        game.Run("wait 2");
        // Eight items of 1.2 with 0.05 between: the strip ends 4.425 from its start.
        Assert.InRange(Game.Vector(game.Show("scroll_Camera"), "position")[0], start + 4.375f, start + 4.475f);
    }

    [Fact]
    public void A_free_item_dresses_the_doll_and_the_outfit_is_worn_again_at_the_next_start()
    {
        using Game first = Game.InRoom();
        // The default top is drawn with white, and the upper belly stays hidden under it.
        Assert.Contains("Majica_1: active renderer on material Majica_1 color RGBA(1.000, 1.000, 1.000", first.Show("Majica_1"));
        Assert.Contains("Pantalone_1: active", first.Show("Pantalone_1"));
        Assert.Contains("Stomak_Ledja_Gore: inactive", first.Show("Stomak_Ledja_Gore"));

        Assert.Contains("sound: SoundClick", first.Run("tap item0_1"));
        Assert.Contains("Majica_1: inactive", first.Show("Majica_1"));
        // Item 1 swaps Majica_1 for Majica_2, drawn at half grey, which shows the upper belly and
        // hides the left shoulder.
        Assert.Contains("Majica_2: active renderer on material Majica_2 color RGBA(0.500, 0.500, 0.500", first.Show("Majica_2"));
        Assert.Contains("Stomak_Ledja_Gore: active", first.Show("Stomak_Ledja_Gore"));
        Assert.Contains("Rame_Levo: inactive", first.Show("Rame_Levo"));
        // The save file keeps one line per slot, name###slot, for slots 0 to 2, and an empty name
        // marks a slot with nothing worn.
        Assert.Equal("Majica siva###0\nFarmerke###1\n###2\n", File.ReadAllText(Path.Combine(first.Data, "DressedItem.txt")));

        using Game second = first.Restart();
        Assert.Contains("Majica_2: active", second.Show("Majica_2"));
        Assert.Contains("Majica_1: inactive", second.Show("Majica_1"));
        Assert.Contains("Rame_Levo: inactive", second.Show("Rame_Levo"));

        // A dress takes off the top and the trousers, the categories it hides.
        second.Run("tap Haljine", "wait 0.2", "tap item0_0");
        Assert.Contains("Haljina_2: active", second.Show("Haljina_2"));
        Assert.Contains("Majica_2: inactive", second.Show("Majica_2"));
        Assert.Contains("Pantalone_1: inactive", second.Show("Pantalone_1"));
        Assert.Contains("Rame_Levo: active", second.Show("Rame_Levo"));
        Assert.Equal("###0\n###1\nHaljina leta###2\n", File.ReadAllText(Path.Combine(second.Data, "DressedItem.txt")));

        // A top takes the dress off, and what only the dress covered shows again.
        second.Run("tap Majice", "wait 0.2", "tap item0_0");
        Assert.Contains("Haljina_2: inactive", second.Show("Haljina_2"));
        Assert.Contains("Majica_1: active", second.Show("Majica_1"));
        // With the dress off and no trousers on, Kukovi_Guza shows, and Majica_1 covers the upper
        // belly again.
        Assert.Contains("Kukovi_Guza: active", second.Show("Kukovi_Guza"));
        Assert.Contains("Stomak_Ledja_Gore: inactive", second.Show("Stomak_Ledja_Gore"));
    }

    [Fact]
    public void A_body_part_stays_hidden_while_any_worn_model_covers_it()
    {
        using Game game = Game.InRoom();
        // The long top and the jeans both cover the lower belly.
        Assert.Contains("Stomak_Ledja_Dole: inactive", game.Show("Stomak_Ledja_Dole"));
        // Swapping to Majica_2 still leaves the lower belly covered by the jeans.
        game.Run("tap item0_1");
        Assert.Contains("Stomak_Ledja_Dole: inactive", game.Show("Stomak_Ledja_Dole"));
        // Skirt item 1 replaces the jeans. The lower belly now shows, since no worn model covers
        // it, and the skirt hides Kukovi_Guza.
        game.Run("tap Pantalone", "wait 0.2", "tap item0_1");
        Assert.Contains("Suknja_1: active", game.Show("Suknja_1"));
        Assert.Contains("Stomak_Ledja_Dole: active", game.Show("Stomak_Ledja_Dole"));
        Assert.Contains("Kukovi_Guza: inactive", game.Show("Kukovi_Guza"));
    }

    [Fact]
    public void A_priced_item_shows_BUY_and_a_second_tap_buys_it_for_good()
    {
        using Game first = Game.InRoom();
        // The first tap on a priced item only raises BUY, and the doll keeps its white default
        // top.
        first.Run("tap item0_2");
        Assert.Contains("BUY: active renderer on", first.Show("item0_2/BUY"));
        Assert.Contains("Majica_1: active renderer on material Majica_1 color RGBA(1.000", first.Show("Majica_1"));

        // The second tap pays 200, emits 30 coin particles and tints Majica_1 to (0.9, 0.1, 0.1).
        string buy = first.Run("tap item0_2");
        Assert.Contains("particles: coins buy emit 30", buy);
        Assert.Contains("sound: SoundBuy", buy);
        Assert.Contains("text \"200\"", first.Show("Money"));
        Assert.Contains("Majica_1: active renderer on material Majica_1 color RGBA(0.900, 0.100, 0.100", first.Show("Majica_1"));
        Assert.Contains("Cena spustena: inactive", first.Show("item0_2/Cena spustena"));
        first.Run("wait 0.5");
        // After 0.5 s the BUY object stays active but its renderer is off.
        Assert.Contains("BUY: active renderer off", first.Show("item0_2/BUY"));

        using Game second = first.Restart();
        Assert.Contains("Cena spustena: inactive", second.Show("item0_2/Cena spustena"));
        // After the restart the bought item dresses at once, with no BUY step and no second
        // charge.
        second.Run("tap item0_0", "tap item0_2");
        Assert.Contains("BUY: active renderer off", second.Show("item0_2/BUY"));
        Assert.Contains("color RGBA(0.900, 0.100, 0.100", second.Show("Majica_1"));
        Assert.Contains("text \"200\"", second.Show("Money"));
    }

    [Fact]
    public void A_price_equal_to_the_coins_is_paid_and_one_above_them_opens_the_coin_shop()
    {
        using Game game = Game.InRoom();
        // Buying item0_2 for 200 leaves 200, and item0_3 costs exactly that, so it is paid and the
        // balance reaches 0.
        game.Run("tap item0_2", "tap item0_2", "tap item0_3", "tap item0_3");
        Assert.Contains("text \"0\"", game.Show("Money"));
        Assert.Contains("Majica_2: active", game.Show("Majica_2"));

        // Item0_4's price is above the 0 coins left, so the coin shop opens instead and no money
        // moves.
        game.Run("tap item0_4", "tap item0_4");
        Assert.Contains("text \"0\"", game.Show("Money"));
        Assert.Contains("InApp1: active collider off animation playing", game.Show("InApp1"));
        Assert.Contains("sound: SoundPopout", game.Run("wait 0.6"));
        // Its collider stays off while the opening animation plays and turns on once the animation
        // stops.
        Assert.Contains("InApp1: active collider on animation stopped", game.Show("InApp1"));
    }

    [Fact]
    public void On_a_weekend_prices_drop_by_30_percent_rounded_down()
    {
        using Game game = Game.InRoom(Game.Saturday);
        // Cena keeps the full 99 and Cena spustena shows 69: 99 × 0.7 = 69.3, rounded down.
        Assert.Contains("Cena: active text \"99\"", game.Show("item0_4/Cena"));
        Assert.Contains("Cena spustena: active text \"69\"", game.Show("item0_4/Cena spustena"));
        game.Run("tap item0_4", "tap item0_4");
        // Paying 69 leaves 931, so this run began with 1000 coins.
        Assert.Contains("text \"931\"", game.Show("Money"));
    }
}
