/*
 * Drives the main menu through Host commands, which are button names or "wait N" for N seconds. It
 * then checks MainMenu's fields, the save as read through Datasheet, and the Play Games records.
 * Every class here inherits Play, whose constructor has already launched once with a new save
 * file, so each test begins on a first launch.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Console.Out is restored in finally, so a failing action cannot leave the console redirected.
    /// </summary>
    static string Printed(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void FirstLaunchSeedsTheSaveOpensHelpOncePlaysMusicAndTicks()
    {
        Assert.Equal("0", datasheet.LoadMyXP());
        Assert.Equal("0,0,0,0,0,0,0", datasheet.LoadMyPrefs("Upgrades"));
        Assert.Equal("0,0,0,0,0,0,0,0", datasheet.LoadMyPrefs("Modes"));
        Assert.Equal("0", datasheet.LoadScore("Mode4"));
        Assert.True(Menu.helpcanvas.enabled);
        Assert.True(GameObject.Find("AudioTheme(Clone)").GetComponent<AudioSource>().isPlaying);
        // A second launch prints the Main Menu screen and leaves help closed, so help opens only
        // on the first launch.
        Assert.Contains("screen Main Menu", Printed(Launch));
        Assert.False(Menu.helpcanvas.enabled);

        Menu.points1.text = "1";
        var before = Menu.points2.text;
        // One second later the menu has replaced points1 with a number in 19-998, counted points2
        // down by one and turned hexes away from the identity rotation.
        Run("wait 1");
        Assert.InRange(int.Parse(Menu.points1.text), 19, 998);
        Assert.Equal(int.Parse(before) - 1, int.Parse(Menu.points2.text));
        Assert.NotEqual(1f, Menu.hexes.rotation.w);
    }

    [Fact]
    public void SoundAndMusicSwitchesAreSavedAndReadBack()
    {
        Run("SoundSwitch", "MusicSwitch");
        Assert.Equal("Sound off", Menu.soundstext.text);
        Assert.False(Menu.theme.isPlaying);
        // Both switches are saved: after a relaunch, sound and music are still off and the theme
        // is silent.
        Launch();
        Assert.Equal("Sound off", Menu.soundstext.text);
        Assert.Equal("Music off", Menu.musictext.text);
        Assert.Equal("musicoff", Menu.musicpic.sprite.name);
        Assert.False(Menu.theme.isPlaying);
        Run("MusicSwitch");
        Assert.Equal("musicon", Menu.musicpic.sprite.name);
        Assert.True(Menu.theme.isPlaying);
    }

    [Fact]
    public void LanguageSwitchesAndIsUsedByTheNextLaunchAndRound()
    {
        // The language applies at once, survives a relaunch and reaches the round's booster text;
        // EnLang switches back.
        Run("RuLang");
        Assert.Equal("Звук вкл", Menu.soundstext.text);
        Launch();
        Assert.Equal("Опыт 0", Menu.xppoints.text);
        Run("StartGame", "Mode2", "but10100", "wait 5");
        Assert.Equal("Этап 1. Без сюрпризов", Find<Mode2_100>().booster.text);
        Run("MainMenu", "EnLang");
        Assert.Equal("Music on", Menu.musictext.text);
    }

    [Fact]
    public void PanelsSlideInAndOutStoreLinksOpenAndExitQuits()
    {
        // Each panel slides over 0.2 s: it ends at y 0 when shown, and at 426 with its canvas
        // disabled when hidden.
        Run("ShowSettings", "wait 0.2");
        Assert.True(Menu.settingscanv.enabled);
        Assert.Equal(0f, Menu.settingspanel.localPosition.y);
        Run("HideSettings", "wait 0.2");
        Assert.False(Menu.settingscanv.enabled);
        Assert.Equal(426f, Menu.settingspanel.localPosition.y);
        Assert.Contains("OpenURL market://details?id=", Printed(() => Run("GetZF")));
        Assert.Contains("OpenURL market://details?id=", Printed(() => Run("FeedBack")));
        Run("ExitGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ModesUnlockForXPAndARefusalChangesNothing()
    {
        Run("StartGame", "Mode3", "Mode4");
        Assert.Equal("0", datasheet.LoadMyXP());
        Assert.Equal("0,0,0,0,0,0,0,0", datasheet.LoadMyPrefs("Modes"));
        Assert.Equal("lock", Menu.butmode3.GetComponent<UnityEngine.UI.Image>().sprite.name);

        // 1000 XP pays for both unlocks and leaves 200, so Mode3 and Mode4 cost 800 together;
        // Modes flags 0 and 1 turn on.
        Run("Plus1000", "Mode3", "Mode4");
        Assert.Equal("200", datasheet.LoadMyXP());
        Assert.Equal("1,1,0,0,0,0,0,0", datasheet.LoadMyPrefs("Modes"));
        Assert.Equal("XP 200", Menu.modesxp.text);
        Assert.Equal("hex4", Menu.butmode4.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Run("Mode4");
        Assert.True(Menu.pointscanv.enabled);
        Assert.Equal("Price: 800", Menu.text500999.text);
    }

    [Fact]
    public void RangesUnlockPerModeAndStartingFliesIntoTheModesScene()
    {
        // With 0 XP, Mode2's 100-500 range stays locked; after Plus1000 it costs 100 (1000 to 900)
        // and sets Modes flag 2.
        Run("StartGame", "Mode2", "but100500");
        Assert.Equal("0,0,0,0,0,0,0,0", datasheet.LoadMyPrefs("Modes"));
        Run("Plus1000", "but100500");
        Assert.Equal("900", datasheet.LoadMyXP());
        Assert.Equal("0,0,1,0,0,0,0,0", datasheet.LoadMyPrefs("Modes"));
        // Tapping an unlocked range saves it under Points, hides the menu and moves the camera.
        // Five seconds in, Scene1 is active, the theme object has survived the load and hex1's
        // koeff is 2.
        Run("but100500", "wait 2");
        Assert.Equal("100-500", datasheet.LoadMyPrefs("Points"));
        Assert.False(Menu.menucanvas.enabled);
        Assert.InRange(Menu.maincamera.transform.localPosition.z, 1f, 243f);
        Run("wait 3");
        Assert.Equal("Scene1", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("AudioTheme(Clone)"));
        Assert.Equal(2, GameObject.Find("hex1").GetComponent<HexClick>().koeff);
    }

    [Fact]
    public void UpgradesCost200nPlus100UpToLevelTen()
    {
        // Level n+1 costs 200n + 100. The first level costs 100, so 10000 XP becomes 9900 and the
        // price shows 300. Levels 2 to 10 cost 300 + 500 + ... + 1900 = 9900, which leaves 0.
        Run("Upgrade1");
        Assert.Equal("0,0,0,0,0,0,0", datasheet.LoadMyPrefs("Upgrades"));
        for (int i = 0; i < 10; i++) Run("Plus1000");
        Run("Upgrade1");
        Assert.Equal("300", Menu.ucost1.text);
        Assert.Equal("XP 9900", Menu.xppoints.text);
        for (int i = 0; i < 9; i++) Run("Upgrade1");
        Assert.Equal("0", datasheet.LoadMyXP());
        Assert.Equal("MAX", Menu.ucost1.text);
        Assert.Equal("upgrade10", Menu.upic1.sprite.name);
        // At MAX another Upgrade1 is refused and Upgrade7 costs 100, so 1000 becomes 900; a
        // relaunch reads both levels back.
        Run("Plus1000", "Upgrade1", "Upgrade7");
        Assert.Equal("900", datasheet.LoadMyXP());
        Assert.Equal("10,0,0,0,0,0,1", datasheet.LoadMyPrefs("Upgrades"));
        Launch();
        Assert.Equal("MAX", Menu.ucost1.text);
        Assert.Equal("300", Menu.ucost7.text);
    }

    [Fact]
    public void LaunchReportsEarnedAchievementsAndPostsAPendingBest()
    {
        Assert.Empty(PlayGamesPlatform.Instance.achievements);
        datasheet.SaveMyPrefs("Upgrades", "10,10,10,10,10,10,10");
        datasheet.SaveMyPrefs("Modes", "1,1,1,1,1,1,1,1");
        datasheet.SaveMyXP("3000");
        datasheet.SaveScore("Mode3", "5000");
        datasheet.SaveMyPrefs("Highscore", "Mode3");
        Launch();
        // The launch reports these three achievements, posts 5000 to the Mode3 board and resets
        // the Highscore mark to "0". The fourth achievement is not reported, since 5000 is below
        // 100000.
        Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_1", "YOUR_ACHIEVEMENT_ID_2", "YOUR_ACHIEVEMENT_ID_3" }, PlayGamesPlatform.Instance.achievements.Keys);
        Assert.Equal(5000, PlayGamesPlatform.Instance.leaderboards["YOUR_LEADERBOARD_ID_MODE3"]);
        Assert.Equal("0", datasheet.LoadMyPrefs("Highscore"));
        Assert.Contains("YOUR_LEADERBOARD_ID_MODE3 = 5000", Printed(() => Run("LeaderBoard")));
        Assert.Contains("YOUR_ACHIEVEMENT_ID_2", Printed(() => Run("Achivs")));
    }

    [Fact]
    public void ClearDataPlus1000AndScreenScene()
    {
        Run("Plus1000");
        Assert.Equal("1000", datasheet.LoadMyXP());
        // ClearData removes XP, so the next launch is a first launch again, with help shown.
        Run("ClearData");
        Assert.False(PlayerPrefs.HasKey("XP"));
        Launch();
        Assert.True(Menu.helpcanvas.enabled);
        Run("ScreenScene");
        Assert.Equal("Screen", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "AudioTheme(Clone)" }, Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.name));
    }
}

public class BestScoreAchievementTests : Play
{
    /// <summary>
    /// The fourth achievement needs a mode best of at least 100000: 100000 reports it and 99999
    /// does not.
    /// </summary>
    [Theory]
    [InlineData("100000", true)]
    [InlineData("99999", false)]
    public void AModesBestOf100000ReportsTheAchievementOnLaunch(string best, bool reported)
    {
        datasheet.SaveScore("Mode3", best);
        Launch();
        Assert.Equal(reported, PlayGamesPlatform.Instance.achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_4"));
    }
}
