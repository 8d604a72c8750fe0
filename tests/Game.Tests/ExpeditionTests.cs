/*
 * Plays Expedition_1 through the UI by pressing buttons by name and waiting, then checks map
 * state, resources, workers and stock. xUnit builds a new instance for every test, so each test
 * starts from the constructor's fresh match, with Cave_1 entered and its beacon lit. The helpers
 * run in a fixed order: OpenExpedition lays out supplies and items and opens the panel, SetOff
 * starts a short run, GoOn moves the party room by room, and Fight settles a battle. Stock, Map
 * and Spec are looked up again on every use, so they always read what Hub holds at that moment.
 */
using System.Linq;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ExpeditionTests : Scene
    {
        static ResourceSet Stock => Hub.State.resourceSet;
        /// <summary>
        /// Reached through the active canvas's expedition panel on each access, so it follows
        /// whatever map data that panel holds at the time.
        /// </summary>
        static ExpeditionMapData Map => Hub.uiLogic.activeCanvas.expeditionPanel.map.data;
        static ExpeditionSpec Spec => Hub.expeditionSpecs.expedition_1;


        // A new match: Cave_1 entered (its 4 workers come) and its beacon lit as the tile map lights it, which unlocks Expedition_1.
        public ExpeditionTests()
        {
            SceneManager.LoadNow("Level_forest");
            Wait(12f);
            Press("Cave_1");
            Wait(3f);
            Cave("Cave_1").LightBeacon(false);
        }

        // Supplies and tools lie on the cave's floor and items are in stock; then the expedition is opened on the map.
        static void OpenExpedition(int supply, int tools, params ItemSpec[] items)
        {
            var cave = Hub.cavesLogic.selectedCave;
            // Only empty tiles holding no resource are picked. The List indexer below throws if
            // fewer than supply + tools such tiles exist.
            var floor = cave.data.caveTiles.Cast<Tile>().Where(t => t.data.type == TileType.empty && !t.container.HasAnyResource()).ToList();
            // The first `supply` tiles get a supply and the next `tools` tiles get a tool. With
            // (5, 1), floor[0..4] take supplies and floor[5] a tool.
            for (int i = 0; i < supply + tools; i++) floor[i].container.PlaceResource(i < supply ? Hub.resourceSpecs.supply : Hub.resourceSpecs.tool);
            foreach (var item in items) Stock.Add(item.resourceSpec, 1);
            // Stock and tiles were changed directly, so the resources flag on Hub.UpdateQueue is
            // set for the next update to act on.
            Hub.UpdateQueue.resources = true;
            Press("Map");
            Wait(3f);
            Press("Expedition_1");
        }

        static void SetOff()
        {
            // Starts a short run with the most supplies and tools. The default workers and gear
            // are left as they are, which the weapon-picking test relies on.
            Press("ExpeditionShort");
            Press("ExpeditionSupplyMax");
            Press("ExpeditionToolsMax");
            Press("ExpeditionStart");
        }

        // Goes to the first room the party can reach, holding the given spec (the end room keeps its own).
        static void GoOn(ExpeditionRoomSpec spec = null)
        {
            // Takes the first connected room in Map.rooms order. First throws if no room is
            // reachable.
            var room = Map.rooms.First(r => r.IsConnectedToCurrentRoom());
            // Overwriting the spec before the press fixes what the room holds, whatever the
            // generated map put there.
            if (spec != null) room.data.roomSpec = spec;
            Press(room.name);
            Wait(1.5f);
            Assert.Equal(room, Map.currentRoom);
        }

        static void Fight()
        {
            Press("BattleAutoPlace");
            Press("BattleFight");
            // Polls up to 60 one-second waits and stops as soon as the state leaves ROOM_BATTLE. A
            // battle still running after that shows up as a wrong state in the caller's assertion.
            for (int i = 0; i < 60 && Map.state == ExpeditionMapState.ROOM_BATTLE; i++) Wait(1f);
        }

        [Fact]
        public void AnExpeditionSetsOffWithThePickedWorkersGearPotionsAndSupplies()
        {
            var (weapons, armors, potions) = (Hub.weaponSpecs, Hub.armorSpecs, Hub.potionSpecs);
            // Five supplies, no tools, and one of each of nine items in stock.
            OpenExpedition(5, 0, weapons.sword_1, weapons.bow_1, weapons.staff_1, armors.power_1, armors.defense_1, armors.speed_1, potions.boostPower, potions.boostSpeed, potions.revive);
            Assert.True(Hub.uiLogic.activeCanvas.expeditionPanel.gameObject.activeSelf);

            // Three workers come forward with the gear in stock; the third stays home and hands back his,
            // which the first takes instead of his own; the second potion is swapped.
            Press("ExpeditionShort");
            Press("WorkerSlot_3");
            Press("WorkerSlot_1_Weapon");
            Press("WeaponSelect_staff_1");
            Press("WeaponSelectConfirm");
            Press("WorkerSlot_1_Armor");
            Press("ArmorSelect_speed_1");
            Press("ArmorSelectConfirm");
            Press("PotionSlot_2");
            Press("PotionSelect_revive");
            Press("PotionSelectConfirm");
            Press("ExpeditionSupplyMax");
            Press("ExpeditionStart");

            // The staff and speed armour came from the third worker. Sword_1 and power_1, which
            // the first worker held before, go back to stock.
            Assert.Equal(new[] { (weapons.staff_1, armors.speed_1), (weapons.bow_1, armors.defense_1) }, Map.expeditionWorkers.Select(x => (x.weaponSpec, x.armorSpec)));
            Assert.Equal(new[] { potions.boostPower, potions.revive }, Map.expeditionPotions.Take(2).Select(x => x.potionSpec));
            // Cave_1 brought 4 workers and 2 left with the party, so 2 remain in the field.
            Assert.Equal(2, Hub.workersLogic.fieldWorkers.Count);
            // All five supplies laid on the cave floor go with the party, and none stay in stock.
            Assert.Equal(5, Map.resources.GetQuantity(Hub.resourceSpecs.supply));
            Assert.Equal(0, Stock.GetQuantity(Hub.resourceSpecs.supply));
            // Items the party took drop to 0. Those handed back or swapped out (sword_1, power_1,
            // boostSpeed) stay at 1.
            Assert.Equal(new[] { 1, 1, 1, 0, 0, 0 }, new ItemSpec[] { weapons.sword_1, armors.power_1, potions.boostSpeed, weapons.staff_1, armors.speed_1, potions.revive }
                .Select(i => Stock.GetQuantity(i.resourceSpec)));

            Assert.Equal(ExpeditionMapState.EXPEDITION_DESTINATION, Map.state);
            Assert.Equal(Map.startRoom, Map.currentRoom);
            Assert.Contains(Map.endRoom, Map.rooms);
            // No room on this map is a duel.
            Assert.All(Map.rooms, r => Assert.NotEqual(ExpeditionRoomType.duel, r.data.roomSpec.info.roomType));
        }

        [Fact]
        public void ClosingARunningExpeditionAsksWhetherToEndIt()
        {
            OpenExpedition(5, 0);
            SetOff();
            Press("ExpeditionClose");
            // Closing while the run is under way brings up an end panel rather than closing the
            // expedition panel.
            Assert.NotNull(Hub.uiLogic.activeCanvas.expeditionPanel.GetComponentInChildren<ExpeditionEndPanel>());
        }

        [Fact]
        public void ABattleWonGivesItsRewardALostOneTakesItsPenaltyAndAFallenPartyIsLost()
        {
            OpenExpedition(5, 0);
            SetOff();

            GoOn(Spec.rooms_battle[0]);
            Assert.Equal(ExpeditionMapState.ROOM_BATTLE, Map.state);
            Assert.True(Hub.uiLogic.expeditionBattleContainer.activeSelf);
            Fight();
            Assert.Equal(ExpeditionMapState.ROOM_SUCCESS, Map.state);
            // The win adds one scroll to the map's loot. One of the 5 supplies taken is gone after
            // this first room.
            Assert.Equal(1, Map.resources.GetQuantity(Hub.resourceSpecs.scroll));
            Assert.Equal(4, Map.resources.GetQuantity(Hub.resourceSpecs.supply));
            Press("DecisionYes");

            // Worn down to a last breath, the party loses the next battle.
            foreach (var worker in Map.expeditionWorkers) worker.health = 1f;
            GoOn(Spec.rooms_battle[0]);
            Fight();
            Assert.Equal(ExpeditionMapState.ROOM_FAILED, Map.state);
            Assert.Equal(0, Map.GetAliveWorkerCount());
            // The lost room takes supplies from 4 down to 2.
            Assert.Equal(2, Map.resources.GetQuantity(Hub.resourceSpecs.supply));

            // The first confirmation ends the failed room and leads to defeat. The next ones close
            // the defeat and summary screens.
            Press("DecisionYes");
            Assert.Equal(ExpeditionMapState.EXPEDITION_DEFEAT, Map.state);
            Press("DecisionYes");
            Press("ExpeditionSummaryContinue");
            Assert.False(Hub.uiLogic.activeCanvas.expeditionPanel.gameObject.activeSelf);
            // SetOff sent 3 of the 4 workers, and all were lost, so 1 is left.
            Assert.Single(Hub.workersLogic.fieldWorkers);
            Assert.Empty(Hub.workersLogic.expeditionWorkers);
            Assert.Equal(3, Stock.GetQuantity(Hub.resourceSpecs.scroll));
            // A defeat leaves the expedition UNLOCKED and does not mark it EXPLORED.
            Assert.Equal(ExpeditionStatus.UNLOCKED, Hub.expeditionsLogic.expeditions[0].status);
        }

        static ExpeditionBattle Battle => Hub.uiLogic.expeditionBattleContainer.GetComponentInChildren<ExpeditionBattle>();

        [Fact]
        public void ABattleWaitsForAUnitOnTheFieldAndOneIsPlacedByHandFromTheBench()
        {
            OpenExpedition(5, 0);
            SetOff();
            GoOn(Spec.rooms_battle[0]);
            // The unit is taken from the first bench slot before anything is placed, so its later
            // tile can be checked.
            var unit = Battle.battleGrid.bench[0].currentUnit;
            Press("BattleFight");
            // With no unit on the field, pressing fight does not start the battle.
            Assert.False(Battle.battleStarted);

            // Pressing a bench slot and then a tile moves that slot's unit onto the tile and off
            // the bench.
            Press("Bench_0");
            Press("Tile_1_0");
            Assert.Equal("Tile_1_0", unit.currentTile.name);
            Assert.False(unit.IsBenched());
            Press("BattleFight");
            Assert.True(Battle.battleStarted);
        }

        [Fact]
        public void EachWorkerTakesTheHighestLevelInStockAndAutoPlaceSetsBowsAndSwordsOnTheirRows()
        {
            var w = Hub.weaponSpecs;
            OpenExpedition(5, 0, w.sword_1, w.sword_3, w.bow_2);
            SetOff();
            // With sword_1, sword_3 and bow_2 in stock, the workers take them highest level first:
            // sword_3, bow_2, sword_1.
            Assert.Equal(new[] { w.sword_3, w.bow_2, w.sword_1 }, Map.expeditionWorkers.Select(x => x.weaponSpec));

            GoOn(Spec.rooms_battle[0]);
            Press("BattleAutoPlace");
            var grid = Battle.battleGrid;
            // Only friendly units are checked. The bow_2 holder must be on a bow tile, and every
            // other friendly unit on a sword tile.
            Assert.All(Battle.GetComponentsInChildren<ExpeditionBattleUnit>().Where(u => u.battleUnitSpec.friendly),
                u => Assert.Contains(u.currentTile, u.unitData.weaponSpec == w.bow_2 ? grid.autoPlaceBowTiles : grid.autoPlaceSwordTiles));
        }

        [Fact]
        public void TheRiskRoomsSliderSweepsThroughItsWindowAndItsStopDecides()
        {
            OpenExpedition(5, 0);
            SetOff();
            GoOn(Spec.rooms_risk[0]);
            var slider = Hub.uiLogic.activeCanvas.expeditionPanel.GetComponentInChildren<ExpeditionDesicionSlider>();
            Assert.NotNull(slider);
            bool inWindow = false;
            // Polls up to 60 waits of 0.05 s (3 s in all) until GetResult reports the slider
            // inside its window.
            for (int i = 0; i < 60 && !inWindow; i++)
            {
                Wait(0.05f);
                inWindow = slider.GetResult();
            }
            Assert.True(inWindow);

            Press("DecisionSlider");
            // Either outcome is accepted. Success is then checked to give 2 scrolls and failure
            // none.
            Assert.Contains(Map.state, new[] { ExpeditionMapState.ROOM_SUCCESS, ExpeditionMapState.ROOM_FAILED });
            Assert.Equal(Map.state == ExpeditionMapState.ROOM_SUCCESS ? 2 : 0, Map.resources.GetQuantity(Hub.resourceSpecs.scroll));
        }

        [Fact]
        public void AChestOpensAStoreSellsAndTheEndBringsTheWorkersAndLootHomeAndMarksTheExpeditionExplored()
        {
            var r = Hub.resourceSpecs;
            OpenExpedition(5, 0);
            SetOff();

            GoOn(Spec.rooms_chest[0]);
            // A chest first asks for a decision and only opens after DecisionYes.
            Assert.Equal(ExpeditionMapState.ROOM_DECISION, Map.state);
            Press("DecisionYes");
            Assert.Equal(ExpeditionMapState.ROOM_SUCCESS, Map.state);
            Assert.Equal(1, Map.resources.GetQuantity(r.relic));
            Press("DecisionYes");

            GoOn(Spec.rooms_store[0]);
            Press("DecisionYes");
            Assert.Equal(1, Map.resources.GetQuantity(r.potionReplenishHealth_1));
            // Buying one health potion leaves 2 supplies.
            Assert.Equal(2, Map.resources.GetQuantity(r.supply));
            Press("DecisionYes");
            // A second DecisionYes buys nothing more, and DecisionNo leaves the store for the map.
            Assert.Equal(1, Map.resources.GetQuantity(r.potionReplenishHealth_1));
            Press("DecisionNo");
            Assert.Equal(ExpeditionMapState.EXPEDITION_DESTINATION, Map.state);

            // No spec is given, so the end room keeps its own, and here it is the first one
            // reachable, as the completed state shows.
            GoOn();
            Assert.Equal(ExpeditionMapState.EXPEDITION_COMPLETED, Map.state);
            Press("DecisionYes");
            Press("ExpeditionSummaryContinue");
            Press("ExpeditionPostcardContinue");
            var expedition = Hub.expeditionsLogic.expeditions[0];
            Assert.Equal(ExpeditionStatus.EXPLORED, expedition.status);
            Assert.True(expedition.shortCompleted);
            // The 3 returning workers join the 1 left behind.
            Assert.Equal(4, Hub.workersLogic.fieldWorkers.Count);
            Assert.Empty(Hub.workersLogic.expeditionWorkers);
            // The relic and potion come home. The 2 supplies still on the map do not return to
            // stock.
            Assert.Equal(new[] { 1, 1, 3, 0 }, new[] { r.relic, r.potionReplenishHealth_1, r.scroll, r.supply }.Select(Stock.GetQuantity));
            Assert.False(Hub.uiLogic.activeCanvas.expeditionPanel.gameObject.activeSelf);
            Assert.True(SaveManager.Instance.GetSaveData().GetBool(GlobalHub.Instance.SaveSpecs.postacard_1_1));
        }

        [Fact]
        public void AToolDisarmsATrapAndATrapFacedBareHandedTakesItsPenalty()
        {
            var r = Hub.resourceSpecs;
            // Five supplies and one tool, so exactly one trap can be disarmed.
            OpenExpedition(5, 1);
            SetOff();
            Assert.Equal(1, Map.resources.GetQuantity(r.tool));

            GoOn(Spec.rooms_trap[0]);
            Press("DecisionTool");
            Assert.Equal(ExpeditionMapState.ROOM_SUCCESS, Map.state);
            // Disarming uses up the only tool, and supplies are 4 after this room.
            Assert.Equal((0, 4), (Map.resources.GetQuantity(r.tool), Map.resources.GetQuantity(r.supply)));
            Press("DecisionYes");

            GoOn(Spec.rooms_trap[0]);
            // With no tool left, facing the trap fails and supplies fall from 4 to 2.
            Press("DecisionYes");
            Assert.Equal(ExpeditionMapState.ROOM_FAILED, Map.state);
            Assert.Equal(2, Map.resources.GetQuantity(r.supply));
        }
    }
}
