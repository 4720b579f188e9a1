/*
 * Checks the game's public helpers and save calls directly, without playing a round: score text,
 * steering input, stage ranges, timers, the skin lists of a hand-built players component, the
 * saved-value calls, timing output and analytics events. Several tests read the text the game
 * prints through the inherited Output. Others read PlayerPrefs values that the same test has just
 * set. Players builds the component afresh for each skin test, so each one starts from the prices
 * and statuses given there.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;
using static PlayerPrefs_Saves;

/// <summary>The game's public calls give what they promise.</summary>
public class PublicCallTests : GameTest
{
    [Fact]
    public void BeautifyScore_WholeBelowAThousandThenKAndM()
    {
        // 999 stays whole, 1500 becomes 1.5k, and 2345678 keeps one decimal as 2.3m.
        Assert.Equal("999", PrettyScore.BeautifyScore(999));
        Assert.Equal("1.5k", PrettyScore.BeautifyScore(1500));
        Assert.Equal("2.3m", PrettyScore.BeautifyScore(2345678));
    }

    [Fact]
    public void GetHorizontalInput_GrowsWithTheAngleSignedBySideAndFullPast90()
    {
        // Against the direction (0,0,2), the first two targets lie 45 degrees to the right and
        // left, so they expect 0.5 and -0.5, the angle over 90. The last two lie 135 degrees off,
        // past 90, so they expect the full 1 and -1.
        var targets = new[] { new Vector3(1, 0, 1), new Vector3(-3, 0, 3), new Vector3(1, 0, -1), new Vector3(-1, 0, -1) };
        var inputs = targets.Select(t => Math.Round(UsefullFunctions.GetHorizontalInput(new Vector3(0, 0, 2), t), 4));
        Assert.Equal(new[] { 0.5, -0.5, 1, -1 }, inputs);
    }

    [Fact]
    public void Stage_HoldsLengthsFromMinUpToMaxAndLerpsUnclamped()
    {
        var stage = new Stage { minLength = 10, maxLength = 25 };
        // minLength is included and maxLength is excluded: 10 and 24.9 pass, while 25 and 9.9
        // fail.
        Assert.Equal(new[] { true, true, false, false }, new[] { 10, 24.9f, 25, 9.9f }.Select(stage.AcceptsLength));
        // (16 - 10) / (25 - 10) = 0.4, and 40 gives 30 / 15 = 2, so the lerp is not clamped to 1.
        Assert.Equal(0.4f, stage.PercentLerp(16), 4);
        Assert.Equal(2f, stage.PercentLerp(40), 4);
    }

    [Fact]
    public void TimeHandler_ExceedsOnlyAfterSetUpAndTheDrawnTime()
    {
        var handler = new TimeHandler(0.1f, 0.3f);
        // A full second before SetUpTimes does not count as exceeded, so the timer only counts
        // from SetUpTimes.
        Host.Run(1f);
        Assert.False(handler.TimeExceeds());
        handler.SetUpTimes();
        // 0.05 s is under the lower bound 0.1, and 0.35 s in total is over the upper bound 0.3, so
        // the results hold whichever time is drawn between them.
        Host.Run(0.05f);
        Assert.False(handler.TimeExceeds());
        Host.Run(0.3f);
        Assert.True(handler.TimeExceeds());
    }

    static PlayersSetUp Skin(string name, string status, int price)
    {
        return new PlayersSetUp { columnName = name, status = status, price = price };
    }

    /// <summary>
    /// Builds a players component with three priced skin arrays, A as the default and one mesh per
    /// SphereMeshes name, so mesh lookups can be checked by name.
    /// </summary>
    static PlayerPrefs_Players Players()
    {
        var players = new GameObject("players").AddComponent<PlayerPrefs_Players>();
        players.DefaultColumn = "A";
        players.Players_SetUp = new[] { Skin("A", "unlocked", 30), Skin("B", "locked", 10), Skin("C", "locked", 20) };
        players.PlayersLegendary_SetUp = new[] { Skin("L1", "locked", 5), Skin("L2", "locked", 90) };
        players.PlayersHats_SetUp = new[] { Skin("H1", "unlocked", 7), Skin("H2", "locked", 3) };
        players.Meshes = Enum.GetNames<SphereMeshes>().Select(n => new Mesh { name = n }).ToArray();
        return players;
    }

    /// <summary>
    /// Gives the column names of the classic, legendary and hats arrays in their current order, as
    /// one space-joined string each.
    /// </summary>
    static string[] Order(PlayerPrefs_Players p)
    {
        return new[] { p.Players_SetUp, p.PlayersLegendary_SetUp, p.PlayersHats_SetUp }
            .Select(a => string.Join(" ", a.Select(s => s.columnName))).ToArray();
    }

    [Fact]
    public void Players_SortEachArrayByPriceBothWays()
    {
        var players = Players();
        // Ascending by price gives B 10, C 20, A 30, then L1 5, L2 90, then H2 3, H1 7. Descending
        // reverses each array.
        players.Sort();
        Assert.Equal(new[] { "B C A", "L1 L2", "H2 H1" }, Order(players));
        players.SortOrder = SortOrder.Descending;
        players.Sort();
        Assert.Equal(new[] { "A C B", "L2 L1", "H1 H2" }, Order(players));
    }

    [Fact]
    public void Players_CreationSavesMissingKeysAndListsAllAndUnlockedSkins()
    {
        // B is saved as unlocked before creation, and the test expects it to count as unlocked
        // although its setup says locked, so creation leaves existing keys alone.
        PlayerPrefs.SetString("B", "unlocked");
        var players = Players();
        players.PlayersSave_Creation();
        Assert.Equal("A", PlayerPrefs_Players.LoadSelectedPlayer_Name());
        // Skins are listed classic, then legendary, then hats, each in array order. The unlocked
        // list keeps that order, so L2 lands between B and H1.
        Assert.Equal(new[] { "A", "B", "C", "L1", "L2", "H1", "H2" }, players.ReturnAllPlayers());
        Assert.Equal(new[] { "A", "B", "H1" }, players.ReturnUnLockedPlayers());
        PlayerPrefs_Players.UnLockPlayer("L2");
        Assert.Equal(new[] { "A", "B", "L2", "H1" }, players.ReturnUnLockedPlayers());
    }

    [Fact]
    public void Players_ReturnMeshGivesTheMeshOfEachSphereSetting()
    {
        var players = Players();
        Assert.Equal(Enum.GetNames<SphereMeshes>(),
            Enum.GetValues<SphereMeshes>().Select(sphere => { players.sphereMesh = sphere; return players.ReturnMesh().name; }));
    }

    [Fact]
    public void Saves_CreationSeedsKeysOnceConsumablesAddBestScoresOnlyRise()
    {
        // A value under the plain BestScore key is set first, and after creation the test expects
        // it as the intermediate best score.
        PlayerPrefs.SetInt("BestScore", 12);
        Saves_Creation();
        Assert.Contains("PlayerPrefs Saves Created", Output);
        PlayerPrefs.Forget();
        Assert.Equal(0, LoadConsumables());
        Assert.True(LoadCanShowAds() && LoadLockedPlayers() && LoadLockedClassicPlayers()
            && LoadLockedLegendaryPlayers() && LoadLockedHatsPlayers() && PlayerPrefs.HasKey("PlayerName"));
        Assert.Equal("INTERMEDIATE", LoadDifficulty());
        Assert.Equal(12, LoadBestScoreINTERMEDIATE());

        // Consumables add up, negatives included: 10 - 3 = 7. A second Saves_Creation does not
        // reset them.
        SaveConsumables(10);
        SaveConsumables(-3);
        Saves_Creation();
        Assert.Equal(7, LoadConsumables());

        var best = new (Func<int, bool> save, Func<int> load)[] { (SaveBestScoreBEGINNER, LoadBestScoreBEGINNER),
            (SaveBestScoreINTERMEDIATE, LoadBestScoreINTERMEDIATE), (SaveBestScoreRANKED, LoadBestScoreRANKED) };
        // For each difficulty, a score 5 above the current best is new, the same score again is
        // not, and a lower one is not.
        foreach (var (save, load) in best)
        {
            int top = load() + 5;
            Assert.True(save(top));
            Assert.False(save(top));
            Assert.False(save(top - 1));
        }
        // Beginner and ranked rise from 0 to 5, and intermediate rises from the carried 12 to 17.
        Assert.Equal(new[] { 5, 17, 5 }, best.Select(b => b.load()));
    }

    [Fact]
    public void GlobalFunctions_PrintsExecutionTimeAndDeletesPlayerPrefs()
    {
        Global_Functions.StartExecutionTime();
        // Sleeping 30 ms bounds the printed time below at 0.03 s, and 5 s leaves room for a slow
        // host.
        Thread.Sleep(30);
        Global_Functions.EndExecutionTime();
        var seconds = Regex.Match(Output, @"Execution Time (\S+) s").Groups[1].Value;
        Assert.InRange(double.Parse(seconds, CultureInfo.CurrentCulture), 0.03, 5);

        SaveConsumables(4);
        SavePlayer_Name("Ann");
        Global_Functions.DeletePlayerPrefs();
        Assert.False(PlayerPrefs.HasKey("Consumables") || PlayerPrefs.HasKey("PlayerName"));
        Assert.Contains("Playerprefs Deleted", Output);
    }

    [Fact]
    public void CustomEvents_EachSendPrintsItsAnalyticsEventWithData()
    {
        CustomEventsManager.Send_RateGameOverButton();
        CustomEventsManager.Send_RatePopUpPanel(PopUpRatePanelState.YES);
        CustomEventsManager.Send_VideoRevive();
        CustomEventsManager.Send_VideoConsumables(3);
        CustomEventsManager.Test();
        // Only lines starting with "Analytics: " are kept, and Substring(11) drops that prefix.
        // Test sends a gameOver event with fixed data.
        Assert.Equal(new[] { "Rate_GameOverButton", "Rate_PopUpPanel {state=YES}", "Video_Revive", "Video_Consumables {amount=3}",
            "gameOver {potions=5, coins=100, activeWeapon=Weapon_102}" },
            Output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Analytics: ")).Select(l => l.Substring(11)));
    }
}
