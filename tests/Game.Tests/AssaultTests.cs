using System.Linq;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The assault in the boss cave: golems queued at the assault marker, bought and sent at the dark reactor; potions used on them.
    public class AssaultTests : Scene
    {


        static UnitSieger[] Golems(Cave cave) => cave.data.units.OfType<UnitSieger>().Where(u => u.data.unitSpec.friendly).ToArray();

        // A new game in the region's level with forest golems forged (lying on tiles of the first cave), entered into the boss cave once it is open.
        static Cave BossCave(int golems, string level = "Level_forest")
        {
            SceneManager.LoadNow(level);
            Wait(5f);
            var first = Hub.cavesLogic.firstCave;
            for (int x = 1; x <= golems; x++) first.tileMap.GetTile(x, 5).container.PlaceResource(Hub.resourceSpecs.golemForest);
            var boss = Hub.cavesLogic.caves.First(c => c.caveSpec == Hub.caveSpecs.cave_boss);
            boss.UnlockCave(true);
            Press(boss.name);
            Wait(2f);
            return boss;
        }

        [Fact]
        public void GolemsQueuedForTheirCostAreLaunchedAndWalkIntoTheDarkReactor()
        {
            var boss = BossCave(2);
            var stock = Hub.resourceSpecs.golemForest;
            Press("AssaultMarker");
            Press("AssaultSize_golem0");
            Press("AssaultSize_golem0");
            Press("AssaultSize_golem0");
            Assert.Equal(2, Hub.uiLogic.activeCanvas.assaultPanel.queue.GetUnits().Count);
            Assert.Equal(2, Hub.State.resourceSet.GetQuantity(stock));

            Press("AssaultStart");
            Wait(1.5f);
            Assert.Equal(0, Hub.State.resourceSet.GetQuantity(stock));
            var golems = Golems(boss);
            Assert.Equal(2, golems.Length);
            var reactor = boss.data.darkReactor;
            float before = golems[0].transform.position.x;
            Wait(1f);
            Assert.InRange(golems[0].transform.position.x, before + 0.5f, reactor.transform.position.x);

            for (int i = 0; i < 100 && Golems(boss).Length > 0; i++) Wait(0.1f);
            Assert.Empty(Golems(boss));
            Assert.True(reactor.health < reactor.GetMaxHealth());
        }

        // Golem potions are an upgrade of the ice.
        [Fact]
        public void APotionUsedOnAGolemChangesItsStatsAndIsSpent()
        {
            var boss = BossCave(1, "Level_ice");
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.golemPotions);
            Hub.State.resourceSet.Add(Hub.resourceSpecs.potionBoostPower, 1);
            Hub.UpdateQueue.HUD = true;
            Press("AssaultMarker");
            Press("AssaultSize_golem0");
            Press("AssaultStart");
            Wait(1f);
            var golem = Golems(boss).Single();
            float power = golem.data.currentStats.power;

            Press("Potion_boostPower");
            Press(golem.name);
            Assert.Equal(power + Hub.potionSpecs.boostPower.stats.power, golem.data.currentStats.power);
            Assert.Equal(0, Hub.State.resourceSet.GetQuantity(Hub.resourceSpecs.potionBoostPower));
        }

        // In the ice, a forest and an ice golem queued: the first dropped on the second's left goes after it, and a removed unit leaves the queue.
        [Fact]
        public void QueuedGolemsAreReorderedByADragAndRemovedByTheirButton()
        {
            BossCave(1, "Level_ice");
            Hub.cavesLogic.firstCave.tileMap.GetTile(2, 5).container.PlaceResource(Hub.resourceSpecs.golemIce);
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourceGolemIce);
            Press("AssaultMarker");
            Press("Assault_forest");
            Press("AssaultSize_golem0");
            Press("Assault_ice");
            Press("AssaultSize_golem0");
            var queue = Hub.uiLogic.activeCanvas.assaultPanel.queue;
            var forest = queue.GetUnits()[0];

            Assert.True(Program.Drag("QueueUnit_forest_golem0 QueueUnit_ice_golem0"));
            Assert.Equal(2, queue.GetUnits().Count);
            Assert.Same(forest, queue.GetUnits()[1]);

            Press("QueueRemove_ice_golem0");
            Assert.Same(forest, Assert.Single(queue.GetUnits()));
        }
    }
}
