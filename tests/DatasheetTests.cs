/*
 * Checks the Datasheet save layer. A value goes into PlayerPrefs in a form other than its plain
 * text, yet loads back unchanged. XP and per-mode scores read "0" unless they were written through
 * their own save methods.
 */
using UnityEngine;
using Xunit;

// The engine stand-in is global state (scene, time, PlayerPrefs): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DatasheetTests
{
    readonly Datasheet datasheet = new Datasheet();

    public DatasheetTests()
    {
        // xUnit builds a new instance for each test, so this runs before every test.
        PlayerPrefs.UseFile(null);
    }

    [Fact]
    public void AValueLongerThanOneBlockReadsBackWhole()
    {
        datasheet.SaveMyPrefs("Upgrades", "10,10,10,10,10,10,10,0,0,0");
        Assert.NotEqual("10,10,10,10,10,10,10,0,0,0", PlayerPrefs.GetString("Upgrades"));
        Assert.Equal("10,10,10,10,10,10,10,0,0,0", datasheet.LoadMyPrefs("Upgrades"));
    }

    [Fact]
    public void XPAndScoresReadZeroWithoutTheirMarker()
    {
        // Writes made with the generic SaveMyPrefs do not count as XP or as a Mode2 score.
        datasheet.SaveMyPrefs("XP", "1234");
        datasheet.SaveMyPrefs("ScoreMode2", "500");
        datasheet.SaveScore("Mode3", "700");
        Assert.Equal("0", datasheet.LoadMyXP());
        Assert.Equal("0", datasheet.LoadScore("Mode2"));
        Assert.Equal("0", datasheet.LoadScore("Mode4"));

        datasheet.SaveMyXP("1234");
        datasheet.SaveScore("Mode2", "500");
        Assert.Equal("1234", datasheet.LoadMyXP());
        Assert.Equal("500", datasheet.LoadScore("Mode2"));
        Assert.Equal("700", datasheet.LoadScore("Mode3"));
    }
}
