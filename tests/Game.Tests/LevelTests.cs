using System.IO;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The level scene the start program builds, played through its buttons, tile presses and frames.
    // Cave_1's tile map (x right, y up): portal (4,2), beacon (7,6), metal wall (6,3), door (8,1), egg (8,7).
    public class LevelTests : Scene
    {
        static ResourceSpecs R => Hub.resourceSpecs;
        static Cave Cave1 => Hub.cavesLogic.firstCave;
        static Cave Cave2 => Cave("Cave_2");
        static Cave Cave3 => Cave("Cave_3");

        static int Count(ResourceSpec spec) => Hub.State.resourceSet.GetQuantity(spec);
        static Tile Tile(int x, int y) => Cave1.tileMap.GetTile(x, y);

        // A tap on a tile, then the build wall panel's confirm with the runs it offers.
        static void Wall(int x, int y)
        {
            Tile(x, y).GetComponentInChildren<LayerGuide>().Press(false);
            Wait(0.3f);
            Press("WallConfirm");
        }

        // A new match in the forest, past its intro, inside the first cave with its workers.
        static void Play()
        {
            SceneManager.LoadNow("Level_forest");
            Wait(4f);
            Press("Cave_1");
            Wait(2f);
        }

        // A new match in the region's level, inside the named cave (opened as its beacon would open it), whose layout shares the first's names.
        static void PlayCave(string name, string level = "Level_forest")
        {
            SceneManager.LoadNow(level);
            Wait(4f);
            Cave(name).UnlockCave(true);
            Press(name);
            Wait(2f);
        }

        // Walls of stone, then free ones after 10 s without stone: up to a minute of play.
        static void WaitForWalls()
        {
            for (int i = 0; i < 70 && Cave1.data.caveTiles.Cast<Tile>().Any(t => t != null && t.data.buildWall); i++) Wait(1f);
        }

        [Fact]
        public void ANewMatchStartsWithTheStartItemsAndTheFirstCaveExplored()
        {
            SceneManager.LoadNow("Level_forest");
            Wait(4f);
            Assert.Equal(1, Count(R.workerCore));
            Assert.Equal(2, Count(R.scroll));
            Assert.Equal(CaveStatus.EXPLORED, Cave1.data.status);
            Assert.Equal(new Vector2Int(10, 10), Cave1.data.tileMapSize);
            Assert.True(Tile(4, 2).data.isPortal);
            Assert.Equal(CaveStatus.LOCKED, Cave2.data.status);
            Assert.True(Hub.State.gameStarted);
        }

        [Fact]
        public void ALineOfWallsEnclosesAnAreaThatWorkersThenBuild()
        {
            Play();
            Wall(8, 3);
            Wall(8, 5);
            Assert.Empty(Cave1.data.areas);
            Wall(6, 5);
            var area = Assert.Single(Cave1.data.areas);
            Assert.Equal(new[] { Tile(7, 4) }, area.tiles);
            Assert.False(area.producing);

            WaitForWalls();
            Assert.True(Assert.Single(Cave1.data.areas).producing);
        }

        [Fact]
        public void AnAreaTaskOnTheEnclosedAreaGetsItsResourceMined()
        {
            Play();
            Wall(8, 3);
            Wall(8, 5);
            Wall(6, 5);
            Press("AreaMarker(Clone)");
            Press("AreaTask_crystal");
            Press("AreaTaskConfirm");
            Assert.Equal(Hub.areaTaskSpecs.crystal, Cave1.data.areas.Single().task);

            WaitForWalls();
            for (int i = 0; i < 30 && !Tile(7, 4).container.HasResource(R.crystal); i++) Wait(1f);
            Assert.True(Tile(7, 4).container.HasResource(R.crystal));
        }

        [Fact]
        public void ABoostedAreaShowsTheMinutesLeft()
        {
            Play();
            Wall(8, 3);
            Wall(8, 5);
            Wall(6, 5);
            Press("AreaMarker(Clone)");
            Press("AreaTaskPanelBoost");
            Assert.True(Cave1.data.areas.Single().boostedTime > 0f);
            Press("AreaMarker(Clone)");
            var time = Hub.uiLogic.activeCanvas.areaTasksPanel.GetComponentInChildren<BoostButton>().GetComponentInChildren<TMPro.TMP_Text>();
            Assert.Equal("02", time.text);
        }

        [Fact]
        public void BuyingAWorkerSpendsItsCost()
        {
            Play();
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourcePart);
            Hub.UpdateQueue.HUD = true;
            Wait(1f);
            Press("BuyWorker");
            Assert.Equal(5, Hub.workersLogic.GetTotalWorkerCount());
            Assert.Equal(0, Count(R.workerCore));
            Assert.Equal(3, Count(R.crystal));

            // Without a worker core the next one can't be paid.
            Press("BuyWorker");
            Assert.Equal(5, Hub.workersLogic.GetTotalWorkerCount());
            Assert.Equal(3, Count(R.crystal));
        }

        [Fact]
        public void AForgeBuiltOnItsMarkerRefinesStoneIntoSteel()
        {
            Play();
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.structureSteel);
            Press("ForgeMarker_1");
            Press("BuildForge_forgeSteel");
            Press("BuildForgeConfirm");
            var forge = Cave1.data.forgeMarkers.Single().builtForge;
            Assert.NotNull(forge);
            Assert.Equal(3, Count(R.crystal));
            Press("ForgeConfirm");
            Assert.Equal(Hub.forgeSpecs.steel, forge.forgeSpec);

            for (int i = 0; i < 20 && Count(R.steel) == 0; i++) Wait(1f);
            Assert.True(Count(R.steel) > 0);
            Assert.True(Count(R.stone) < 4);
        }

        // A forge is offered in its research's region and built once that is bought: the forest offers the steel and golem forges, and the steel
        // forge's confirm opens its research; in the ice, the first healing potion forged after the potion forge's research ends ice_forgePotions_1.
        [Fact]
        public void AForgeIsOfferedInItsRegionAndBuiltAfterItsResearch()
        {
            Play();
            Press("ForgeMarker_1");
            var canvas = Hub.uiLogic.activeCanvas;
            Assert.Equal(new[] { "BuildForge_forgeSteel", "BuildForge_forgeGolem" }, canvas.buildForgePanel.GetComponentsInChildren<InputListener>().Select(l => l.name).Where(n => n.StartsWith("BuildForge_")));
            Press("BuildForge_forgeSteel");
            Press("BuildForgeConfirm");
            Assert.Equal(Hub.upgradeSpecs.structureSteel, canvas.upgradePanel.selectedButton.upgradeSpec);
            Assert.Null(Cave1.data.forgeMarkers.Single().builtForge);
            Assert.Equal(4, Count(R.crystal));

            PlayCave("Cave_1", "Level_ice");
            Press("ForgeMarker_1");
            Press("BuildForge_smithPotions");
            Press("BuildForgeConfirm");
            Press("Upgrade_structurePotions_1");
            Press("UpgradeBuy");
            Press("UpgradeClose");
            Press("ForgeMarker_1");
            Press("BuildForge_smithPotions");
            Press("BuildForgeConfirm");
            Press("Forge_PotionReplenishHealth_1");
            Press("ForgeConfirm");
            Wait(3f);
            Assert.True(Count(R.potionReplenishHealth_1) > 0);
            Assert.True(Hub.State.IsNotificationCompleted(Hub.notificationSpecs.ice_forgePotions_1));
        }

        // The pointer left on the entered cave's shortcut shows the cave tooltip, an item for each forge marker of the cave.
        [Fact]
        public void AnEnteredCavesShortcutShowsTheCaveTooltipWithAnItemPerForgeMarker()
        {
            Play();
            Press("ShortcutButton(Clone)");
            var tooltip = Hub.uiLogic.activeCanvas.tooltipsPanel.GetComponentInChildren<TooltipVisualCave>();
            Assert.NotNull(tooltip);
            Assert.Equal(Cave1.data.forgeMarkers.Count, tooltip.GetComponentsInChildren<TooltipVisualCave_Forge>().Length);
        }

        // A drag up moves the camera down, off the forge marker at the top; a press on the cave tooltip's forge item brings the camera back to the marker
        // (as far as the cave's bounds let it) and closes the tooltip.
        [Fact]
        public void ADragMovesTheCameraAndTheCaveTooltipsForgeItemMovesItToItsMarker()
        {
            Play();
            var cam = Hub.uiLogic.cameraLogic.cam;
            float y = cam.transform.position.y;
            Assert.True(Program.Drag("Tile_2_2 Tile_2_6"));
            Assert.True(cam.transform.position.y < y - 1f, $"{cam.transform.position.y} from {y}");

            Press("ShortcutButton(Clone)");
            Wait(1f);
            Vector2 marker = Cave1.data.forgeMarkers[0].transform.position;
            Assert.False(BaseUtility.WorldPosInScreen(cam, marker));
            Press("TooltipVisualCave_Forge(Clone)");
            Wait(2f);
            Assert.True(BaseUtility.WorldPosInScreen(cam, marker), $"{cam.transform.position} from {marker}");
            Assert.Null(Hub.uiLogic.activeCanvas.tooltipsPanel.GetComponentInChildren<TooltipVisualCave>());
        }

        [Fact]
        public void LightingTheBeaconUnlocksTheNeighbouringCave()
        {
            Play();
            Wall(6, 2);
            Wall(6, 6);
            Assert.False(Cave1.data.hasBeaconFilled);

            WaitForWalls();
            Assert.True(Cave1.data.hasBeaconFilled);
            // The entrance is cleaned, then the neighbours unlock.
            for (int i = 0; i < 10 && Cave2.data.status == CaveStatus.LOCKED; i++) Wait(1f);
            Assert.Equal(CaveStatus.UNLOCKED, Cave2.data.status);
            Assert.Equal(CaveStatus.LOCKED, Cave("Cave_Boss").data.status);
            Assert.Equal(ExpeditionStatus.UNLOCKED, Hub.expeditionsLogic.expeditions.Single().status);
        }

        [Fact]
        public void APressOnTheMetalWallIsRefused()
        {
            Play();
            Press("Tile_6_3");
            Assert.False(Hub.uiLogic.activeCanvas.buildWallPanel.gameObject.activeInHierarchy);
        }

        [Fact]
        public void ATurretPressedInTheSecondCaveIsBuiltThere()
        {
            PlayCave("Cave_2");
            Press("Turret_1");
            Press("StructureConfirm");
            Assert.True(Cave2.data.structures.OfType<Turret>().Single(t => t.name == "Turret_1").built);
            Assert.False(Cave1.data.structures.OfType<Turret>().Single(t => t.name == "Turret_1").built);
        }

        // The overcharge is an upgrade of the ice.
        [Fact]
        public void TheOverchargeButtonOfABigTurretWithAJobOverchargesIt()
        {
            PlayCave("Cave_3", "Level_ice");
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.turretOvercharge);
            Press("BigTurret_1");
            Press("StructureConfirm");
            Press("Turret_ammo");
            Press("TurretConfirm");
            Press("Overcharge");
            Assert.True(Cave3.data.structures.OfType<Turret>().Single(t => t.name == "BigTurret_1").overchargeTime > 0f);
            Assert.False(Hub.uiLogic.activeCanvas.turretPanel.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheReactorsActionButtonShootsOnceItsFuelIsChosen()
        {
            PlayCave("Cave_3");
            // Entering Cave_2 first, as the tutorial does, opens the energy.
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourceEnergy);
            Press("Reactor");
            Press("Reactor_energy");
            Press("ReactorConfirm");
            Press("Action");
            Assert.True(Cave3.data.reactor.rechargeTime > 0f);
            Assert.False(Hub.uiLogic.activeCanvas.reactorPanel.gameObject.activeInHierarchy);
        }

        [Fact]
        public void InTheDemoTheBeaconThatUnlocksTheFourthCaveEndsTheDemo()
        {
            var config = GlobalHub.Instance.configGlobal;
            config.demoMode = true;
            try
            {
                Play();
                var errors = new System.Collections.Generic.List<System.Exception>();
                EngineLoop.onException = errors.Add;
                Cave1.LightBeacon(false);
                for (int i = 0; i < 10 && Cave2.data.status == CaveStatus.LOCKED; i++) Wait(1f);
                Assert.False(Hub.uiLogic.activeCanvas.demoEndPanel.gameObject.activeSelf);

                // Cave_2's beacon opens Cave_3 alone, Cave_3's opens Cave_4.
                var third = Cave("Cave_3");
                var fourth = Cave("Cave_4");
                foreach (var (cave, next) in new[] { (Cave2, third), (third, fourth) })
                {
                    Press("Map");
                    Wait(3f);
                    Press(cave.name);
                    Wait(3f);
                    Assert.False(Hub.uiLogic.activeCanvas.demoEndPanel.gameObject.activeSelf);
                    Assert.Equal(CaveStatus.LOCKED, fourth.data.status);
                    cave.LightBeacon(false);
                    for (int i = 0; i < 10 && next.data.status == CaveStatus.LOCKED; i++) Wait(1f);
                }
                for (int i = 0; i < 5 && !Hub.uiLogic.activeCanvas.demoEndPanel.gameObject.activeSelf; i++) Wait(1f);
                Assert.Equal(CaveStatus.UNLOCKED, fourth.data.status);
                Assert.True(Hub.uiLogic.activeCanvas.demoEndPanel.gameObject.activeSelf);
                Assert.Empty(errors);
            }
            finally
            {
                config.demoMode = false;
                EngineLoop.onException = null;
            }
        }

        [Fact]
        public void AnUpgradeBoughtUnlocksItsJob()
        {
            Play();
            Press("Turret_1");
            Press("StructureConfirm");
            var turret = Cave1.data.structures.OfType<Turret>().Single(t => t.name == "Turret_1");
            // Confirming a locked job opens its research instead.
            Press("Turret_bomb");
            Press("TurretConfirm");
            Assert.NotEqual(Hub.turretSpecs.bomb, turret.turretSpec);
            Press("Upgrade_resourceBomb");
            Press("UpgradeBuy");
            Assert.Equal(1, Count(R.scroll));
            Press("UpgradeClose");
            Press("Turret_1");
            Press("Turret_bomb");
            Press("TurretConfirm");
            Assert.Equal(Hub.turretSpecs.bomb, turret.turretSpec);
        }

        // Each region offers its own upgrades: in the forest the turret offers the forest's ammo alone and the ice's upgrades can't be pressed;
        // the ice starts with the forest's upgrades had and its own not.
        [Fact]
        public void ARegionOffersItsOwnUpgradesAndStartsWithThoseOfTheRegionsBefore()
        {
            Play();
            Press("Turret_1");
            Press("StructureConfirm");
            var canvas = Hub.uiLogic.activeCanvas;
            Assert.Equal(new[] { "Turret_ammo", "Turret_bomb" }, canvas.turretPanel.GetComponentsInChildren<InputListener>().Select(l => l.name).Where(n => n.StartsWith("Turret_")));
            Press("Turret_bomb");
            Press("TurretConfirm");
            Press("Upgrade_turretOvercharge");
            Assert.NotEqual(Hub.upgradeSpecs.turretOvercharge, canvas.upgradePanel.selectedButton?.upgradeSpec);
            Press("Upgrade_resourceBomb");
            Assert.Equal(Hub.upgradeSpecs.resourceBomb, canvas.upgradePanel.selectedButton.upgradeSpec);

            SceneManager.LoadNow("Level_ice");
            Wait(4f);
            Assert.True(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.resourceBomb));
            Assert.False(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.turretOvercharge));
        }

        [Fact]
        public void ADoorOpenedForItsCostFreesItsTile()
        {
            Play();
            Assert.True(Tile(8, 1).IsBlocked());
            Press("Door(Clone)");
            Press("DoorConfirm");
            Assert.True(Cave1.data.hasDoorOpened);
            Assert.False(Tile(8, 1).IsBlocked());
            Assert.Equal(3, Count(R.crystal));
        }

        [Fact]
        public void TheMatchSavedOnExitIsResumedWithItsResourcesAndCaves()
        {
            Play();
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourcePart);
            Hub.UpdateQueue.HUD = true;
            Wait(1f);
            Press("BuyWorker");
            Press("Door(Clone)");
            Press("DoorConfirm");
            Wall(6, 6);
            WaitForWalls();
            Assert.Equal(1, Count(R.stone));
            Press("Pause");
            Press("PauseExit");
            Wait(6f);
            Assert.True(File.Exists(Path.Combine(dataPath, "Match.dat")));

            Restart();
            Press("Continue");
            Wait(8f);
            Assert.True(StateManager.Instance.loadFromFile);
            Assert.Equal(0, Count(R.workerCore));
            Assert.Equal(2, Count(R.scroll));
            // The stone tiles emptied for the walls stay empty.
            Assert.Equal(1, Count(R.stone));
            Assert.Equal(5, Hub.workersLogic.GetTotalWorkerCount());
            Assert.True(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.resourcePart));
            Assert.Equal(CaveStatus.EXPLORED, Cave1.data.status);
            Assert.True(Cave1.data.hasDoorOpened);
            Assert.False(Tile(8, 1).IsBlocked());
            Assert.Equal(CaveStatus.LOCKED, Cave2.data.status);
        }

        // The material sheet: the wall's row with the wall's materials, then a row for each resource of the forest (none for a later region's, as the ice bomb),
        // with its materials or, for a resource that has none (an expedition's find), the expedition text.
        [Fact]
        public void TheMaterialSheetListsTheWallRowAndTheForestsResourceRows()
        {
            SceneManager.LoadNow("Level_forest");
            Wait(4f);
            Press("MaterialSheet");
            var rows = Hub.uiLogic.activeCanvas.materialSheetPanel.GetComponentsInChildren<MaterialSheetElement>();
            // A row's texts; a resource's name follows its emoji.
            string[] Texts(string row) => rows.Single(r => r.name == "MaterialRow_" + row).GetComponentsInChildren<TMP_Text>().Select(t => t.text.Split("  ").Last()).Where(t => t.Length > 0).ToArray();
            Assert.Equal(1 + R.GetList().Count(s => s.upgradeSpec == null || s.upgradeSpec.regionFlags == RegionFlags.forest), rows.Length);
            Assert.DoesNotContain(rows, r => r.name == "MaterialRow_iceBomb");
            Assert.Equal(new[] { "misc_wallNameTran", "stone", "1" }, Texts("wall"));
            Assert.Equal(new[] { "part", "crystal", "1", "stone", "1" }, Texts("part"));
            Assert.Equal(new[] { "scroll", "resource_expeditionsTran" }, Texts("scroll"));
        }

        // The upgrade panel's help button opens the help at upgrades; with a gamepad, RB steps from the upgrade panel to the inventory and Start closes it.
        [Fact]
        public void TheUpgradePanelsHelpButtonAndTheGamepadsTabs()
        {
            SceneManager.LoadNow("Level_forest");
            Wait(4f);
            // The upgrade button shows once the research upgrade is had.
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourceResearch);
            Hub.UpdateQueue.HUD = true;
            Wait(1f);
            var canvas = Hub.uiLogic.activeCanvas;
            Press("Upgrades");
            Press("ViewHelp_upgrades");
            Assert.Equal("<b>upgrades</b>", canvas.helpPanel.GetComponentsInChildren<HelpSegment>().Single().GetComponentInChildren<TMP_Text>().text.Split('\n')[0]);

            Press("Upgrades");
            Assert.True(Program.Pad("RB"));
            Assert.False(canvas.upgradePanel.gameObject.activeSelf);
            Assert.True(canvas.inventoryPanel.gameObject.activeSelf);
            Assert.True(Program.Pad("Start"));
            Assert.False(canvas.inventoryPanel.gameObject.activeSelf);
            Assert.False(canvas.upgradePanel.gameObject.activeSelf);
        }

        [Fact]
        public void PauseAndSpeedChangeTheTimeScale()
        {
            Play();
            Press("Pause");
            Assert.Equal(0f, Time.timeScale);
            Press("PauseContinue");
            Assert.Equal(1f, Time.timeScale);
            Press("Speed_2");
            Assert.Equal(2f, Time.timeScale);
            Press("Speed_0");
            Assert.Equal(0f, Time.timeScale);
            Press("Speed_0");
            Assert.Equal(2f, Time.timeScale);
        }
    }
}
