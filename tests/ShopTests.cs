/*
 * Checks the ball and bar shops and the levels panel by scripted play from a prefs JSON with a
 * starting coin balance. Each buy test tries one tile it can afford and one it cannot. It then
 * checks the coins left, the saved selection and the item used in the next game.
 */
using Xunit;

/// <summary>
/// The ball and bar shops, and the levels panel.
/// </summary>
public class ShopTests
{
    [Fact]
    public void BallShopSellsALockedBallForCoinsAndThatBallIsPlayed()
    {
        // With 20 coins, ball tile #2 costs 10 and is bought, and tile #3 costs 50 and stays
        // locked, leaving 10 coins.
        var play = new Play("{today, \"coins\": 20}").Run(Play.Menu, "MenuPanel.OnClickCharacterButton", "screen",
            "BallTileUI#2.OnClickButton", "BallTileUI#3.OnClickButton", "screen", "MenuPanel.OnClickLoadRandomGame", "wait 1", "where Ball");
        var before = play.All("screen")[0];
        Assert.Equal(2, Play.Count(before, "Text BallTile(Clone)/Lock: Locked"));
        Assert.Contains("Text BallTile(Clone)/Price: 10$", before);
        Assert.Contains("Text BallTile(Clone)/Price: 50$", before);
        Assert.Equal(1, Play.Count(play.Screen, "Text BallTile(Clone)/Lock: Locked"));
        Assert.Contains("Text BallTile(Clone)/Price: 50$", play.Screen);
        Assert.Equal(10, play.Coins);
        // Tiles are counted from 1 and the saved selection from 0, so tile #2 is saved as "1".
        Assert.Equal("1", play.Pref("selected_ball").GetString());
        Assert.Contains("sprite ball-red", play.After("where Ball"));
    }

    [Fact]
    public void BarShopSellsALockedBarForCoinsAndThePlayerCarriesIt()
    {
        // Bar tile #3 costs 60 and stays locked; tile #2 costs 15 and is bought, so 20 - 15 leaves
        // 5 coins.
        var play = new Play("{today, \"coins\": 20}").Run(Play.Menu, "MenuPanel.OnClickBarsButton", "screen",
            "BarTileUI#3.OnClickButton", "BarTileUI#2.OnClickButton", "screen", "MenuPanel.OnClickLoadRandomGame", "wait 1", "where bar-steel");
        Assert.Contains("Text Price/PriceText: 15", play.All("screen")[0]);
        Assert.Contains("Text Price/PriceText: 60", play.Screen);
        Assert.DoesNotContain("PriceText: 15", play.Screen);
        Assert.Equal(5, play.Coins);
        Assert.Equal("1", play.Pref("selected_bar").GetString());
        Assert.Contains("bar-steel(Clone) position", play.After("where bar-steel"));
    }

    [Fact]
    public void AnUnknownSelectedBallFallsBackToTheFirst()
    {
        // A saved ball index with no matching ball is rewritten to "0" before play, and the first
        // ball's sprite is used.
        var play = new Play("{today, \"coins\": 100, \"selected_ball\": \"9\"}").Run(Play.RandomGame, "where Ball");
        Assert.Equal("0", play.Pref("selected_ball").GetString());
        Assert.Contains("sprite ball-white", play.After("where Ball"));
    }

    [Fact]
    public void LevelsPanelListsLocksAndStartsOnlyAnUnlockedLevel()
    {
        // Locked level tile #2 leaves the levels panel on screen; unlocked tile #1 starts Level1.
        var play = new Play("{today}").Run(Play.Menu, "MenuPanel.OnClickLevelsButton", "screen", "LevelTileUI#2.OnClickButton",
            "wait 0.5", "screen", "LevelTileUI#1.OnClickButton", "wait 1", "screen", "where Level1");
        var screens = play.All("screen");
        Assert.Contains("Text LevelTile(Clone)/Name: Level 3", screens[0]);
        Assert.Equal(2, Play.Count(screens[0], "Text LevelTile(Clone)/Lock: Locked"));
        Assert.Contains("Text LevelTile(Clone)/Name: Level 1", screens[1]);
        Assert.Contains("Tap to Start", screens[2]);
        Assert.DoesNotContain("LevelTile", screens[2]);
        Assert.Contains("Level1(Clone) position", play.After("where Level1"));
    }
}
