/*
 * Starts a new dotnet process running the built player for each Play call. All commands go to it
 * at once on standard input, and its whole output comes back cut at each "scene: " header that
 * show prints. Value reads the text after "name: " on the first matching line of one piece. Shown
 * splits that piece's shown line into object names. So each fact asserts on the scene's state at
 * the moment of a given show, and wait N moves the game on by N seconds in frames of 0.1 s.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// One test a job of shared/jobs.md. Each run starts the player afresh, so prefs, the time scale and
/// the scripts' static fields start clean, types the commands and reads what each `show` printed.
/// </summary>
public class PlayerTests
{
    /// <summary>
    /// The three clicks go menu, oil mode, level 1; Click loads scene 1 at once. Park enters the
    /// spot at the default speed of 0 and lets 100 frames run.
    /// </summary>
    const string ToLevel1 = "click playButtonMethod\nclick oilButtonMethod\nclick level1_ButtonMethod";
    const string Park = "enter parkingSpot\nwait 10";

    /// <summary>The output cut before each show: [0] is what came before the first, [n] the n-th show and what followed it.</summary>
    static string[] Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var player = Process.Start(start);
        // Closing input after the last command makes the player's ReadLine return null, so the
        // process ends.
        player.StandardInput.Write(string.Join("\n", commands) + "\n");
        player.StandardInput.Close();
        // Reading all output before WaitForExit keeps a full output pipe from blocking the player.
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        // Every piece gets its header back, so Value(piece, "scene") gives that show's scene
        // index. Piece 0 also gets one, even though it came before any show.
        return output.Split("scene: ").Select(part => "scene: " + part).ToArray();
    }

    static string Value(string show, string name)
    {
        // First throws when no line starts with name plus ": ", which fails the test. The colon
        // keeps credit apart from creditText.
        return show.Split('\n').First(line => line.StartsWith(name + ": ")).Substring(name.Length + 2);
    }

    static string[] Shown(string show)
    {
        return Value(show, "shown").Split(' ');
    }

    [Fact]
    public void OpeningTheMenuRestoresCreditSoundAndEachModesOwnLocks()
    {
        // A fresh player shows $ 0, the soundOff icon and level 2's lock.
        var show = Play("show")[1];
        Assert.Equal("$ 0", Value(show, "totalCredit"));
        Assert.Contains("soundOff", Shown(show));
        Assert.DoesNotContain("soundOn", Shown(show));
        Assert.Contains("lockButton2", Shown(show));

        // The menu is rebuilt on each home click, so everything checked here must come back from
        // prefs: two parks paid 200, the mute held, and each mode's unlocked levels.
        show = Play("click soundOffMethod", ToLevel1, Park, "click homeButtonMethod",
            "click containerButtonMethod", "click level10_ButtonMethod", Park, "click homeButtonMethod", "show")[1];
        Assert.Equal("$ 200", Value(show, "totalCredit"));
        Assert.Contains("soundOn", Shown(show));
        Assert.DoesNotContain("soundOff", Shown(show));
        Assert.Empty(Shown(show).Intersect(new[] { "lockButton2", "lockButton6", "lockButton10", "garbageLock", "lockButton11" }));
        Assert.Contains("lockButton3", Shown(show));
        Assert.Contains("containerLock", Shown(show));
        Assert.Contains("lockButton12", Shown(show));
    }

    [Fact]
    public void PlayOpensModesAndBackStepsFromLevelsToModesToTheMenu()
    {
        // Escape from the level dialog steps back to the mode dialog, and the back button steps on
        // to the menu's buttonPanel.
        var shows = Play("click playButtonMethod", "click garbageButtonMethod", "show", "escape", "show", "click backButtonMethod", "show");
        Assert.Equal("garbage", Value(shows[1], "mode"));
        Assert.Contains("levelSelectiocDg", Shown(shows[1]));
        Assert.Contains("garbageMode", Shown(shows[1]));
        Assert.DoesNotContain("oilTankMode", Shown(shows[1]));
        Assert.Contains("modeSelectiocDg", Shown(shows[2]));
        Assert.DoesNotContain("levelSelectiocDg", Shown(shows[2]));
        Assert.DoesNotContain("buttonPanel", Shown(shows[2]));
        Assert.Contains("buttonPanel", Shown(shows[3]));
        Assert.DoesNotContain("modeSelectiocDg", Shown(shows[3]));
    }

    [Fact]
    public void ALevelButtonLoadsItsScene()
    {
        // No mode has been picked, yet the level button still loads scene 17.
        Assert.Equal("17", Value(Play("click level17_ButtonMethod", "show")[1], "scene"));
    }

    [Fact]
    public void SoundIconsMuteAndUnmute()
    {
        var shows = Play("click soundOffMethod", "show", "click soundOnMethod", "show");
        Assert.Equal("1", Value(shows[1], "sound"));
        Assert.Contains("soundOn", Shown(shows[1]));
        Assert.DoesNotContain("soundOff", Shown(shows[1]));
        Assert.Equal("0", Value(shows[2], "sound"));
        Assert.Contains("soundOff", Shown(shows[2]));
    }

    [Fact]
    public void HelpOpensAndEscapeClosesIt()
    {
        var shows = Play("click helpButtonMethod", "show", "escape", "show");
        Assert.Contains("helpDg", Shown(shows[1]));
        Assert.DoesNotContain("helpDg", Shown(shows[2]));
        Assert.DoesNotContain("QuitDg", Shown(shows[2]));
    }

    [Fact]
    public void EscapeTogglesTheQuitPromptNoClosesItAndYesQuits()
    {
        // The third escape opens the prompt again, no closes it, and escape reopens it. After yes,
        // the player stops reading, so the last show never prints: four pieces in all, the quit
        // line in the third.
        var shows = Play("escape", "show", "escape", "show", "escape", "click noButtonMethod", "escape", "show", "click yesButtonMethod", "show");
        Assert.Contains("QuitDg", Shown(shows[1]));
        Assert.DoesNotContain("buttonPanel", Shown(shows[1]));
        Assert.DoesNotContain("QuitDg", Shown(shows[2]));
        Assert.Contains("buttonPanel", Shown(shows[2]));
        Assert.Contains("QuitDg", Shown(shows[3]));
        Assert.Equal(4, shows.Length);
        Assert.Contains("the game quit", shows[3]);
    }

    [Fact]
    public void MoreGamesOpensAndShareSharesTheStoreAddress()
    {
        // No show is typed, so all output lands in piece 0.
        string output = Play("click moreButtonMethod", "click shareButtonMethod")[0];
        Assert.Contains("open URL: https://play.google.com/store/apps/developer?id=", output);
        Assert.Contains("share: CCTT https://play.google.com/store/apps/developer?id=", output);
    }

    [Fact]
    public void BuyingAModeOpensItForThisMenuVisitOnly()
    {
        // Coming home rebuilds the menu, and the bought garbage mode is locked again.
        var shows = Play("click buyGarbageMode", "show", "click level1_ButtonMethod", "click homeButtonMethod", "show");
        Assert.DoesNotContain("garbageLock", Shown(shows[1]));
        Assert.DoesNotContain("lockButton11", Shown(shows[1]));
        Assert.Contains("garbageLock", Shown(shows[2]));
    }

    [Fact]
    public void TheCountdownStartsAfterTwoSecondsAndFailsTheLevelAtZero()
    {
        // The test expects 21 frames to give one tick (59) and 61 more seconds to bring the clock
        // to 0 with the failed dialog shown.
        var shows = Play(ToLevel1, "wait 2.1", "show", "wait 61", "show");
        Assert.Equal("59", Value(shows[1], "timerText"));
        Assert.DoesNotContain("levelFailedDg", Shown(shows[1]));
        Assert.Equal("0", Value(shows[2], "timerText"));
        Assert.Contains("levelFailedDg", Shown(shows[2]));
    }

    [Fact]
    public void TheSpeedometerShowsKphAndTruncatedMph()
    {
        // One frame lets the speedometer read 50 km/h, and 31 is 50 km/h in mph with the fraction
        // dropped.
        var show = Play(ToLevel1, "speed 50", "wait 0.1", "show")[1];
        Assert.Equal("50", Value(show, "kph"));
        Assert.Equal("31", Value(show, "mph"));
    }

    [Fact]
    public void ParkingFillsTheBarThenPaysOnceAndSavesProgress()
    {
        // At 1 km/h the bar fills over the wait. After restarting and parking again, credit stays
        // 100 and creditText says the pay was already given.
        var shows = Play(ToLevel1, "speed 1", "enter parkingSpot", "wait 2.7", "show", "wait 7.3", "show", "click restartButtonMethod", Park, "show");
        Assert.Equal("72 %", Value(shows[1], "percentage"));
        Assert.Contains("bg_progressbar", Shown(shows[1]));
        Assert.DoesNotContain("levelComDg", Shown(shows[1]));
        Assert.Contains("levelComDg", Shown(shows[2]));
        Assert.Equal("52", Value(shows[2], "savedTime"));
        Assert.Equal("$100", Value(shows[2], "creditText"));
        Assert.Equal("100", Value(shows[2], "credit"));
        Assert.Equal("2", Value(shows[2], "levelComplete_oil"));
        Assert.Equal("Already Given", Value(shows[3], "creditText"));
        Assert.Equal("100", Value(shows[3], "credit"));
    }

    [Fact]
    public void ParkingCountsOnlyAtOneKphOrLessAndLeavingRestartsTheWait()
    {
        // At 2 km/h the bar stays full and hidden. exit then enter starts the count over, so 9 s
        // after re-entering the level is still not complete.
        var shows = Play(ToLevel1, "speed 2", "enter parkingSpot", "wait 3", "show", "speed 1", "wait 3", "exit", "enter parkingSpot", "wait 9", "show");
        Assert.Equal("fill 1, hidden", Value(shows[1], "progressBar"));
        Assert.DoesNotContain("levelComDg", Shown(shows[2]));
        Assert.Equal("9 %", Value(shows[2], "percentage"));
    }

    [Fact]
    public void ACrashFailsTheLevelButEachPartMayTouchTheGroundAndTheOtherPart()
    {
        // The ground and the other truck part are harmless touches; the truck hitting parkingSpot,
        // or truck_body a bay, fails the level and hides the controls.
        var shows = Play(ToLevel1, "hit truck_body myPlane", "hit truck_body truck", "hit truck myPlane", "hit truck truck_body", "wait 0.1", "show",
            "hit truck parkingSpot", "wait 0.1", "show");
        Assert.DoesNotContain("levelFailedDg", Shown(shows[1]));
        Assert.Contains("levelFailedDg", Shown(shows[2]));
        Assert.DoesNotContain("controlss", Shown(shows[2]));

        Assert.Contains("levelFailedDg", Shown(Play(ToLevel1, "hit truck_body parking1", "wait 0.1", "show")[1]));
    }

    [Fact]
    public void PauseStallsTimeUntilResumedAndEscapeIsIgnoredOnceTheLevelEnds()
    {
        // The test expects the pause to set the time scale to 1E-11, so 50 frames leave the clock
        // at 60. After a failure or a park, escape no longer opens pauseDg.
        var shows = Play(ToLevel1, "escape", "wait 5", "show", "escape", "show", "click pauseBtnButtonMethod", "show", "click resumeButtonMethod", "show");
        Assert.Contains("pauseDg", Shown(shows[1]));
        Assert.Equal("1E-11", Value(shows[1], "time scale"));
        Assert.Equal("60", Value(shows[1], "timerText"));
        Assert.DoesNotContain("pauseDg", Shown(shows[2]));
        Assert.Equal("1", Value(shows[2], "time scale"));
        Assert.Contains("pauseDg", Shown(shows[3]));
        Assert.DoesNotContain("pauseDg", Shown(shows[4]));
        Assert.Contains("pauseBtn", Shown(shows[4]));

        Assert.DoesNotContain("pauseDg", Shown(Play(ToLevel1, "hit truck_body parking1", "wait 0.1", "escape", "show")[1]));
        Assert.DoesNotContain("pauseDg", Shown(Play(ToLevel1, Park, "escape", "show")[1]));
    }

    [Fact]
    public void EndDialogButtonsGoNextRestartAndHomeAndSwitchModeAfterAModesLastLevel()
    {
        // The test expects next after oil level 5 to lead to scene 6 in container mode, while next
        // after level 1, or after replaying level 2, stays in oil. Restart keeps scene 6, and home
        // goes to scene 0.
        var shows = Play("click oilButtonMethod", "click level5_ButtonMethod", Park, "click nextButtonMethod", "show",
            "hit truck_body parking1", "wait 0.1", "click restartButtonMethod", "wait 0.1", "show", "click homeButtonMethod", "show");
        Assert.Equal("6", Value(shows[1], "scene"));
        Assert.Equal("container", Value(shows[1], "mode"));
        Assert.Equal("6", Value(shows[2], "scene"));
        Assert.DoesNotContain("levelFailedDg", Shown(shows[2]));
        Assert.Equal("0", Value(shows[3], "scene"));

        var show = Play(ToLevel1, Park, "click nextButtonMethod", "show")[1];
        Assert.Equal("2", Value(show, "scene"));
        Assert.Equal("oil", Value(show, "mode"));

        show = Play("click oilButtonMethod", "click level5_ButtonMethod", Park, "click homeButtonMethod",
            "click level2_ButtonMethod", Park, "click nextButtonMethod", "show")[1];
        Assert.Equal("oil", Value(show, "mode"));
    }

    [Fact]
    public void EnteringTheCurrentBayShowsTheNextAndRaisesAWall()
    {
        // stageTrigger moves nextParking only from its own bay, so leaving and re-entering
        // parking1 raises one wall, and entering parking1 after parking2 changes nothing. After
        // all four bays, eight parking-named objects are shown, parkingSpot excluded.
        var shows = Play(ToLevel1, "enter parking1", "wait 0.1", "exit", "enter parking1", "wait 0.1", "show",
            "enter parking2", "wait 0.1", "enter parking1", "wait 0.1", "show", "enter parking3", "wait 0.1", "enter parking4", "wait 0.1", "show");
        Assert.Contains("parking2", Shown(shows[1]));
        Assert.DoesNotContain("parking3", Shown(shows[1]));
        Assert.Equal(new[] { "parkingWall1" }, Shown(shows[1]).Where(name => name.StartsWith("parkingWall")));
        Assert.Contains("parking3", Shown(shows[2]));
        Assert.Equal(8, Shown(shows[3]).Count(name => name.StartsWith("parking") && name != "parkingSpot"));
    }

    [Fact]
    public void TheMapShowsForFourSecondsUntilEscapeAndAgainOnItsButton()
    {
        // 39 frames still show the map, and the 40th hides it; the map button reopens it and
        // escape closes it.
        var shows = Play(ToLevel1, "wait 3.9", "show", "wait 0.1", "show", "click mapButtonMethod", "show", "escape", "show");
        Assert.Contains("MapPanel", Shown(shows[1]));
        Assert.DoesNotContain("MapPanel", Shown(shows[2]));
        Assert.Contains("MapPanel", Shown(shows[3]));
        Assert.DoesNotContain("MapPanel", Shown(shows[4]));
    }
}
