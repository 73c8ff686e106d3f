/*
 * Runs the menu side of the game through Play and checks the printed screens, sounds and service
 * lines along with the saved prefs. Tests built with Play() and no prefs start with no prefs.json,
 * as on a first install. The other tests seed last_start through Play.Day to set how long ago the
 * previous start was. One test runs the game twice on the same data folder under another language
 * to check that the saved start is read back.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The start, daily rewards, settings, credits and help, and the small parts.
/// </summary>
public class MenuTests
{
    [Fact]
    public void StartShowsTheMenuAfterTheLoaderWithTheManagersOnce()
    {
        // Screen 0, taken at once, must not yet show the menu; screen 1, after 0.3 s, shows it.
        // Screen 2, after a game and back, must hold exactly one menu button, and AudioManager
        // prints its Awake only once in the whole run.
        var play = new Play().Run("screen", "wait 0.3", "screen", "MenuPanel.OnClickLoadRandomGame", "wait 1", "GameManager.BackToMenu", "wait 1", "screen");
        var screens = play.All("screen");
        Assert.DoesNotContain("RandomGameButton", screens[0]);
        Assert.Contains("Button MenuPanel/RandomGameButton", screens[1]);
        Assert.Equal(1, Play.Count(screens[2], "Button MenuPanel/RandomGameButton"));
        Assert.Equal(1, Play.Count(play.Output, "AudioManager/Awake"));
        Assert.Contains("Banner loaded banner-android", play.Output);
        Assert.Contains("Signed in ", play.Output);
        Assert.Contains("Subscribed to /topics/news-1.0", play.Output);
    }

    [Fact]
    public void FirstStartGivesTheFirstRewardAndShowsTheDays()
    {
        // No prefs are written, so this is a first start. The day tiles run from Day 0 to Further
        // on, and the first reward gives 10 coins.
        var play = new Play().Run(Play.Menu, "screen");
        Assert.Contains("Text DayTile(Clone)/Day: Day 0", play.Screen);
        Assert.Contains("Text DayTile(Clone)/Day: Further on", play.Screen);
        Assert.Contains("Text Coins/CoinText: 10", play.Screen);
        Assert.Equal(10, play.Coins);
    }

    [Theory]
    [InlineData(1, 0, 20, 1)]
    [InlineData(3, 2, 10, 0)]
    [InlineData(1, 4, 100, 5)]
    [InlineData(0, 2, 0, 2)]
    public void DailyStreakContinuesOnlyExactlyOneDayLater(int daysAgo, int logins, int reward, int loginsAfter)
    {
        // Coins are seeded at 0, so Coins afterwards equals the reward alone.
        var play = new Play("{" + Play.Day(daysAgo) + ", \"daily_logins\": " + logins + ", \"coins\": 0}").Run(Play.Menu);
        Assert.Equal(reward, play.Coins);
        Assert.Equal(loginsAfter, play.Pref("daily_logins").GetInt32());
    }

    [Fact]
    public void DailyStartIsReadBackUnderACultureWithAnotherTimeSeparator()
    {
        // fi_FI goes out as LANG, a culture whose time separator is not a colon. The second run
        // reads back the start saved by the first.
        var play = new Play { Lang = "fi_FI.UTF-8" };
        play.Run(Play.Menu).Run(Play.Menu);
        // Ten coins after two runs means the same-day second start gave no new reward.
        Assert.Equal(10, play.Coins);
        // The saved start keeps colons whatever the culture.
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", play.Pref("last_start").GetString());
    }

    [Fact]
    public void SettingsTurnMusicAndSoundsOffAndChangeTheControls()
    {
        // The first music click must stop the menu music, and with sound effects off Credits plays
        // no click. The second music click restarts the music. After the first all-audio click the
        // button shows music-off and Help plays a click; after the second it shows music-on.
        var play = new Play().Run(Play.Menu, "SettingPanel.OnClickMusicBtn", "SettingPanel.OnClickSoundEffectsBtn", "MenuPanel.OnClickCreditsButton",
            "SettingPanel.OnClickMusicBtn", "SettingPanel.OnClickAllAudioBtn", "where AllAudioButton", "MenuPanel.OnClickHelpButton",
            "SettingPanel.OnClickAllAudioBtn", "where AllAudioButton",
            "SettingPanel.OnClickControlModeBtn", "MenuPanel.OnClickLoadRandomGame", "wait 1", "GamePlayPanel.OnClickTabToStart",
            "press left", "wait 0.5", "where Player", "tilt 0.5", "wait 0.5", "where Player");
        Assert.Contains("AudioSource.Stop menu-music", play.All("SettingPanel.OnClickMusicBtn")[0]);
        Assert.DoesNotContain("PlayClipAtPoint click", play.After("MenuPanel.OnClickCreditsButton"));
        Assert.Contains("AudioSource.Play menu-music", play.All("SettingPanel.OnClickMusicBtn")[1]);
        Assert.Contains("sprite music-off", play.All("where AllAudioButton")[0]);
        Assert.Contains("PlayClipAtPoint click", play.After("MenuPanel.OnClickHelpButton"));
        Assert.Contains("sprite music-on", play.After("where AllAudioButton"));
        // After the control mode click, holding left leaves rotation 0, while a tilt of 0.5 turns
        // the player to 20, to one decimal place.
        Assert.Equal(0, play.Where("Player", "rotation", 0)[2]);
        Assert.Equal(20, play.Where("Player", "rotation")[2], 1);
    }

    [Fact]
    public void CreditsAndHelpOpenAndCloseAndHelpOpensOnTheFirstGameOnly()
    {
        // Screens: 0 credits, 1 help, 2 the menu after closing help, 3 the first game with help
        // open, 4 the second game with help closed.
        var play = new Play().Run(Play.Menu, "MenuPanel.OnClickCreditsButton", "screen", "CreditsPanel.OnClickBackButton",
            "MenuPanel.OnClickHelpButton", "screen", "HelpPanel.OnClickBackButton", "screen",
            "MenuPanel.OnClickLoadRandomGame", "wait 1", "screen", "HelpPanel.OnClickBackButton",
            "GameManager.BackToMenu", "wait 1", "MenuPanel.OnClickLoadRandomGame", "wait 1", "screen");
        var screens = play.All("screen");
        Assert.Contains("Text CreditsPanel/Text: Credits", screens[0]);
        Assert.Contains("Text HelpPanel/Text:", screens[1]);
        Assert.DoesNotContain("CreditsPanel/Text", screens[1]);
        Assert.DoesNotContain("HelpPanel/Text", screens[2]);
        Assert.Contains("Text HelpPanel/Text:", screens[3]);
        Assert.Contains("Tap to Start", screens[4]);
        Assert.DoesNotContain("HelpPanel/Text", screens[4]);
    }

    [Fact]
    public void BackKeyClickSoundRateButtonBannerAndLogHelpers()
    {
        // Escape closes credits, as the later screen shows. The rate button opens the store page,
        // and the log helper prints the message and then a CPAPI line naming the filter.
        var play = new Play().Run(Play.Menu, "MenuPanel.OnClickCreditsButton", "key Escape", "screen", "GeneralButtons.RatingButton",
            "AdsManager.HideBanner", "AdsManager.LoadBanner false", "ConsoleProDebug.LogToFilter hello game");
        Assert.Contains("PlayClipAtPoint click", play.After("MenuPanel.OnClickCreditsButton"));
        Assert.DoesNotContain("CreditsPanel", play.Screen);
        Assert.Contains("OpenURL market://details?id=com.example.game", play.Output);
        Assert.Contains("Banner hidden", play.After("AdsManager.HideBanner"));
        Assert.Contains("Banner shown", play.After("AdsManager.LoadBanner false"));
        Assert.Contains("hello\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"game\"}", play.Output);
    }

    [Fact]
    public void EffectsRulerTileFollowerAndLoadingPanelDoTheirPart()
    {
        // Setter commands carry their argument: width 0.5 and length 3 give RulerSprite a scale of
        // (0.5, 3, 1), and a start point of 12.7 shows as text 12.
        var play = new Play().Run(Play.RandomGame, "screen", "press left", "where Sparkle",
            "RulerTile.set_width 0.5", "RulerTile.set_length 3", "RulerTile.set_startPoint 12.7", "wait 1",
            "where LightFlash", "where RulerTile", "where RulerSprite", "where Player", "where Ball", "where Background", "where Main Camera");
        Assert.DoesNotContain("LoadingPanel", play.Screen);
        Assert.Contains("Sparkle(Clone) position", play.After("where Sparkle"));
        // A second later, no LightFlash is left to find.
        Assert.Contains("not found", play.After("where LightFlash"));
        Assert.Contains("text 12", play.After("where RulerTile"));
        Assert.Equal(new[] { .5f, 3, 1 }, play.Where("RulerSprite", "scale"));
        // The player is tilted while the ball keeps rotation 0, and the background's y matches the
        // camera's to one decimal place.
        Assert.NotEqual(0, play.Where("Player", "rotation")[2]);
        Assert.Equal(0, play.Where("Ball", "rotation")[2]);
        Assert.Equal(play.Where("Main Camera")[1], play.Where("Background")[1], 1);
    }
}
