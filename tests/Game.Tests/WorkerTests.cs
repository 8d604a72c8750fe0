/*
 * Enters the first forest cave and checks the workers' jobs: hauling stone to a queued wall and
 * building it, and an idle worker recharging at a container of energy.
 */
using System.Linq;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Workers in the first cave of the forest level: entering it the first time brings 4 workers
    // at the portal (4,2); stone lies at (7,2), (8,2), (2,1) and (3,1).
    public class WorkerTests : Scene
    {
        static Cave Cave => Hub.cavesLogic.firstCave;
        /// <summary>
        /// Looks up a tile of the first cave by its column x and row y.
        /// </summary>
        static Tile At(int x, int y) => Cave.data.caveTiles[x, y];

        static void EnterFirstCave()
        {
            SceneManager.LoadNow("Level_forest");
            // Waits at most 20 × 0.5 = 10 s for the level to report the game as started.
            for (int i = 0; i < 20 && !Hub.State.gameStarted; i++) Wait(0.5f);
            Press("Cave_1");
            Wait(2f);
            Assert.Equal(4, Hub.workersLogic.fieldWorkers.Count);
        }

        [Fact]
        public void AWorkerCarriesStoneFromAContainerToAQueuedWallAndBuildsIt()
        {
            EnterFirstCave();
            var stone = Hub.resourceSpecs.stone;
            // The four stone tiles give a starting stock of 4.
            Assert.Equal(4, Hub.State.resourceSet.GetQuantity(stone));
            var wall = At(5, 2);
            wall.GetComponentInChildren<LayerGuide>().Press(true);
            Assert.True(wall.data.buildWall);

            Worker builder = null;
            // Polls for up to 3 s until some worker takes the wall as its final tile.
            for (int i = 0; i < 30 && builder == null; i++)
            {
                Wait(0.1f);
                builder = Hub.workersLogic.fieldWorkers.FirstOrDefault(w => w.data.finalTile == wall);
            }
            Assert.NotNull(builder);
            Assert.Equal(stone, builder.data.actionResource);
            Assert.True(builder.data.targetContainer.HasResource(stone));

            for (int i = 0; i < 20 && wall.data.buildWall; i++) Wait(0.5f);
            Assert.False(wall.data.buildWall);
            Assert.Equal(TileType.wall, wall.data.type);
            Assert.False(builder.data.Has(stone));
            // Building the wall uses one stone, which takes the stock from 4 to 3.
            Assert.Equal(3, Hub.State.resourceSet.GetQuantity(stone));
            Assert.Empty(Hub.cavesLogic.tilesWithConstruction);
        }

        [Fact]
        public void AnIdleWorkerLowOnEnergyRechargesAtAContainerOfEnergy()
        {
            EnterFirstCave();
            // Energy left in a container on the floor, and a worker that has been idle for long.
            var energy = At(1, 1).container;
            energy.PlaceResource(Hub.resourceSpecs.energy);
            var worker = Hub.workersLogic.fieldWorkers[0];
            // At 0.2 energy the worker falls under the low-recharge job, which must target the
            // placed container.
            worker.data.energy = 0.2f;

            for (int i = 0; i < 30 && worker.data.job != Hub.workerJobSpecs.rechargingLow; i++) Wait(0.1f);
            Assert.Equal(Hub.workerJobSpecs.rechargingLow, worker.data.job);
            Assert.Same(energy, worker.data.targetContainer);

            for (int i = 0; i < 20 && worker.data.job != Hub.workerJobSpecs.idle; i++) Wait(0.5f);
            Assert.Equal(Hub.workerJobSpecs.idle, worker.data.job);
            // Recharging fills the worker to 1 within two decimals and uses up the energy in the
            // container.
            Assert.Equal(1f, worker.data.energy, 2);
            Assert.False(energy.HasAnyResource());
        }
    }
}
