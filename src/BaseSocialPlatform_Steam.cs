/*
 * Connects the social hooks to Steamworks user stats. Start registers callbacks for stats
 * received, stats stored, achievement stored and overlay changes. Authenticate marks the platform
 * active once SteamManager reports initialization and mirrors that in the hub's connectedToSocials
 * flag. While active, Update requests the user's stats once. After valid stats arrive, whenever
 * storeStats is set, Update calls StoreStats each frame until it returns true. CheckAchievements
 * unlocks each Steam achievement whose save flags are all true and which is still locked, then
 * sets storeStats.
 */
using System;
using Steamworks;

using UnityEngine;

namespace Game
{
    public class BaseSocialPlatform_Steam : BaseSocialPlatform
    {
        /// <summary>
        /// Set after the first Authenticate, even a failed one, so StartSocials tries only once.
        /// </summary>
        protected bool socialsStarted;
        /// <summary>
        /// Latches to true once SteamManager is initialized; nothing here clears it.
        /// </summary>
        protected bool activated;
        protected CGameID gameId;
        /// <summary>
        /// Ensures RequestUserStats is sent only once after Start.
        /// </summary>
        protected bool requestedStats;
        /// <summary>
        /// True once a stats-received callback for this app reports OK; storing waits for it.
        /// </summary>
        protected bool statsValid;
        /// <summary>
        /// Marks a pending store; cleared only when StoreStats returns true.
        /// </summary>
        protected bool storeStats;
        /// <summary>
        /// Kept in fields so the created callback objects stay referenced for the component's
        /// lifetime.
        /// </summary>
        protected Callback<UserStatsReceived_t> userStatsReceived;
        protected Callback<UserStatsStored_t> userStatsStored;
        protected Callback<UserAchievementStored_t> userAchievementStored;
        protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

        protected virtual void Start()
        {
            // Exceptions during setup are caught and ignored, leaving gameId and the callbacks
            // unset.
            try
            {
                gameId = new CGameID(SteamUtils.GetAppID());
                userStatsReceived = Callback<UserStatsReceived_t>.Create(SteamOnUserStatsReceived);
                userStatsStored = Callback<UserStatsStored_t>.Create(SteamOnUserStatsStored);
                userAchievementStored = Callback<UserAchievementStored_t>.Create(SteamOnUserAchievementStored);
                m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(SteamOnGameOverlayActivated);
                requestedStats = false;
                statsValid = false;
            }
            catch
            {

            }
        }

        /// <summary>
        /// The callback runs only when activated; otherwise connectedToSocials is set false and the
        /// callback is dropped.
        /// </summary>
        protected virtual void Authenticate(Action callback = null)
        {
            try
            {
                if (!activated && SteamManager.Initialized)
                {
                    activated = true;
                }

                if (activated)
                {
                    GlobalHub.Instance.connectedToSocials = true;
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                }
                else
                {
                    GlobalHub.Instance.connectedToSocials = false;
                }
            }
            catch (Exception e)
            {
                Debug.Log("Error on Steam Authentication");
                Debug.Log(e.Message);
            }
            // Placed after the catch, so a thrown error still counts as started.
            socialsStarted = true;
        }

        protected virtual void Update()
        {
            if (activated)
            {
                if (!requestedStats)
                {
                    // Sent on the first active frame; the answer arrives through
                    // SteamOnUserStatsReceived.
                    SteamUserStats.RequestUserStats(SteamUser.GetSteamID());
                    requestedStats = true;
                }

                if (statsValid && storeStats)
                {
                    // A false return keeps storeStats true, so the store is retried next frame.
                    storeStats = !SteamUserStats.StoreStats();
                }
            }
        }

        protected virtual void SteamOnUserStatsReceived(UserStatsReceived_t callbackReceived)
        {
            // Ignores callbacks that arrive before activation or are for another app ID.
            if (!activated || (ulong)gameId != callbackReceived.m_nGameID)
            {
                return;
            }

            // Any non-OK result leaves statsValid false, which blocks storing.
            if (callbackReceived.m_eResult == EResult.k_EResultOK)
            {
                statsValid = true;
            }
        }

        protected virtual void SteamOnUserStatsStored(UserStatsStored_t callbackReceived)
        {
            if (!activated || (ulong)gameId != callbackReceived.m_nGameID)
            {
                return;
            }

            if (callbackReceived.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("StoreStats - success");
            }
            else if (callbackReceived.m_eResult == EResult.k_EResultInvalidParam)
            {
                Debug.Log("StoreStats - some failed to validate");
                // On InvalidParam, replays an OK stats-received callback for this app, which sets
                // statsValid true.
                var callback = new UserStatsReceived_t
                {
                    m_eResult = EResult.k_EResultOK,
                    m_nGameID = (ulong)gameId
                };
                SteamOnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + callbackReceived.m_eResult);
            }
        }
        protected virtual void SteamOnUserAchievementStored(UserAchievementStored_t callbackReceived)
        {
            if (!activated || (ulong)this.gameId != callbackReceived.m_nGameID)
            {
                return;
            }

            // Max progress 0 is treated as a full unlock; otherwise the callback reports progress.
            if (callbackReceived.m_nMaxProgress == 0)
            {
                Debug.Log("Achievement '" + callbackReceived.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log(string.Concat("Achievement '", callbackReceived.m_rgchAchievementName, "' progress callback (", callbackReceived.m_nCurProgress, "/", callbackReceived.m_nMaxProgress, ")"));
            }
        }
        protected virtual void SteamOnGameOverlayActivated(GameOverlayActivated_t pCallback)
        {
            // m_bActive is 0 when the overlay closes; opening is not logged.
            if (pCallback.m_bActive == 0)
            {
                Debug.Log("Steam Overlay has been closed");
            }
        }

        public override void StartSocials()
        {
            if (!socialsStarted)
            {
                // Passes no callback, so it only tries to connect.
                this.Authenticate(null);
            }
        }
        public override void CheckAchievements()
        {
            this.Authenticate(() =>
            {
                // Runs only after a successful Authenticate, so a check can also complete a
                // pending connection.
                foreach (var achievemnt in GlobalHub.Instance.achievementSpecs.GetList())
                {
                    bool isAchieved;
                    // Sets an achievement only when its save flags are met, GetAchievement finds
                    // steamId, and it is still locked; e.g. an unknown steamId makes
                    // GetAchievement return false, so it is skipped.
                    if(achievemnt.IsAchieved() && SteamUserStats.GetAchievement(achievemnt.steamId, out isAchieved) && !isAchieved)
                    {
                        SteamUserStats.SetAchievement(achievemnt.steamId);
                        // Storing is deferred to Update, which waits until stats are valid.
                        storeStats = true;
                    }
                }
            });
        }
    }
}
