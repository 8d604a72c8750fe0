/*
 * Stores level-wide state: the region id, the difficulty, the game and tremor timers, the allow
 * and show flags, the worker count, resource amounts, HUD resources, unlocked upgrades and
 * completed notifications. Save reads these from the hub's State, the workers logic and the
 * persistent StateManager. Load writes them back, mostly through the hub's logic objects, so
 * counts and resources are added to what the level already holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_Values
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public string regionSpecId = "";
        public RegionDifficulty difficulty = RegionDifficulty.NORMAL;
        public float gameTime = 0f;
        public float tremorTime = 0f;
        public float calmTime = 0f;
        public bool allowTremors = false;
        public bool allowHeists = false;
        public bool allowSiegers = false;
        public bool allowFires = false;
        public bool showExpeditionButton = false;
        public bool showNewWorkerButton = false;
        public int workerCount = 0;
        /// <summary>
        /// Keyed by spec Id. A second entry with the same Id makes Dictionary.Add throw, and Save
        /// then logs the exception and returns false.
        /// </summary>
        public Dictionary<string, int> resources = new Dictionary<string, int> ();
        public List<string> hudResources = new List<string> ();
        public Dictionary<string, int> upgradesUnlocked = new Dictionary<string, int> ();
        public List<string> notificationsCompleted = new List<string> ();

        public bool Save()
        {
            try
            {
                regionSpecId = Hub.configRegionPack.regionSpec.Id;
                difficulty = BasePersistentSingleton<StateManager>.Instance.difficulty;
                gameTime = Hub.State.gameTime;
                tremorTime = Hub.State.tremorTime;
                calmTime = Hub.State.calmTime;
                allowTremors = Hub.State.allowTremors;
                allowHeists = Hub.State.allowHeists;
                allowSiegers = Hub.State.allowSiegers;
                allowFires = Hub.State.allowFires;
                showExpeditionButton = Hub.State.showExpeditionButton;
                showNewWorkerButton = Hub.State.showNewWorkerButton;
                // Only the total count is kept, so individual workers are not recorded.
                workerCount = Hub.workersLogic.GetTotalWorkerCount();
                
                foreach (ResourceSetElement resource in Hub.State.resourceSet.GetAll())
                {
                    resources.Add(resource.ResourceSpec.Id, resource.Quantity);
                }
                foreach (ResourceSpec resource in Hub.State.hudResources)
                {
                    hudResources.Add(resource.Id);
                }
                foreach (var upgrade in Hub.State.upgradesUnlocked)
                {
                    upgradesUnlocked.Add(upgrade.Key.Id, upgrade.Value);
                }
                foreach (NotificationSpec notification in Hub.State.notificationsCompleted)
                {
                    notificationsCompleted.Add(notification.Id);
                }
                
                return true;
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_Values");
            }
            return false;
        }

        public bool Load()
        {
            try
            {
                // An exception in any step is logged and returns false, and the values assigned
                // before it stay applied.
                Hub.State.gameTime = gameTime;
                BasePersistentSingleton<StateManager>.Instance.difficulty = difficulty;
                Hub.State.tremorTime = tremorTime;
                // Adds 5 to the saved calm time, so a saved 12 loads as 17.
                Hub.State.calmTime = calmTime + 5f;
                Hub.State.allowTremors = allowTremors;
                Hub.State.allowHeists = allowHeists;
                Hub.State.allowSiegers = allowSiegers;
                Hub.State.allowFires = allowFires;
                Hub.State.showExpeditionButton = showExpeditionButton;
                Hub.State.showNewWorkerButton = showNewWorkerButton;
                
                // Passes the saved total to AddNewWorkers, which adds workers rather than setting
                // the count.
                Hub.workersLogic.AddNewWorkers(workerCount);
                // Saved amounts go through resourceSet.Add. Ids the hub no longer knows give a
                // null spec and are skipped, as are the HUD, upgrade and notification ids below.
                foreach (var resource in resources)
                {
                    ResourceSpec resourceSpec = Hub.resourceSpecs.Get(resource.Key);
                    if (resourceSpec != null)
                    {
                        Hub.State.resourceSet.Add(resourceSpec, resource.Value);
                    }
                }
                foreach (string resource in hudResources)
                {
                    ResourceSpec resourceSpec = Hub.resourceSpecs.Get(resource);
                    if (resourceSpec != null)
                    {
                        Hub.resourceLogic.AddToHudResources(resourceSpec);
                    }
                }
                foreach (var upgrade in upgradesUnlocked)
                {
                    UpgradeSpec upgradeSpec = Hub.upgradeSpecs.Get(upgrade.Key);
                    if (upgradeSpec != null)
                    {
                        // Each upgrade is unlocked with its stored value, taken from the Value
                        // that was saved beside its Id.
                        Hub.upgradesLogic.UnlockUpgrade(upgradeSpec, upgrade.Value);
                    }
                }
                foreach (string notification in notificationsCompleted)
                {
                    NotificationSpec notificationSpec = Hub.notificationSpecs.Get(notification);
                    if (notificationSpec != null)
                    {
                        Hub.State.CompleteNotification(notificationSpec);
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_Values");
            }
            return false;
        }
    }
}
