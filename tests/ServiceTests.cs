/*
 * Drives the game through scripted steps to check the leaderboard, interstitial and other ads, the
 * no-ads purchase and push messages. Each test builds a Play from a prefs JSON and, optionally, a
 * database JSON, then runs a mix of single steps and step arrays. It asserts on the screens
 * captured at each "screen" step, on the output after a named step, and on saved prefs. The shared
 * arrays Leaders and TwoQuickReplays are reused by several tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The leaderboard, ads and push messages.
/// </summary>
public class ServiceTests
{
    /// <summary>
    /// Opens the leaderboard after a one-second wait, captures it, then goes back and captures
    /// again, so All("screen")[0] is the board and Screen is the menu.
    /// </summary>
    static readonly string[] Leaders = { "wait 1", "MenuPanel.OnClickLeadersBoardButton", "screen", "LeaderBoardPanel.OnClickBack", "screen" };

    [Fact]
    public void LeaderboardListsTheServersHundredBestHighestFirst()
    {
        // Scores 1.5 to 101.5, stored out of order.
        var users = string.Join(", ", Enumerable.Range(0, 101).Select(n => n * 37 % 101 + 1).Select(s => "\"u" + s + "\": {\"name\": \"P" + s + "\", \"score\": " + s + ".5}"));
        var play = new Play("{today}", "{\"users\": {" + users + "}}").Run(Leaders);
        var board = play.All("screen")[0];
        Assert.Contains("Text LeaderBoardPanel/Leaders: 1. P101 101.50\n2. P100 100.50\n", board);
        Assert.Contains("100. P2 2.50\n", board);
        // Only the lowest score, 1.5, is left off a hundred-entry list; "P1 " with its trailing
        // space cannot match P10 or P100.
        Assert.DoesNotContain("P1 ", board);
        Assert.DoesNotContain("LeaderBoardPanel", play.Screen);
    }

    [Fact]
    public void LeaderboardAndGameOverGoOnWhenTheServerCantBeRead()
    {
        // Without a readable database, the game over that follows still shows a best score, and
        // the failed write is reported in the output.
        var play = new Play("{today}", "not a tree").Run(Leaders, Play.RandomGame, Play.Fall, "screen", "EnterNamePanel.OnClickNegative");
        Assert.Contains("Text LeaderBoardPanel/Leaders: Could not load the leaderboard.", play.All("screen")[0]);
        Assert.Contains("Text GameOverPanel/Best: ", play.Screen);
        Assert.Contains("Database unreachable: write to /users/", play.Output);
    }

    /// <summary>
    /// Two game overs close together: a first game ends in a fall, the replay starts another that
    /// also falls, then the main menu is opened.
    /// </summary>
    static readonly string[] TwoQuickReplays = { Play.RandomGame[0], Play.RandomGame[1], Play.RandomGame[2], Play.RandomGame[3], Play.Fall[0], Play.Fall[1],
        "GameOverPanel.OnClickReplayButton", "wait 1", "GamePlayPanel.OnClickTabToStart", Play.Fall[0], Play.Fall[1], "GameOverPanel.OnClickMainMenuButton", "wait 1" };

    [Theory]
    [InlineData("{\"config\": {\"interstitialtime\": 10}}", "wait 0", 0)]
    [InlineData("{\"config\": {\"interstitialtime\": 10}}", "wait 10", 1)]
    [InlineData(null, "wait 0", 1)]
    public void InterstitialNeedsMoreGameOversAndSecondsThanTheSettingsAsk(string database, string pause, int shown)
    {
        // The pause comes before the first game; Skip(1).Take(5) repeats the game start and the
        // fall without the first step, for a third game over that ends in a replay.
        var play = new Play("{today}", database).Run(pause, TwoQuickReplays, TwoQuickReplays.Skip(1).Take(5).ToArray(), "GameOverPanel.OnClickReplayButton");
        // With interstitialtime 10, a wait of 0 shows no ad and a wait of 10 shows one; with no
        // database, one shows even without the wait.
        Assert.Equal(shown, Play.Count(play.All("GameOverPanel.OnClickMainMenuButton")[0], "Interstitial shown"));
        Assert.Equal(0, Play.Count(play.After("GameOverPanel.OnClickReplayButton"), "Interstitial shown"));
    }

    [Fact]
    public void ClosingAnInterstitialResumesAPausedGame()
    {
        // The ad is closed while the game is paused; the last screen shows that the pause panel is
        // gone.
        var play = new Play("{today}").Run(Play.RandomGame, "LevelManager.OnPauseClicked", "screen", "AdsManager.ShowInterstial", "screen");
        Assert.Contains("PausePanel/ContinueButton", play.All("screen")[0]);
        Assert.Contains("Interstitial shown", play.Output);
        Assert.Contains("Interstitial loaded", play.After("AdsManager.ShowInterstial"));
        Assert.DoesNotContain("PausePanel", play.Screen);
    }

    [Fact]
    public void NoAdsPurchaseStopsEveryAd()
    {
        var play = new Play("{today}", "{\"config\": {\"interstitialtime\": 0}}");
        EngineHost.Reset();
        EngineHost.DataPath = play.DataPath;
        // Fulfils the purchase directly on a fresh AdsManager: a product id other than "noads"
        // leaves the no-ads pref unset.
        EngineHost.Run(() =>
        {
            var ads = new GameObject(nameof(AdsManager)).AddComponent<AdsManager>();
            ads.FulfillNoAds(new Product("other"));
            Assert.False(PrefManager.IsNoAds());
            ads.FulfillNoAds(new Product("noads"));
        });
        Assert.Equal(1, play.Pref("noads").GetInt32());
        // Plays to two game overs and a third after that; no ad of any kind may appear, and the
        // game-over panel loses its continue button.
        play.Run(TwoQuickReplays, "screen", Play.RandomGame.Skip(1).ToArray(), Play.Fall, "screen");
        Assert.DoesNotContain("Banner", play.Output);
        Assert.DoesNotContain("Interstitial", play.Output);
        Assert.DoesNotContain("Rewarded video", play.Output);
        Assert.DoesNotContain("NoAdsButton", play.All("screen")[0]);
        Assert.Contains("Text GameOverPanel/Score:", play.Screen);
        Assert.DoesNotContain("GameOverPanel/ContinueButton", play.Screen);
    }

    [Fact]
    public void PushMessageShowsTheNotificationAndItsButton()
    {
        var play = new Play("{today}").Run(Play.Menu, "message title=Hi content_title=News content_text=Big_update button_type=openurl button_text=Open button_dest=https://example.com/news",
            "screen", "NotificationPanel.OnNotificationButtonClick", "NotificationPanel.OnClickBackButton", "screen");
        var shown = play.All("screen")[0];
        Assert.Contains("Text NotificationPanel/Title: News", shown);
        // The underscore in content_text shows as a space.
        Assert.Contains("Text NotificationPanel/Text: Big update", shown);
        Assert.Contains("Text NotificationButton/Text: Open", shown);
        Assert.Contains("OpenURL https://example.com/news", play.Output);
        Assert.DoesNotContain("NotificationPanel", play.Screen);
    }

    [Theory]
    [InlineData("openstore", "OpenURL market://details?id=")]
    [InlineData("other", "buttonType not implemented.")]
    public void NotificationButtonOpensTheStoreOrDoesNothingElse(string type, string result)
    {
        var play = new Play("{today}").Run(Play.Menu, "message content_title=News button_type=" + type + " button_text=Go button_dest=x",
            "NotificationPanel.OnNotificationButtonClick");
        Assert.Contains(result, play.After("NotificationPanel.OnNotificationButtonClick"));
    }

    [Fact]
    public void PushMessageDuringPlayWaitsForGameOver()
    {
        // A message that arrives mid-game is not shown until the fall ends the game; without a
        // button_type, no button is shown.
        var play = new Play("{today}").Run(Play.RandomGame, "message content_title=News", "screen", Play.Fall, "screen");
        Assert.DoesNotContain("NotificationPanel", play.All("screen")[0]);
        Assert.Contains("Text NotificationPanel/Title: News", play.Screen);
        Assert.DoesNotContain("NotificationButton", play.Screen);
    }
}
