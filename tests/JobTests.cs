/*
 * Drives the whole game the way a player would. Each test builds the scene with Start, sends typed
 * commands through Do (tap, type, down, up, wait, back, answer), moves objects directly with
 * Place, and then reads the UI state, saved preferences and console Output. Restart tears the
 * scene down but keeps the same data folder, so saved choices carry over to the new scene. Tests
 * run one at a time because they share static state that GameTest restores afterwards: names, the
 * AI id and the billing switches.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does, through the example's scene and typed commands.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Launch_CreatesSavesThenMenuAndRestoresSavedChoices()
    {
        // Half a second in, the loading panel is still up; by the default two seconds the menu has
        // replaced it, and the first launch has written these keys.
        Start(seconds: 0.5f);
        Assert.True(scene.ui.loading_Gui.thisPanel.activeSelf);
        Host.Run(1.5f);
        Assert.False(scene.ui.loading_Gui.thisPanel.activeSelf);
        Assert.True(scene.ui.main_Gui.thisPanel.activeSelf);
        PlayerPrefs.Forget();
        foreach (var key in new[] { "SoundSetUp", "TutorialStartMenu", "Consumables", "BestScoreRANKED", "SelectedPlayer_Name", "Hats_1" })
            Assert.True(PlayerPrefs.HasKey(key), key);

        // Saving locked players as false should unlock every shop skin. Sound saved off should
        // come back as an unchecked toggle and listener volume 0.
        PlayerPrefs_Saves.SavePlayer_Name("Ann");
        PlayerPrefs_Saves.SaveDifficulty(Difficutly.BEGINNER);
        PlayerPrefs_Saves.SaveLockedPlayers(false);
        PlayerPrefs_Settings.SaveSoundSetUp(false);
        Restart();

        Assert.Equal("Ann", scene.ui.main_Gui.playerNameInput.text);
        Assert.Equal("beginner", scene.ui.main_Gui.difficultyImage.sprite.name);
        Assert.False(scene.ui.main_Gui.sound_Toggle.isOn);
        Assert.Equal(0f, AudioListener.volume);
        Assert.All(scene.players.AllShopPlayers, p => Assert.Equal("unlocked", p.status));
    }

    [Fact]
    public void SoundAndMusicToggles_ChangeVolumeIconAndSave()
    {
        Start();
        // Both toggles start on, so one tap each turns them off, and the off state is saved.
        Do("tap music_Toggle", "tap sound_Toggle");
        Assert.Equal(0f, scene.audio.BackGroundMusic_Audio.volume);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("musicIsOff", scene.ui.main_Gui.music_Toggle.GetComponent<Image>().sprite.name);
        Assert.Equal("soundIsOff", scene.ui.main_Gui.sound_Toggle.GetComponent<Image>().sprite.name);
        PlayerPrefs.Forget();
        Assert.False(PlayerPrefs_Settings.LoadMusicSetUp());
        Assert.False(PlayerPrefs_Settings.LoadSoundSetUp());

        // Turning music back on sets the background volume to 0.5, not 1.
        Do("tap music_Toggle");
        Assert.Equal(0.5f, scene.audio.BackGroundMusic_Audio.volume);
        Assert.Equal("musicIsOn", scene.ui.main_Gui.music_Toggle.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Difficulty_CyclesOnTheMenuImageAndPlaySavesIt()
    {
        Start();
        var image = scene.ui.main_Gui.difficultyImage;
        // Next cycles intermediate, ranked, beginner and wraps around; previous walks back. Three
        // previous taps from beginner land on beginner again.
        Assert.Equal("intermediate", image.sprite.name);
        Do("tap nextDifficulty_Btn");
        Assert.Equal("ranked", image.sprite.name);
        Do("tap nextDifficulty_Btn");
        Assert.Equal("beginner", image.sprite.name);
        Do("tap previousDifficulty_Btn", "tap previousDifficulty_Btn");
        Assert.Equal("intermediate", image.sprite.name);
        Do("tap previousDifficulty_Btn");
        // Choosing a difficulty on the menu does not save it; only play writes BEGINNER to the
        // saves and the controller.
        Assert.Equal(Difficutly.INTERMEDIATE, PlayerPrefs_Saves.LoadDifficulty());
        Do("tap play_Btn");
        Assert.Equal(Difficutly.BEGINNER, PlayerPrefs_Saves.LoadDifficulty());
        Assert.Equal(Difficutly.BEGINNER, scene.controller.ReturnDifficulty());
    }

    [Fact]
    public void Play_ShowsTheNameSpawnsTheSnakeAndSwapsScreens()
    {
        Start();
        Do("type playerNameInput Ann", "tap play_Btn", "wait 1");
        Assert.Equal("Ann", scene.gameUi.game_Gui.playerNameText.text);
        Assert.Equal("Ann", scene.controller.playerAllReferences.displayName);
        PlayerPrefs.Forget();
        Assert.Equal("Ann", PlayerPrefs_Saves.LoadPlayer_Name());
        Assert.True(PlayerHead.gameObject.activeInHierarchy);
        Assert.False(scene.ui.main_Gui.thisPanel.activeSelf);
        Assert.True(scene.gameUi.game_Gui.thisPanel.activeSelf);
        Assert.Equal(1f, scene.gameUi.game_Gui.thisCanvasGroup.alpha);
        // The camera should sit within 3 units of the head in x and about 20 units behind it in z.
        Vector3 head = PlayerHead.position, cam = scene.cameraFollow.transform.position;
        Assert.InRange(cam.x - head.x, -3f, 3f);
        Assert.InRange(cam.z - (head.z - 20), -3f, 3f);

        Restart();
        // Crowd leaves no free spawn spot and the name is empty, yet play still spawns the head
        // and shows the default name.
        Crowd();
        Do("type playerNameInput", "tap play_Btn");
        Assert.Equal("Snake Arena", scene.gameUi.game_Gui.playerNameText.text);
        Assert.True(PlayerHead.gameObject.activeInHierarchy);
    }

    [Fact]
    public void Steering_JoystickAndTouchTurnTheHead_BoostSpeedsUpAndCostsLength()
    {
        Start();
        PlayAt(Vector3.up);
        // The shapes are cleared so that only boost changes the length measured below.
        ClearShapes();
        Do("down joystick 300 200", "wait 0.4", "up joystick");
        Assert.True(PlayerHead.forward.x > 0.5f);

        PlayerBody.SetLength(40);
        Do("down boost 1100 200");
        // Boosting at length 40 doubles the reported speed to 20 and starts the head particle.
        // Half a second costs about 2 length, roughly 4 per second.
        Assert.Equal(20f, scene.controller.playerAllReferences.ReturnSpeed());
        Assert.True(scene.controller.playerAllReferences.snakeHeadParticle.isPlaying);
        Do("wait 0.5", "up boost");
        Assert.InRange(PlayerBody.ReturnLength(), 37.5f, 38.5f);

        // Switching to touch saves "Touch" and hides the joysticks. A press at the left edge then
        // turns the head toward -x.
        Do("tap touch_Toggle");
        Assert.Equal("Touch", PlayerPrefs_Settings.LoadTouchInput());
        Assert.False(scene.gameUi.game_Gui.joysticksParent.activeSelf);
        Place(PlayerHead, Vector3.up);
        Do("down touchPanel 0 360", "wait 0.4");
        Assert.True(PlayerHead.forward.x < -0.5f);
        // A second press, carrying a trailing 1, is expected to boost in touch mode too.
        Do("down touchPanel 640 100 1");
        Assert.Equal(20f, scene.controller.playerAllReferences.ReturnSpeed());
    }

    [Fact]
    public void Growing_EatenShapesAddPointsAndRespawn_DroppedShapesShrinkAway()
    {
        Start();
        // The reused shape is still up after 12.5 s but has shrunk below scale 2.5. Once reused
        // again it returns at full scale and is gone 12.5 s later. A dropped shape therefore
        // disappears between 12.5 and 14.5 s.
        scene.shapes.FirstAvailableShapeReUse(new Vector3(3, 1, 3), false);
        var dropped = scene.shapes.ShapesReuse[0];
        Host.Run(12.5f);
        Assert.True(dropped.activeSelf);
        Assert.True(dropped.transform.localScale.x < 2.5f);
        // At z 300 the shape is switched off on the next frame.
        Place(dropped.transform, new Vector3(3, 1, 300));
        Host.Step();
        Assert.False(dropped.activeSelf);
        scene.shapes.FirstAvailableShapeReUse(new Vector3(3, 1, 3), false);
        Host.Run(2f);
        Assert.True(dropped.activeSelf);
        Assert.True(dropped.transform.localScale.x >= 2.5f);
        Host.Run(12.5f);
        Assert.False(dropped.activeSelf);

        PlayAt(Vector3.up);
        var shape = scene.shapes.ShapesLogic["Shape_0"];
        float points = shape.ReturnLengthPoints();
        // Set 3 units ahead of the head, the shape is eaten within 0.3 s. The body gains at least
        // its points and the shape respawns more than 2 units away.
        Place(shape.transform, PlayerHead.position + new Vector3(0, 0, 3));
        Host.Run(0.3f);
        Assert.True(PlayerBody.ReturnLength() >= points);
        Assert.True(Vector3.Distance(shape.transform.position, PlayerHead.position) > 2f);
        // The length label shows 10 plus the body length, passed through BeautifyScore.
        Assert.Equal("Length (" + PrettyScore.BeautifyScore(10 + PlayerBody.ReturnLength()) + ")", scene.gameUi.game_Gui.lengthText.text);
    }

    [Fact]
    public void Diamonds_WanderAndThePlayerPicksThemUpWithParticleAndSound()
    {
        Start(1);
        var diamond = Named("Diamond_0");
        Place(diamond.transform, new Vector3(5, 1, 5));
        Host.Run(1f);
        // Within a second the diamond has wandered off its spot. Placed one unit past the level's
        // x bound, it is pulled back inside on the next frame.
        Assert.NotEqual(new Vector3(5, 1, 5), diamond.transform.position);
        float bound = scene.values.ReturnLevelBounds().x;
        Place(diamond.transform, new Vector3(bound + 1, 1, 0));
        Host.Step();
        Assert.True(diamond.transform.position.x <= bound);

        PlayAt(Vector3.up);
        Place(diamond.transform, PlayerHead.position + new Vector3(0, 0, 3));
        Host.Run(0.3f);
        // One pickup counts one consumable, plays the diamond particle and the consumable sound
        // (not the select sound), and moves the diamond more than 3 units away.
        Assert.Equal(1, scene.gameUi.Consumables);
        Assert.True(scene.particles.DiamondParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(scene.audio.Consumable_Audio.isPlaying);
        Assert.False(scene.audio.PlayerSelect_Audio.isPlaying);
        Assert.True(Vector3.Distance(diamond.transform.position, PlayerHead.position) > 3f);

        var enemyHead = scene.enemies.EnemiesAllReferences.Values.First().snakeHead;
        // An enemy 15 units to the side also picks the diamond up and moves it away, but the
        // player's count stays at 1.
        Place(enemyHead, PlayerHead.position + new Vector3(15, 0, 0));
        Place(diamond.transform, enemyHead.position);
        Host.Run(0.2f);
        Assert.Equal(1, scene.gameUi.Consumables);
        Assert.True(Vector3.Distance(diamond.transform.position, enemyHead.position) > 3f);

        // Even with no free spot, SetDiamond turns an inactive diamond back on.
        Crowd();
        diamond.SetActive(false);
        scene.diamonds.SetDiamond(diamond);
        Assert.True(diamond.activeSelf);
    }

    [Fact]
    public void ComputerSnakes_SpawnAwayGrowOffScreenAndDieOnWallsDroppingShapes()
    {
        Start(2, seconds: 0.1f);
        var snakes = scene.enemies.EnemiesAllReferences.Values.ToArray();
        // Every enemy, at start and across 20 respawns, must be at least 30 units from the player.
        Assert.All(snakes, s => Assert.True(Vector3.Distance(s.snakeHead.position, PlayerHead.position) >= 30f));
        for (int i = 0; i < 20; i++)
        {
            scene.enemies.SetEnemy(snakes[0]);
            Assert.True(Vector3.Distance(snakes[0].snakeHead.position, PlayerHead.position) >= 30f);
        }

        var offScreen = snakes[0];
        Place(offScreen.snakeHead, new Vector3(40, 1, 40));
        // Placed at (40, 1, 40), the snake's length is driven far below zero, and it is expected
        // to grow back above 0 within 4 s.
        offScreen.bodyPartsMovement.SetLength(-100000);
        Host.Run(4f);
        Assert.True(offScreen.bodyPartsMovement.ReturnLength() > 0f);

        var walker = snakes[1];
        // Facing -x at x -54.5, the snake hits the left wall on the next frame. It is expected to
        // be back in play inside x -50, with at least one pooled shape active.
        Place(walker.snakeHead, new Vector3(-54.5f, 1, 0), -90);
        Host.Step();
        Assert.True(walker.snakeHead.gameObject.activeSelf);
        Assert.True(walker.snakeHead.position.x > -50f);
        Assert.Contains(scene.shapes.ShapesReuse, s => s.activeSelf);

        // A 1000-unit minimum distance leaves no valid spot, yet SetEnemy still activates the
        // snake.
        scene.enemies.minSpawnEnemyDistance = 1000;
        walker.snakeHead.gameObject.SetActive(false);
        scene.enemies.SetEnemy(walker);
        Assert.True(walker.snakeHead.gameObject.activeSelf);
    }

    [Fact]
    public void Leaderboard_ListsTheLongestSnakesAndKeepsThePlayerWhenLast()
    {
        Start(2);
        PlayAt(Vector3.up);
        var snakes = scene.enemies.EnemiesAllReferences.Values.ToArray();
        // Driving the length far negative before setting it gives each enemy a known length of 300
        // or 200.
        snakes[0].bodyPartsMovement.SetLength(-100000);
        snakes[0].bodyPartsMovement.SetLength(300);
        snakes[1].bodyPartsMovement.SetLength(-100000);
        snakes[1].bodyPartsMovement.SetLength(200);
        Host.Run(1f);
        var texts = scene.controller.playersTexts.Select(t => t.text).ToArray();
        Assert.StartsWith(snakes[0].displayName + " [", texts[0]);
        Assert.StartsWith(snakes[1].displayName + " [", texts[1]);
        // With the empty name, the player is listed as the default name, in third place; any slots
        // beyond the three snakes are empty.
        Assert.StartsWith("Snake Arena [", texts[2]);
        Assert.All(texts.Skip(3), t => Assert.Equal("", t));

        PlayerBody.SetLength(5000);
        Host.Run(1f);
        // At length 5000 the player tops the board, shown as 5.0k.
        Assert.Equal("Snake Arena [5.0k]", scene.controller.playersTexts[0].text);
    }

    [Fact]
    public void Death_OnAWallEndsTheRoundSavesAndShowsTheScore()
    {
        Start();
        PlayAt(Vector3.up);
        scene.gameUi.Consumables = 3;
        // Dying at length 30 switches the head off, plays a lose particle and sound, and prints
        // the rate prompt. After 0.6 s the game-over panel has replaced the game panel.
        DieOnWall(30);
        Assert.False(PlayerHead.gameObject.activeSelf);
        Assert.Contains(scene.particles.LoseParticles, p => p.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(scene.audio.Lose_Audio.isPlaying);
        Assert.Contains("Do you Like this Game?", Output);
        Host.Run(0.6f);
        Assert.False(scene.gameUi.game_Gui.thisPanel.activeSelf);
        Assert.True(scene.ui.gameOver_Gui.thisPanel.activeSelf);
        PlayerPrefs.Forget();
        // The game's 3 consumables and a best intermediate score of 30 are saved, and the reward
        // line reads +5.
        Assert.Equal(3, PlayerPrefs_Saves.LoadConsumables());
        Assert.Equal(30, PlayerPrefs_Saves.LoadBestScoreINTERMEDIATE());
        Assert.True(scene.ui.gameOver_Gui.HighScore.activeSelf);
        Assert.Equal("Score  30", scene.ui.gameOver_Gui.score_Txt.text);
        Assert.Equal("Best  30", scene.ui.gameOver_Gui.bestScore_Txt.text);
        Assert.Equal("+5", scene.ui.gameOver_Gui.consumablesNumber_Txt.text);

        // Answering no stops the rate prompt from showing again.
        Do("answer no");
        Assert.False(PlayerPrefs_Settings.LoadShowRatePopUp());
    }

    [Fact]
    public void GameOverButtons_RateShareRewardsReviveRestartAndMenu()
    {
        Start();
        PlayAt(Vector3.up);
        DieOnWall(7);
        Host.Run(2.5f);
        // Rate prints the store URL. Share writes one PNG file (checked by the standard PNG
        // signature) and prints the score text and an Android SEND intent.
        Do("tap rate_Btn", "tap share_Btn", "wait 0.1");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.snakearena", Output);
        byte[] png = File.ReadAllBytes(Directory.GetFiles(Application.persistentDataPath, "*.png").Single());
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
        Assert.Contains("I just scored 7 on", Output);
        Assert.Contains("startActivity: android.intent.action.SEND", Output);

        // Two taps leave 5 saved, so the reward is paid once. Occurrences of the interstitial line
        // are counted by splitting Output on it.
        Do("tap consumables_Btn", "tap consumables_Btn");
        Assert.Equal(5, PlayerPrefs_Saves.LoadConsumables());
        Assert.Equal(1, Output.Split("AdMob: interstitial shown").Length - 1);

        // Revive works even with no free spot. After the next death, the revive button is gone, so
        // it is offered once per round, and no extra interstitial is shown.
        Crowd();
        Do("tap revive_Btn", "wait 1");
        Assert.True(PlayerHead.gameObject.activeSelf);
        Assert.True(scene.gameUi.game_Gui.thisPanel.activeSelf);
        DieOnWall();
        Host.Run(2.5f);
        Do("tap revive_Btn");
        Assert.Contains("tap: nothing to tap named revive_Btn", Output);
        Assert.Equal(1, Output.Split("AdMob: interstitial shown").Length - 1);

        // Restart begins a fresh short snake; the second game over shows the second interstitial.
        Do("tap restart_Btn", "wait 1");
        Assert.True(scene.gameUi.game_Gui.thisPanel.activeSelf);
        Assert.True(PlayerBody.ReturnLength() < 1f);
        DieOnWall();
        Host.Run(2.5f);
        Assert.Equal(2, Output.Split("AdMob: interstitial shown").Length - 1);
        Do("tap menu_Btn", "wait 1");
        Assert.True(scene.ui.main_Gui.thisPanel.activeSelf);
        Assert.False(scene.ui.gameOver_Gui.thisPanel.activeSelf);
    }

    [Fact]
    public void Shop_RefusesWithoutDiamondsBuysWithThemAndSelectsOwnedSkins()
    {
        Start();
        Do("tap shop_Btn", "wait 1");
        Assert.True(scene.ui.shop_Gui.thisPanel.activeSelf);
        Assert.True(scene.ui.shop_Gui.scrollViewClassic.gameObject.activeSelf);
        // With no diamonds, buying plays the cancel sound and leaves the skin locked.
        Do("tap Button Classic_1");
        Assert.True(scene.audio.PlayerCancel_Audio.isPlaying);
        Assert.Equal("locked", PlayerPrefs.GetString("Classic_1"));

        PlayerPrefs_Saves.SaveConsumables(8);
        Do("tap Button Classic_1", "wait 1");
        // Going from 8 to 3 diamonds shows that Classic_1 costs 5. The unlock screen and the
        // skin's shop preview then appear.
        Assert.Equal(3, PlayerPrefs_Saves.LoadConsumables());
        Assert.Equal("unlocked", PlayerPrefs.GetString("Classic_1"));
        Assert.True(scene.ui.shopUnlock_Gui.thisPanel.activeSelf);
        Assert.True(Named("Classic_1 Shop").activeSelf);
        Do("tap ok_Btn", "wait 1");
        Assert.True(scene.ui.main_Gui.thisPanel.activeSelf);

        // Tapping an owned skin saves it as selected and returns to the menu; play and a restart
        // both use it.
        Do("tap shop_Btn", "wait 1", "tap Button Classic_0", "wait 1");
        Assert.Equal("Classic_0", PlayerPrefs_Players.LoadSelectedPlayer_Name());
        Assert.True(scene.ui.main_Gui.thisPanel.activeSelf);
        Do("tap play_Btn");
        Assert.Equal("Classic_0", scene.controller.playerAllReferences.name);

        Restart();
        Assert.Equal("Classic_0", scene.controller.playerAllReferences.name);
        Assert.Equal("unlocked", scene.players.Players_SetUp[1].status);
        Do("tap shop_Btn", "wait 1", "tap back_Btn", "wait 1");
        Assert.False(scene.ui.shop_Gui.thisPanel.activeSelf);
    }

    [Fact]
    public void Purchases_AreRefusedUnpaidAndHandOnTheirRewardOncePaid()
    {
        Start();
        // While purchases are unapproved, every button is refused: skins stay locked, ads stay on,
        // and no diamonds are added.
        Do("tap inAppGui_Btn", "wait 1", "tap unlockAll_Btn", "tap noAds_Btn", "tap packGemsLow");
        Do("tap unlockClassic", "tap unlockLegendary", "tap unlockHats");
        Assert.True(PlayerPrefs_Saves.LoadLockedPlayers());
        Assert.True(PlayerPrefs_Saves.LoadCanShowAds());
        Assert.Equal(0, PlayerPrefs_Saves.LoadConsumables());
        Assert.Contains("purchase of players_hats refused", Output);
        AssertCategoriesLocked(true, true, true);

        // Once approved, each category purchase unlocks only its own category, in both the saved
        // flag and the skin list.
        BillingStore.ApprovePurchases = true;
        Do("tap unlockLegendary");
        AssertCategoriesLocked(true, false, true);
        Do("tap unlockHats");
        AssertCategoriesLocked(true, false, false);
        Do("tap unlockClassic");
        AssertCategoriesLocked(false, false, false);
        // unlockAll, noAds and packGemsLow together unlock every skin, turn ads off, and take the
        // diamonds from 0 to 1200.
        Do("tap unlockAll_Btn", "tap noAds_Btn", "tap packGemsLow");
        Assert.False(PlayerPrefs_Saves.LoadLockedPlayers());
        Assert.All(scene.players.AllShopPlayers, p => Assert.Equal("unlocked", p.status));
        Assert.False(PlayerPrefs_Saves.LoadCanShowAds());
        Assert.Equal(1200, PlayerPrefs_Saves.LoadConsumables());

        // On the Google store packGemsMid goes through; switched to Amazon, it prints "Coming
        // Soon".
        Do("tap packGemsMid");
        Assert.DoesNotContain("Coming Soon", Output);
        scene.packages.whichStore = App_Stores.Amazon;
        Do("tap packGemsMid");
        Assert.Contains("Coming Soon", Output);
    }

    /// <summary>Each category's saved flag and skins: locked, or all unlocked.</summary>
    void AssertCategoriesLocked(bool classic, bool legendary, bool hats)
    {
        Assert.Equal(classic, PlayerPrefs_Saves.LoadLockedClassicPlayers());
        Assert.Equal(legendary, PlayerPrefs_Saves.LoadLockedLegendaryPlayers());
        Assert.Equal(hats, PlayerPrefs_Saves.LoadLockedHatsPlayers());
        // Any single locked skin makes the list check true, so false here means the whole category
        // is unlocked.
        Assert.Equal(classic, scene.players.Players_SetUp.Any(p => p.status == "locked"));
        Assert.Equal(legendary, scene.players.PlayersLegendary_SetUp.Any(p => p.status == "locked"));
        Assert.Equal(hats, scene.players.PlayersHats_SetUp.Any(p => p.status == "locked"));
    }

    [Fact]
    public void Tutorial_OpensSwitchesSavedPagesAndSkips()
    {
        Start();
        Do("tap tutorial_Btn");
        var tutorial = scene.ui.tutorial_Gui;
        Assert.True(tutorial.thisPanel.activeSelf);
        Assert.True(tutorial.controlPanel.activeSelf);
        Do("tap upgrades_Toggle");
        Assert.True(tutorial.upgradesPanel.activeSelf);
        Assert.False(tutorial.controlPanel.activeSelf);
        Do("tap buffs_Toggle");
        Assert.True(tutorial.buffsPanel.activeSelf);
        Assert.False(tutorial.upgradesPanel.activeSelf);
        // The buffs page is saved as 2, and after a restart it is the page that opens, with its
        // toggle fully visible.
        Assert.Equal(2, PlayerPrefs_Settings.LoadTutorialStartMenu());
        Do("tap skip_Btn");
        Assert.False(tutorial.thisPanel.activeSelf);

        Restart();
        Assert.True(scene.ui.tutorial_Gui.buffsPanel.activeSelf);
        Assert.Equal(1f, scene.ui.tutorial_Gui.buffsToggleCanvasGroup.alpha);
    }

    [Fact]
    public void BackKey_ClosesScreensIsIgnoredInGameAndQuitsOnTheMenu()
    {
        Start();
        // A back press right after opening leaves the in-app screen up; a second press, a second
        // later, closes it and shows the menu.
        Do("tap inAppGui_Btn", "back", "wait 1");
        Assert.True(scene.ui.inApp_Gui.thisPanel.activeSelf);
        Do("back", "wait 1");
        Assert.False(scene.ui.inApp_Gui.thisPanel.activeSelf);
        Assert.True(scene.ui.main_Gui.thisPanel.activeSelf);

        // In a game, back neither quits nor leaves the game panel. From the menu after game over,
        // it requests quit.
        Do("tap play_Btn", "back", "wait 1");
        Assert.False(Host.QuitRequested);
        Assert.True(scene.gameUi.game_Gui.thisPanel.activeSelf);
        DieOnWall();
        Host.Run(2.5f);
        Do("tap menu_Btn", "wait 1", "back");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void LeaderboardService_ShowsTheBoardAndTakesTheBestRankedScore()
    {
        Start();
        // Before any ranked game, the board shows a RANKED best of 0. Next moves intermediate to
        // ranked, so dying at 42 submits 42 once the game ends.
        Do("tap leaderboard_Btn");
        Assert.Contains("Leaderboard: RANKED best 0", Output);
        Do("tap nextDifficulty_Btn");
        PlayAt(Vector3.up);
        DieOnWall(42);
        Host.Run(0.6f);
        Assert.Contains("Leaderboard: submitted 42", Output);
    }

    [Fact]
    public void Analytics_SendsRateRevivesAndDiamondVideos()
    {
        Start();
        PlayAt(Vector3.up);
        DieOnWall(25);
        Host.Run(2.5f);
        // Answering later, rating, watching the diamond video and reviving each send their own
        // analytics event, and the video event carries the reward of 5.
        Do("answer later", "tap rate_Btn", "tap consumables_Btn", "tap revive_Btn");
        Assert.Contains("Analytics: Rate_PopUpPanel {state=LATER}", Output);
        Assert.Contains("Analytics: Rate_GameOverButton", Output);
        Assert.Contains("Analytics: Video_Consumables {amount=5}", Output);
        Assert.Contains("Analytics: Video_Revive", Output);
    }
}
