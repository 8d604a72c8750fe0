using UnityEngine;

namespace Game
{
    public static class BaseUtilityAdvanced
    {
        #region Steam

        public static void OpenSteamURL(bool overlay)
        {
            try
            {
                if (overlay)
                {
                    Steamworks.SteamFriends.ActivateGameOverlayToWebPage("https://store.steampowered.com/app/YOUR_STEAM_APP_ID/Illuminaria/", Steamworks.EActivateGameOverlayToWebPageMode.k_EActivateGameOverlayToWebPageMode_Default);
                }
                else
                {
                    Application.OpenURL("steam://openurl/https://s.team/a/YOUR_STEAM_APP_ID");
                }
            }
            catch (System.Exception)
            {
                Debug.LogError($"Error opening Steam URL");
            }
        }

        #endregion
    }
}
