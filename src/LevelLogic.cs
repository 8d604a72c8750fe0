/*
 * Runs the lifecycle of a level scene. It initialises the logic components, then either restores a
 * saved match or starts a fresh one, and marks the game as started after a short intro. Other code
 * requests refreshes by raising flags on updateQueue; LateUpdate applies the time scale, advances
 * the clocks, runs the queued refreshes in a fixed order and autosaves. WinGame ends the match,
 * deletes its save and shows the victory panel after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public class LevelLogic : MonoBehaviour
    {
        private LevelHub Hub { get { return LevelHub.Instance; } }
        private GlobalHub GHub { get { return GlobalHub.Instance; } }

        /// <summary>
        /// Runtime toggles; Start resets all six to fixed values, overriding whatever was
        /// serialized.
        /// </summary>
        [HideInInspector]
        public bool freeResources;
        [HideInInspector]
        public bool focusOnMarker;
        [HideInInspector]
        public bool autoBuild;

        [HideInInspector]
        public bool showHud = true;
        [HideInInspector]
        public bool showHudDetails = true;
        [HideInInspector]
        public bool allowDance = true;

        /// <summary>
        /// Owned here and exposed to other code through LevelHub.State and LevelHub.UpdateQueue.
        /// </summary>
        [HideInInspector]
        public LevelGameState state = new LevelGameState();
        [HideInInspector]
        public UpdateQueue updateQueue = new UpdateQueue();

        private void Awake()
        {
            // Runs in Awake so the state manager is ready before any Start runs.
            StateManager.Instance.Init();
        }
        private void Start()
        {
            freeResources = false;
            focusOnMarker = true;
            autoBuild = false;
            showHud = true;
            showHudDetails = true;
            allowDance = true;

            Init();
        }

        private void Init()
        {
            Hub.mapLogic.Init();
            Hub.cavesLogic.Init();
            Hub.resourceLogic.Init();
            Hub.workerJobsLogic.Init();
            Hub.situationsLogic.Init();
            Hub.uiLogic.Init();

            Hub.upgradesLogic.Init();

            Hub.uiLogic.cameraLogic.worldProfile = Hub.configRegionPack.worldProfile;
            Hub.uiLogic.cameraLogic.caveProfile = Hub.configRegionPack.caveProfile;
            Hub.uiLogic.cameraLogic.bossProfile = Hub.configRegionPack.bossProfile;
            // Post-processing is refreshed only after all three profiles are assigned.
            Hub.uiLogic.cameraLogic.UpdatePostProcess();

            StopAllCoroutines();

            // LoadGameFromDisk returns true only when a save for this region has been loaded
            // successfully.
            if (LoadGameFromDisk())
            {
                Hub.cavesLogic.UnlockCaves(false, true);
                Hub.expeditionsLogic.UnlockExpeditions(false, true);

                // Raising every refresh flag makes the first LateUpdate rebuild caves, workers,
                // resources, HUD and visibility from the loaded data.
                updateQueue.allWorkers = true;
                updateQueue.caves = true;
                updateQueue.HUD = true;
                updateQueue.resources = true;
                updateQueue.visibility = true;
                updateQueue.unlock = true;

                StartCoroutine("LoadGameCoroutine");
            }
            else
            {
                foreach (ResourceSetElement resourceSetElement in Hub.configRegionPack.startItems.GetAll())
                {
                    Hub.State.resourceSet.Add(resourceSetElement.ResourceSpec, resourceSetElement.Quantity);
                }

                // Regions after the forest start with the energy and research resource upgrades
                // already unlocked.
                if (Hub.configRegionPack.regionSpec.regionFlag > RegionFlags.forest)
                {
                    Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourceEnergy, 1);
                    Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourceResearch, 1);
                }

                state.allowTremors = Hub.configRegionPack.allowTremors;
                state.allowHeists = Hub.configRegionPack.allowHeists;
                state.allowSiegers = Hub.configRegionPack.allowSiegers;
                state.allowFires = Hub.configRegionPack.allowFires;

                StartCoroutine("StartGameCoroutine");
            }

            // Runs on both paths, so entering the region is recorded for new and resumed matches
            // alike.
            SaveManager.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_enterRegion, true);
            SocialManager.Instance.CheckAchievements();
        }

        private IEnumerator StartGameCoroutine()
        {
            // Realtime waits ignore Time.timeScale, which LateUpdate sets to the speed factor or
            // to zero while paused; a fresh start waits 3.5 seconds in total before gameStarted is
            // set.
            yield return new WaitForSecondsRealtime(1f);
            Hub.uiLogic.FadePanel();
            yield return new WaitForSecondsRealtime(2f);

            Hub.cavesLogic.firstCave.UnlockCave(false);
            Hub.cavesLogic.firstCave.CreateInnerCave();

            yield return new WaitForSecondsRealtime(0.5f);
            Hub.cavesLogic.firstCave.SetGamepadImmediate();

            state.gameStarted = true;
            updateQueue.HUD = true;
            updateQueue.visibility = true;
        }

        /// <summary>
        /// A resumed match has a shorter intro of 1.5 real seconds and skips the first-cave unlock.
        /// </summary>
        private IEnumerator LoadGameCoroutine()
        {
            yield return new WaitForSecondsRealtime(1f);
            Hub.uiLogic.FadePanel();
            yield return new WaitForSecondsRealtime(0.5f);
            Hub.cavesLogic.firstCave.SetGamepadImmediate();

            state.gameStarted = true;
            updateQueue.HUD = true;
            updateQueue.visibility = true;
        }

        private void LateUpdate()
        {
            // Time.timeScale is set every frame, so speedFactor changes made elsewhere take effect
            // here, and pausing overrides them.
            Time.timeScale = StateManager.Instance.IsPaused() ? 0f : state.speedFactor;
            // Hub.DeltaTime is already scaled and is zero before the start, so gameTime counts
            // only played, speed-adjusted time.
            state.gameTime += Hub.DeltaTime;

            UpdateQueue();

            // Counts real seconds since the last save; a save is forced after 60 of them or
            // whenever saveGame is raised.
            state.saveTime += Hub.UnscaledDeltaTime;
            if (state.saveGame || state.saveTime > 60f)
            {
                SaveGameOnDisk();
            }
        }

        private void UpdateQueue()
        {
            // The snapshot decides which refreshes run this frame, and the live queue is cleared
            // so the same requests do not run again next frame.
            UpdateQueue copyQueue = updateQueue.Copy();
            updateQueue.Reset();

            updateQueue.caves = false;
            // Caves are updated every frame; the caves flag only picks the argument passed to
            // UpdateCaves.
            if (copyQueue.caves)
            {
                Hub.cavesLogic.UpdateCaves(true);
            }
            else
            {
                Hub.cavesLogic.UpdateCaves(false);
            }

            updateQueue.unlock = false;
            if (copyQueue.unlock)
            {
                Hub.cavesLogic.UnlockCaves(false, false);
                Hub.expeditionsLogic.UnlockExpeditions(false, false);
            }

            updateQueue.visibility = false;
            if (copyQueue.visibility)
            {
                Hub.cavesLogic.UpdateVisibility();
                Hub.expeditionsLogic.UpdateVisibility();
            }

            updateQueue.resources = false;
            if (copyQueue.resources)
            {
                Hub.resourceLogic.UpdateResources();
            }

            updateQueue.idleWorkers = false;
            updateQueue.allWorkers = false;
            // Either worker flag triggers the job update. The argument is true only when
            // allWorkers was requested, so idleWorkers on its own passes false.
            if (copyQueue.idleWorkers || copyQueue.allWorkers)
            {
                Hub.workerJobsLogic.UpdateWorkersJobs(copyQueue.allWorkers);
            }

            updateQueue.HUD = false;
            if (copyQueue.HUD)
            {
                Hub.uiLogic.UpdateHUD();
            }

            updateQueue.unitTargets = false;
            if (copyQueue.unitTargets)
            {
                Hub.unitsLogic.UpdateTargets();
            }
        }

        public void WinGame(Cave bossCave)
        {
            // Clearing gameStarted zeroes the hub's delta times and stops autosaving, and the
            // speed factor goes back to 1 for the victory pan.
            Hub.State.gameStarted = false;
            Hub.State.speedFactor = 1f;

            // Deleting the save keeps the finished match from being resumed.
            ClearGameFromDisk();

            Hub.unitsLogic.KillAllUnits();
            Hub.situationsLogic.RemoveAllSitutations();

            Hub.uiLogic.HidePanels();
            Hub.uiLogic.UpdateHUD();

            Hub.uiLogic.cameraLogic.VictoryPan(bossCave, bossCave.panPosition.transform.position);

            StartCoroutine("WinGameCoroutine");
        }
        private IEnumerator WinGameCoroutine()
        {
            // The 10-second realtime wait gives the victory camera pan time to play before the
            // panel appears.
            yield return new WaitForSecondsRealtime(10f);
            Hub.uiLogic.ShowVictoryPanel();
        }

        public void SaveGameOnDisk()
        {
            try
            {
                // Nothing is written before the game starts or after a win has cleared
                // gameStarted.
                if (state.gameStarted)
                {
                    // Timers are reset before the write, so a save that throws is retried at the
                    // next trigger rather than every frame.
                    state.saveTime = 0f;
                    state.saveGame = false;

                    MatchData_Level matchData = new MatchData_Level();
                    matchData.Save();

                    BaseMatchData<MatchData_Level> matchDataManager = new BaseMatchData<MatchData_Level>();
                    matchDataManager.SaveToDisk(matchData);
                }
            }
            catch (System.Exception ex)
            {
                BaseUtility.LogError(ex, $"Error saving Match Data on Level");
            }
        }
        private bool LoadGameFromDisk()
        {
            try
            {
                MatchData_Level matchData = null;
                // A save is read only when the state manager asks to load from file, or in the
                // editor with the global loadMatch option set.
                if (StateManager.Instance.loadFromFile || (Application.isEditor && GHub.ConfigGlobal.loadMatch))
                {
                    BaseMatchData<MatchData_Level> matchDataManager = new BaseMatchData<MatchData_Level>();
                    matchData = matchDataManager.LoadFromDisk();
                }
                if (matchData != null)
                {
                    // A save from another region is ignored, and the level starts fresh.
                    if (matchData.values.regionSpecId == Hub.configRegionPack.regionSpec.Id)
                    {
                        return matchData.Load();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A broken save is deleted and the scene is reloaded through the loading screen.
                // This call still returns false, so Init continues with a fresh start until the
                // reload happens.
                BaseUtility.LogError(ex, $"Error loading Match Data on Level");
                ClearGameFromDisk();
                StateManager.Instance.LoadWithLoadingScreen(SceneManager.GetActiveScene().name);
            }
            return false;
        }
        public void ClearGameFromDisk()
        {
            try
            {
                // Clearing loadFromFile stops the next scene load from trying to read the save
                // again.
                StateManager.Instance.loadFromFile = false;
                BaseMatchData<MatchData_Level> matchDataManager = new BaseMatchData<MatchData_Level>();
                matchDataManager.ClearFromDisk();
            }
            catch (System.Exception ex)
            {
                BaseUtility.LogError(ex, $"Error clearing Match Data on Level");
            }
        }
    }
}
