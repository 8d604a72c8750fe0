// The main menu's start, regions and region info panels and the regions on the map.
using System.Collections.Generic;
using Game;
using UnityEngine;
using static Host.Wiring;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the start panel, the regions panel with its info panel and difficulty buttons,
        /// and one Region per region spec, then turns on pressing for the menu camera.
        /// </summary>
        static void RegionPanels(GameObject canvas, MainMenuLogic logic, MainMenuHub hub)
        {
            var start = Add<StartPanel>(canvas, "StartPanel", true);
            Set(logic, "startPanel", start);
            Button(start.gameObject, "Play", start.PressPlay);
            // Of the start buttons, only Continue is kept, as a GameObject on the start panel.
            Set(start, "continueButton", Button(start.gameObject, "Continue", start.PressContinue).gameObject);
            Button(start.gameObject, "Gallery", start.PressGallery);
            Button(start.gameObject, "Options", start.PressOptions);
            Button(start.gameObject, "Exit", start.PressExit);
            // The version with its developer info, shown on the start panel.
            Set(logic, "versionText", Text(start.gameObject, "VersionText"));

            var regionsPanel = Add<RegionsPanel>(canvas, "RegionsPanel", true);
            Set(logic, "regionsPanel", regionsPanel);
            var mainGroup = Child(regionsPanel.gameObject, "MainGroup", true);
            Set(regionsPanel, "mainGroup", mainGroup);
            Button(mainGroup, "RegionsBack", regionsPanel.PressBack);

            // The info panel is a child of the regions panel, and each panel holds a reference to
            // the other.
            var info = Add<RegionInfoPanel>(regionsPanel.gameObject, "RegionInfoPanel", true);
            Set(regionsPanel, "regionInfoPanel", info);
            Set(info, "regionsPanel", regionsPanel);
            Set(info, "nameText", Text(info.gameObject, "NameText"));
            Set(info, "descriptionText", Text(info.gameObject, "DescriptionText"));
            // One button per difficulty, named by the enum value as in Difficulty_EASY, and stored
            // in the info panel field paired with it.
            foreach (var (field, difficulty) in new[] { ("easyButton", RegionDifficulty.EASY), ("normalButton", RegionDifficulty.NORMAL), ("hardButton", RegionDifficulty.HARD) })
            {
                // This uses the same capture pattern as the gallery thumbs: the lambda reads
                // button only after it has been set.
                RegionDifficultyButton button = null;
                var listener = Button(info.gameObject, "Difficulty_" + difficulty, () => button.Press());
                button = listener.gameObject.AddComponent<RegionDifficultyButton>();
                Set(button, "regionInfoPanel", info);
                Set(button, "regionDifficulty", difficulty);
                Set(button, "inputListener", listener);
                Fill(button);
                Set(info, field, button);
            }
            Button(info.gameObject, "RegionPlay", info.PressPlay);
            Button(info.gameObject, "RegionClose", info.PressClose);

            // A region on the map: pressed through its listener, whose filler is the region; its button on the regions panel.
            var regions = new List<Region>();
            var map = new GameObject("Map");
            int i = 0;
            foreach (var spec in hub.regionSpec.GetList())
            {
                // RegionNames is indexed in spec order, so it needs at least as many names as
                // there are region specs.
                string name = RegionNames[i];
                var region = Child(map, "Region_" + name).AddComponent<Region>();
                // Regions are laid out 4 apart starting at x -8: the first at -8, the second at
                // -4, the third at 0.
                region.transform.position = new Vector3(-8f + 4f * i, 0f, 0f);
                Set(region, "regionSpec", spec);
                // The listener sits at the region's position and names the region as its filler.
                var listener = WorldButton(region.gameObject, "Region_" + name + "_Listener", region.transform.position);
                Set(listener, "filler", region.gameObject);
                Set(listener, "hasEventFiller", true);
                Set(region, "inputListener", listener);
                var regionButton = Add<RegionButton>(mainGroup, "RegionButton_" + name, true);
                Set(regionButton, "regionsPanel", regionsPanel);
                Set(regionButton, "region", region);
                // zoomLeft is true for even indices: the first, third and fifth regions.
                Set(regionButton, "zoomLeft", i % 2 == 0);
                Fill(regionButton);
                Set(region, "regionButton", regionButton);
                Fill(region);
                regions.Add(region);
                i++;
            }
            Set(regionsPanel, "regions", regions);
            // The menu camera accepts presses with a move tolerance of 10 and a starting zoom of
            // 5.
            var camera = hub.cameraLogic;
            Set(camera, "canInteract", true);
            Set(camera, "canPress", true);
            Set(camera, "pressMoveTolerance", 10f);
            Set(camera, "zoomStart", 5f);
        }
    }
}
