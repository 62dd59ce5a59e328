/*
 * Runs the separately built host end to end and checks what it prints. Each test joins
 * newline-separated commands, and Run starts a fresh host process, feeds it those commands on
 * standard input and returns everything it wrote. Assertions then look for substrings, count regex
 * matches, or use Shown to turn printed positions into numbers that can be compared across
 * successive "show" commands. No state carries between Run calls because each call starts a new
 * process.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using Xunit;

// Each test types commands into the host, as a player does, and reads what it prints.
public class Jobs
{
    /// <summary>
    /// Shared prefix for most round tests; PickingTwoItemsSpawnsThemAndStartsTheHider shows that
    /// the two item clicks spawn Mug(Clone) and Plant(Clone) and activate Player 1.
    /// </summary>
    private const string Round = "click Play\nclick Mug\nclick Plant\npress space\n";

    /// <summary>
    /// Expects host.dll beside the test assembly, since the path is built from
    /// AppContext.BaseDirectory.
    /// </summary>
    private static string Run(string _commands)
    {
        // Only input and output are redirected, so anything the host writes to standard error is
        // not in the returned text.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using var host = Process.Start(start)!;
        host.StandardInput.Write(_commands);
        // Closing input here is how the host sees the end of the commands, and it is done before
        // reading so ReadToEnd can finish.
        host.StandardInput.Close();
        return host.StandardOutput.ReadToEnd();
    }

    // The figures of each "show NAME" line for that name: position, then facing.
    private static float[][] Shown(string _output, string _name) => Regex.Matches(_output, Regex.Escape(_name) + @" \w+ at \((.+?), (.+?), (.+?)\) facing \((.+?), (.+?), (.+?)\)")
        .Select(m => m.Groups.Values.Skip(1).Select(g => float.Parse(g.Value)).ToArray()).ToArray();

    /// <summary>
    /// Checks each part as a plain substring, in order; the first missing one fails the test.
    /// </summary>
    private static void Has(string _output, params string[] _parts)
    {
        foreach (var part in _parts)
        {
            Assert.Contains(part, _output);
        }
    }

    [Fact]
    public void MainMenuPlayLoadsFrozenLevelAndQuitEnds()
    {
        var output = Run("click Play\nshow\nshow Player 1\nshow Item Picker\n");
        // The trailing space after "timeScale 0" makes the match require exactly 0, not a value
        // such as 0.5.
        Has(output, "OnSceneLoaded: Level1", "Level1 time 0.02 timeScale 0 ", "Player 1 inactive", "Item Picker active");
        // Runs in a new host, so Quit is tested from a freshly started main menu.
        Assert.EndsWith("OnSceneLoaded: MainMenu\nquit\n", Run("click Quit\nshow\n"));
    }

    [Fact]
    public void PickingTwoItemsSpawnsThemAndStartsTheHider()
    {
        var output = Run("click Play\npress space\npress escape\nshow\nshow Pause Menu\nclick Mug\nclick Plant\nshow Mug(Clone)\nshow Plant(Clone)\nshow Item Picker\nshow Item Picker Camera\nshow Player 1\nshow\n");
        // The spawn positions follow the click order: the first pick, Mug, appears at x 0 and the
        // second, Plant, at x 2.
        Has(output, "timeScale 0 cursor None", "Pause Menu inactive", "Mug(Clone) active at (0.00, 0.50, 3.00)", "Plant(Clone) active at (2.00, 0.50, 3.00)", "Item Picker inactive", "Item Picker Camera inactive", "Player 1 active", "cursor Locked visible False");
    }

    [Fact]
    public void RoundsRunOutToTheSeekerThenTheHiderWins()
    {
        // After 30 seconds the slider reads 0.50; after 30.1 more, control has passed from Player
        // 1 to Player 2, and 61 seconds into the seeker's turn the hider wins.
        var output = Run(Round + "wait 30\nshow Timer Slider\nshow Round Start Text\nwait 30.1\nshow Player 1\nshow Player 2\npress space\nshow\nwait 1\npress space\nshow\nwait 61\nshow Highlight Camera 1\n");
        Has(output, "audio Audio Manager: play Round Music", "value 0.50", "Round Start Text inactive", "Player 1 inactive", "Player 2 active", "timeScale 0 ", "timeScale 1 ", "audio Audio Manager: stop Round Music\naudio Audio Manager: Impact at volume 1\ntext Win Text: Hider Wins!", "Highlight Camera 1 active");
    }

    [Fact]
    public void SeekerClickingBothItemsWins()
    {
        var output = Run(Round + "wait 62\npress space\nwait 1\npress mouse 0\nmouse 0 -10\npress mouse 0\nshow Mug(Clone)\nmouse 0 8\npress mouse 0\nshow Mug(Clone)\nmouse 5.3 0\npress mouse 0\nwait 0.1\n");
        // Four clicks are made, and exactly two of them must produce a Slap.
        Assert.Equal(2, Regex.Matches(output, "Player 2: Slap").Count);
        Has(output, "Mug(Clone) active", "no object Mug(Clone)", "text Win Text: Seeker Wins!");
    }

    [Fact]
    public void HiderGrabsDropsAndThrowsAnItem()
    {
        var output = Run(Round + "wait 1\nmouse 0 -2\npress mouse 0\nwait 1\nshow Mug(Clone)\nshow Pick Up Target\npress mouse 0\nwait 1\nshow Mug(Clone)\nmouse 0 -2\npress mouse 0\nmouse 0 4\nwait 1\npress mouse 1\nwait 1\nshow Mug(Clone)\n");
        var mug = Shown(output, "Mug(Clone)");
        var target = Shown(output, "Pick Up Target")[0];
        // The first Mug sample is taken while it is held and must sit within 0.05 of Pick Up
        // Target in height and depth.
        Assert.InRange(mug[0][1] - target[1], -0.05, 0.05);
        Assert.InRange(mug[0][2] - target[2], -0.05, 0.05);
        // After the drop the mug rests at a height of about 0.25; after the throw it is beyond z 8
        // and back near the floor.
        Assert.InRange(mug[1][1], 0.24, 0.26);
        Assert.True(mug[2][2] > 8 && mug[2][1] < 0.26);
    }

    [Fact]
    public void PlayerWalksJumpsAndIsSlowedByGlue()
    {
        var output = Run(Round + "wait 1\nhold s\nwait 1\nshow Player 1\nwait 1\nshow Player 1\nrelease s\nhold w\nwait 2\nrelease w\nshow Player 1\nwait 1\nshow Player 1\nhold a\nwait 1\nrelease a\nshow Player 1\npress space\nshow Player 1\nwait 1\nshow Player 1\n");
        var player = Shown(output, "Player 1");
        // Splitting on each "Player 1 active" makes parts[3] the output of the idle second after
        // walking forward and parts[4] the output of the second spent holding a.
        var parts = output.Split("Player 1 active");
        // One second of walking backwards covers only about 0.5 units, while one second holding a
        // covers about 6 units along x.
        Assert.InRange(player[1][2] - player[0][2], -0.55, -0.45);
        Assert.True(player[2][2] > -2);
        Assert.DoesNotContain("Footstep", parts[3]);
        Assert.InRange(Regex.Matches(parts[4], "Player 1: Footstep").Count, 4, 6);
        Assert.InRange(player[4][0] - player[3][0], -6.2, -5.8);
        Assert.InRange(player[4][1], 0.49, 0.52);
        // The first sample after space is higher than the standing height, and the next one, a
        // second later, is back down.
        Assert.True(player[5][1] > 0.55 && player[6][1] < 0.52);
    }

    [Fact]
    public void MouseTurnsThePlayerAndPitchesTheCameraUpToStraightDown()
    {
        var output = Run(Round + "mouse 18 0\nshow Player 1\nmouse 0 -30\nshow Camera\n");
        // A horizontal move of 18 turns Player 1 to face +x; a vertical move of -30 leaves the
        // camera facing straight down.
        Has(output, "facing (1.00, 0.00, 0.00)", "facing (0.00, -1.00, 0.00)");
    }

    [Fact]
    public void LeftShiftShowsTheHidersHighlight()
    {
        var output = Run(Round + "hold left shift\nshow Highlight Post Processing\nshow Highlight Camera 1\nshow Highlight Camera 2\nrelease left shift\nshow Highlight Camera 1\n");
        Has(output, "Highlight Post Processing active", "Highlight Camera 1 active", "Highlight Camera 2 active", "Highlight Camera 1 inactive");
    }

    [Fact]
    public void EscapePausesResumesAndMainMenuLeadsToANewGame()
    {
        var output = Run(Round + "press escape\nshow\nshow Pause Menu\nmouse 18 0\nshow Player 1\npress escape\nshow\npress escape\nclick Resume\nshow Pause Menu\nshow\npress escape\nclick Main Menu\nshow\n" + Round + "show\n");
        // While paused, mouse 18 0 leaves Player 1 facing +z, so mouse input does not turn the
        // player.
        Has(output, "audio Audio Manager: pause Round Music", "timeScale 0 cursor None visible True", "Pause Menu active", "facing (0.00, 0.00, 1.00)", "Pause Menu inactive");
        Assert.Matches("MainMenu time .* timeScale 1", output);
        // Four plays means one for each of the two round starts and one for each of the two
        // resumes.
        Assert.Equal(4, Regex.Matches(output, "play Round Music").Count);
        Assert.Equal(3, Regex.Matches(output, "Level1 .* timeScale 1 cursor Locked").Count);
    }

    [Fact]
    public void SettingsMuteFootstepsAndSwitchGravity()
    {
        var output = Run("click Footsteps\nclick Gravity\nshow\nclick Gravity\nshow\nclick Gravity\n" + Round + "show Player 2\nmouse 0 -2\nwait 1\npress mouse 0\nwait 1\npress mouse 0\nwait 1\nshow Mug(Clone)\nhold a\nwait 0.5\n");
        // Gravity is toggled three times and ends up off, so the dropped mug later stays above
        // 0.5; clicking Footsteps first gives volume 0.00.
        Has(output, "gravity (0.00, 0.00, 0.00)", "gravity (0.00, -9.81, 0.00)", "Player 2 inactive at (0.00, 0.50, -1.00) facing (0.00, 0.00, 1.00) volume 0.00");
        Assert.Matches("audio Player 1: Footstep . at volume 0", output);
        // Before the first Slap, no sound plays at volume 1.
        Assert.DoesNotContain("at volume 1", output.Split("Slap")[0]);
        Assert.True(Shown(output, "Mug(Clone)")[0][1] > 0.5);
    }

    [Fact]
    public void ThrownItemSoundsItsTypeOnceAndSettlingIsSilent()
    {
        var output = Run(Round + "wait 2\nmouse 6.7 -2\npress mouse 0\nmouse 0 2\nwait 1\npress mouse 1\nwait 2\n");
        // Only the Plant is grabbed and thrown, and it must sound exactly once despite two seconds
        // of settling; the untouched Mug makes no sound.
        Assert.Single(Regex.Matches(output, "audio Plant\\(Clone\\): Plant at"));
        Assert.DoesNotContain("Mug(Clone): Mug", output);
    }
}
