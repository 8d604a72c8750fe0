// The main menu's start, regions and region info panels and the regions on the map.
using Game;
using UnityEngine;
using static Host.Wiring;

namespace Host
{
    public static partial class Scenes
    {
        static void RegionPanels(GameObject canvas, MainMenuLogic logic, MainMenuHub hub)
        {
            Set(logic, "startPanel", Add<StartPanel>(canvas, "StartPanel", true));
            Set(logic, "regionsPanel", Add<RegionsPanel>(canvas, "RegionsPanel", true));
        }
    }
}
