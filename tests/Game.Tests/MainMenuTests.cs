/*
 * Drives the main menu through named buttons, the gamepad and touch, then checks what each action
 * leaves behind. The checks cover which panels exist in the scene, the music volume and language
 * in the save data and language manager, Steam achievements, and the active scene with the state
 * manager's difficulty and load flag. Tests may write save data before pressing anything, and
 * Restart is used where a value must survive the menu being built again.
 */
using System.IO;
using System.Linq;
using Host;
using Steamworks;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MainMenuTests : Scene
    {
        /// <summary>
        /// Returns the first object of type T in the loaded scenes, or null when there is none, so
        /// the tests use it as a shown-or-not check; by default inactive objects are not found.
        /// </summary>
        static T Shown<T>() where T : Object => Object.FindFirstObjectByType<T>();


        [Fact]
        public void StartingShowsTheStartPanel()
        {
            Assert.NotNull(Shown<StartPanel>());
            Assert.Null(Shown<OptionsPanel>());
            // On a plain start no listener is named Continue; ContinueLoadsTheSavedMatch gets one
            // only by saving a match and restarting.
            Assert.Null(Object.FindObjectsByType<InputListener>(FindObjectsSortMode.None).FirstOrDefault(l => l.name == "Continue"));
        }

        [Fact]
        public void OptionsChangeTheMusicVolumeAndLanguageAndKeepThemAfterARestart()
        {
            Press("Options");
            Assert.NotNull(Shown<OptionsPanel>());
            // Three steps up from the default 0.5 reach 0.8, so each press adds 0.1.
            Press("MusicUp");
            Press("MusicUp");
            Press("MusicUp");
            // 0.8 is stored a little over; the nearest step shows.
            Assert.Contains(Shown<OptionsPanel>().GetComponentsInChildren<TMPro.TMP_Text>(), t => t.text == "musicTran: 8");
            Press("Language");
            Press("Language_DE");
            Assert.Equal("DE", LanguageManager.Instance.GetTranslationLanguage());
            Wait(6f);

            Restart();
            var specs = GlobalHub.Instance.SaveSpecs;
            // Compared to three decimals, so a stored value slightly above 0.8 still passes after
            // the restart.
            Assert.Equal(0.8f, SaveManager.Instance.GetSaveData().GetFloat(specs.settings_musicVolume), 3);
            Assert.Equal("DE", LanguageManager.Instance.GetTranslationLanguage());
        }

        [Fact]
        public void AnotherLanguageShowsItsOwnTexts()
        {
            Press("Options");
            Press("Language");
            Press("Language_DE");
            // With German chosen, the same label carries a DE prefix, and at the untouched volume
            // it shows step 5.
            Assert.Equal("DE musicTran: 5", Shown<OptionsPanel>().GetComponentsInChildren<TMPro.TMP_Text>().Single(t => t.name == "MusicVolumeText").text);
        }

        [Fact]
        public void EscapeInTheOptionsGoesBackToTheStartPanel()
        {
            Press("Options");
            Program.KeyPress(Key.Escape);
            Wait(1f);
            Assert.NotNull(Shown<StartPanel>());
            Assert.Null(Shown<OptionsPanel>());
        }

        [Fact]
        public void TheGalleryOpensAnUnlockedPostcardAndRefusesALockedOne()
        {
            // Only postcard_1_1 is flagged, so the thumb of postcard_1_2 stays locked and pressing
            // it must open no PostcardPanel.
            SaveManager.Instance.GetSaveData().SetBool(GlobalHub.Instance.SaveSpecs.postacard_1_1, true);
            Press("Gallery");
            Press("Thumb_postcard_1_2");
            Assert.Null(Shown<PostcardPanel>());
            Press("Thumb_postcard_1_1");
            Assert.NotNull(Shown<PostcardPanel>());
        }

        [Fact]
        public void AnOpenPostcardPagesToItsNeighboursWithTheirOwnLabels()
        {
            var save = SaveManager.Instance.GetSaveData();
            save.SetBool(GlobalHub.Instance.SaveSpecs.postacard_1_1, true);
            save.SetBool(GlobalHub.Instance.SaveSpecs.postacard_1_2, true);
            Press("Gallery");
            Press("Thumb_postcard_1_1");
            Press("PostcardNext");
            // The label is fetched once and read again after paging back, so the panel rewrites
            // the same text object.
            var label = Shown<PostcardPanel>().GetComponentsInChildren<TMPro.TMP_Text>().Single(t => t.name == "PostcardLabel");
            Assert.Equal("postcard_1_2", label.text);
            Press("PostcardPrevious");
            Assert.Equal("postcard_1_1", label.text);
        }

        [Fact]
        public void AnAchievementWhoseFlagsAreSavedIsUnlockedOnSteam()
        {
            SaveManager.Instance.GetSaveData().SetBool(GlobalHub.Instance.SaveSpecs.progress_lightBeacon, true);
            SocialManager.Instance.CheckAchievements();
            // GetAchievement returns whether the query succeeded and reports the unlock state
            // through the out argument; for open_door only the unlock state is checked.
            Assert.True(SteamUserStats.GetAchievement("light_beacon", out bool beacon));
            Assert.True(beacon);
            SteamUserStats.GetAchievement("open_door", out bool door);
            Assert.False(door);
        }

        [Fact]
        public void TheGamepadMovesToAMenuButtonPressesItAndGoesBack()
        {
            // From the middle of the screen: up to Exit, left to Options.
            Assert.True(Program.Pad("Up"));
            Assert.True(Program.Pad("Left"));
            // Every Pad call must report the input as handled: A presses the focused Options
            // button and B backs out, and the one-second wait lets the panels switch.
            Assert.True(Program.Pad("A"));
            Assert.NotNull(Shown<OptionsPanel>());
            Assert.True(Program.Pad("B"));
            Wait(1f);
            Assert.Null(Shown<OptionsPanel>());
            Assert.NotNull(Shown<StartPanel>());
        }

        [Fact]
        public void ATapOnPlayOpensTheRegions()
        {
            // A touch press also switches the device manager's current input device to touch.
            Assert.True(Program.Press("Play", touch: true));
            Assert.NotNull(Shown<RegionsPanel>());
            Assert.Equal(BaseInputDevice.touch, DeviceManager.Instance.currentInputDevice);
        }

        [Fact]
        public void ARegionAndADifficultyStartANewGameInThatRegion()
        {
            Press("Play");
            Press("Region_forest_Listener");
            Press("Difficulty_HARD");
            Press("RegionPlay");
            Wait(8f);
            // The eight-second wait covers loading the level; loadFromFile false marks a new game,
            // unlike Continue.
            Assert.Equal("Level_forest", SceneManager.GetActiveScene().name);
            Assert.Equal(RegionDifficulty.HARD, StateManager.Instance.difficulty);
            Assert.False(StateManager.Instance.loadFromFile);
        }

        [Fact]
        public void ALockedRegionCantBeOpened()
        {
            Press("Play");
            Press("Region_ice_Listener");
            Assert.Null(Shown<RegionInfoPanel>());
            // A locked region neither opens its info panel nor becomes the selected region.
            Assert.Null(Shown<RegionsPanel>().selectedRegion);
        }

        [Fact]
        public void ContinueLoadsTheSavedMatch()
        {
            // Writes a forest match on EASY, then restarts so the menu is built with a saved match
            // and offers Continue.
            var saved = new MatchData_Level();
            saved.values.regionSpecId = Scenes.RegionSpecs().forest.Id;
            saved.values.difficulty = RegionDifficulty.EASY;
            new BaseMatchData<MatchData_Level>().SaveToDisk(saved);
            Restart();
            Press("Continue");
            Wait(8f);
            Assert.Equal("Level_forest", SceneManager.GetActiveScene().name);
            Assert.True(StateManager.Instance.loadFromFile);
            Assert.Equal(RegionDifficulty.EASY, StateManager.Instance.difficulty);
        }
    }
}
