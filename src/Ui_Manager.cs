/*
 * Runs the menu side of a Unity game: it wires the menu buttons, switches panels, builds the three
 * shop grids, unlocks and selects players with stored consumables, and drives the game-over,
 * restart, revive and ad flows. Most panel changes fade the animation_Gui overlay in, swap panels
 * while it covers the screen, then fade it out, setting whichGuiIsOpen so the Escape key knows
 * what to close. Awake instantiates the players into PlayersValues before Start builds the UI, and
 * the shop builders fill the UnLockedImages lists that the unlock and percentage methods later
 * read. Last_AdButton carries the pressed ad button through to RewardedCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// Screen states read by Android_BackButton. Between marks a fade in progress and Game_Gui marks
/// play, so the back key does nothing in either. CanQuit is the main menu, where the back key quits
/// the application.
/// </summary>
public enum WhichGuiIsOpen { Between, CanQuit, InApp_Gui, Game_Gui, ShopSelect_Gui, Shop_Gui, ShopUnlock_Gui, Tutorial_Gui }
/// <summary>
/// Which game-over ad button was pressed last; RewardedCompleted reads it to choose between
/// granting consumables and reviving.
/// </summary>
public enum LastPressed_AdButton { EarnConsumable, Revive }
public class Ui_Manager : MonoBehaviour
{
    [Header("Store Stuff")]
    public ALManager alManager;
    public InAppManager inAppManager;

    [Header("References")]
    public GameValues_Manager gameValues_Manager;
    public GameUi_Manager gameUi_Manager;
    public GameController gameController;
    public PlayerPrefs_Players playerPrefs_Players;
    public PackagesManager packagesManager;
    public Audio_Manager audio_Manager;
    public SmoothCameraFollow smoothCameraFollow;

    [Header("Varo References")]
    public ShareManager shareManager;

    [Header("Ads References")]
    public Chartboost_Manager chartboost_Manager;
    public UnityAds_Manager unityAds_Manager;
    public Admob_Manager admob_Manager;

    [Header("Main Guis")]
    public Main_Gui main_Gui;
    public InApp_Gui inApp_Gui;
    public ShopSelect_Gui shopSelect_Gui;
    public Shop_Gui shop_Gui;
    public ShopUnlock_Gui shopUnlock_Gui;
    public GameOver_Gui gameOver_Gui;
    public Tutorial_Gui tutorial_Gui;
    public Animation_Gui animation_Gui;
    public Loading_Gui loading_Gui;

    [Header("Values")]
    public bool GetConsumables;
    public bool PlayOffline;

    /// <summary>
    /// Pairs a player's columnName with its in-game instance and its shop preview instance.
    /// InstatiatePlayersValues creates both objects, and the select and preview methods find an
    /// entry by comparing columnName with the saved player name.
    /// </summary>
    private class GamePlayerValues { public string columnName; public GameObject player, playerShop; }

    /// <summary>
    /// Lock overlay objects, one per shop button, added in the same order as the matching SetUp
    /// array. An active overlay means locked and an inactive one means unlocked, which is what the
    /// PercentUnlocked methods count.
    /// </summary>
    private List<UnityEngine.GameObject> UnLockedImagesClassic = new List<GameObject>();
    private List<UnityEngine.GameObject> UnLockedImagesLegendary = new List<GameObject>();
    private List<UnityEngine.GameObject> UnLockedImagesHats = new List<GameObject>();
    private enum ShopSelected { Classic, Legendary, Hats }
    /// <summary>
    /// Same length and order as playerPrefs_Players.AllShopPlayers; entry 0 is the fallback
    /// whenever the saved name matches no entry.
    /// </summary>
    private GamePlayerValues[] PlayersValues;

    /// <summary>
    /// roundsCounter starts equal to roundsAds, so the first game over raises it to 3, which passes
    /// the &gt;= 2 test and queues an interstitial. After that it resets to 0, so another one is
    /// queued every second game over, or sooner once 300 seconds have passed since the last one.
    /// </summary>
    private int roundsCounter = 2;
    private int roundsAds = 2;
    private float timeBetweenInterstitial = 300.0f;
    /// <summary>
    /// Starts at 0, so the 300-second rule in Interstitial_AdLogic is measured from application
    /// start until the first interstitial is queued.
    /// </summary>
    private float lastTimeInterstitial;
    /// <summary>
    /// Created once and yielded by each run of ShowInterstitial_CR, giving a 1.2 second pause
    /// before the providers are checked.
    /// </summary>
    private WaitForSeconds delay = new WaitForSeconds(1.2f);

    private void Awake()
    {
        // The main menu is the first screen, so the back key quits until another panel changes
        // this state.
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
        // Raises DOTween's pool to 4000 tweeners and 4000 sequences.
        DOTween.SetTweensCapacity(4000, 4000);
        // A saved name is copied into the input field only when it is not empty, so the field
        // keeps its default text on first launch.
        if (PlayerPrefs_Saves.LoadPlayer_Name() != string.Empty)
        {
            main_Gui.playerNameInput.text = PlayerPrefs_Saves.LoadPlayer_Name();
        }
        // Order matters: LoadSelectedPlayer searches PlayersValues, which InstatiatePlayersValues
        // fills.
        InstatiatePlayersValues();
        LoadSelectedPlayer();
    }
    private void Start()
    {
        // InitToggles sets Toggle.isOn before CanvasInitialize adds any onValueChanged listeners.
        // Changing isOn fires that event, but with no listeners yet it does not call HandleMusic
        // or HandleSound or play a click.
        InitToggles();
        CanvasInitialize();
        // StartCoroutine runs Loading_CR up to its first yield at once, so all panels are active
        // but transparent by the end of Start.
        Loading();
        SetStateRestoreBtn();

        // A false flag means the matching bundle is owned. The unlocks are applied again on every
        // launch, after CanvasInitialize has filled the overlay lists, with playSound false so no
        // purchase sound plays at startup. Each category flag is checked on its own.
        if (!PlayerPrefs_Saves.LoadLockedPlayers())
        {
            UnlockAllPlayers(false);
        }

        if(!PlayerPrefs_Saves.LoadLockedClassicPlayers())
        {
            UnlockAllPlayersClassic(false);
        }


        if (!PlayerPrefs_Saves.LoadLockedLegendaryPlayers())
        {
            UnlockAllPlayersLegendary(false);
        }


        if (!PlayerPrefs_Saves.LoadLockedHatsPlayers())
        {
            UnlockAllPlayersHats(false);
        }
    }
    private void OnEnable()
    {
        // Both rewarded-video providers report through static events into RewardedCompleted.
        // OnDisable removes these handlers again so a disabled manager is no longer called.
        Chartboost_Manager.rewardedEvent += RewardedCompleted;
        UnityAds_Manager.rewardedEvent += RewardedCompleted;
        // Requests an interstitial ahead of time so one may be ready by the first game over.
        chartboost_Manager.CacheIntersitial();
    }
    private void OnDisable()
    {
        Chartboost_Manager.rewardedEvent -= RewardedCompleted;
        UnityAds_Manager.rewardedEvent -= RewardedCompleted;
    }
    private void Update()
    {
        // On Android the system back button arrives as KeyCode.Escape.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Android_BackButton();
        }
    }

    private void SetConsumablesTexts()
    {
        // Shows the saved consumables total rather than the count earned in the current run.
        shop_Gui.consumables_Txt.text = "" + PlayerPrefs_Saves.LoadConsumables();
    }
    private void CanvasInitialize()
    {
        // Shows the sprite for the difficulty currently chosen in the menu before any button is
        // wired.
        SetUpDifficultyImage();

        //Main Gui
        main_Gui.play_Btn.onClick.AddListener(() => { Play(); audio_Manager.MenuClick(); });
        // The main shop button goes straight to the Classic shop through SetSelectedShop, which
        // itself starts OpenShop.
        main_Gui.shop_Btn.onClick.AddListener(() => { SetSelectedShop(ShopSelected.Classic); audio_Manager.MenuClick(); });
        main_Gui.tutorial_Btn.onClick.AddListener(() => { OpenTutorial(); audio_Manager.MenuClick(); });
        main_Gui.music_Toggle.onValueChanged.AddListener((bool status) => { HandleMusic(status); audio_Manager.MenuClick(); });
        main_Gui.sound_Toggle.onValueChanged.AddListener((bool status) => { HandleSound(status); audio_Manager.MenuClick(); });
        main_Gui.inAppGui_Btn.onClick.AddListener(() => { OpenInAppGui(); audio_Manager.MenuClick(); });
        main_Gui.leaderboard_Btn.onClick.AddListener(() => { LeaderBoards(); audio_Manager.MenuClick(); });
        main_Gui.nextDifficulty_Btn.onClick.AddListener(() => { NextDifficulty(); audio_Manager.MenuClick(); });
        main_Gui.previousDifficulty_Btn.onClick.AddListener(() => { PreviousDifficulty(); audio_Manager.MenuClick(); });

        //InApp Gui
        inApp_Gui.unlockAll_Btn.onClick.AddListener(() => { PurchasePlayers(); audio_Manager.MenuClick(); });
        inApp_Gui.unlockClassic.onClick.AddListener(() => { PurchasePlayersClassic(); audio_Manager.MenuClick(); });
        inApp_Gui.unlockLegendary.onClick.AddListener(() => { PurchasePlayersLegendary(); audio_Manager.MenuClick(); });
        inApp_Gui.unlockHats.onClick.AddListener(() => { PurchasePlayersHats(); audio_Manager.MenuClick(); });
        inApp_Gui.packGemsLow.onClick.AddListener(() => { PurchasePackGemsLow(); audio_Manager.MenuClick(); });
        inApp_Gui.packGemsMid.onClick.AddListener(() => { PurchasePackGemsMid(); audio_Manager.MenuClick(); });
        inApp_Gui.packGemsHigh.onClick.AddListener(() => { PurchasePackGemsHigh(); audio_Manager.MenuClick(); });
        inApp_Gui.noAds_Btn.onClick.AddListener(() => { PurchaseNoAds(); audio_Manager.MenuClick(); });
        inApp_Gui.skip_Btn.onClick.AddListener(() => { CloseInAppGui(); audio_Manager.MenuClick(); });

        //ShopSEgect Gui
        shopSelect_Gui.back_Btn.onClick.AddListener(() => { CloseShopSelect(); audio_Manager.MenuClick(); });
        shopSelect_Gui.shopClassic_Btn.onClick.AddListener(() => { SetSelectedShop(ShopSelected.Classic); audio_Manager.MenuClick(); });
        shopSelect_Gui.shopLegendary_Btn.onClick.AddListener(() => { SetSelectedShop(ShopSelected.Legendary); audio_Manager.MenuClick(); });
        shopSelect_Gui.shopHats_Btn.onClick.AddListener(() => { SetSelectedShop(ShopSelected.Hats); audio_Manager.MenuClick(); });
        shopSelect_Gui.percentClassic_Btn.onClick.AddListener(() => { SetSelectedShop(ShopSelected.Classic); audio_Manager.MenuClick(); });
        shopSelect_Gui.percentLegendary_Btn.onClick.AddListener(() => { SetSelectedShop(ShopSelected.Legendary); audio_Manager.MenuClick(); });
        shopSelect_Gui.percentHats_Btn.onClick.AddListener(() => { SetSelectedShop(ShopSelected.Hats); audio_Manager.MenuClick(); });

        //Shop Gui
        shop_Gui.InitializeButtonsValues();
        shop_Gui.CloseDefault_Items();
        ShopClassic_Initialize();
        ShopLegendary_Initialize();
        ShopHats_Initialize();
        shop_Gui.back_Btn.onClick.AddListener(() => { CloseShop(); audio_Manager.MenuClick(); });
        shop_Gui.restorePurchases_Btn.onClick.AddListener(() => { RestorePurchases(); audio_Manager.MenuClick(); });
        shop_Gui.unlockAll.onClick.AddListener(() => { PurchasePlayers(); audio_Manager.MenuClick(); });
        shop_Gui.unlockClassic.onClick.AddListener(() => { PurchasePlayersClassic(); audio_Manager.MenuClick(); });
        shop_Gui.unlockLegendary.onClick.AddListener(() => { PurchasePlayersLegendary(); audio_Manager.MenuClick(); });
        shop_Gui.unlockHats.onClick.AddListener(() => { PurchasePlayersHats(); audio_Manager.MenuClick(); });

        //Shop Unlock Gui
        shopUnlock_Gui.ok_Btn.onClick.AddListener(() => { CloseShopAfterUnlock(); audio_Manager.MenuClick(); });

        //GameOver Gui
        gameOver_Gui.restart_Btn.onClick.AddListener(() => { Restart(); audio_Manager.MenuClick(); });
        gameOver_Gui.menu_Btn.onClick.AddListener(() => { Menu(); audio_Manager.MenuClick(); });
        gameOver_Gui.rate_Btn.onClick.AddListener(() => { CustomEventsManager.Send_RateGameOverButton(); gameUi_Manager.Rate(); audio_Manager.MenuClick(); });
        gameOver_Gui.share_Btn.onClick.AddListener(() => { shareManager.Share(gameUi_Manager.Score); audio_Manager.MenuClick(); });
        // Last_AdButton is set before AdLogic because, when ads are off, AdLogic calls
        // RewardedCompleted straight away, and that method reads Last_AdButton to decide the
        // reward.
        gameOver_Gui.revive_Btn.onClick.AddListener(() => { Last_AdButton = LastPressed_AdButton.Revive; AdLogic(); audio_Manager.MenuClick(); });
        gameOver_Gui.consumables_Btn.onClick.AddListener(() => { Last_AdButton = LastPressed_AdButton.EarnConsumable; AdLogic(); audio_Manager.MenuClick(); });

        //Tutorial Gui
        tutorial_Gui.InitializeUpgradeButtons();
        tutorial_Gui.controls_Toggle.onValueChanged.AddListener((bool status) => { ControlPanel(status); audio_Manager.MenuClick(); } );
        tutorial_Gui.upgrades_Toggle.onValueChanged.AddListener((bool status) => { UpgradesPanel(status); audio_Manager.MenuClick(); });
        tutorial_Gui.buffs_Toggle.onValueChanged.AddListener((bool status) => { BuffsPanel(status); audio_Manager.MenuClick(); });
        tutorial_Gui.skip_Btn.onClick.AddListener(() => { CloseTutorial(); audio_Manager.MenuClick(); });

        // Opens the tutorial tab that was saved last, once the toggle listeners above are in
        // place.
        TargetTogglesGOs();
    }

    public void RestorePurchases()
    {
        // Restoring purchases is offered only for the iOS store; for other stores this call does
        // nothing.
        if (packagesManager.whichStore == App_Stores.IOS)
        {
            inAppManager.RestorePurchases();
        }
    }
    public void SetStateRestoreBtn()
    {
        // Keeps the restore button visible only on iOS, which matches the only store
        // RestorePurchases acts on.
        if(packagesManager.whichStore == App_Stores.IOS)
        {
            shop_Gui.restorePurchases_Btn.gameObject.SetActive(true);
        }
        else
        {
            shop_Gui.restorePurchases_Btn.gameObject.SetActive(false);
        }
    }

    public void UnlockNoAds()
    {
        // Clearing this flag switches off every ad path below: AdLogic grants rewards directly,
        // IsRewardedVideo_Available always shows the reward buttons, and Interstitial_AdLogic
        // returns at once. PlayerPrefs.Save writes the change to disk straight away.
        PlayerPrefs_Saves.SaveCanShowAds(false);
        PlayerPrefs.Save();
    }
    public void UnlockAllPlayers(bool playSound)
    {
        // Unlocking works in two layers: hiding the overlays changes what the shop shows, and
        // setting status to "unlocked" makes Unlock_Selected treat the entry as selectable. Both
        // use the exact strings "unlocked" and "locked".
        for (int i = 0; i < UnLockedImagesClassic.Count; ++i)
        {
            UnLockedImagesClassic[i].SetActive(false);
        }
        for (int i = 0; i < playerPrefs_Players.Players_SetUp.Length; ++i)
        {
            playerPrefs_Players.Players_SetUp[i].status = "unlocked";
        }

        for (int i = 0; i < UnLockedImagesLegendary.Count; ++i)
        {
            UnLockedImagesLegendary[i].SetActive(false);
        }
        for (int i = 0; i < playerPrefs_Players.PlayersLegendary_SetUp.Length; ++i)
        {
            playerPrefs_Players.PlayersLegendary_SetUp[i].status = "unlocked";
        }

        for (int i = 0; i < UnLockedImagesHats.Count; ++i)
        {
            UnLockedImagesHats[i].SetActive(false);
        }
        for (int i = 0; i < playerPrefs_Players.PlayersHats_SetUp.Length; ++i)
        {
            playerPrefs_Players.PlayersHats_SetUp[i].status = "unlocked";
        }

        // Only the all-players flag is written here; the per-category flags stay as they were, and
        // Start checks each flag separately on the next launch.
        PlayerPrefs_Saves.SaveLockedPlayers(false);
        PlayerPrefs.Save();

        // Start passes false so restoring unlocks at launch is silent; purchase callbacks can pass
        // true to play the buy sound.
        if (playSound) audio_Manager.PlayerBuy();
    }
    public void UnlockAllPlayersClassic(bool playSound)
    {
        for (int i = 0; i < UnLockedImagesClassic.Count; ++i)
        {
            UnLockedImagesClassic[i].SetActive(false);
        }
        for (int i = 0; i < playerPrefs_Players.Players_SetUp.Length; ++i)
        {
            playerPrefs_Players.Players_SetUp[i].status = "unlocked";
        }
        // Same two layers as UnlockAllPlayers but limited to Classic, and stored under the Classic
        // flag that Start checks.
        PlayerPrefs_Saves.SaveLockedClassicPlayers(false);
        PlayerPrefs.Save();
        if (playSound) audio_Manager.PlayerBuy();
    }
    public void UnlockAllPlayersLegendary(bool playSound)
    {
        for (int i = 0; i < UnLockedImagesLegendary.Count; ++i)
        {
            UnLockedImagesLegendary[i].SetActive(false);
        }
        for (int i = 0; i < playerPrefs_Players.PlayersLegendary_SetUp.Length; ++i)
        {
            playerPrefs_Players.PlayersLegendary_SetUp[i].status = "unlocked";
        }
        // Same as the Classic version, for the Legendary array, overlays and flag.
        PlayerPrefs_Saves.SaveLockedLegendaryPlayers(false);
        PlayerPrefs.Save();
        if (playSound) audio_Manager.PlayerBuy();
    }
    public void UnlockAllPlayersHats(bool playSound)
    {
        for (int i = 0; i < UnLockedImagesHats.Count; ++i)
        {
            UnLockedImagesHats[i].SetActive(false);
        }
        for (int i = 0; i < playerPrefs_Players.PlayersHats_SetUp.Length; ++i)
        {
            playerPrefs_Players.PlayersHats_SetUp[i].status = "unlocked";
        }
        // Same as the Classic version, for the Hats array, overlays and flag.
        PlayerPrefs_Saves.SaveLockedHatsPlayers(false);
        PlayerPrefs.Save();
        if (playSound) audio_Manager.PlayerBuy();
    }

    public void PurchaseNoAds()
    {
        // Only the Google and iOS stores reach inAppManager; any other store value shows
        // gameUi_Manager.MessagePopUp instead.
        if(packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS)
        {
            inAppManager.PurchaseNoAds();
        }
        else
        {
            gameUi_Manager.MessagePopUp();
        }
    }
    public void PurchasePlayers()
    {
        if(packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS)
        {
            inAppManager.PurchaseAllPlayers();
        }
        else
        {
            gameUi_Manager.MessagePopUp();
        }
    }
    public void PurchasePlayersClassic()
    {
        if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS)
        {
            inAppManager.PurchasePlayersClassic();
        }
        else
        {
            gameUi_Manager.MessagePopUp();
        }
    }
    public void PurchasePlayersLegendary()
    {
        if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS)
        {
            inAppManager.PurchasePlayersLegendary();
        }
        else
        {
            gameUi_Manager.MessagePopUp();
        }
    }
    public void PurchasePlayersHats()
    {
        if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS)
        {
            inAppManager.PurchasePlayersHats();
        }
        else
        {
            gameUi_Manager.MessagePopUp();
        }
    }

    public void PurchasePackGemsLow()
    {
        if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS)
        {
            inAppManager.PurchaseGemPack_1200();
        }
        else
        {
            gameUi_Manager.MessagePopUp();
        }
    }
    public void PurchasePackGemsMid()
    {
        if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS)
        {
        }
        else
        {
            gameUi_Manager.MessagePopUp();
        }
    }
    public void PurchasePackGemsHigh()
    {
        if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS)
        {
        }
        else
        {
            gameUi_Manager.MessagePopUp();
        }
    }

    private void SetUpDifficultyImage()
    {
        // Any value other than BEGINNER or INTERMEDIATE shows the ranked sprite.
        if (gameController.ReturnDifficultyUI() == Difficutly.BEGINNER)
        {
            main_Gui.difficultyImage.sprite = main_Gui.beginner;
        }
        else if (gameController.ReturnDifficultyUI() == Difficutly.INTERMEDIATE)
        {
            main_Gui.difficultyImage.sprite = main_Gui.intermediate;
        }
        else
        {
            main_Gui.difficultyImage.sprite = main_Gui.ranked;
        }
    }
    private void NextDifficulty()
    {
        // Cycles forward BEGINNER → INTERMEDIATE → RANKED → BEGINNER; the last branch handles
        // RANKED and any other value. The sprite is set in the same step so the image always
        // matches the stored choice.
        if (gameController.ReturnDifficultyUI() == Difficutly.BEGINNER)
        {
            gameController.SetDifficultyUI(Difficutly.INTERMEDIATE);
            main_Gui.difficultyImage.sprite = main_Gui.intermediate;
        }
        else if (gameController.ReturnDifficultyUI() == Difficutly.INTERMEDIATE)
        {
            gameController.SetDifficultyUI(Difficutly.RANKED);
            main_Gui.difficultyImage.sprite = main_Gui.ranked;
        }
        else
        {
            gameController.SetDifficultyUI(Difficutly.BEGINNER);
            main_Gui.difficultyImage.sprite = main_Gui.beginner;
        }
    }
    private void PreviousDifficulty()
    {
        // Cycles backward INTERMEDIATE → BEGINNER and RANKED → INTERMEDIATE; BEGINNER and any
        // other value wrap round to RANKED.
        if(gameController.ReturnDifficultyUI() == Difficutly.INTERMEDIATE)
        {
            gameController.SetDifficultyUI(Difficutly.BEGINNER);
            main_Gui.difficultyImage.sprite = main_Gui.beginner;
        }
        else if(gameController.ReturnDifficultyUI() == Difficutly.RANKED)
        {
            gameController.SetDifficultyUI(Difficutly.INTERMEDIATE);
            main_Gui.difficultyImage.sprite = main_Gui.intermediate;
        }
        else
        {
            gameController.SetDifficultyUI(Difficutly.RANKED);
            main_Gui.difficultyImage.sprite = main_Gui.ranked;
        }
    }
    private void InitToggles()
    {
        // Each toggle's state and sprite come from the saved setting, so the icon matches the
        // stored choice from launch.
        bool setUpSound = PlayerPrefs_Settings.LoadSoundSetUp();

        if (setUpSound)
        {
            main_Gui.sound_Toggle.isOn = true;
            main_Gui.sound_Toggle.GetComponent<Image>().sprite = main_Gui.soundIsOn;
        }
        else
        {
            main_Gui.sound_Toggle.isOn = false;
            main_Gui.sound_Toggle.GetComponent<Image>().sprite = main_Gui.soundIsOff;
        }

        bool setUpMusic = PlayerPrefs_Settings.LoadMusicSetUp();
        if (setUpMusic)
        {
            main_Gui.music_Toggle.isOn = true;
            main_Gui.music_Toggle.GetComponent<Image>().sprite = main_Gui.musicIsOn;
        }
        else
        {
            main_Gui.music_Toggle.isOn = false;
            main_Gui.music_Toggle.GetComponent<Image>().sprite = main_Gui.musicIsOff;
        }
    }
    private void HandleMusic(bool status)
    {
        if (status)
        {
            // Turning music on restores audio_Manager.backgroundMusicVolume instead of a fixed
            // value; turning it off sets the volume to 0. Either way the choice is saved for
            // InitToggles on the next launch.
            audio_Manager.SetBackGroundMusicVolume(audio_Manager.backgroundMusicVolume);
            main_Gui.music_Toggle.GetComponent<Image>().sprite = main_Gui.musicIsOn;
            PlayerPrefs_Settings.SaveMusicSetUp(true);
        }
        else
        {
            audio_Manager.SetBackGroundMusicVolume(0);
            main_Gui.music_Toggle.GetComponent<Image>().sprite = main_Gui.musicIsOff;
            PlayerPrefs_Settings.SaveMusicSetUp(false);
        }
    }
    private void HandleSound(bool status)
    {
        if (status)
        {
            // Sound is switched through the audio listener volume, 1 or 0, and the choice is saved
            // for the next launch.
            audio_Manager.SetAudioListernerVolume(1);
            main_Gui.sound_Toggle.GetComponent<Image>().sprite = main_Gui.soundIsOn;
            PlayerPrefs_Settings.SaveSoundSetUp(true);
        }
        else
        {
            audio_Manager.SetAudioListernerVolume(0);
            main_Gui.sound_Toggle.GetComponent<Image>().sprite = main_Gui.soundIsOff;
            PlayerPrefs_Settings.SaveSoundSetUp(false);
        }
    }
    private void Play()
    {
        // The menu difficulty is saved and then applied to the game itself; SaveGameOver and
        // SetGameOver later read the applied one through ReturnDifficulty.
        PlayerPrefs_Saves.SaveDifficulty(gameController.ReturnDifficultyUI());
        gameController.SetDifficulty(gameController.ReturnDifficultyUI());

        // Blocks further clicks on the menu while it fades; StartGame_CR makes it interactable
        // again once it is hidden.
        main_Gui.thisCanvasGroup.interactable = false;
        // Game_Gui makes the back key do nothing. No later step in this class changes the state
        // until Menu_CR sets CanQuit, so the back key also does nothing on the game-over screen.
        SetWhichGuiIsOpen(WhichGuiIsOpen.Game_Gui);
        // The name is set before spawning so the in-game label and playerAllReferences.displayName
        // are ready when play starts.
        SetPlayerName();
        SpawnPlayer();
    }
    private void PlayMultiPlayer()
    {
        if (PlayOffline)
        {
            // Loads the scene by name only when PlayOffline is set.
            SceneManager.LoadScene("MultiplayerScene");
        }
        else
        {
        }
    }
    private void SetPlayerName()
    {
        // Falls back to the menu title text. The typed name wins only if something is left after
        // TrimEnd, so "   " keeps the title, while "Sam " is used and saved as typed, trailing
        // space included.
        string playerName = main_Gui.titleText.text;

        if (!main_Gui.playerNameInput.text.TrimEnd().Equals(string.Empty))
        {
            playerName = main_Gui.playerNameInput.text;
            PlayerPrefs_Saves.SavePlayer_Name(playerName);
            PlayerPrefs.Save();
        }

        gameUi_Manager.game_Gui.playerNameText.text = playerName;
        gameController.playerAllReferences.displayName = playerName;
    }
    private void SpawnPlayer()
    {
        bool spawned = false;
        for (int tries = 0; !spawned && tries < GameValues_Manager.spawnTries; tries++)
        {
            // This loops until SetPlayer returns true, all within one frame, up to 100 times;
            // SetPlayer always moves the player, so the last spot is kept.
            spawned = gameValues_Manager.SetPlayer(gameController.playerAllReferences.snakeHead.gameObject);
        }

        // Runs whether or not any spawn try succeeded: the camera starts following the head, the
        // head is shown, and the body is reset before the fade begins.
        smoothCameraFollow.SetPlayer(gameController.playerAllReferences.snakeHead); //can be use for transform of the network players
        gameController.playerAllReferences.snakeHead.gameObject.SetActive(true);

        gameController.playerAllReferences.bodyPartsMovement.Reset();
        StartGame();
    }
    private void StartGame()
    {
        // The coroutine is stopped and started by name because StopCoroutine(string) only stops
        // coroutines that were started with a string; a second press restarts the fade from the
        // beginning.
        StopCoroutine("StartGame_CR");
        StartCoroutine("StartGame_CR");
    }
    private IEnumerator StartGame_CR()
    {
        float t = 0.0f;
        float lerpDuration = 0.4f;

        while(t < 1.0f)
        {
            // t climbs by deltaTime/0.4 each frame, so the fade lasts about 0.4 seconds; at 60
            // frames per second that is about 0.042 per frame, or some 24 frames. Mathf.Lerp
            // clamps t, so an overshoot past 1 still ends at alpha 0.
            t += Time.deltaTime / lerpDuration;
            main_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
            yield return null;
        }
        // Once the menu is hidden its alpha and interactable are restored, so it shows correctly
        // the next time it is activated.
        main_Gui.thisPanel.SetActive(false);
        main_Gui.thisCanvasGroup.interactable = true;
        main_Gui.thisCanvasGroup.alpha = 1.0f;

        // The game panel is activated at alpha 0 and then faded in over another 0.4 seconds.
        gameUi_Manager.game_Gui.thisPanel.SetActive(true);
        gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0.0f;
        t = 0.0f;
        lerpDuration = 0.4f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
            yield return null;
        }
    }


    public void LeaderBoards()
    {
        // Leaderboard display is handled entirely by alManager.
        alManager.ShowLeaderboards();
    }




    private void OpenInAppGui()
    {
        // Each Open/Close pair restarts its coroutine by name, so a repeated press starts the
        // transition over instead of running two copies.
        StopCoroutine("OpenInAppGui_CR");
        StartCoroutine("OpenInAppGui_CR");
    }
    private void CloseInAppGui()
    {
        StopCoroutine("CloseInAppGui_CR");
        StartCoroutine("CloseInAppGui_CR");
    }
    private IEnumerator OpenInAppGui_CR()
    {
        // Every panel switch below follows the same pattern. The state is set to Between so the
        // back key is ignored, the overlay fades in from alpha 0 over lerpDuration, the panels are
        // swapped while the overlay covers them, the overlay fades out and is hidden, and only
        // then is the new state set. Here each half takes 0.25 seconds.
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
        animation_Gui.thisPanel.SetActive(true);
        // The overlay is reset to alpha 0 because Loading_CR and earlier fades can leave it at 1.
        animation_Gui.thisCanvasGroup.alpha = 0.0f;

        float t = 0.0f;
        float lerpDuration = 0.25f;

        while(t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, t);
            yield return null;
        }

        main_Gui.thisPanel.SetActive(false);
        inApp_Gui.thisPanel.SetActive(true);
        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, t);
            yield return null;
        }

        animation_Gui.thisPanel.SetActive(false);
        // Setting the state last means a back press during the fade cannot close a panel that is
        // not fully shown yet.
        SetWhichGuiIsOpen(WhichGuiIsOpen.InApp_Gui);
    }
    private IEnumerator CloseInAppGui_CR()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
        animation_Gui.thisPanel.SetActive(true);
        animation_Gui.thisCanvasGroup.alpha = 0.0f;

        float t = 0.0f;
        float lerpDuration = 0.25f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, t);
            yield return null;
        }

        main_Gui.thisPanel.SetActive(true);
        inApp_Gui.thisPanel.SetActive(false);
        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, t);
            yield return null;
        }

        animation_Gui.thisPanel.SetActive(false);
        // Returning to the main menu brings back CanQuit, so the next back press quits.
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
    }
    private void OpenShopSelect()
    {
        // The percentages are refreshed before the panel opens, so purchases made since the last
        // visit show up.
        SetPercentTexts();
        StopCoroutine("OpenShopSelect_CR");
        StartCoroutine("OpenShopSelect_CR");
    }
    private void CloseShopSelect()
    {
        StopCoroutine("CloseShopSelect_CR");
        StartCoroutine("CloseShopSelect_CR");
    }
    private IEnumerator OpenShopSelect_CR()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
        animation_Gui.thisPanel.SetActive(true);
        animation_Gui.thisCanvasGroup.alpha = 0.0f;

        float t = 0.0f;
        float lerpDuration = 0.25f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, t);
            yield return null;
        }

        main_Gui.thisPanel.SetActive(false);
        shopSelect_Gui.thisPanel.SetActive(true);
        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, t);
            yield return null;
        }

        animation_Gui.thisPanel.SetActive(false);
        SetWhichGuiIsOpen(WhichGuiIsOpen.ShopSelect_Gui);
    }
    private IEnumerator CloseShopSelect_CR()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
        animation_Gui.thisPanel.SetActive(true);
        animation_Gui.thisCanvasGroup.alpha = 0.0f;

        float t = 0.0f;
        float lerpDuration = 0.25f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, t);
            yield return null;
        }

        main_Gui.thisPanel.SetActive(true);
        shopSelect_Gui.thisPanel.SetActive(false);
        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, t);
            yield return null;
        }
        animation_Gui.thisPanel.SetActive(false);
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
    }
    private void SetSelectedShop(ShopSelected tempShop)
    {
        // OpenShop runs first; its coroutine runs up to its first yield at once, and the scroll
        // views below are configured while the overlay is still fading in.
        OpenShop();
        // All three scroll views and category unlock buttons are hidden, then only the chosen
        // category's view is shown. maskScroll.content is pointed at it so scrolling moves that
        // grid.
        shop_Gui.scrollViewClassic.gameObject.SetActive(false);
        shop_Gui.scrollViewLegendary.gameObject.SetActive(false);
        shop_Gui.scrollViewHats.gameObject.SetActive(false);
        shop_Gui.unlockClassic.gameObject.SetActive(false);
        shop_Gui.unlockLegendary.gameObject.SetActive(false);
        shop_Gui.unlockHats.gameObject.SetActive(false);
        if (tempShop == ShopSelected.Classic)
        {
            shop_Gui.maskScroll.content = shop_Gui.scrollViewClassic;
            shop_Gui.scrollViewClassic.gameObject.SetActive(true);
            shop_Gui.title_Txt.text = "Classic";
        }
        else if (tempShop == ShopSelected.Legendary)
        {
            shop_Gui.maskScroll.content = shop_Gui.scrollViewLegendary;
            shop_Gui.scrollViewLegendary.gameObject.SetActive(true);
            shop_Gui.title_Txt.text = "Awesome";
        }
        else if (tempShop == ShopSelected.Hats)
        {
            shop_Gui.maskScroll.content = shop_Gui.scrollViewHats;
            shop_Gui.scrollViewHats.gameObject.SetActive(true);
            shop_Gui.title_Txt.text = "Stylish";
        }

        // With the all-players bundle owned, the category unlock buttons stay hidden whichever
        // category is open.
        if (!PlayerPrefs_Saves.LoadLockedPlayers())
        {
            shop_Gui.unlockClassic.gameObject.SetActive(false);
            shop_Gui.unlockLegendary.gameObject.SetActive(false);
            shop_Gui.unlockHats.gameObject.SetActive(false);
        }
    }
    private void SetPercentTexts()
    {
        // "F0" rounds to a whole number; 2 of 3 unlocked gives 66.67, shown as "67%".
        shopSelect_Gui.classicPercent_Txt.text = PercentUnlockedClassic().ToString("F0") + "%";
        shopSelect_Gui.legendaryPercent_Txt.text = PercentUnlockedLegendary().ToString("F0") + "%";
        shopSelect_Gui.hatsPercent_Txt.text = PercentUnlockedHats().ToString("F0") + "%";
    }

    private void OpenShop()
    {
        // The consumables text is refreshed before the shop fades in.
        SetConsumablesTexts();
        StopCoroutine("OpenShop_CR");
        StartCoroutine("OpenShop_CR");
    }
    private void CloseShop()
    {
        StopCoroutine("CloseShop_CR");
        StartCoroutine("CloseShop_CR");
    }
    private IEnumerator OpenShop_CR()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
        animation_Gui.thisPanel.SetActive(true);
        animation_Gui.thisCanvasGroup.alpha = 0.0f;

        float t = 0.0f;
        // Shop transitions use 0.3 seconds per half, slightly slower than the 0.25 used for the
        // in-app and shop-select panels.
        float lerpDuration = 0.3f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, t);
            yield return null;
        }

        main_Gui.thisPanel.SetActive(false);
        shop_Gui.thisPanel.SetActive(true);
        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, t);
            yield return null;
        }

        animation_Gui.thisPanel.SetActive(false);
        // Shop_Gui makes the back key call CloseShop, which returns to the main menu.
        SetWhichGuiIsOpen(WhichGuiIsOpen.Shop_Gui);
    }
    private IEnumerator CloseShop_CR()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
        animation_Gui.thisPanel.SetActive(true);
        animation_Gui.thisCanvasGroup.alpha = 0.0f;

        float t = 0.0f;
        float lerpDuration = 0.3f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, t);
            yield return null;
        }

        main_Gui.thisPanel.SetActive(true);
        shop_Gui.thisPanel.SetActive(false);
        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, t);
            yield return null;
        }
        animation_Gui.thisPanel.SetActive(false);

        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
    }
    /// <summary>
    /// Reached from Unlock_Selected when an already unlocked player is chosen; it returns from the
    /// shop to the main menu just as CloseShop does.
    /// </summary>
    private void CloseShopAfterSelect()
    {
        StopCoroutine("CloseShopAfterSelect_CR");
        StartCoroutine("CloseShopAfterSelect_CR");
    }
    private IEnumerator CloseShopAfterSelect_CR()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
        animation_Gui.thisPanel.SetActive(true);
        animation_Gui.thisCanvasGroup.alpha = 0.0f;

        float t = 0.0f;
        float lerpDuration = 0.3f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, t);
            yield return null;
        }

        main_Gui.thisPanel.SetActive(true);
        shop_Gui.thisPanel.SetActive(false);
        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, t);
            yield return null;
        }
        animation_Gui.thisPanel.SetActive(false);
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
    }
    private void OpenShopAfterUnlock()
    {
        StopCoroutine("OpenShopAfterUnlock_CR");
        StartCoroutine("OpenShopAfterUnlock_CR");
    }
    private IEnumerator OpenShopAfterUnlock_CR()
    {
        // After a purchase the shop is replaced by the unlock panel and its own camera, and the
        // back key then maps to CloseShopAfterUnlock.
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

        animation_Gui.thisPanel.SetActive(true);
        animation_Gui.thisCanvasGroup.alpha = 0.0f;

        float t = 0.0f;
        float lerpDuration = 0.3f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, t);
            yield return null;
        }
        // The unlock panel and its camera are switched on while the overlay is fully opaque, so
        // the swap is never seen.
        shopUnlock_Gui.thisPanel.SetActive(true);
        shopUnlock_Gui.unlockCamera.SetActive(true);
        shop_Gui.thisPanel.SetActive(false);

        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, t);
            yield return null;
        }
        animation_Gui.thisPanel.SetActive(false);
        SetWhichGuiIsOpen(WhichGuiIsOpen.ShopUnlock_Gui);
    }
    private void CloseShopAfterUnlock()
    {
        StopCoroutine("CloseShopAfterUnlock_CR");
        StartCoroutine("CloseShopAfterUnlock_CR");
    }
    private IEnumerator CloseShopAfterUnlock_CR()
    {
        // Leaves the unlock view for the main menu, not the shop, and turns the unlock camera off
        // together with the panel.
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);

        animation_Gui.thisPanel.SetActive(true);
        animation_Gui.thisCanvasGroup.alpha = 0.0f;

        float t = 0.0f;
        float lerpDuration = 0.3f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, t);
            yield return null;
        }

        shopUnlock_Gui.thisPanel.SetActive(false);
        shopUnlock_Gui.unlockCamera.SetActive(false);
        main_Gui.thisPanel.SetActive(true);
        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, t);
            yield return null;
        }

        animation_Gui.thisPanel.SetActive(false);
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
    }



    private void ShopClassic_Initialize()
    {
        //GET TOTAL NUMBER OF Classic PLAYERS IN THE ARRAY
        int numBtn = playerPrefs_Players.Players_SetUp.Length;

        //Assigning variables related to our ScrollView
        Vector2 viewSize = shop_Gui.scrollViewClassic.rect.size; //SIZE OF VIEW
        float totalY = 2 * Mathf.Abs(shop_Gui.btnY);             //TOTAL SIZE OF CONTENT
        int numBtn_Rows = numBtn;                                //NUMBER OF ROWS
        int btn_Columns = 3;                                     //NUMBER OF COLUMNS
        numBtn_Rows /= btn_Columns;                              //Dividing the number of Buttons with the number of columns to get the rows
        if ((numBtn % btn_Columns) == 0) numBtn_Rows -= 1;        //Matiching the numRows
        for (int i = 0; i < numBtn_Rows; ++i)
        {
            totalY += shop_Gui.btnDiffY;                         //Adding the TOTAL SIZE of EACH ROW in the ScrollView
        }
        // The content is never shorter than the visible area.
        if (totalY <= viewSize.y) totalY = viewSize.y;           //Making sure we don't scroll below or above the ends of the ScrollView content

        shop_Gui.scrollViewClassic.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, viewSize.x);
        shop_Gui.scrollViewClassic.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalY);

        // count_NumCol steps down one row every third button. For i = 3 it reaches 3, newPosY
        // becomes btnY - btnDiffY and posX returns to btn1PosX, starting the second row.
        int count_NumCol = 0;
        float posX = 0, newPosY = shop_Gui.btnY;

        //GETTING ALL PLAYERS
        for (int i = 0; i < numBtn; ++i)
        {
            if ((i % btn_Columns) == 0)
            {
                posX = shop_Gui.btn1PosX;
            }
            else if ((i % btn_Columns) == 1)
            {
                posX = shop_Gui.btn2PosX;
            }
            else if ((i % btn_Columns) == 2)
            {
                posX = shop_Gui.btn3PosX;
            }

            if (count_NumCol == btn_Columns)
            {
                newPosY -= shop_Gui.btnDiffY;
                count_NumCol = 0;
            }

            //SPAWNING PLAYER BUTTONS
            GameObject btnClone = Instantiate(shop_Gui.btn1_Row1.gameObject);
            btnClone.transform.SetParent(shop_Gui.scrollViewClassic.transform, true);
            btnClone.SetActive(true);
            btnClone.name = "Button " + playerPrefs_Players.Players_SetUp[i].columnName;

            //FIND COMPONENT IN CLONE
            Button tempButton = btnClone.GetComponent<Button>();
            // GetComponentsInChildren<Transform>(true) includes the clone itself at index 0 and
            // also inactive children, in hierarchy order. Indexes 1, 2 and 4 are therefore the
            // player image, the lock overlay and the price text only as long as the template's
            // child order stays the same.
            Image playerImage = btnClone.GetComponentsInChildren<Transform>(true)[1].gameObject.GetComponent<Image>();
            GameObject unLockItems = btnClone.GetComponentsInChildren<Transform>(true)[2].gameObject;
            TextMeshProUGUI unlockPriceText = btnClone.GetComponentsInChildren<Transform>(true)[4].gameObject.GetComponent<TextMeshProUGUI>();
            // The overlay is added at index i, so UnLockedImagesClassic stays parallel to
            // Players_SetUp.
            UnLockedImagesClassic.Add(unLockItems);

            //INITIALIZE VALUE
            PlayersSetUp tempValue = playerPrefs_Players.Players_SetUp[i];


            tempButton.onClick.AddListener(() => {
                Unlock_Selected(tempValue, unLockItems, unLockItems.GetComponent<Image>());
            }
            );

            //SET BUTTON VALUES
            playerImage.sprite = tempValue.shopSprite;
            // Only the exact strings "unlocked" and "locked" change the overlay; any other status
            // leaves it as the template had it.
            if (tempValue.status.Equals("unlocked"))
            {
                unLockItems.SetActive(false);
            }
            else if (tempValue.status.Equals("locked"))
            {
                unLockItems.SetActive(true);
            }
            unlockPriceText.text = "" + tempValue.price;

            //SET BUTTON SIZE OF CLONES
            RectTransform tempTransfrom = btnClone.GetComponent<RectTransform>();
            tempTransfrom.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, shop_Gui.btn_Size.x);                        //SET BUTTON SIZE
            tempTransfrom.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, shop_Gui.btn_Size.y);
            tempTransfrom.localPosition = new Vector3(posX, newPosY, 0);                                                       //SET BUTTON POSITION

            count_NumCol++;
        }
    }
    private void ShopLegendary_Initialize()
    {
        //GET TOTAL NUMBER OF Legendary PLAYERS IN THE ARRAY
        int numBtn = playerPrefs_Players.PlayersLegendary_SetUp.Length;

        //Assigning variables related to our ScrollView
        Vector2 viewSize = shop_Gui.scrollViewLegendary.rect.size; //SIZE OF VIEW
        float totalY = 2 * Mathf.Abs(shop_Gui.btnY);             //TOTAL SIZE OF CONTENT
        int numBtn_Rows = numBtn;                                //NUMBER OF ROWS
        int btn_Columns = 3;                                     //NUMBER OF COLUMNS
        numBtn_Rows /= btn_Columns;                              //Dividing the number of Buttons with the number of columns to get the rows
        if ((numBtn % btn_Columns) == 0) numBtn_Rows -= 1;        //Matiching the numRows
        for (int i = 0; i < numBtn_Rows; ++i)
        {
            totalY += shop_Gui.btnDiffY;                         //Adding the TOTAL SIZE of EACH ROW in the ScrollView
        }
        if (totalY <= viewSize.y) totalY = viewSize.y;           //Making sure we don't scroll below or above the ends of the ScrollView content

        shop_Gui.scrollViewLegendary.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, viewSize.x);
        shop_Gui.scrollViewLegendary.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalY);

        int count_NumCol = 0;
        float posX = 0, newPosY = shop_Gui.btnY;

        //GETTING ALL PLAYERS
        for (int i = 0; i < numBtn; ++i)
        {
            if ((i % btn_Columns) == 0)
            {
                posX = shop_Gui.btn1PosX;
            }
            else if ((i % btn_Columns) == 1)
            {
                posX = shop_Gui.btn2PosX;
            }
            else if ((i % btn_Columns) == 2)
            {
                posX = shop_Gui.btn3PosX;
            }

            if (count_NumCol == btn_Columns)
            {
                newPosY -= shop_Gui.btnDiffY;
                count_NumCol = 0;
            }

            //SPAWNING PLAYER BUTTONS
            GameObject btnClone = Instantiate(shop_Gui.btn1_Row1.gameObject);
            btnClone.transform.SetParent(shop_Gui.scrollViewLegendary.transform, true);
            btnClone.SetActive(true);
            btnClone.name = "Button " + playerPrefs_Players.PlayersLegendary_SetUp[i].columnName;

            //FIND COMPONENT IN CLONE
            Button tempButton = btnClone.GetComponent<Button>();
            Image playerImage = btnClone.GetComponentsInChildren<Transform>(true)[1].gameObject.GetComponent<Image>();
            GameObject unLockItems = btnClone.GetComponentsInChildren<Transform>(true)[2].gameObject;
            TextMeshProUGUI unlockPriceText = btnClone.GetComponentsInChildren<Transform>(true)[4].gameObject.GetComponent<TextMeshProUGUI>();
            UnLockedImagesLegendary.Add(unLockItems);

            //INITIALIZE VALUE
            PlayersSetUp tempValue = playerPrefs_Players.PlayersLegendary_SetUp[i];


            tempButton.onClick.AddListener(() => {
                Unlock_Selected(tempValue, unLockItems, unLockItems.GetComponent<Image>());
            }
            );

            //SET BUTTON VALUES
            playerImage.sprite = tempValue.shopSprite;
            if (tempValue.status.Equals("unlocked"))
            {
                unLockItems.SetActive(false);
            }
            else if (tempValue.status.Equals("locked"))
            {
                unLockItems.SetActive(true);
            }
            unlockPriceText.text = "" + tempValue.price;

            //SET BUTTON SIZE OF CLONES
            RectTransform tempTransfrom = btnClone.GetComponent<RectTransform>();
            tempTransfrom.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, shop_Gui.btn_Size.x);                        //SET BUTTON SIZE
            tempTransfrom.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, shop_Gui.btn_Size.y);
            tempTransfrom.localPosition = new Vector3(posX, newPosY, 0);                                                       //SET BUTTON POSITION

            count_NumCol++;
        }
    }
    private void ShopHats_Initialize()
    {
        //GET TOTAL NUMBER OF Hats PLAYERS IN THE ARRAY
        int numBtn = playerPrefs_Players.PlayersHats_SetUp.Length;

        //Assigning variables related to our ScrollView
        Vector2 viewSize = shop_Gui.scrollViewHats.rect.size; //SIZE OF VIEW
        float totalY = 2 * Mathf.Abs(shop_Gui.btnY);             //TOTAL SIZE OF CONTENT
        int numBtn_Rows = numBtn;                                //NUMBER OF ROWS
        int btn_Columns = 3;                                     //NUMBER OF COLUMNS
        numBtn_Rows /= btn_Columns;                              //Dividing the number of Buttons with the number of columns to get the rows
        if ((numBtn % btn_Columns) == 0) numBtn_Rows -= 1;        //Matiching the numRows
        for (int i = 0; i < numBtn_Rows; ++i)
        {
            totalY += shop_Gui.btnDiffY;                         //Adding the TOTAL SIZE of EACH ROW in the ScrollView
        }
        if (totalY <= viewSize.y) totalY = viewSize.y;           //Making sure we don't scroll below or above the ends of the ScrollView content

        shop_Gui.scrollViewHats.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, viewSize.x);
        shop_Gui.scrollViewHats.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalY);

        int count_NumCol = 0;
        float posX = 0, newPosY = shop_Gui.btnY;

        //GETTING ALL PLAYERS
        for (int i = 0; i < numBtn; ++i)
        {
            if ((i % btn_Columns) == 0)
            {
                posX = shop_Gui.btn1PosX;
            }
            else if ((i % btn_Columns) == 1)
            {
                posX = shop_Gui.btn2PosX;
            }
            else if ((i % btn_Columns) == 2)
            {
                posX = shop_Gui.btn3PosX;
            }

            if (count_NumCol == btn_Columns)
            {
                newPosY -= shop_Gui.btnDiffY;
                count_NumCol = 0;
            }

            //SPAWNING PLAYER BUTTONS
            GameObject btnClone = Instantiate(shop_Gui.btn1_Row1.gameObject);
            btnClone.transform.SetParent(shop_Gui.scrollViewHats.transform, true);
            btnClone.SetActive(true);
            btnClone.name = "Button " + playerPrefs_Players.PlayersHats_SetUp[i].columnName;

            //FIND COMPONENT IN CLONE
            Button tempButton = btnClone.GetComponent<Button>();
            Image playerImage = btnClone.GetComponentsInChildren<Transform>(true)[1].gameObject.GetComponent<Image>();
            GameObject unLockItems = btnClone.GetComponentsInChildren<Transform>(true)[2].gameObject;
            TextMeshProUGUI unlockPriceText = btnClone.GetComponentsInChildren<Transform>(true)[4].gameObject.GetComponent<TextMeshProUGUI>();
            UnLockedImagesHats.Add(unLockItems);

            //INITIALIZE VALUE
            PlayersSetUp tempValue = playerPrefs_Players.PlayersHats_SetUp[i];


            tempButton.onClick.AddListener(() => {
                Unlock_Selected(tempValue, unLockItems, unLockItems.GetComponent<Image>());
            }
            );

            //SET BUTTON VALUES
            playerImage.sprite = tempValue.shopSprite;
            if (tempValue.status.Equals("unlocked"))
            {
                unLockItems.SetActive(false);
            }
            else if (tempValue.status.Equals("locked"))
            {
                unLockItems.SetActive(true);
            }
            unlockPriceText.text = "" + tempValue.price;

            //SET BUTTON SIZE OF CLONES
            RectTransform tempTransfrom = btnClone.GetComponent<RectTransform>();
            tempTransfrom.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, shop_Gui.btn_Size.x);                        //SET BUTTON SIZE
            tempTransfrom.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, shop_Gui.btn_Size.y);
            tempTransfrom.localPosition = new Vector3(posX, newPosY, 0);                                                       //SET BUTTON POSITION

            count_NumCol++;
        }
    }

    private void Unlock_Selected(PlayersSetUp value, GameObject unLockItems, Image Unlock_Img)
    {
        bool change = false;
        // An unlocked entry is simply selected and the shop closes to the menu. A locked entry is
        // bought only if the stored consumables cover the price: with 250 stored and a price of
        // 300, 250 >= 300 fails, so the overlay flashes red and nothing is spent.
        if (value.status.Equals("unlocked"))
        {
            change = true;
            audio_Manager.PlayerSelect();
            CloseShopAfterSelect();
        }
        else if (value.status.Equals("locked"))
        {
            if (PlayerPrefs_Saves.LoadConsumables() >= value.price)//if we have enough points
            {

                // SaveConsumables is given -price here and positive amounts in SaveGameOver and
                // RewardedCompleted, so it is used as a change to the stored total rather than a
                // new total.
                PlayerPrefs_Saves.SaveConsumables(-value.price);
                PlayerPrefs_Players.UnLockPlayer(value.columnName);
                PlayerPrefs_Players.SaveSelectedPlayer_Name(value.columnName);
                unLockItems.SetActive(false);
                value.status = "unlocked"; //need to because first element in array is not updated by default
                change = true;
                //PLAY SOUND FOR UNLOCKING PLAYER******************************
                audio_Manager.PlayerBuy();
                // OpenPlayerShop shows the preview for the name just saved, then the unlock view
                // fades in to present it.
                OpenPlayerShop();
                OpenShopAfterUnlock();

            }
            else if (PlayerPrefs_Saves.LoadConsumables() < value.price)//if we don't have enough points
            {
                // Unlock_Img is the overlay's own Image, so the failed-buy flash plays on the lock
                // that was tapped.
                StartCoroutine(FailBuy_CR(Unlock_Img));
                audio_Manager.PlayerCancel();
            }
        }

        if (change)
        {
            // Shared by selecting and buying: the counter text is refreshed, the choice is saved,
            // and ChangePlayer swaps the in-game player to match.
            SetConsumablesTexts();
            PlayerPrefs_Players.SaveSelectedPlayer_Name(value.columnName);
            ChangePlayer();
        }
    }
    private IEnumerator FailBuy_CR(Image tempImage)
    {
        Color startColor = shop_Gui.failBuyStart;
        Color targetColor = shop_Gui.failBuyTarget;

        float t = 0.0f;
        // Two 0.1 second halves, start → target → start. Color.Lerp clamps t, so the image ends
        // exactly on the start color.
        float lerpDuration = 0.1f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            tempImage.color = Color.Lerp(startColor, targetColor, t);
            yield return null;
        }

        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            tempImage.color = Color.Lerp(targetColor, startColor, t);
            yield return null;
        }

    }

    private void InstatiatePlayersValues()
    {
        // Two empty root objects group the instantiated gameplay players and shop previews under
        // separate parents.
        GameObject GamePlayers = new GameObject();
        GamePlayers.name = "Game Players";
        GameObject ShopPlayers = new GameObject();
        ShopPlayers.name = "Shop Players";
        int temp = playerPrefs_Players.AllShopPlayers.Count;
        PlayersValues = new GamePlayerValues[temp];
        for (int i = 0; i < temp; ++i)
        {
            PlayersSetUp tempValue = playerPrefs_Players.AllShopPlayers[i];

            GameObject GameTemp = Instantiate(tempValue.player);
            GameTemp.name = tempValue.columnName;
            GameTemp.transform.parent = GamePlayers.transform;
            // Each gameplay instance has its first child switched off as soon as it is created.
            GameTemp.transform.GetChild(0).gameObject.SetActive(false);

            GameObject ShopTemp = Instantiate(tempValue.playerShop);
            ShopTemp.name = tempValue.columnName + " Shop";
            ShopTemp.transform.parent = ShopPlayers.transform;
            // Shop previews are parked at y = -1000 and switched off; OpenPlayerShop later shows
            // only the selected one.
            ShopTemp.transform.position = new Vector3(0, -1000, 0);
            ShopTemp.SetActive(false);

            GamePlayerValues tempPlayerValues = new GamePlayerValues();
            tempPlayerValues.columnName = tempValue.columnName;
            tempPlayerValues.player = GameTemp;
            tempPlayerValues.playerShop = ShopTemp;

            PlayersValues[i] = tempPlayerValues;
        }
    }
    /// <summary>
    /// Finds the saved player by columnName and hands its instance to gameController. If the name
    /// matches nothing, entry 0 is saved and used, so this needs at least one entry in
    /// AllShopPlayers; with none, PlayersValues[0] throws IndexOutOfRangeException.
    /// </summary>
    private void LoadSelectedPlayer()
    {
        string player = PlayerPrefs_Players.LoadSelectedPlayer_Name();
        bool playerFound = false;
        int tempCount = PlayersValues.Length;

        for (int i = 0; i < tempCount; ++i)
        {
            if (player.Equals(PlayersValues[i].columnName))
            {
                gameController.SetPlayerValues(PlayersValues[i].player.transform);
                playerFound = true;
                print("Player Found");
                break;
            }
        }

        if (!playerFound)
        {
            PlayerPrefs_Players.SaveSelectedPlayer_Name(PlayersValues[0].columnName);
            gameController.SetPlayerValues(PlayersValues[0].player.transform);
            print("Player Not Found");
        }
    }
    /// <summary>
    /// Same lookup and fallback as LoadSelectedPlayer, used after a shop choice to swap the
    /// gameplay player.
    /// </summary>
    private void ChangePlayer()
    {
        string player = PlayerPrefs_Players.LoadSelectedPlayer_Name();
        bool playerFound = false;
        int tempCount = PlayersValues.Length;
        for (int i = 0; i < tempCount; ++i)
        {
            if (player.Equals(PlayersValues[i].columnName))
            {
                gameController.SetPlayerValues(PlayersValues[i].player.transform);
                playerFound = true;
                break;
            }
        }

        if (!playerFound)
        {
            PlayerPrefs_Players.SaveSelectedPlayer_Name(PlayersValues[0].columnName);
            gameController.SetPlayerValues(PlayersValues[0].player.transform);
            print("No Player Found");
        }
    }
    private void OpenPlayerShop()
    {
        string player = PlayerPrefs_Players.LoadSelectedPlayer_Name();
        bool playerFound = false;
        int tempCount = PlayersValues.Length;

        // Every preview is switched off first, so at most one stays visible after the search
        // below.
        for (int i = 0; i < tempCount; ++i)
        {
            PlayersValues[i].playerShop.SetActive(false);
        }

        for (int i = 0; i < tempCount; ++i)
        {
            if (player.Equals(PlayersValues[i].columnName))
            {
                PlayersValues[i].playerShop.SetActive(true);
                playerFound = true;
                break;
            }
        }

        if (!playerFound)
        {
            PlayerPrefs_Players.SaveSelectedPlayer_Name(PlayersValues[0].columnName);
            PlayersValues[0].playerShop.SetActive(true);
            print("No Player Found");
        }
    }

    private float PercentUnlockedClassic()
    {
        int counter = 0;
        // An inactive overlay counts as unlocked. For 5 buttons with 2 overlays hidden the result
        // is 2 / 5 * 100 = 40. The float cast comes first so the division is not integer division,
        // which would give 0.
        for(int i = 0; i < UnLockedImagesClassic.Count; ++i)
        {
            if(UnLockedImagesClassic[i].activeSelf == false)
            {
                counter++;
            }
        }

        return (float)counter / UnLockedImagesClassic.Count * 100.0f;
    }
    private float PercentUnlockedLegendary()
    {
        int counter = 0;
        for (int i = 0; i < UnLockedImagesLegendary.Count; ++i)
        {
            if (UnLockedImagesLegendary[i].activeSelf == false)
            {
                counter++;
            }
        }

        return (float)counter / UnLockedImagesLegendary.Count * 100.0f;
    }
    private float PercentUnlockedHats()
    {
        int counter = 0;
        for (int i = 0; i < UnLockedImagesHats.Count; ++i)
        {
            if (UnLockedImagesHats[i].activeSelf == false)
            {
                counter++;
            }
        }

        return (float)counter / UnLockedImagesHats.Count * 100.0f;
    }

    /// <summary>
    /// Must run before SetGameOver so that the best-score text shown there already includes this
    /// run's score.
    /// </summary>
    public void SaveGameOver()
    {
        // Adds the consumables collected in this run to the stored total.
        PlayerPrefs_Saves.SaveConsumables(gameUi_Manager.Consumables);

        bool newBest = false;
        int score = gameUi_Manager.Score;

        if (gameController.ReturnDifficulty() == Difficutly.BEGINNER)
        {
            // Each difficulty keeps its own best score; the SaveBestScore calls return whether
            // this score became the new best, which shows or hides the HighScore badge.
            newBest = PlayerPrefs_Saves.SaveBestScoreBEGINNER(score);
        }
        else if (gameController.ReturnDifficulty() == Difficutly.INTERMEDIATE)
        {
            newBest = PlayerPrefs_Saves.SaveBestScoreINTERMEDIATE(score);
        }
        else if (gameController.ReturnDifficulty() == Difficutly.RANKED)
        {
            newBest = PlayerPrefs_Saves.SaveBestScoreRANKED(score);
            // Only ranked results are followed by alManager.Synchronize.
            alManager.Synchronize();
        }

        if (newBest)
        {
            gameOver_Gui.HighScore.SetActive(true);
        }
        else
        {
            gameOver_Gui.HighScore.SetActive(false);
        }

        // Writes the consumables and scores to disk at once.
        PlayerPrefs.Save();
    }
    public void SetGameOver()
    {
        // Interstitial scheduling and the rewarded-button check happen on every game over, before
        // the texts are filled.
        Interstitial_AdLogic();
        IsRewardedVideo_Available();
        if (gameController.ReturnDifficulty() == Difficutly.BEGINNER)
        {
            gameOver_Gui.bestScore_Txt.text = "Best  " + (PrettyScore.BeautifyScore(PlayerPrefs_Saves.LoadBestScoreBEGINNER()));
            gameOver_Gui.difficultyImage.sprite = gameOver_Gui.beginner;
        }
        else if (gameController.ReturnDifficulty() == Difficutly.INTERMEDIATE)
        {
            gameOver_Gui.bestScore_Txt.text = "Best  " + (PrettyScore.BeautifyScore(PlayerPrefs_Saves.LoadBestScoreINTERMEDIATE()));
            gameOver_Gui.difficultyImage.sprite = gameOver_Gui.intermediate;
        }
        else if (gameController.ReturnDifficulty() == Difficutly.RANKED)
        {
            gameOver_Gui.bestScore_Txt.text = "Best  " + (PrettyScore.BeautifyScore(PlayerPrefs_Saves.LoadBestScoreRANKED()));
            gameOver_Gui.difficultyImage.sprite = gameOver_Gui.ranked;
        }

        gameOver_Gui.score_Txt.text = "Score  " + (PrettyScore.BeautifyScore(gameUi_Manager.Score));
        // The score feeds gameOver_Gui.SetRewardNumber before the player can press the consumables
        // ad button.
        gameOver_Gui.SetRewardNumber(gameUi_Manager.Score);
    }
    public void GameOverBegin()
    {
        float lerpDuration = 0.5f;
        // Input is blocked at once; the DOTween fade over 0.5 seconds with InCirc easing calls
        // GameOverEnd only when it completes.
        gameUi_Manager.game_Gui.thisCanvasGroup.interactable = false;
        gameUi_Manager.game_Gui.thisCanvasGroup.DOFade(0.0f, lerpDuration).SetEase(Ease.InCirc).OnComplete(() => { GameOverEnd(); });
    }
    private void GameOverEnd()
    {
        SaveGameOver();
        SetGameOver();

        // The game panel is hidden only after its fade has finished, inside this completion
        // callback.
        gameUi_Manager.game_Gui.thisPanel.SetActive(false);

        float lerpDuration = 1.0f;
        float delay = 1.0f;
        gameOver_Gui.thisPanel.SetActive(true);
        gameOver_Gui.thisCanvasGroup.interactable = true;
        gameOver_Gui.thisCanvasGroup.alpha = 0.0f;
        // The game-over panel is active and interactable at once but invisible; after a 1 second
        // delay it fades in and shrinks from 1.2 to normal scale over 1 second, so it is fully
        // shown about 2 seconds after this call.
        gameOver_Gui.thisCanvasGroup.DOFade(1.0f, lerpDuration).SetDelay(delay).SetEase(Ease.OutCirc);
        gameOver_Gui.thisRect.localScale = Vector3.one * 1.2f;
        gameOver_Gui.thisRect.DOScale(Vector3.one, lerpDuration).SetDelay(delay).SetEase(Ease.OutCirc);
    }
    private void Restart()
    {
        // Clears the run's consumable counter and input state before respawning; the game-over
        // panel is blocked until RestartGame_CR restores it.
        gameUi_Manager.Consumables = 0;
        gameUi_Manager.game_Gui.joystick.joystickMovement.Reset();
        gameUi_Manager.game_Gui.boost.Reset();
   
        gameOver_Gui.thisCanvasGroup.interactable = false;


        SpawnPlayerRestart();
    }
    /// <summary>
    /// Same spawn steps as SpawnPlayer, but it ends in RestartGame, which fades out the game-over
    /// panel instead of the menu.
    /// </summary>
    private void SpawnPlayerRestart()
    {
        bool spawned = false;
        for (int tries = 0; !spawned && tries < GameValues_Manager.spawnTries; tries++)
        {
            spawned = gameValues_Manager.SetPlayer(gameController.playerAllReferences.snakeHead.gameObject);
        }

        smoothCameraFollow.SetPlayer(gameController.playerAllReferences.snakeHead); //can be use for transform of the network players
        gameController.playerAllReferences.snakeHead.gameObject.SetActive(true);

        gameController.playerAllReferences.bodyPartsMovement.Reset();
        RestartGame();
    }
    private void RestartGame()
    {
        StopCoroutine("RestartGame_CR");
        StartCoroutine("RestartGame_CR");
    }
    private IEnumerator RestartGame_CR()
    {
        float t = 0.0f;
        float lerpDuration = 0.4f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            gameOver_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
            yield return null;
        }
        gameOver_Gui.thisPanel.SetActive(false);
        gameOver_Gui.thisCanvasGroup.interactable = true;
        gameOver_Gui.thisCanvasGroup.alpha = 1.0f;

        gameUi_Manager.game_Gui.thisPanel.SetActive(true);
        gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0.0f;

        t = 0.0f;
        lerpDuration = 0.4f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
            yield return null;
        }
        // The ad buttons are re-enabled only after the fade, so the next game-over screen shows
        // them usable again.
        ResetAdButtons();
    }
    public void Menu()
    {
        // Going to the menu clears both the score and the consumables of the finished run.
        gameUi_Manager.Score = 0;
        gameUi_Manager.Consumables = 0;
        gameUi_Manager.game_Gui.joystick.joystickMovement.Reset();
        gameUi_Manager.game_Gui.boost.Reset();

        StopCoroutine("Menu_CR");
        StartCoroutine("Menu_CR");
    }   
    private IEnumerator Menu_CR()
    {
        animation_Gui.thisPanel.SetActive(true);

        float t = 0.0f;
        float lerpDuration = 0.3f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            // SmoothStep eases t at both ends; at t = 0.25 it gives 0.15625, so the overlay starts
            // slowly before covering the screen over 0.3 seconds.
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0.0f, 1, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return null;
        }
        gameOver_Gui.thisPanel.SetActive(false);
        main_Gui.thisPanel.SetActive(true);
        // The menu's alpha and interactable are forced back to their visible, clickable values
        // when it is shown.
        main_Gui.thisCanvasGroup.alpha = 1.0f;
        main_Gui.thisCanvasGroup.interactable = true;

        t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0.0f, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return null;
        }

        animation_Gui.thisPanel.SetActive(false);
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
        // CanQuit returns the back key to quitting, and the ad buttons are re-enabled for the next
        // game over.
        ResetAdButtons();

    }
    /// <summary>
    /// Called from RewardedCompleted after a revive ad. It resets the same run state as Restart but
    /// keeps the body through bodyPartsMovement.Revive instead of Reset.
    /// </summary>
    public void Revive()
    {
        gameUi_Manager.Consumables = 0;
        gameUi_Manager.game_Gui.joystick.joystickMovement.Reset();
        gameUi_Manager.game_Gui.boost.Reset();

        gameOver_Gui.thisCanvasGroup.interactable = false;

        SpawnPlayerRevive();
    }
    private void SpawnPlayerRevive()
    {
        bool spawned = false;
        for (int tries = 0; !spawned && tries < GameValues_Manager.spawnTries; tries++)
        {
            spawned = gameValues_Manager.SetPlayer(gameController.playerAllReferences.snakeHead.gameObject);
        }

        smoothCameraFollow.SetPlayer(gameController.playerAllReferences.snakeHead); //can be use for transform of the network players
        gameController.playerAllReferences.snakeHead.gameObject.SetActive(true);

        gameController.playerAllReferences.bodyPartsMovement.Revive();
        StopCoroutine("Revive_CR");
        StartCoroutine("Revive_CR");
    }
    /// <summary>
    /// Unlike RestartGame_CR this does not call ResetAdButtons, so the revive button dimmed by
    /// RewardedCompleted stays disabled on the next game-over screen until a restart or Menu resets
    /// it.
    /// </summary>
    private IEnumerator Revive_CR()
    {
        float t = 0.0f;
        float lerpDuration = 0.4f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            gameOver_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
            yield return null;
        }
        gameOver_Gui.thisPanel.SetActive(false);
        gameOver_Gui.thisCanvasGroup.interactable = true;
        gameOver_Gui.thisCanvasGroup.alpha = 1.0f;

        gameUi_Manager.game_Gui.thisPanel.SetActive(true);
        gameUi_Manager.game_Gui.thisCanvasGroup.interactable = true;
        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0.0f;

        t = 0.0f;
        lerpDuration = 0.4f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / lerpDuration;
            gameUi_Manager.game_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
            yield return null;
        }

    }




    /// <summary>
    /// The tutorial opens and closes instantly, with no overlay fade; the state change makes the
    /// back key close it.
    /// </summary>
    private void OpenTutorial()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Tutorial_Gui);
        tutorial_Gui.thisPanel.SetActive(true);
    }
    private void CloseTutorial()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
        tutorial_Gui.thisPanel.SetActive(false);
    }

    private void TargetTogglesGOs()
    {
        ResetTogglesGOs();
        // The saved tab is 0 for controls, 1 for upgrades and 2 for buffs; any other value leaves
        // all tabs hidden with their toggles dimmed.
        int targetTogglesGO = PlayerPrefs_Settings.LoadTutorialStartMenu();

        if(targetTogglesGO == 0)
        {
            tutorial_Gui.controlPanel.SetActive(true);
            tutorial_Gui.controlToggleCanvasGroup.alpha = 1.0f;

        }
        else if(targetTogglesGO == 1)
        {
            tutorial_Gui.upgradesPanel.SetActive(true);
            tutorial_Gui.upgradesToggleCanvasGroup.alpha = 1.0f;

        }
        else if(targetTogglesGO == 2)
        {
            tutorial_Gui.buffsPanel.SetActive(true);
            tutorial_Gui.buffsToggleCanvasGroup.alpha = 1.0f;
        }
    }
    private void ResetTogglesGOs()
    {
        tutorial_Gui.controlPanel.SetActive(false);
        tutorial_Gui.upgradesPanel.SetActive(false);
        tutorial_Gui.buffsPanel.SetActive(false);
        // Unselected toggles are dimmed to alpha 0.4 and the selected one is raised to 1.
        float tempAlpha = 0.4f;
        tutorial_Gui.controlToggleCanvasGroup.alpha = tempAlpha;
        tutorial_Gui.upgradesToggleCanvasGroup.alpha = tempAlpha;
        tutorial_Gui.buffsToggleCanvasGroup.alpha = tempAlpha;
    }

    private void ControlPanel(bool status)
    {
        // Only a toggle turning on does anything; the false event from a toggle turning off is
        // ignored, so the newly selected toggle alone sets the panels and saves the tab.
        if (status)
        {
            ResetTogglesGOs();
            tutorial_Gui.controlPanel.SetActive(true);
            tutorial_Gui.controlToggleCanvasGroup.alpha = 1.0f;
            PlayerPrefs_Settings.SaveTutorialStartMenu(0);
        }
    }
    private void UpgradesPanel(bool status)
    {
        if (status)
        {
            ResetTogglesGOs();
            tutorial_Gui.upgradesPanel.SetActive(true);
            tutorial_Gui.upgradesToggleCanvasGroup.alpha = 1.0f;
            PlayerPrefs_Settings.SaveTutorialStartMenu(1);
        }
    }
    private void BuffsPanel(bool status)
    {
        if (status)
        {
            ResetTogglesGOs();
            tutorial_Gui.buffsPanel.SetActive(true);
            tutorial_Gui.buffsToggleCanvasGroup.alpha = 1.0f;
            PlayerPrefs_Settings.SaveTutorialStartMenu(2);
        }
    }

    private void Loading()
    {
        StopCoroutine("Loading_CR");
        StartCoroutine("Loading_CR");
    }
    private IEnumerator Loading_CR()
    {
        // Every panel is activated, and all except the main menu are made fully transparent, for
        // loading_Gui.Loading_Delay seconds. Afterwards their alpha is set back to 1 and all of
        // them except the main menu are deactivated.
        main_Gui.thisPanel.SetActive(true);
        inApp_Gui.thisPanel.SetActive(true);
        gameUi_Manager.game_Gui.thisPanel.SetActive(true);
        shopSelect_Gui.thisPanel.SetActive(true);
        shop_Gui.thisPanel.SetActive(true);
        shopUnlock_Gui.thisPanel.SetActive(true);
        gameOver_Gui.thisPanel.SetActive(true);
        tutorial_Gui.thisPanel.SetActive(true);
        animation_Gui.thisPanel.SetActive(true);
        loading_Gui.thisPanel.SetActive(true);

        inApp_Gui.thisCanvasGroup.alpha = 0.0f;
        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 0.0f;
        shopSelect_Gui.thisCanvasGroup.alpha = 0.0f;
        shop_Gui.thisCanvasGroup.alpha = 0.0f;
        shopUnlock_Gui.thisCanvasGroup.alpha = 0.0f;
        gameOver_Gui.thisCanvasGroup.alpha = 0.0f;
        tutorial_Gui.thisCanvasGroup.alpha = 0.0f;
        animation_Gui.thisCanvasGroup.alpha = 0.0f;
        loading_Gui.thisCanvasGroup.alpha = 0.0f;

        yield return new WaitForSeconds(loading_Gui.Loading_Delay);

        inApp_Gui.thisCanvasGroup.alpha = 1.0f;
        gameUi_Manager.game_Gui.thisCanvasGroup.alpha = 1.0f;
        shopSelect_Gui.thisCanvasGroup.alpha = 1.0f;
        shop_Gui.thisCanvasGroup.alpha = 1.0f;
        shopUnlock_Gui.thisCanvasGroup.alpha = 1.0f;
        gameOver_Gui.thisCanvasGroup.alpha = 1.0f;
        tutorial_Gui.thisCanvasGroup.alpha = 1.0f;
        animation_Gui.thisCanvasGroup.alpha = 1.0f;
        loading_Gui.thisCanvasGroup.alpha = 1.0f;

        inApp_Gui.thisPanel.SetActive(false);
        gameUi_Manager.game_Gui.thisPanel.SetActive(false);
        shopSelect_Gui.thisPanel.SetActive(false);
        shop_Gui.thisPanel.SetActive(false);
        shopUnlock_Gui.thisPanel.SetActive(false);
        gameOver_Gui.thisPanel.SetActive(false);
        tutorial_Gui.thisPanel.SetActive(false);
        animation_Gui.thisPanel.SetActive(false);
        loading_Gui.thisPanel.SetActive(false);
    }

    /// <summary>
    /// Written only through SetWhichGuiIsOpen and read by Android_BackButton.
    /// </summary>
    private WhichGuiIsOpen whichGuiIsOpen { get; set; }
    private void SetWhichGuiIsOpen(WhichGuiIsOpen guiIsOpen)
    {
        whichGuiIsOpen = guiIsOpen;
    }
    private void Android_BackButton()
    {
        // Each state closes the panel it names; Between and Game_Gui are ignored so a fade or a
        // running game is not interrupted.
        switch (whichGuiIsOpen)
        {
            case WhichGuiIsOpen.Between:
                break;
            case WhichGuiIsOpen.CanQuit:
                Application.Quit();
                break;
            case WhichGuiIsOpen.InApp_Gui:
                CloseInAppGui();
                break;
            case WhichGuiIsOpen.Game_Gui:
                break;
            case WhichGuiIsOpen.ShopSelect_Gui:
                CloseShopSelect();
                break;
            case WhichGuiIsOpen.Shop_Gui:
                CloseShop();
                break;
            case WhichGuiIsOpen.ShopUnlock_Gui:
                CloseShopAfterUnlock();
                break;
            case WhichGuiIsOpen.Tutorial_Gui:
                CloseTutorial();
                break;
        }
    }

    /// <summary>
    /// Set by the revive and consumables buttons just before AdLogic runs.
    /// </summary>
    public LastPressed_AdButton Last_AdButton { get; set; }
    private void SetState_RewardedButtons(bool state)
    {
        if (state)
        {
            gameOver_Gui.revive_Btn.gameObject.SetActive(true);
            gameOver_Gui.consumables_Btn.gameObject.SetActive(true);
        }
        else
        {
            gameOver_Gui.revive_Btn.gameObject.SetActive(false);
            gameOver_Gui.consumables_Btn.gameObject.SetActive(false);
        }
    }
    public void ResetAdButtons()
    {
        // Brings both reward buttons back to full alpha and clickable after RewardedCompleted
        // dimmed them to alphaAdButtons.
        gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable = true;
        gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().alpha = 1.0f;
        gameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().interactable = true;
        gameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().alpha = 1.0f;
    }
    private void AdLogic()
    {
        // With ads switched off the reward is granted at once. Otherwise the first provider with a
        // ready video is used, Chartboost before Unity Ads; if neither has one, nothing happens.
        if (!PlayerPrefs_Saves.LoadCanShowAds())
        {
            RewardedCompleted();
            return;
        }

        if (chartboost_Manager.HasRewardedVideo())
        {
            chartboost_Manager.ShowRewardedVideo();
        }
        else if (unityAds_Manager.HasRewardedVideo())
        {
            unityAds_Manager.ShowRewardAds();
        }
    }
    public void IsRewardedVideo_Available()
    {
        // The reward buttons are shown when ads are switched off or when either provider has a
        // video ready, and hidden only when both lack one.
        if (!PlayerPrefs_Saves.LoadCanShowAds())
        {
            SetState_RewardedButtons(true);
            return;
        }

        bool chartboostHasRewarded = chartboost_Manager.HasRewardedVideo();
        bool unityAdsHasRewarded = unityAds_Manager.HasRewardedVideo();
        if (!chartboostHasRewarded && !unityAdsHasRewarded)
        {
            SetState_RewardedButtons(false);
        }
        else if (chartboostHasRewarded || unityAdsHasRewarded)
        {
            SetState_RewardedButtons(true);
        }
    }
    public void RewardedCompleted()
    {
        // Reached from either provider's rewarded event or directly from AdLogic. Only the button
        // that was used is dimmed and blocked: consumables add finalReward to the stored total,
        // and revive restarts play through Revive.
        if (Last_AdButton == LastPressed_AdButton.EarnConsumable)
        {
            CustomEventsManager.Send_VideoConsumables(gameOver_Gui.finalReward);
            gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable = false;
            gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().alpha = gameOver_Gui.alphaAdButtons;
            PlayerPrefs_Saves.SaveConsumables(gameOver_Gui.finalReward);
        }
        else if (Last_AdButton == LastPressed_AdButton.Revive)
        {
            CustomEventsManager.Send_VideoRevive();
            gameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().interactable = false;
            gameOver_Gui.revive_Btn.GetComponent<CanvasGroup>().alpha = gameOver_Gui.alphaAdButtons;
            Revive();
        }
        // Rechecks availability so the buttons hide if no further video is ready, then writes the
        // saved reward to disk.
        IsRewardedVideo_Available();
        PlayerPrefs.Save();
    }
    public void Interstitial_AdLogic()
    {
        // Nothing is counted or requested while ads are switched off.
        if (!PlayerPrefs_Saves.LoadCanShowAds()) { return; }

        roundsCounter++;

        // Both providers are asked to load an interstitial if they do not already hold one, so one
        // may be ready when ShowInterstitial_CR checks after its delay.
        if (!chartboost_Manager.HasInterstitial())
        {
            chartboost_Manager.CacheIntersitial();
        }

        if (!admob_Manager.HasInterstitial())
        {
            admob_Manager.RequestInterstitial();
        }

        // Showing resets both the round counter and the timer, so the next interstitial needs two
        // more game overs or another 300 seconds.
        if (roundsCounter >= roundsAds || (Time.time - lastTimeInterstitial) >= timeBetweenInterstitial)
        {
            StopCoroutine("ShowInterstitial_CR");
            StartCoroutine("ShowInterstitial_CR");
            roundsCounter = 0;
            lastTimeInterstitial = Time.time;
        }
    }

    private IEnumerator ShowInterstitial_CR()
    {
        // After the 1.2 second wait, Chartboost is used only outside the Google store, and AdMob
        // is the next choice. On the Google store with both loaded, AdMob shows; if neither is
        // ready, nothing is shown.
        yield return delay;
        bool chartboostHas = chartboost_Manager.HasInterstitial();
        bool admobHas = admob_Manager.HasInterstitial();

        if (chartboostHas && packagesManager.whichStore != App_Stores.Google)
        {
            chartboost_Manager.ShowInterstitial();
            yield break;
        }
        if (admobHas)
        {
            admob_Manager.ShowInterstitial();
            yield break;
        }
    }

    public void ShowBanner()
    {
    }
    public void HideBanner()
    {
    }
}
