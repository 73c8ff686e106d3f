/*
 * Plays level mode through Play by opening level tiles from the menu. Each level ends by hitting
 * LevelFinish or falling into a hole. The tests then check the success and failed panels, the
 * lvl-unlock prefs and which level clone is loaded next, with seeded coins deciding whether the
 * failed panel's skip can be bought.
 */
using Xunit;

/// <summary>
/// Level mode: the finish, the failed panel and skipping.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Opens the first level tile from the level menu and taps to start.
    /// </summary>
    static readonly string[] FirstLevel = { "wait 1", "MenuPanel.OnClickLevelsButton", "LevelTileUI#1.OnClickButton", "wait 1", "GamePlayPanel.OnClickTabToStart" };

    [Fact]
    public void ReachingTheFinishUnlocksAndContinuesToTheNextLevel()
    {
        var play = new Play("{today}").Run(FirstLevel, "wait 1", "where Player", "hit LevelFinish", "wait 1", "screen",
            "LevelSuccessPanel.OnClickContinue", "wait 1", "where Level2");
        // One second in, the player has climbed to 1.5, to one decimal place.
        Assert.Equal(1.5f, play.Where("Player")[1], 1);
        Assert.Contains("Button LevelSuccessPanel/ContinueButton", play.Screen);
        // Finishing level 1 saves lvl-unlock-1 as 1, and continuing loads a Level2 clone.
        Assert.Equal(1, play.Pref("lvl-unlock-1").GetInt32());
        Assert.Contains("Level2(Clone) position", play.After("where Level2"));
    }

    [Fact]
    public void TheLastLevelsContinueReturnsToTheMenu()
    {
        // Both unlock keys are seeded, so tile 3 can be opened. Finishing it and continuing must
        // lead back to the menu.
        var play = new Play("{today, \"lvl-unlock-1\": 1, \"lvl-unlock-2\": 1}").Run("wait 1", "MenuPanel.OnClickLevelsButton",
            "LevelTileUI#3.OnClickButton", "wait 1", "GamePlayPanel.OnClickTabToStart", "hit LevelFinish", "wait 1", "LevelSuccessPanel.OnClickContinue", "wait 1", "screen");
        Assert.Contains("Button MenuPanel/RandomGameButton", play.Screen);
    }

    [Fact]
    public void FallingShowsTheFailedPanelWhoseSkipBuysTheNextLevel()
    {
        // With 8 coins and a skip cost of 5, buying the skip leaves 3, saves lvl-unlock-1 and
        // loads Level2.
        var play = new Play("{today, \"coins\": 8}").Run(FirstLevel, Play.Fall, "screen", "LevelFailedPanel.OnClickSkipButton", "wait 1", "where Level2");
        Assert.Contains("Text SkipButton/SkipCost: 5", play.Screen);
        // The newline right after SkipButton means there is no not-interactable suffix, so the
        // skip is offered.
        Assert.Contains("Button LevelFailedPanel/SkipButton\n", play.Screen);
        Assert.Contains("Button LevelFailedPanel/ReplayButton", play.Screen);
        Assert.Equal(3, play.Coins);
        Assert.Equal(1, play.Pref("lvl-unlock-1").GetInt32());
        Assert.Contains("Level2(Clone) position", play.After("where Level2"));
    }

    [Theory]
    [InlineData("{today, \"coins\": 4}")]
    [InlineData("{today, \"coins\": 50, \"lvl-unlock-1\": 1}")]
    public void SkipIsOffWhenUnaffordableOrTheNextLevelIsOpen(string prefs)
    {
        // The rows cover 4 coins, below the cost of 5, and a next level already unlocked. In both,
        // skip is off and replay reloads Level1.
        var play = new Play(prefs).Run(FirstLevel, Play.Fall, "screen", "LevelFailedPanel.OnClickReplayButton", "wait 1", "where Level1");
        Assert.Contains("Button LevelFailedPanel/SkipButton (not interactable)", play.Screen);
        Assert.Contains("Level1(Clone) position", play.After("where Level1"));
    }
}
