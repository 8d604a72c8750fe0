// Stand-in for the Steam client (Steamworks.NET and its SteamManager script): in-memory achievements, callbacks raised at once.
using System.Collections.Generic;
using UnityEngine;

// Steam is always there and initialised.
public class SteamManager : MonoBehaviour
{
    public static bool Initialized => true;
}

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultInvalidParam = 8,
    }

    public enum EActivateGameOverlayToWebPageMode
    {
        k_EActivateGameOverlayToWebPageMode_Default = 0,
        k_EActivateGameOverlayToWebPageMode_Modal = 1,
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id) { m_SteamID = id; }
    }

    // A plain app's game id is its app id.
    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }

        public static explicit operator ulong(CGameID id) => id.m_GameID;
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
        public CSteamID m_steamIDUser;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    // Every live callback of a type gets each result of that type as soon as the client produces it.
    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> registered = new List<Callback<T>>();
        readonly DispatchDelegate func;

        Callback(DispatchDelegate func) { this.func = func; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var cb = new Callback<T>(func);
            registered.Add(cb);
            return cb;
        }

        public void Dispose() { registered.Remove(this); }

        internal static void Raise(T param)
        {
            // Handlers run synchronously inside the call that produced the result, unlike
            // Steamworks.NET, which holds them until SteamAPI.RunCallbacks.
            foreach (Callback<T> cb in registered.ToArray())
                cb.func(param);
        }
    }

    public static class SteamUtils
    {
        // Valve's public test app.
        public static AppId_t GetAppID() => new AppId_t(480);
    }

    public static class SteamUser
    {
        /// <summary>
        /// Always the same fixed ID, while Steam returns the signed-in user's.
        /// </summary>
        public static CSteamID GetSteamID() => new CSteamID(76561197960265728UL);
    }

    public static class SteamFriends
    {
        // No overlay to show.
        public static void ActivateGameOverlayToWebPage(string pchURL, EActivateGameOverlayToWebPageMode eMode = EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Default) { }
    }

    // Any achievement name is valid. As with the real client, achievements can be read and set only
    // once RequestUserStats has been answered (here: at once).
    public static class SteamUserStats
    {
        static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        static readonly List<string> unlockedSinceStore = new List<string>();
        static bool received;

        static ulong GameId => (ulong)new CGameID(SteamUtils.GetAppID());

        public static bool RequestUserStats(CSteamID steamIDUser)
        {
            received = true;
            Callback<UserStatsReceived_t>.Raise(new UserStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK, m_steamIDUser = steamIDUser });
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = received && achievements.TryGetValue(pchName, out bool a) && a;
            return received;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!received) return false;
            if (!(achievements.TryGetValue(pchName, out bool a) && a))
                unlockedSinceStore.Add(pchName);
            achievements[pchName] = true;
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!received) return false;
            // Only achievements can be cleared because this stub keeps no stats, whereas Steam
            // also resets every stat.
            if (bAchievementsToo) achievements.Clear();
            unlockedSinceStore.Clear();
            return true;
        }

        public static bool StoreStats()
        {
            if (!received) return false;
            string[] names = unlockedSinceStore.ToArray();
            unlockedSinceStore.Clear();
            foreach (string name in names)
                Callback<UserAchievementStored_t>.Raise(new UserAchievementStored_t { m_nGameID = GameId, m_rgchAchievementName = name });
            Callback<UserStatsStored_t>.Raise(new UserStatsStored_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            return true;
        }
    }
}
