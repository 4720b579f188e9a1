/*
 * Plays rounds in a built game scene to check the rules behind them: computer snake steering and
 * growth, stage lengths, difficulty values, the leaderboard, best scores, rewards, ads, the shop
 * grid, saved settings, the back key, purchase restore, the rate dialog, collisions and wall
 * avoidance. Each test starts a scene through the inherited helpers and drives it with Do, Place
 * and Host steps. It then reads the scene's objects, saved PlayerPrefs values or the printed
 * Output.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the game rests on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Splitting on the text gives one more piece than there are occurrences. For example, "a x b
    /// x" split on "x" gives three pieces, a count of two.
    /// </summary>
    int Count(string text) { return Output.Split(text).Length - 1; }

    [Fact]
    public void HuntingSnakesSteerWithTheDifficultysDriftingError()
    {
        Start(1);
        // One difficulty back from the default is beginner, as the best score test also shows.
        Do("tap previousDifficulty_Btn");
        PlayAt(Vector3.up);
        ClearShapes();
        var enemy = scene.enemies.EnemiesAllReferences.Values.First();
        float turned = 0f;
        for (int i = 0; i < 60; i++)
        {
            // Each step puts both heads back and piles the enemy body onto its head, so only the
            // enemy's heading can change between steps.
            Place(PlayerHead, Vector3.up);
            Place(enemy.snakeHead, new Vector3(5, 1, 0));
            foreach (var part in enemy.BodyParts) part.position = enemy.snakeHead.position;
            Host.Step();
            // Only steps after the forty-first are read, and any x part in the heading above 1e-4
            // passes.
            if (i > 40) turned = Mathf.Max(turned, Mathf.Abs(enemy.snakeHead.forward.x));
        }
        Assert.True(turned > 1e-4f);
    }

    [Fact]
    public void LengthSetsStagePartsAndScale_TheNextStageStartsAtTheMaximum()
    {
        Start();
        Assert.Equal(50f, scene.values.Stages[1].minLength);
        Assert.Equal(10, scene.values.Stages[1].miniBodyParts);
        PlayAt(Vector3.up);
        ClearShapes();
        // The same call twice gives 7 and then 10 parts, so the value is added to the length. 10
        // is stage 1's miniBodyParts.
        PlayerBody.SetLength(25);
        Assert.Equal(7, PlayerBody.ReturnActiveParts());
        Assert.Equal(2.25f, PlayerHead.localScale.x, 3);
        PlayerBody.SetLength(25);
        Assert.Equal(10, PlayerBody.ReturnActiveParts());
        // Adding 75 more gives 12 parts and a head scale of 2.75, up from 2.25.
        PlayerBody.SetLength(75);
        Assert.Equal(12, PlayerBody.ReturnActiveParts());
        Assert.Equal(2.75f, PlayerHead.localScale.x, 3);
        // Shrinking by 120 drops the body to 6 parts, and six shapes in the reuse pool are active
        // after the earlier ClearShapes.
        PlayerBody.SetLength(-120);
        Assert.Equal(6, PlayerBody.ReturnActiveParts());
        Assert.Equal(6, scene.shapes.ShapesReuse.Count(s => s.activeSelf));
        // Length stops at 0, and at 0 the player cannot boost.
        PlayerBody.SetLength(-1000);
        Assert.Equal(0f, PlayerBody.ReturnLength());
        Assert.False(PlayerBody.CanBoost());
    }

    [Fact]
    public void ComputerSnakeGrowthIsCappedByThePlayersLengthAndUndoneWhenPast()
    {
        Start(1);
        PlayAt(Vector3.up);
        var enemy = scene.enemies.EnemiesAllReferences.Values.First().bodyPartsMovement;
        // The huge negative call empties the enemy before 100 is added. Adding a million would
        // pass the cap set by the player's length, and the test expects the whole addition
        // dropped, leaving 100.
        enemy.SetLength(-100000);
        enemy.SetLength(100);
        enemy.SetLength(1000000);
        Assert.Equal(100f, enemy.ReturnLength());
        // After the player grows by 2000, adding 3900 fits under the cap, and the enemy reaches
        // 4000.
        PlayerBody.SetLength(2000);
        enemy.SetLength(3900);
        Assert.Equal(4000f, enemy.ReturnLength());
    }

    [Fact]
    public void DifficultyGettersGiveEachLevelItsValuesAndUnknownOnesRanked()
    {
        Start();
        var c = scene.controller;
        c.SetDifficulty(Difficutly.BEGINNER);
        // Values are drawn 50 times to check their range: beginner boosts 2 to 3 times and waits
        // 10 to 20.
        var boosts = Enumerable.Range(0, 50).Select(_ => c.GetDifficulty_BoostTimesLeft()).ToArray();
        Assert.All(boosts, b => Assert.InRange(b, 2, 3));
        Assert.All(Enumerable.Range(0, 50), _ => Assert.InRange(c.GetDifficulty_DontBoostTimesLeft(), 10, 20));
        Assert.Equal(-10f, c.GetDifficulty_AttackDistance());
        // Over 100 draws, the beginner AvoidEnemyRaycastDistance is sometimes -1 and otherwise
        // between 0.5 and 2.
        var rays = Enumerable.Range(0, 100).Select(_ => c.GetDifficulty_AvoidEnemyRaycastDistance()).ToArray();
        Assert.Contains(-1f, rays);
        Assert.All(rays.Where(r => r != -1f), r => Assert.InRange(r, 0.5f, 2f));
        // The beginner hunt timer has not run out after 0.35 s but has after 0.85 s.
        var hunt = c.GetDifficulty_TimeHandlerHuntMove();
        hunt.SetUpTimes();
        Host.Run(0.35f);
        Assert.False(hunt.TimeExceeds());
        Host.Run(0.5f);
        Assert.True(hunt.TimeExceeds());
        float h = 0f;
        // After 30 steps, the randomized value stays within -1 to 1 and differs from the 0.9
        // passed in.
        for (int i = 0; i < 30; i++) { Host.Step(); h = c.GetDifficulty_RandomizeH(0.9f); }
        Assert.InRange(h, -1f, 1f);
        Assert.NotEqual(0.9f, h);

        c.SetDifficulty(Difficutly.INTERMEDIATE);
        Assert.Equal(15f, c.GetDifficulty_AvoidEnemyRaycastDistance());
        Assert.Equal(-4f, c.GetDifficulty_AttackDistance());
        // An unknown name gives 25, not intermediate's 15. Ranked then returns the value passed in
        // unchanged.
        c.SetDifficulty("SOMETHING");
        Assert.Equal(25f, c.GetDifficulty_AvoidEnemyRaycastDistance());
        c.SetDifficulty(Difficutly.RANKED);
        Assert.Equal(0.3f, c.GetDifficulty_RandomizeH(0.3f));
    }

    [Fact]
    public void LeaderboardRanksThePlayerFirstOnATie()
    {
        Start(1);
        PlayAt(Vector3.up);
        ClearShapes();
        var enemy = scene.enemies.EnemiesAllReferences.Values.First();
        // Both snakes reach length 40, and the enemy is moved far off, so after a second the tie
        // lists the player first and the enemy second.
        enemy.bodyPartsMovement.SetLength(-100000);
        enemy.bodyPartsMovement.SetLength(40);
        PlayerBody.SetLength(40);
        Place(enemy.snakeHead, new Vector3(40, 1, 40));
        Host.Run(1f);
        Assert.Equal("Snake Arena [40]", scene.controller.playersTexts[0].text);
        Assert.StartsWith(enemy.displayName + " [", scene.controller.playersTexts[1].text);
    }

    [Fact]
    public void BestScoreIsKeptPerDifficultyAndOnlyAStrictlyHigherOneIsNew()
    {
        Start();
        Do("tap previousDifficulty_Btn");
        PlayAt(Vector3.up);
        // The score of 30 lands only in the beginner slot, chosen by the earlier tap.
        DieOnWall(30);
        Host.Run(2.5f);
        Assert.Equal(30, PlayerPrefs_Saves.LoadBestScoreBEGINNER());
        Assert.Equal(0, PlayerPrefs_Saves.LoadBestScoreINTERMEDIATE());
        Assert.True(scene.ui.gameOver_Gui.HighScore.activeSelf);
        Assert.Equal("beginner", scene.ui.gameOver_Gui.difficultyImage.sprite.name);
        Do("tap restart_Btn", "wait 1");
        // An equal 30 is not a new best: HighScore stays hidden and the best text keeps 30. No
        // leaderboard submission appears in either round.
        DieOnWall(30);
        Host.Run(2.5f);
        Assert.False(scene.ui.gameOver_Gui.HighScore.activeSelf);
        Assert.Equal("Best  30", scene.ui.gameOver_Gui.bestScore_Txt.text);
        Assert.DoesNotContain("Leaderboard: submitted", Output);
    }

    [Fact]
    public void RewardIsAFiveHundredthOfTheScoreBetweenFiveAndThirty()
    {
        Start();
        var gameOver = scene.ui.gameOver_Gui;
        // 500 is raised to the floor of 5, and 10000 is cut to the cap of 30. 3000 falls inside
        // the range and shows as +15.
        gameOver.SetRewardNumber(500);
        Assert.Equal(5, gameOver.finalReward);
        gameOver.SetRewardNumber(3000);
        Assert.Equal("+15", gameOver.consumablesNumber_Txt.text);
        gameOver.SetRewardNumber(10000);
        Assert.Equal(30, gameOver.finalReward);
    }

    [Fact]
    public void InterstitialsShowEverySecondGameOverOrAfterFiveMinutesAndNeverWithNoAds()
    {
        Start();
        // Three game overs give two interstitials. After 300 s, one more call shows one more.
        for (int i = 0; i < 3; i++) { scene.ui.Interstitial_AdLogic(); Host.Run(1.3f); }
        Assert.Equal(2, Count("AdMob: interstitial shown"));
        Host.Run(300f);
        scene.ui.Interstitial_AdLogic();
        Host.Run(1.3f);
        Assert.Equal(3, Count("AdMob: interstitial shown"));

        // Once no-ads is bought, further calls show none, and the count stays at 3.
        scene.ui.UnlockNoAds();
        for (int i = 0; i < 3; i++) { scene.ui.Interstitial_AdLogic(); Host.Run(1.3f); }
        Assert.Equal(3, Count("AdMob: interstitial shown"));
    }

    [Fact]
    public void ShopGridPlacesThreeColumnsAndSizesTheContentByRows()
    {
        scene = GameScene.Build(0);
        var skins = scene.players.Players_SetUp[1];
        // The shop is given seven classic and six legendary items before the run, all using one
        // existing sprite, and every scroll view starts 300 high.
        scene.players.Players_SetUp = Enumerable.Range(0, 7).Select(i => new PlayersSetUp { columnName = "C" + i, status = "locked", price = i, shopSprite = skins.shopSprite }).ToArray();
        scene.players.PlayersLegendary_SetUp = scene.players.Players_SetUp.Take(6).ToArray();
        scene.ui.shop_Gui.scrollViewClassic.sizeDelta = new Vector2(640, 300);
        scene.ui.shop_Gui.scrollViewLegendary.sizeDelta = new Vector2(640, 300);
        scene.ui.shop_Gui.scrollViewHats.sizeDelta = new Vector2(640, 300);
        Host.Run(2f);
        // Cells are 200 apart, in three columns at x -200, 0 and 200, with rows going down from y
        // -100. Item 4 sits in column 1, row 1, at (0, -300), and item 6 in column 0, row 2, at
        // (-200, -500). Each button is 180 square.
        Assert.Equal(new Vector3(0, -300, 0), Named("Button C4").transform.localPosition);
        Assert.Equal(new Vector3(-200, -500, 0), Named("Button C6").transform.localPosition);
        Assert.Equal(new Vector2(180, 180), ((RectTransform)Named("Button C6").transform).sizeDelta);
        // Height is rows times 200: seven items make 3 rows (600) and six make 2 rows (400). The
        // hats view keeps its 300.
        Assert.Equal(600f, scene.ui.shop_Gui.scrollViewClassic.sizeDelta.y);
        Assert.Equal(400f, scene.ui.shop_Gui.scrollViewLegendary.sizeDelta.y);
        Assert.Equal(300f, scene.ui.shop_Gui.scrollViewHats.sizeDelta.y);
    }

    [Fact]
    public void SavedTouchInputIsRestoredOnTheGameToggles()
    {
        // Settings are created before Touch is saved, and the scene started afterwards reads it.
        PlayerPrefs_Settings.Settings_Creation();
        PlayerPrefs_Settings.SaveTouchInput("Touch");
        Start();
        Assert.True(scene.gameUi.game_Gui.touch_Toggle.isOn);
        Assert.False(scene.gameUi.game_Gui.joystick_Toggle.isOn);
        Assert.False(scene.gameUi.useJoystick);
        Assert.False(scene.gameUi.game_Gui.joysticksParent.activeSelf);
    }

    [Fact]
    public void BackKeyClosesTheShopUnlockScreenAndTutorialButNotDuringAFade()
    {
        Start();
        // Back closes the shop. With 100 consumables saved, the hats item's unlock screen opens,
        // and back returns to the main panel.
        Do("tap shop_Btn", "wait 1", "back", "wait 1");
        Assert.False(scene.ui.shop_Gui.thisPanel.activeSelf);
        PlayerPrefs_Saves.SaveConsumables(100);
        Do("tap shop_Btn", "wait 1", "tap Button Hats_0", "wait 1", "back", "wait 1");
        Assert.False(scene.ui.shopUnlock_Gui.thisPanel.activeSelf);
        Assert.True(scene.ui.main_Gui.thisPanel.activeSelf);
        Do("tap tutorial_Btn", "back");
        Assert.False(scene.ui.tutorial_Gui.thisPanel.activeSelf);
        // The two back presses come with no wait after opening the in-app panel. The test expects
        // the panel to stay open and no quit to be requested.
        Do("tap inAppGui_Btn", "back", "back", "wait 1");
        Assert.False(Host.QuitRequested);
        Assert.True(scene.ui.inApp_Gui.thisPanel.activeSelf);
    }

    [Fact]
    public void RestoreOnIosReappliesOwnedPurchasesButNotConsumables()
    {
        Start(store: App_Stores.IOS);
        Assert.True(scene.ui.shop_Gui.restorePurchases_Btn.gameObject.activeSelf);
        BillingStore.ApprovePurchases = true;
        // No-ads, a gem pack, the classic unlock and the hats unlock are bought. Then all saves
        // are wiped and the scene restarted, so the flags return to their defaults.
        Do("tap inAppGui_Btn", "wait 1", "tap noAds_Btn", "tap packGemsLow", "tap unlockClassic", "tap unlockHats");
        PlayerPrefs.DeleteAll();
        Restart(store: App_Stores.IOS);
        Assert.True(PlayerPrefs_Saves.LoadCanShowAds());
        Assert.True(PlayerPrefs_Saves.LoadLockedHatsPlayers());
        // Restore brings back no-ads and both unlocks, marking H2 unlocked. It leaves legendary
        // and the overall locked flag as they were, and the gems stay at 0.
        Do("tap shop_Btn", "wait 1", "tap restorePurchases_Btn");
        Assert.False(PlayerPrefs_Saves.LoadCanShowAds());
        Assert.True(PlayerPrefs_Saves.LoadLockedPlayers());
        Assert.False(PlayerPrefs_Saves.LoadLockedClassicPlayers());
        Assert.True(PlayerPrefs_Saves.LoadLockedLegendaryPlayers());
        Assert.False(PlayerPrefs_Saves.LoadLockedHatsPlayers());
        Assert.Equal("unlocked", scene.players.PlayersHats_SetUp[1].status);
        Assert.Equal(0, PlayerPrefs_Saves.LoadConsumables());
    }

    [Fact]
    public void RateDialogOpensPastTheThresholdUntilRatedOrDeclined()
    {
        Start();
        PlayAt(Vector3.up);
        // A score of 10 brings no dialog, but 25 does. Answering later lets the dialog return at
        // the next 25, and answering rate stops it. So it shows twice and sends the YES event.
        DieOnWall(10);
        Host.Run(2.5f);
        Assert.Equal(0, Count("Do you Like this Game?"));
        Do("tap restart_Btn", "wait 1");
        DieOnWall(25);
        Host.Run(2.5f);
        Do("answer later", "tap restart_Btn", "wait 1");
        DieOnWall(25);
        Host.Run(2.5f);
        Do("answer rate", "tap restart_Btn", "wait 1");
        DieOnWall(25);
        Host.Run(2.5f);
        Assert.Equal(2, Count("Do you Like this Game?"));
        Assert.Contains("Analytics: Rate_PopUpPanel {state=YES}", Output);
    }

    [Fact]
    public void ThePlayerDiesRammingABodyOrAHeadsSideButNotWhenRammed()
    {
        Start(1);
        PlayAt(Vector3.up);
        ClearShapes();
        var enemy = scene.enemies.EnemiesAllReferences.Values.First();
        enemy.bodyPartsMovement.SetLength(-100000);
        // With the enemy at length 0 and its body far away, its head meets the player's head from
        // the side, and the player, being rammed, survives.
        Place(enemy.snakeHead, new Vector3(3, 1, 0), 270);
        Place(PlayerHead, new Vector3(1.5f, 1, 0), 0);
        foreach (var part in enemy.BodyParts) part.position = new Vector3(20, 1, 20);
        Host.Step();
        Assert.True(PlayerHead.gameObject.activeSelf);

        Place(enemy.snakeHead, new Vector3(20, 1, 0), 0);
        Host.Step();
        // The enemy is stepped once far away, then set in front of the player at a right angle, so
        // now the player rams the side of its head and dies.
        Place(enemy.snakeHead, new Vector3(1.5f, 1, 0), 0);
        Place(PlayerHead, new Vector3(0, 1, 0), 90);
        Host.Step();
        Assert.False(PlayerHead.gameObject.activeSelf);

        // After a restart, an enemy body part placed on the player's head also kills the player.
        Do("wait 2.5", "tap restart_Btn", "wait 1");
        Place(PlayerHead, new Vector3(-20, 1, 0), 90);
        enemy.BodyParts[0].position = PlayerHead.position;
        Host.Step();
        Assert.False(PlayerHead.gameObject.activeSelf);
    }

    [Fact]
    public void ComputerSnakesTurnAwayFromWalls()
    {
        Start(1);
        PlayAt(new Vector3(30, 1, 0));
        ClearShapes();
        var enemy = scene.enemies.EnemiesAllReferences.Values.First();
        for (int i = 0; i < 15; i++)
        {
            // The player is held in place each step. The enemy is set once after the first step,
            // at (46, 1, 10), and must lose some of its x heading within the remaining steps.
            Place(PlayerHead, new Vector3(30, 1, -10));
            Host.Step();
            if (i == 0) Place(enemy.snakeHead, new Vector3(46, 1, 10), 90);
        }
        Assert.True(enemy.snakeHead.forward.x < 0.9f);
    }
}
