/*
 * Serializable per-level state: run flags and timers, feature toggles, speed factors, resources,
 * unlocked upgrade levels and completed notifications, with helpers that mark and check
 * notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class LevelGameState
    {
        #region Fields

        // Flags

        public bool gameStarted;
        public float gameTime;

        public float tremorTime;
        public float calmTime;

        public bool battlePaused;
        public bool duelPaused;

        public float saveTime;
        public bool saveGame;

        public bool allowTremors;
        public bool allowHeists;
        public bool allowSiegers;
        public bool allowFires;
        public bool showExpeditionButton;
        public bool showNewWorkerButton;

        public float lastSpeedFactor = 1;
        public float speedFactor = 1;
        public float battleSpeedFactor = 1;
        public float duelSpeedFactor = 1;

        // Resources

        public ResourceSet resourceSet = new();
        public List<ResourceSpec> hudResources = new();

        // Upgrades

        public Dictionary<UpgradeSpec, int> upgradesUnlocked = new();

        // Notification

        public List<NotificationSpec> notificationsCompleted = new();

        #endregion

        #region Methods

        public void CompleteNotification(NotificationSpec notificationSpec)
        {
            // A null spec is ignored, so completing nothing changes no state.
            if (notificationSpec != null) { notificationsCompleted.AddUnique(notificationSpec); }
        }

        public bool IsNotificationCompleted(NotificationSpec notificationSpec)
        {
            // A null spec counts as completed, which fits CompleteNotification never storing null;
            // the membership check is a linear search of the list.
            return notificationSpec == null || notificationsCompleted.Contains(notificationSpec);
        }
        #endregion
    }
}
