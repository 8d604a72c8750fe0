/*
 * Has a robber steal from a container in the first forest cave and then be shot down by a turret
 * once ammunition is loaded into it.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class UnitTests : Scene
    {


        /// <summary>
        /// The level is loaded before every test because xUnit creates a new instance for each one.
        /// </summary>
        public UnitTests()
        {
            SceneManager.LoadNow("Level_forest");
            Wait(12f);
        }

        [Fact]
        public void ARobberStealsFromAContainerAndDiesUnderALoadedTurretsBullets()
        {
            var cave = Hub.cavesLogic.firstCave;
            Press("Cave_1");
            Wait(3f);
            Press("Turret_1");
            Press("StructureConfirm");
            Press("Turret_ammo");
            Press("TurretConfirm");
            var turret = cave.data.structures.OfType<Turret>().Single(t => t.name == "Turret_1");
            // An egg, the map's or one laid where it steals, would draw the turret's fire.
            cave.data.units.OfType<UnitEgg>().Single().Kill();
            // An egg chance of 0 keeps the robber from laying a new egg while it steals.
            Hub.configLevel.enemyParams.robber_eggChance = 0f;

            // Four tiles above the crystals, so its way home outlasts the turret's two shots.
            var robber = (UnitRobber)Hub.unitsLogic.SpawnUnit(cave, Hub.configRegionPack.robber_specs[0], Hub.elementalTypeSpecs.forest, (Vector2)cave.transform.position + new Vector2(0f, 8f));
            Wait(1f);
            var target = robber.targetContainer;
            Assert.True(target.HasAnyResource());
            // After 1 + 4.5 s the target container is empty and the robber is still among the
            // cave's units.
            Wait(4.5f);
            Assert.False(target.HasAnyResource());
            Assert.Contains(robber, cave.data.units);

            // Ammo placed in every input container lets the turret fire, killing the robber within
            // 3 s and removing it from the cave.
            foreach (var container in turret.GetAllInputContainers()) container.PlaceResource(Hub.resourceSpecs.ammo);
            Wait(3f);
            Assert.True(robber.data.dead);
            Assert.True(robber.data.health <= 0f);
            Assert.DoesNotContain(robber, cave.data.units);
        }
    }
}
