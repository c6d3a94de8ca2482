/*
 * Plays rounds of the three modes through the menu and checks scoring, the timer, twists, the
 * round's end and the buttons around it. StartRound fixes the save and the random seed, then holds
 * the camera's last component in a dynamic field, so one test reaches each mode class's fields by
 * name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class RoundTests : Play
{
    dynamic mode;
    int tiles;

    /// <summary>Reaches a round through the menu as a player does: StartGame, the mode, the 10-100 range.</summary>
    void StartRound(string modeButton, string xp = "0", string upgrades = "0,0,0,0,0,0,0")
    {
        datasheet.SaveMyPrefs("Modes", "1,1,0,0,0,0,0,0");
        datasheet.SaveMyXP(xp);
        datasheet.SaveMyPrefs("Upgrades", upgrades);
        Random.InitState(0);
        Launch();
        Run("StartGame", modeButton, "but10100", "wait 5");
        // "Mode3"[4] is '3', so the digit in the button name gives the tile count.
        tiles = modeButton[4] - '0';
        mode = GameObject.Find("Main Camera").components.Last();
    }

    static Text Points(int tile) { return GameObject.Find("points" + tile).GetComponent<Text>(); }
    static Material Cube(int tile) { return GameObject.Find("hex" + tile + "cube").GetComponent<Renderer>().material; }
    static AudioSource Theme { get { return GameObject.Find("AudioTheme(Clone)").GetComponent<AudioSource>(); } }
    float Timer { get { return float.Parse(((Text)mode.timer).text); } }

    /// <summary>Shows first on tile 1, last on the last tile and smaller numbers between.</summary>
    void SetNumbers(int first, int last)
    {
        // Two tiles give {first, last} and four give {first, 20, 30, last}; this works for up to
        // four tiles.
        var values = new[] { first, 20, 30 }.Take(tiles - 1).Append(last).ToArray();
        for (int i = 0; i < tiles; i++) Points(i + 1).text = values[i].ToString();
    }

    int Biggest()
    {
        // OrderByDescending is stable, so on a tie the lowest tile number wins.
        return Enumerable.Range(1, tiles).OrderByDescending(i => int.Parse(Points(i).text)).First();
    }

    /// <summary>A seed after which the next stage's draws pick the given twist.</summary>
    int SeedFor(int twist)
    {
        // Replays, in this order, one 0-1 draw, three floats and one 10-99 number per tile. It
        // returns the first seed whose following 0-11 draw equals twist, and never returns if none
        // does.
        for (int seed = 0; ; seed++)
        {
            Random.InitState(seed);
            Random.Range(0, 2);
            for (int i = 0; i < 3; i++) Random.Range(0.01f, 1f);
            for (int i = 0; i < tiles; i++) Random.Range(10, 100);
            if (Random.Range(0, 12) == twist) return seed;
        }
    }

    [Theory]
    [InlineData("Mode2")]
    [InlineData("Mode3")]
    [InlineData("Mode4")]
    public void TapsOnTheBiggestScoreAndOthersCost(string modeButton)
    {
        StartRound(modeButton);
        SetNumbers(50, 80);
        Run("wait 0.5");
        // Numbers fall as time passes: 50 reads 46-48 after 0.5 s.
        Assert.InRange(int.Parse(Points(1).text), 46, 48);

        SetNumbers(50, 80);
        var time = Timer;
        // The biggest tile turns green, scores its 80 and adds 1 s to the timer, then turns blue
        // again.
        Run("tap hex" + tiles);
        Assert.Same(mode.greenmat, Cube(tiles));
        Assert.Equal("80", mode.score.text);
        Assert.Equal(time + 1, Timer, 0.15);
        Run("wait 1");
        Assert.Same(mode.bluemat, Cube(tiles));
        Assert.NotEqual("30", Points(tiles).text);

        SetNumbers(50, 80);
        time = Timer;
        // A smaller tile turns red, takes its 50 off the score (80 to 30) and costs 2 s.
        Run("tap hex1");
        Assert.Same(mode.redmat, Cube(1));
        Assert.Equal("30", mode.score.text);
        Assert.Equal(time - 2, Timer, 0.15);

        Run("wait 1", "tap hex1", "wait 0.1", "tap hex1", "wait 1");
        SetNumbers(50, 80);
        Run("wait 1");
        Assert.InRange(int.Parse(Points(1).text), 44, 46);
    }

    [Fact]
    public void ComboAndUpgradesShapeTheSumsAndTheScoreStopsAtZero()
    {
        StartRound("Mode2", upgrades: "0,0,2,10,4,0,4");
        Points(1).text = "300";
        Points(2).text = "200";
        var time = Timer;
        // A wrong tap at score 0 leaves 0, and costs 1.5 s here against 2 s without upgrades.
        Run("tap hex2");
        Assert.Equal("0", mode.score.text);
        Assert.Equal(time - 1.5, Timer, 0.15);
        for (int i = 1; i <= 5; i++)
        {
            Run("wait 1");
            Points(1).text = "200";
            Points(2).text = "10";
            time = Timer;
            // Each right tap on 200 adds 1.2 s here rather than 1 s.
            Run("tap hex1");
            Assert.Equal(time + 1.2, Timer, 0.15);
        }
        // Four taps score 240 each and the fifth 340: 960 + 340 = 1300.
        Assert.Equal((4 * 240 + 340).ToString(), mode.score.text);
        Assert.Equal("Combo x5", mode.combotext.text);
        Assert.True(mode.combotext.enabled);
        Run("wait 1");
        Points(1).text = "300";
        Points(2).text = "200";
        Run("tap hex2");
        // A wrong tap on 200 takes 160 (1300 to 1140) and hides the combo text.
        Assert.Equal((1300 - 160).ToString(), mode.score.text);
        Assert.False(mode.combotext.enabled);
    }

    [Theory]
    [InlineData("Mode2", 0)]
    [InlineData("Mode3", 1)]
    [InlineData("Mode3", 2)]
    [InlineData("Mode4", 3)]
    [InlineData("Mode2", 11)]
    public void EveryTenthTapStartsATwistThatTheNextStageUndoes(string modeButton, int twist)
    {
        StartRound(modeButton);
        // Nine right taps, each waited out; then a seed makes the tenth tap's new stage pick
        // twist.
        for (int i = 1; i < 10; i++) Run("tap hex" + Biggest(), "wait 1");
        Random.InitState(SeedFor(twist));
        Run("tap hex" + Biggest(), "wait 0.7");
        Assert.StartsWith("Stage 2. ", mode.booster.text);
        Check(twist, true);
        for (int i = 1; i < 10; i++) Run("tap hex" + Biggest(), "wait 1");
        Run("tap hex" + Biggest(), "wait 0.5");
        Check(twist, false);
    }

    void Check(int twist, bool inForce)
    {
        // Counts how many different numbers the tiles show; twist 11 makes them all equal.
        var numbers = Enumerable.Range(1, tiles).Select(i => Points(i).text).Distinct().Count();
        switch (twist)
        {
            case 0:
            case 1:
                // Twist 0 doubles and twist 1 halves both game speed and music pitch; otherwise
                // both are 1.
                var speed = inForce ? (twist == 0 ? 2f : 0.5f) : 1f;
                Assert.Equal(speed, Time.timeScale);
                Assert.Equal(speed, Theme.pitch);
                break;
            case 2:
                // Twist 2 flips the camera's x scale; culling is inverted only once Mirror's
                // OnPreRender has run.
                Assert.Equal(inForce ? -1f : 1f, Camera.main.projectionMatrix[0, 0]);
                Assert.False(GL.invertCulling);
                Engine.Send(Camera.main.GetComponent<Mirror>(), "OnPreRender");
                Assert.Equal(inForce, GL.invertCulling);
                break;
            case 3:
                var green = Enumerable.Range(1, tiles).Where(i => Cube(i) == mode.greenmat).ToArray();
                Assert.Equal(inForce ? new[] { Biggest() } : new int[0], green);
                break;
            case 11:
                Assert.Equal(inForce, numbers == 1);
                break;
        }
    }

    [Theory]
    [InlineData("Mode2")]
    [InlineData("Mode3")]
    [InlineData("Mode4")]
    public void AtZeroTheRoundFreezesAndSavesANewBestAndTheXP(string modeButton)
    {
        StartRound(modeButton);
        SetNumbers(10, 80);
        Run("tap hex" + tiles, "wait 22");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(mode.endcanv.enabled);
        Assert.True(mode.endhighscore.enabled);
        Assert.Equal("Score: 80", mode.endscore.text);
        Assert.Equal("Best: 80", mode.endbestscore.text);
        // XP is one less than the tile count (1 for Mode2, 3 for Mode4). The mode name is saved
        // under Highscore and gets posted on the next launch.
        Assert.Equal("XP: " + (tiles - 1), mode.endxp.text);
        Assert.Equal("80", datasheet.LoadScore(modeButton));
        Assert.Equal(modeButton, datasheet.LoadMyPrefs("Highscore"));
        Assert.Equal((tiles - 1).ToString(), datasheet.LoadMyXP());
    }

    [Fact]
    public void ABestNotBeatenLeavesTheSaveAsItWas()
    {
        datasheet.SaveScore("Mode2", "100000");
        StartRound("Mode2");
        Run("wait 21");
        Assert.True(mode.endcanv.enabled);
        // Without a new best, endhighscore stays hidden and the save keeps 100000 and the "0"
        // mark.
        Assert.False(mode.endhighscore.enabled);
        Assert.Equal("Best: 100000", mode.endbestscore.text);
        Assert.Equal("100000", datasheet.LoadScore("Mode2"));
        Assert.Equal("0", datasheet.LoadMyPrefs("Highscore"));
    }

    [Fact]
    public void ContinuesFor50XPOrAnAdRestoreTheTimeScaleAndAnAdDoublesTheRoundsXP()
    {
        StartRound("Mode2", xp: "60");
        SetNumbers(10, 80);
        Run("tap hex2");
        Time.timeScale = 2;
        Run("wait 11", "Plus10XP", "wait 0.3");
        // 60 XP + 1 from the round - 50 for the continue = 11; the round resumes at its earlier
        // speed with 9-10 s left.
        Assert.Equal("11", datasheet.LoadMyXP());
        Assert.Equal(2f, Time.timeScale);
        Assert.False(mode.endcanv.enabled);
        Assert.InRange(Timer, 9f, 10f);

        Run("wait 6", "Plus10XP");
        // With 11 XP a second paid continue is refused and the round stays frozen; the ad continue
        // still works.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("11", datasheet.LoadMyXP());
        Run("Plus10Ads", "wait 0.3");
        Assert.Equal(2f, Time.timeScale);
        Assert.False(mode.endcanv.enabled);

        Run("wait 6", "DoubleXP", "DoubleXP");
        // DoubleXP adds its 1 XP only once, however often it is tapped.
        Assert.Equal("12", datasheet.LoadMyXP());
        Assert.Equal("XP: 12", mode.endxp.text);
    }

    [Theory]
    [InlineData("Mode2", "Scene1")]
    [InlineData("Mode3", "Scene2")]
    [InlineData("Mode4", "Scene3")]
    public void RestartReloadsTheRoundAndMainMenuGoesBack(string modeButton, string scene)
    {
        StartRound(modeButton, xp: "7");
        var round = mode;
        Time.timeScale = 2;
        Theme.pitch = 2;
        Run("RestartLevel");
        // Restarting reloads the mode's scene with a new round script at speed 1; MainMenu also
        // resets the music pitch to 1.
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.NotSame(round, GameObject.Find("Main Camera").components.Last());
        Assert.Equal(1f, Time.timeScale);
        Theme.pitch = 2;
        Run("MainMenu");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Theme.pitch);
        Assert.Equal("XP 7", Menu.xppoints.text);
    }

    [Fact]
    public void PauseFreezesTheRoundAndResumeRestoresTheTimeScale()
    {
        StartRound("Mode2");
        var ui = Find<InGameUI>();
        Time.timeScale = 0.5f;
        Run("GamePaused");
        var time = Timer;
        Run("wait 1");
        Assert.True(ui.pausecanv.enabled);
        // Pausing stops the timer and slides uilist to y 0; resuming brings back the earlier
        // speed, 0.5.
        Assert.Equal(0f, ui.uilist.transform.localPosition.y);
        Assert.Equal(time, Timer);
        Run("GameResumed", "wait 0.3");
        Assert.False(ui.pausecanv.enabled);
        Assert.Equal(0.5f, Time.timeScale);

        Run("SoundSwitch", "MusicSwitch");
        Assert.Equal("Sound off", ui.soundstext.text);
        Assert.False(Theme.isPlaying);
        // Reloading resets the speed and builds a new InGameUI that reads the saved switches.
        Run("ReloadLevel");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotSame(ui, Find<InGameUI>());
        Assert.Equal("Music off", Find<InGameUI>().musictext.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
    }
}
