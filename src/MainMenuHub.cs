using UnityEngine;

namespace Game
{
    /// <summary>
    /// Storage point for references of classes related to the main menu.
    /// </summary>
    public class MainMenuHub : BaseSingleton<MainMenuHub>
    {
        [Header("Configs")]
        public ConfigMainMenu configMainMenu;
        [Header("Specs")]
        public PostcardSpecs postcardSpecs;
        public RegionSpecs regionSpec;
        [Header("Logics")]
        public Camera cam;
        public MainMenuCameraLogic cameraLogic;
        public MainMenuLogic mainMenuLogic;
    }
}
