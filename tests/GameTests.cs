// The game's jobs and the rules they rest on, played through the example host with the commands a
// player types. The engine's state is global, so the tests of this one class run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test drives a GameHost with text commands and checks the space-separated state line it
/// returns, or PlayerPrefs and the captured console.
/// </summary>
public class GameTests
{
    // The ball goes right, collects the gem, and the mirror turns it up into the exit; flipped, the
    // mirror turns it down into the destroyer.
    const string Map = "....E\nS.G./\n....X";

    /// <summary>
    /// Receives everything written to Console during a test. xUnit makes a new instance for each
    /// test, so each test starts with an empty writer.
    /// </summary>
    readonly StringWriter console = new StringWriter();
    /// <summary>
    /// Set only by Play; calling Then or Launch before Play throws a NullReferenceException.
    /// </summary>
    GameHost host;

    public GameTests()
    {
        // Console.SetOut replaces the process-wide writer, so Heard and the warning check in the
        // sound test read the "[sound]" and "[warning]" lines from here.
        Console.SetOut(console);
    }

    /// <summary>
    /// Starts the game on the map and returns the state line after the last command.
    /// </summary>
    string Play(string map, params string[] commands)
    {
        // Every Play builds a fresh host, so each Launch inside a loop restarts the game from the
        // menu.
        host = new GameHost(map);
        return Then(commands);
    }

    /// <summary>
    /// Aggregate seeds with the current state and keeps only each command's result, so the last
    /// command's state is returned; with no commands, as in Play(Map), the starting state comes
    /// back.
    /// </summary>
    string Then(params string[] commands) => commands.Aggregate(host.State(), (state, command) => host.Run(command));

    /// <summary>
    /// Opens the level from the level select, clicks the start pad, then runs the commands.
    /// </summary>
    string Launch(string map, string level, params string[] commands)
    {
        Play(map, "press OnClickPlay", "press Select " + level);
        // Reads the start pad's position from the loaded level, so the click hits it whatever the
        // map.
        var start = GameObject.FindGameObjectWithTag("Start").transform.position;
        // The click goes first; for example, Launch(Map, "Level1", "wait 2") runs "click x y",
        // then "wait 2".
        return Then(commands.Prepend($"click {start.x} {start.y}").ToArray());
    }

    static void Has(string state, params string[] words)
    {
        foreach (var word in words) {
            // Matches whole tokens only, so "moves=1" fails against a state holding "moves=10".
            Assert.Contains(word, state.Split(' '));
        }
    }

    /// <summary>
    /// Returns the whole token, such as "ball=(0.0,-1.0)"; First throws if no token begins with the
    /// name.
    /// </summary>
    static string Word(string state, string name) => state.Split(' ').First(word => word.StartsWith(name + "="));

    /// <summary>
    /// Ends the loaded level as the exit does, after that many moves, and returns the stars given.
    /// </summary>
    static int Finish(int moves)
    {
        // Skips playing by setting the move count directly, then sends the same "LevelDone"
        // message the exit would.
        GameManager.instance.moves = moves;
        GameObject.FindGameObjectWithTag("LevelManager").SendMessage("LevelDone");
        return GameManager.instance.starsGained;
    }

    /// <summary>
    /// Trim drops a trailing '\r', and whole-line equality keeps "Gems" from also counting a line
    /// for another name.
    /// </summary>
    int Heard(string sound) => console.ToString().Split('\n').Count(line => line.Trim() == "[sound] " + sound);

    [Fact]
    public void MenuPlayOpensTheLevelSelect()
    {
        Has(Play(Map, "press OnClickPlay"), "scene=LevelSelect");
    }

    [Fact]
    public void MenuSpeedIsSavedHighlightedAndLaunchesTheBall()
    {
        Has(Play(Map, "press SpeedFast"), "BallSpeed=5", "fast=(255,157,0)", "slow=(70,248,255)");
        Has(Then("press SpeedLow"), "BallSpeed=2.5", "slow=(255,157,0)", "fast=(70,248,255)");
        // In Map, row 1 has S in column 0, so the start pad sits at (0, -1); the fast speed then
        // launches the ball at 5.
        Has(Then("press SpeedFast", "press OnClickPlay", "press Select Level1", "click 0 -1"), "velocity=(5.0,0.0)");
    }

    [Fact]
    public void MenuVolumeIsSavedAndRestoredOnTheSlider()
    {
        Has(Play(Map, "press SetVolume -40"), "GameVolume=-40", "volume=0.5");
        // The saved volume also reaches the audio mixer's "Volume" parameter, not only
        // PlayerPrefs.
        Assert.True(Object.FindObjectOfType<AudioManager>().am.GetFloat("Volume", out var mixed) && mixed == -40);
        Has(Then("press OnClickPlay", "press BackButton"), "scene=Menu", "slider=-40");
    }

    [Fact]
    public void MenuResetSetsProgressBackAndDeletesStars()
    {
        Play(Map);
        // Written after Play so the host exists; Reset must bring progress back to 1 and remove
        // the stars key from the state entirely.
        PlayerPrefs.SetInt("LevelProgress", 4);
        PlayerPrefs.SetInt("starsOfLevel2", 3);
        var state = Then("press OnClickReset");
        Has(state, "LevelProgress=1");
        Assert.DoesNotContain("starsOfLevel2", state);
    }

    [Fact]
    public void MenuEscapeClosesCreditsThenOptionsThenQuits()
    {
        // Each Escape closes one open panel and leaves MainMenu; with nothing else open, the whole
        // state is just "quit".
        Has(Play(Map, "show Credits", "hide MainMenu", "key Escape"), "panels=MainMenu");
        Has(Then("show Options", "hide MainMenu", "key Escape"), "panels=MainMenu");
        Assert.Equal("quit", Then("key Escape"));
    }

    [Fact]
    public void LevelSelectShowsProgressAndStarsAndLoadsLevels()
    {
        Play(Map);
        PlayerPrefs.SetInt("LevelProgress", 3);
        PlayerPrefs.SetInt("starsOfLevel1", 3);
        PlayerPrefs.SetInt("starsOfLevel2", 1);
        // With progress 3, levels 1 to 3 are on and 4 is off; the last field names the star sprite
        // from the stored stars, 0 where none are stored.
        Assert.Contains("levels=1:on:lvlButton3,2:on:lvlButton1,3:on:lvlButton0,4:off:lvlButton0,", Then("press OnClickPlay"));
        Has(Then("key Escape"), "scene=Menu");
        Has(Then("press OnClickPlay", "press BackButton"), "scene=Menu");
        Has(Then("press OnClickPlay", "press Select Level3"), "scene=Level3");
    }

    [Fact]
    public void OnlyAClickOnTheStartPadLaunchesTheBallInTheLevelsDirection()
    {
        // (1, -1) is an empty cell beside the pad, so the ball stays still.
        Has(Play(Map, "press OnClickPlay", "press Select Level1", "click 1 -1"), "velocity=(0.0,0.0)");
        Has(Launch(Map, "Level1"), "velocity=(2.5,0.0)");
        Has(Launch(Map, "Level4"), "velocity=(-2.5,0.0)");
        Has(Launch(Map, "Level8"), "velocity=(0.0,-5.0)");
        Has(Launch(Map, "Level9"), "velocity=(0.0,2.5)");
    }

    [Fact]
    public void MirrorsTurnTheBallFromEachSideAndATapFlipsOneForAMove()
    {
        // Each mirror sits four cells from the start in the level's launch direction; the third
        // value is the velocity expected once the ball has reached it.
        foreach (var (level, map, turned) in new[] {
            ("Level1", "E\nS.../", "(0.0,3.0)"), ("Level1", "E\nS...\\", "(0.0,-3.0)"),
            ("Level4", "....E\n/...S", "(0.0,-3.0)"), ("Level4", "....E\n\\...S", "(0.0,3.0)"),
            ("Level9", "/\n.\n.\nS.E", "(3.0,0.0)"), ("Level9", "\\\n.\n.\nS.E", "(-3.0,0.0)"),
            ("Level8", "S.E\n.\n.\n/", "(-3.0,0.0)"), ("Level8", "S.E\n.\n.\n\\", "(3.0,0.0)") }) {
            // Launching does not count as a move.
            Has(Launch(map, level), "moves=0");
            Has(Then("wait 2"), "velocity=" + turned);
        }
        // Clicking the mirror at (4, -1) counts one move and flips it, so the ball turns down
        // instead of up.
        Has(Launch("E\nS.../", "Level1", "click 4 -1"), "moves=1");
        Has(Then("wait 2"), "velocity=(0.0,-3.0)");
    }

    [Fact]
    public void TeleportersMoveTheBallToThePartnerOnce()
    {
        // The ball enters 1 at x = 2, leaves from 2 at x = 6 and keeps going; one "Teleported"
        // sound shows that arriving at 2 does not send it back.
        Has(Launch("E\nS.1...2...", "Level1", "wait 1"), "ball=(7.1,-1.0)", "velocity=(2.5,0.0)");
        Assert.Equal(1, Heard("Teleported"));
    }

    [Fact]
    public void WallsSendTheBallBack()
    {
        Has(Launch("E\nS..W", "Level1", "wait 1.5"), "velocity=(-2.5,0.0)");
        Assert.Equal(1, Heard("WallBounce"));
    }

    [Fact]
    public void TheExitOpensOnlyWhenNoGemIsLeft()
    {
        // The ball has passed the first gem but not the second, and it reaches the closed exit at
        // x = 4 without completing.
        Has(Launch("S.G.E.GW", "Level1", "wait 1.4"), "gems=1", "exit=False", "ball=(3.5,0.0)", "complete=False");
        // After the second gem at x = 6, the wall at x = 7 sends the ball back toward the now open
        // exit.
        Has(Then("wait 1"), "gems=0", "exit=True");
        Has(Then("wait 2"), "complete=True");
    }

    [Fact]
    public void TheExitCompletesTheLevelWithStarsAndUnlocksTheNext()
    {
        // End is pressed before the level is complete and leaves the scene unchanged.
        Has(Launch(Map, "Level1", "press OnClickEnd"), "scene=Level1");
        // Progress and the best stars are saved at once, while the continue button and the star
        // sprite appear only later.
        Has(Then("wait 2"), "complete=True", "continue=False", "stars=stars0", "LevelProgress=2", "starsOfLevel1=3");
        Has(Then("wait 3"), "continue=True", "stars=stars3");
        Assert.Contains("levels=1:on:lvlButton3,2:on:lvlButton0,3:off:", Then("press OnClickEnd"));
    }

    [Fact]
    public void TheDestroyerStopsTheBallAndRestartsTheLevel()
    {
        // The flipped mirror sends the ball down onto the destroyer X at (4, -2), after the gem
        // has been taken.
        Has(Launch(Map, "Level1", "click 4 -1", "wait 2"), "velocity=(0.0,0.0)", "fadeout=True", "moves=1", "gems=0");
        // The reload puts back the gem, the move count and the ball's start position.
        Has(Then("wait 1.2"), "scene=Level1", "moves=0", "gems=1", "fadeout=False", "ball=(0.0,-1.0)");
    }

    [Fact]
    public void EscapePausesAndResumesAndLeavesACompletedLevel()
    {
        var paused = Launch(Map, "Level1", "wait 0.5", "key Escape");
        Has(paused, "paused=True", "fadein=True");
        // While paused, the ball keeps the same position across a second of waiting.
        Has(Then("wait 1"), "paused=True", "fadein=True", Word(paused, "ball"));
        Assert.NotEqual(Word(paused, "ball"), Word(Then("key Escape", "wait 1"), "ball"));
        Has(Then("key Escape", "press BackToMenu"), "scene=LevelSelect");
        // Leaving from the pause menu must restore normal time.
        Assert.Equal(1f, Time.timeScale);
        // Escape on a completed level neither pauses nor leaves until the continue button is
        // showing.
        Has(Launch(Map, "Level1", "wait 2", "key Escape"), "scene=Level1", "paused=False", "complete=True");
        Has(Then("wait 3", "key Escape"), "scene=LevelSelect");
    }

    [Fact]
    public void FadeInHidesAfterTheSceneStarts()
    {
        // The fade-in is still shown 1.1 seconds after loading and gone by 1.3.
        Has(Play(Map, "press OnClickPlay", "press Select Level1", "wait 1.1"), "fadein=True");
        Has(Then("wait 0.2"), "fadein=False");
    }

    [Fact]
    public void SoundsPlayByNameAndMusicOnlyOnce()
    {
        // The menu is opened twice, yet Music must be heard only once.
        Play(Map, "press OnClickPlay", "press BackButton", "press OnClickPlay", "press Select Level1", "click 0 -1", "wait 2");
        foreach (var sound in new[] { "Music", "Gems", "MirrorReflect", "WinSound" }) {
            Assert.Equal(1, Heard(sound));
        }
        // Cleared so that only the missing-sound warning remains in the output.
        console.GetStringBuilder().Clear();
        Then("press Play Nothing");
        Assert.Equal("[warning] Sound: Nothing not found!", console.ToString().Trim());
    }

    [Fact]
    public void EachLevelGivesStarsByItsMoveBounds()
    {
        // Most moves for 3 stars and for 2 stars, levels 1 to 10; Level2's bounds are inclusive.
        int[,] bounds = { { 2, 5 }, { 7, 10 }, { 7, 11 }, { 10, 15 }, { 18, 23 }, { 13, 19 }, { 20, 29 }, { 8, 15 }, { 11, 19 }, { 7, 13 } };
        for (var level = 1; level <= 10; level++) {
            Play(Map, "press OnClickPlay", "press Select Level" + level);
            int most3 = bounds[level - 1, 0], most2 = bounds[level - 1, 1];
            // For Level1 the pairs are 2 moves for 3 stars, 3 for 2, 5 for 2 and 6 for 1.
            foreach (var (moves, stars) in new[] { (most3, 3), (most3 + 1, 2), (most2, 2), (most2 + 1, 1) }) {
                Assert.Equal(stars, Finish(moves));
            }
            // Finishing a level several times still leaves progress at the next level, 11 after
            // Level10.
            Assert.Equal(level + 1, PlayerPrefs.GetInt("LevelProgress"));
        }
    }

    [Fact]
    public void ReplaysNeverLowerBestStarsOrProgress()
    {
        for (var level = 1; level <= 10; level++) {
            Play(Map, "press OnClickPlay");
            PlayerPrefs.SetInt("LevelProgress", 11);
            PlayerPrefs.SetInt("starsOfLevel" + level, 3);
            Then("press Select Level" + level);
            // 100 moves gives 1 star, yet the stored 3 stars and progress 11 must stay.
            Assert.Equal(1, Finish(100));
            Assert.Equal(11, PlayerPrefs.GetInt("LevelProgress"));
            Assert.Equal(3, PlayerPrefs.GetInt("starsOfLevel" + level));
        }
    }
}
