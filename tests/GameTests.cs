/*
 * Tests drive the game by sending text commands through Example.Command and then checking the game
 * state, the scene objects, the audio sources and the console output. Each test gets a fresh class
 * instance. Its constructor sends the console to a private writer and calls Example.Start, so the
 * MainMenu screen is shown before any command runs. Lines printed by analytics, ads and sounds are
 * counted to prove that something happened, and how many times. Helpers run command sequences,
 * find scene objects and reach the singletons shared across tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using State = GameManager.GameState;

// The engine stand-in is static state: one test at a time, each on a clean engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Holds only what this test's run printed, because Console.SetOut points at a new writer for
    /// each test instance.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Output must be redirected before Example.Start, or the "Home Screen" screen-view line
        // asserted in the first test would be lost.
        Console.SetOut(output);
        Example.Start();
    }

    /// <summary>
    /// Runs each command in order and returns only the status string from the last one. An empty
    /// call returns null.
    /// </summary>
    static string Do(params string[] lines)
    {
        string status = null;
        foreach (string line in lines) status = Example.Command(line);
        return status;
    }
    /// <summary>
    /// Escaping makes the text match literally, so a label such as "Stage 1 Played" is counted
    /// exactly and dots or slashes are not read as patterns.
    /// </summary>
    int Count(string text) { return Regex.Matches(output.ToString(), Regex.Escape(text)).Count; }
    static GameManager Game { get { return Singleton<GameManager>.Instance; } }
    /// <summary>
    /// Returns null when no object of that type is in the scene. The pause test relies on this to
    /// prove the level was unloaded.
    /// </summary>
    static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
    static SoundManager Sound { get { return SoundManager.Instance; } }

    static void PlayLevel1()
    {
        // Keeps the first animal, Horse, and the only unlocked level, so every gameplay test
        // starts from the same Level1 run.
        Do("MainMenu PlayBtnPressed", "CharacterSelection SelectBtnPressed", "Level1 PlayButtonPressed");
    }

    [Fact]
    public void StartShowsTheMainMenuWithMenuMusic()
    {
        Assert.StartsWith("state: MainMenu; menu: MainMenu;", Example.Status());
        Assert.True(Sound.mainMenuBGMAudioSource.isPlaying);
        Assert.False(Sound.playBGMAudioSource.isPlaying);
        Assert.Equal(1, Count("Analytics screen: Home Screen"));
    }

    [Fact]
    public void PlayOpensCharacterSelection()
    {
        Assert.StartsWith("state: CharacterSelection; menu: CharacterSelection; labels: Horse | Speed: 10 | Stamina: 100", Do("MainMenu PlayBtnPressed"));
    }

    [Fact]
    public void MoreFunOpensMoreAppsAndLogsCrossPromotion()
    {
        Do("MainMenu MoreFunBtnPressed");
        Assert.Equal(1, Count("Chartboost: more apps at Default"));
        Assert.Equal(1, Count("Analytics event: Cross Promotion / Click / More Fun Clicked / 0"));
    }

    [Fact]
    public void EscapeOnTheMainMenuQuits()
    {
        Do("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MainMenuShowsAnAdFromItsSecondVisitOn()
    {
        // Two seconds on the first visit show no interstitial. Coming back by Escape from
        // character selection counts as the second visit and shows exactly one.
        Do("wait 2");
        Assert.Equal(0, Count("interstitial"));
        Do("MainMenu PlayBtnPressed", "key Escape");
        Assert.Equal(State.MainMenu, Game.currentState);
        Assert.Equal(1, Count("Chartboost: interstitial at Default"));
    }

    [Fact]
    public void CharacterBrowsingWrapsShowsLabelsLockAndSounds()
    {
        Do("MainMenu PlayBtnPressed");
        // Next moves from Horse to Elephant. Three more presses wrap back to Horse, and Prev from
        // Horse wraps to the locked Giraffe.
        Assert.EndsWith("labels: Elephant | Speed: 11 | Stamina: 90", Do("CharacterSelection NextAnimalBtnPressed"));
        Do("CharacterSelection NextAnimalBtnPressed");
        // Each browse plays its own character sound once: Character_1, Character_2 and
        // Character_3.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "Character_1", "Character_2", "Character_3" }.Select(Count));
        Assert.EndsWith("labels: Horse | Speed: 10 | Stamina: 100", Do("CharacterSelection NextAnimalBtnPressed", "CharacterSelection NextAnimalBtnPressed", "CharacterSelection NextAnimalBtnPressed"));
        Assert.EndsWith("labels: Giraffe | Speed: 14 | Stamina: 60 | Locked", Do("CharacterSelection PrevAnimalBtnPressed"));
    }

    [Fact]
    public void SelectChoosesAnUnlockedAnimalAndRefusesALockedOne()
    {
        // Prev shows the locked Giraffe, so Select must leave the state at CharacterSelection.
        Do("MainMenu PlayBtnPressed", "CharacterSelection PrevAnimalBtnPressed", "CharacterSelection SelectBtnPressed");
        Assert.Equal(State.CharacterSelection, Game.currentState);
        Do("CharacterSelection NextAnimalBtnPressed", "CharacterSelection SelectBtnPressed");
        Assert.Equal("Horse", Game.selectedAnimal);
        Assert.Equal(State.LevelSelection, Game.currentState);
        Assert.Equal(1, Count("Analytics event: Gameplay / Select Character / Horse / 0"));
    }

    [Fact]
    public void UnlockCharacterStoresTheShownAnimalAndHidesItsLock()
    {
        Do("MainMenu PlayBtnPressed", "CharacterSelection PrevAnimalBtnPressed");
        // Unlocking saves a PlayerPrefs key named after the shown animal and clears "Locked" from
        // the labels straight away.
        Assert.DoesNotContain("Locked", Do("CharacterSelection unlockCharacter"));
        Assert.True(PlayerPrefs.HasKey("Giraffe"));
        Do("CharacterSelection SelectBtnPressed");
        Assert.Equal("Giraffe", Game.selectedAnimal);
    }

    [Fact]
    public void EscapeAndBackLeaveCharacterAndLevelSelection()
    {
        Do("MainMenu PlayBtnPressed", "key Escape");
        Assert.Equal(State.MainMenu, Game.currentState);
        Do("MainMenu PlayBtnPressed", "CharacterSelection SelectBtnPressed", "key Escape");
        Assert.Equal(State.CharacterSelection, Game.currentState);
        Assert.StartsWith("state: CharacterSelection; menu: CharacterSelection;", Do("CharacterSelection SelectBtnPressed", "LevelSelection BackBtnPressed"));
    }

    [Fact]
    public void LevelSelectionListsTheLevelsSortedWithTheirLocks()
    {
        string status = Do("MainMenu PlayBtnPressed", "CharacterSelection SelectBtnPressed");
        // Only Level 1 is unlocked at first. Each later level shows "Locked" between its name and
        // its orb goal.
        Assert.Contains("labels: Level 1 | Collect 5 Orbs | Level 2 | Locked | Collect 10 Orbs | Level 3 | Locked | Collect 15 Orbs", status);
        // The grid's Level children must come back ordered Level1 to Level5, and the count is also
        // saved as TotalLevels.
        Assert.Equal(new[] { "Level1", "Level2", "Level3", "Level4", "Level5" }, GameObject.FindGameObjectWithTag("ScrollViewGrid").GetComponentsInChildren<Level>().Select(l => l.gameObject.name));
        Assert.Equal(5, PlayerPrefs.GetInt("TotalLevels"));
    }

    [Fact]
    public void PlayingALevelLoadsItsGameplayAndLogsOnce()
    {
        // Level2 is still locked, so its play button leaves the state at LevelSelection.
        Do("MainMenu PlayBtnPressed", "CharacterSelection SelectBtnPressed", "Level2 PlayButtonPressed");
        Assert.Equal(State.LevelSelection, Game.currentState);
        Do("Level1 PlayButtonPressed");
        Assert.Equal("Level1", Game.selectedLevel);
        Assert.Equal(1, Count("Stage 1 Played"));
        Assert.Equal("1:01", Find<LevelController>().timeLbl.text);
        Do("LevelInformation closeLevelInformationPanel");
        Assert.True(Sound.playBGMAudioSource.isPlaying);
        // After failing and returning to the menus, a second run of Level1 logs "Stage 1 Played"
        // again but the first-time-user event only once.
        Do("MenuManager PushMenu GameFailure", "GameFailure MainMenuBtnPressed");
        PlayLevel1();
        Assert.Equal(2, Count("Stage 1 Played"));
        Assert.Equal(1, Count("Stage 1 First Time User"));
    }

    [Fact]
    public void LevelInformationShowsTheLevelAndClosingStartsTheCountdown()
    {
        PlayLevel1();
        // The labels show the level number, the orb goal of 5 and the time 1:01 while the
        // information panel stays open.
        Assert.StartsWith("state: LevelInformation; menu: GamePlay, LevelInformation; labels: 1 | 5 | 1:01;", Do("wait 2"));
        Do("LevelInformation closeLevelInformationPanel");
        // Closing the panel starts the countdown at about 60 seconds, checked with a 0.1
        // tolerance.
        Assert.InRange(Find<LevelController>().time, 59.9f, 60.1f);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        PlayLevel1();
        // The three seconds waited while paused must not be taken off the timer.
        Do("LevelInformation closeLevelInformationPanel", "GameManager PauseGame", "MenuManager PushMenu GamePause", "wait 3");
        Assert.InRange(Find<LevelController>().time, 59.9f, 60.1f);
        Do("GamePause ResumeBtnPressed");
        Assert.Equal(State.GamePlay, Game.currentState);
        // After resuming, the test expects the timer at about one second below 60.
        Assert.InRange(Find<LevelController>().time, 58.9f, 59.1f);
    }

    [Fact]
    public void MainMenuFromPauseReturnsToTheMenusUnpaused()
    {
        PlayLevel1();
        Do("LevelInformation closeLevelInformationPanel", "GameManager PauseGame", "MenuManager PushMenu GamePause", "GamePause MainMenuBtnPressed");
        Assert.StartsWith("state: MainMenu; menu: MainMenu;", Example.Status());
        // Leaving from pause must restore timeScale to 1 and unload the level, so Find returns
        // null.
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find<LevelController>());
    }

    [Fact]
    public void ReplayLoadsTheSameLevelAgain()
    {
        PlayLevel1();
        Do("LevelInformation closeLevelInformationPanel", "wait 5", "MenuManager PushMenu GameSuccess");
        // Replay shows the same Level1 information panel again, with goal 5 and time 1:01.
        Assert.StartsWith("state: LevelInformation; menu: GamePlay, LevelInformation; labels: 1 | 5 | 1:01;", Do("GameSuccess ReplayBtnPressed"));
    }

    [Fact]
    public void SuccessNextUnlocksAndPlaysTheNextLevelAfterAnAd()
    {
        PlayLevel1();
        Do("LevelInformation closeLevelInformationPanel", "MenuManager PushMenu GameSuccess");
        // Pushing the success menu shows one interstitial even before Next is pressed.
        Assert.Equal(1, Count("Chartboost: interstitial at Default"));
        // Next unlocks Level2 by saving its key and starts it with goal 10 and time 1:31.
        Do("GameSuccess NextBtnPressed", "wait 1");
        Assert.True(PlayerPrefs.HasKey("Level2"));
        Assert.Equal(1, Count("Stage 2 Played"));
        Assert.StartsWith("state: LevelInformation; menu: GamePlay, LevelInformation; labels: 2 | 10 | 1:31;", Example.Status());
        // Level5 is unlocked by hand so it can be played. Next after the last level returns to the
        // main menu.
        PlayerPrefs.SetInt("Level5", 1);
        Do("MenuManager PushMenu GameSuccess", "GameSuccess MainMenuBtnPressed", "MainMenu PlayBtnPressed", "CharacterSelection SelectBtnPressed", "Level5 PlayButtonPressed");
        Assert.StartsWith("state: MainMenu; menu: MainMenu;", Do("MenuManager PushMenu GameSuccess", "GameSuccess NextBtnPressed"));
    }

    [Fact]
    public void FailureLogsTheFailedStageAndShowsAnAd()
    {
        PlayLevel1();
        Do("LevelInformation closeLevelInformationPanel", "MenuManager PushMenu GameFailure");
        Assert.Equal(1, Count("Analytics event: Level Progression / Level Stats / Stage 1 Failed / 0"));
        Assert.Equal(1, Count("Chartboost: interstitial at Default"));
    }

    [Fact]
    public void AdsAreShownOnlyWhileOnAndForAStateWithASlot()
    {
        // The first call is made with ads off and must show nothing.
        Game.isAdShow = false;
        AdsManager.ShowGameStateAd(eGameStates.GAMEOVER);
        Game.isAdShow = true;
        // Removing the MAINMENU slot leaves only GAMEOVER able to show an interstitial.
        Find<AdsManager>().adNetworks.RemoveAll(a => a.showThisAdAt == eGameStates.MAINMENU);
        AdsManager.ShowGameStateAd(eGameStates.MAINMENU);
        Assert.Equal(0, Count("interstitial"));
        AdsManager.ShowGameStateAd(eGameStates.GAMEOVER);
        Assert.Equal(1, Count("interstitial"));
    }

    [Fact]
    public void MusicFollowsTheStateAndEffectsUseTheirSources()
    {
        // Gameplay switches from menu music to play music, and pause switches back.
        Game.ChangeGameStateTo(State.GamePlay);
        Assert.True(Sound.playBGMAudioSource.isPlaying);
        Assert.False(Sound.mainMenuBGMAudioSource.isPlaying);
        Game.ChangeGameStateTo(State.GamePause);
        Assert.False(Sound.playBGMAudioSource.isPlaying);
        Assert.True(Sound.mainMenuBGMAudioSource.isPlaying);
        Sound.PlaySFXClip((int)SoundManager.SoundClipName.Click, false, 1);
        // Index 0 is left out because one-shot clips play on the other sources.
        Assert.Contains(Sound.sfxAudioSource.Skip(1), s => s.isPlaying && s.clip.name == "Click");
        // The looping clip goes to source 0 as FastRunLoop. Asking twice prints "plays
        // FastRunLoop" only once.
        Sound.PlaySFXClip((int)SoundManager.SoundClipName.FastRun, true, 1);
        Sound.PlaySFXClip((int)SoundManager.SoundClipName.FastRun, true, 1);
        Assert.Equal("FastRunLoop", Sound.sfxAudioSource[0].clip.name);
        Assert.Equal(1, Count("plays FastRunLoop"));
        // StopAllRunningSFX silences every effect source but leaves the music playing.
        // StopAllSounds also stops the music.
        Sound.StopAllRunningSFX();
        Assert.DoesNotContain(Sound.sfxAudioSource, s => s.isPlaying);
        Assert.True(Sound.mainMenuBGMAudioSource.isPlaying);
        Sound.StopAllSounds();
        Assert.False(Sound.mainMenuBGMAudioSource.isPlaying);
    }

    [Fact]
    public void CameraTrailsThePlayerBehindAndAbove()
    {
        PlayLevel1();
        Transform player = Find<Player>().transform;
        // Rotating 90 degrees about y faces the player along +x. The camera should settle 6 units
        // behind (x = -4), 1.5 up and at the same z, to one decimal place.
        player.position = new Vector3(2, 0, 3);
        player.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Run(5);
        Vector3 camera = Find<SmoothFollowCSharp>().transform.position;
        Assert.Equal(-4, camera.x, 1);
        Assert.Equal(1.5, camera.y, 1);
        Assert.Equal(3, camera.z, 1);
    }

    [Fact]
    public void UIDirtyStateLastsTwoSecondsOfScaledTime()
    {
        Assert.True(Game.isUIStateDirty);
        // Three seconds while paused must not clear the dirty flag. Only scaled time after
        // UnPauseGame does, and 1.5 seconds is enough here.
        Game.PauseGame();
        Engine.Run(3);
        Assert.True(Game.isUIStateDirty);
        Game.UnPauseGame();
        Engine.Run(1.5f);
        Assert.False(Game.isUIStateDirty);
    }

    [Fact]
    public void SingletonMakesFindsAgainAndStopsWhenQuitting()
    {
        Player made = Singleton<Player>.Instance;
        Assert.Same(made, Find<Player>());
        // Destroy takes effect after a frame runs, so the next Instance call must build a new
        // Player.
        Object.Destroy(made.gameObject);
        Engine.Run(0.1f);
        Assert.NotSame(made, Singleton<Player>.Instance);
        // While the quitting flag is set, Instance returns null. The flag is static and shared
        // across tests, so it is reset afterwards.
        Singleton<Player>.applicationIsQuitting = true;
        Assert.Null(Singleton<Player>.Instance);
        Singleton<Player>.applicationIsQuitting = false;
    }
}
