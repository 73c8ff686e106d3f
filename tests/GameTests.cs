using System.Linq;
using Xunit;

/// <summary>
/// The endless game, the board, game over, and the camera.
/// </summary>
public class GameTests
{
    [Fact]
    public void EndlessGameClimbsTiltsPausesAndContinues()
    {
        // Where reads follow the script: 0 is after a second of climbing, 1 after a second of
        // holding left, 2 after half a second of right, 3 just after pausing, 4 a second into the
        // pause, and the last a second after continuing. The only screen is taken while paused.
        var play = new Play("{today}").Run(Play.PredefinedGame, "wait 1", "where Player", "press left", "wait 1", "where Player",
            "press right", "wait 0.5", "where Player", "press none", "LevelManager.OnPauseClicked", "screen", "where Player", "wait 1", "where Player",
            "LevelManager.OnContinueClicked", "screen", "wait 1", "where Player");
        Assert.True(play.Where("Player", "position", 0)[1] > .9f);
        // Tilts are compared to one decimal place: 330 after holding left, then 350 after half a
        // second of pressing right.
        Assert.Equal(330, play.Where("Player", "rotation", 1)[2], 1);
        Assert.Equal(350, play.Where("Player", "rotation", 2)[2], 1);
        Assert.Contains("Button PausePanel/ContinueButton", play.All("screen")[0]);
        // Equal heights one second apart show that the player stood still while paused.
        Assert.Equal(play.Where("Player", "position", 3)[1], play.Where("Player", "position", 4)[1]);
        Assert.DoesNotContain("PausePanel", play.Screen);
        // The default n of -1 reads the last where. It must be more than 0.9 above the paused
        // height.
        Assert.True(play.Where("Player")[1] > play.Where("Player", "position", 4)[1] + .9f);
    }

    [Fact]
    public void BarClimbsFasterWithHeightAndTheBoardIsMadeAheadAndRemovedBehind()
    {
        var play = new Play("{today}").Run(Play.RandomGame, "where RandomTiles", "wait 1", "where Player", "wait 1", "where Player",
            "wait 14", "where Player", "wait 1", "where Player", "where RandomTiles");
        var y = Enumerable.Range(0, 4).Select(n => play.Where("Player", "position", n)[1]).ToArray();
        // The Player reads come at about one, two, sixteen and seventeen seconds. So the first gap
        // is the climb in second two, the last gap is the climb in second seventeen, and the later
        // one must be over 1.5 times larger.
        Assert.True(y[3] - y[2] > (y[1] - y[0]) * 1.5f);
        // The first RandomTiles read, taken before any waiting, sits at height 1 to one decimal
        // place. The last read, seventeen seconds later, must lie above 1.
        Assert.Equal(1, play.Where("RandomTiles", "position", 0)[1], 1);
        Assert.True(play.Where("RandomTiles")[1] > 1);
        // More than five printed "Selected Prefab:RandomTiles" lines are taken as the board having
        // been extended repeatedly during the run.
        Assert.True(Play.Count(play.Output, "Selected Prefab:RandomTiles") > 5);
    }

    [Fact]
    public void BoardCoinsDiamondsSpikesAndHazards()
    {
        // Prefs start with 3 coins, so one coin must show and save 4. Both hazards are read before
        // and after half a second to prove they moved, and the spike must bring up the game over
        // score within a second.
        var play = new Play("{today, \"coins\": 3}").Run(Play.PredefinedGame, "where MovingHazard", "where RotatingHazard", "hit Coin",
            "screen", "hit Diamond", "where Ball", "wait 0.5", "where MovingHazard", "where RotatingHazard", "hit Spike", "wait 1", "screen");
        Assert.Contains("Text Coins/CoinText: 4", play.All("screen")[0]);
        Assert.Equal(4, play.Coins);
        Assert.Contains("sprite ball-type-1", play.After("where Ball"));
        Assert.NotEqual(play.Where("MovingHazard", "position", 0)[0], play.Where("MovingHazard")[0]);
        Assert.NotEqual(play.Where("RotatingHazard", "rotation", 0)[2], play.Where("RotatingHazard", "rotation")[2]);
        Assert.Contains("Text GameOverPanel/Score:", play.Screen);
    }

    [Fact]
    public void GameOverShowsScoreAndBestAndKeepsANewBestHereAndOnTheServer()
    {
        // Screen 0 is game over with the name panel, screen 1 follows typing Ann and pressing OK,
        // and screen 2 follows replaying.
        var play = new Play("{today}").Run("wait 1", "MenuPanel.OnClickLoadRandomGame", "wait 1", "GamePlayPanel.OnClickTabToStart", "press left",
            "wait 2", "hit Coin", "hit Hole", "wait 1", "screen", "type Ann", "EnterNamePanel.OnClickPositive", "screen", "GameOverPanel.OnClickReplayButton", "wait 1", "screen");
        var screens = play.All("screen");
        // The pattern is one digit, a point and two digits, such as 3.47, followed by a newline.
        // An empty capture means no score line matched.
        var score = System.Text.RegularExpressions.Regex.Match(screens[0], @"Text GameOverPanel/Score: (\d\.\d\d)\n").Groups[1].Value;
        Assert.NotEqual("", score);
        // A first score is also the best, so Best must repeat it character for character.
        Assert.Contains("Text GameOverPanel/Best: " + score + "\n", screens[0]);
        Assert.Contains("InputField EnterNamePanel/NameInput: \n", screens[0]);
        // With the name field still empty, OK is listed as not interactable.
        Assert.Contains("Button EnterNamePanel/OkButton (not interactable)", screens[0]);
        Assert.DoesNotContain("EnterNamePanel", screens[1]);
        Assert.Equal("Ann", play.Pref("player_name").GetString());
        // The saved best, formatted with two decimals in the invariant culture, must equal the
        // score text shown on screen.
        Assert.Equal(score, play.Pref("best_score").GetSingle().ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        // Spaces are removed so the check holds however the database JSON is spaced.
        Assert.Contains("\"name\":\"Ann\"", play.Database.Replace(" ", ""));
        Assert.Contains("Tap to Start", screens[2]);
    }

    [Fact]
    public void ServerBestIsWrittenOnlyWhenBeaten()
    {
        // The server record for user me starts at 500. The file written next to the prefs names
        // that same key, and this short game then shows 500 as the best.
        var play = new Play("{today}", "{\"users\": {\"me\": {\"name\": \"Old\", \"score\": 500}}}");
        System.IO.File.WriteAllText(System.IO.Path.Combine(play.DataPath, "firebase-user.txt"), "me");
        play.Run(Play.RandomGame, "wait 1", Play.Fall, "screen", "EnterNamePanel.OnClickNegative", "GameManager.BackToMenu", "wait 1");
        // The game over screen shows the server best and the server keeps 500, while the local
        // prefs still get a positive best of their own.
        Assert.Contains("Text GameOverPanel/Best: 500.00", play.Screen);
        Assert.Contains("\"score\":500", play.Database.Replace(" ", ""));
        Assert.True(play.Pref("best_score").GetSingle() > 0);
    }

    [Fact]
    public void GameOverSharesAScreenshotWithTheStoreLink()
    {
        var play = new Play("{today}").Run(Play.RandomGame, Play.Fall, "GameOverPanel.OnClickShareButton", "wait 0.1");
        // Cutting at the share command's echo keeps earlier output out of the index checks. A
        // missing capture gives -1, which fails the range.
        var shared = play.Output.Substring(play.Output.IndexOf("> GameOverPanel.OnClickShareButton"));
        // The intent goes out once the screenshot is written.
        Assert.InRange(shared.IndexOf("CaptureScreenshot screenshot.png"), 0, shared.IndexOf("startActivity"));
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.game", shared);
        Assert.Contains("startActivity", shared);
    }

    [Fact]
    public void ContinueAfterARewardedVideoRestartsAtTheSameHeightWhileTheCountAllowsAndReplayStartsAnew()
    {
        // Screens in order: the first game over, after continuing, the second game over, the third
        // game over, after replay, and the fresh game's game over. Player and Hole read 0 come
        // before the first fall, read 1 after the continue, and the last Player read after replay.
        var play = new Play("{today}").Run(Play.PredefinedGame, "wait 6", "where Player", "where Hole", Play.Fall, "screen", "GameOverPanel.OnClickContinue",
            "wait 1", "screen", "where Player", "where Hole", "GamePlayPanel.OnClickTabToStart", Play.Fall, "screen", "GameOverPanel.OnClickContinue",
            "wait 1", "GamePlayPanel.OnClickTabToStart", Play.Fall, "screen",
            "GameOverPanel.OnClickReplayButton", "wait 1", "screen", "where Player", "GamePlayPanel.OnClickTabToStart", Play.Fall, "screen");
        var screens = play.All("screen");
        var height = play.Where("Player", "position", 1)[1];
        Assert.Contains("Button GameOverPanel/ContinueButton", screens[0]);
        Assert.Contains("Rewarded video shown", play.Output);
        Assert.Contains("Tap to Continue", screens[1]);
        // After continuing, the player is no lower and at most 0.1 higher than where it was read
        // before falling.
        Assert.InRange(height - play.Where("Player", "position", 0)[1], 0, .1f);
        // The Hole read before falling lay within 2 of that height; the read after continuing must
        // be more than 2 above it.
        Assert.InRange(play.Where("Hole", "position", 0)[1], height - 2, height + 2);
        Assert.True(play.Where("Hole")[1] > height + 2);
        Assert.Contains("Button GameOverPanel/ContinueButton", screens[2]);
        // After two continues the third game over offers none, and after replay the offer is back.
        Assert.DoesNotContain("GameOverPanel/ContinueButton", screens[3]);
        Assert.Contains("Tap to Start", screens[4]);
        Assert.Equal(0, play.Where("Player")[1]);
        Assert.Contains("Button GameOverPanel/ContinueButton", screens[5]);
    }

    [Fact]
    public void CameraFollowsThePlayerAtTheWorldWidthAndShakes()
    {
        var play = new Play("{today}").Run(Play.RandomGame, "wait 3", "where Player", "where Main Camera", "key LeftShift", Shaken);
        // Camera y must equal the player's y plus 3 once both are rounded to whole units.
        Assert.Equal(play.Where("Player")[1] + 3, play.Where("Main Camera", "position", 0)[1], 0);
        // The camera's where line must print size 5.2, the size this test expects for the world
        // width.
        Assert.Contains("size 5.2", play.All("where Main Camera")[0]);
        AssertShaken(play);
    }

    /// <summary>
    /// Four camera reads a tenth of a second apart. Run flattens this array into the command list.
    /// </summary>
    static readonly string[] Shaken = { "where Main Camera", "wait 0.1", "where Main Camera", "wait 0.1", "where Main Camera", "wait 0.1", "where Main Camera" };

    /// <summary>
    /// The camera stood still before the shake, and moved sideways after it.
    /// </summary>
    static void AssertShaken(Play play)
    {
        // Read 0 is taken before the shake is triggered, so x must be exactly 0 there.
        Assert.Equal(0, play.Where("Main Camera", "position", 0)[0]);
        // Any later read whose printed x is neither 0.00 nor -0.00 counts as sideways movement.
        Assert.Contains(play.All("where Main Camera").Skip(1), where => !where.Contains("position (0.00,") && !where.Contains("position (-0.00,"));
    }

    [Fact]
    public void CameraShakesWhenThePlayerEntersTheShakeZone()
    {
        // Here the shake is triggered by a hit between Player and ShakeZone, not by the LeftShift
        // key.
        var play = new Play("{today}").Run(Play.RandomGame, "wait 0.5", "where Main Camera", "hit Player ShakeZone", "wait 1", Shaken);
        AssertShaken(play);
    }
}
