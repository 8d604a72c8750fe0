/*
 * Forces each situation by setting its countdown in the cave data or level state to zero or a
 * fraction of a second. It then checks that the situation logic reports the situation and what it
 * leaves in the cave: units, eggs, lava, debris and spent resources. Effects that take a variable
 * time are awaited with bounded loops of short waits, so a failing test stops instead of hanging.
 * Each test begins with a fresh forest level through Enter.
 */
using System.Linq;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Situations as SituationsLogic raises them from its timers (shortened here) in the caves whose specs and region pack allow them.
    public class SituationTests : Scene
    {


        // A new game, entered into the given cave (the others are opened as their beacons would open them): the second has the heists, the third (index 3) the reactor and the sieges.
        static Cave Enter(int index)
        {
            // The level is loaded anew for every test, so state changed by an earlier test does
            // not carry over.
            SceneManager.LoadNow("Level_forest");
            Wait(5f);
            var cave = Hub.cavesLogic.caves[index];
            // The cave is unlocked before its name is pressed, because a locked cave could not be
            // entered that way.
            cave.UnlockCave(true);
            Press(cave.name);
            Wait(2f);
            return cave;
        }

        /// <summary>
        /// Copies the cave's units of type T into an array, so a result taken before a wait does
        /// not change with later spawns or deaths.
        /// </summary>
        static T[] Units<T>(Cave cave) where T : Unit => cave.data.units.OfType<T>().ToArray();

        [Fact]
        public void AHeistSendsARobberWhoStealsAndLaysAnEggThatHatchesRobbers()
        {
            var cave = Enter(1);
            // With a 2 s egg time, the 2.5 s wait after the egg appears is enough for it to hatch.
            Hub.configLevel.enemyParams.robber_eggTime = 2f;
            cave.data.nextHeistTime = 0f;
            Wait(0.5f);
            Assert.True(Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.heist, cave));
            var robber = Assert.Single(Units<UnitRobber>(cave));

            // Polls for up to 50 × 0.1 = 5 s until the robber has laid its egg.
            for (int i = 0; i < 50 && Units<UnitEgg>(cave).Length == 0; i++) Wait(0.1f);
            var egg = Assert.Single(Units<UnitEgg>(cave));
            // It lies on the tile the robber emptied.
            var tile = cave.tileMap.layout.GetComponentsInChildren<Tile>().Single(t => t.data.egg == egg);
            Assert.False(tile.container.HasAnyResource());

            Wait(2.5f);
            Assert.Empty(Units<UnitEgg>(cave));
            Assert.Null(tile.data.egg);
            // The original robber is excluded by reference, so exactly the two new robbers of spec
            // robber1 are counted.
            var hatched = Units<UnitRobber>(cave).Where(r => r != robber).ToArray();
            Assert.Equal(2, hatched.Length);
            Assert.All(hatched, r => Assert.Equal(Hub.unitSpecs.robber1, r.data.unitSpec));
        }

        [Fact]
        public void AMiniHeistComesWhenItsCountdownRunsOut()
        {
            var cave = Enter(1);
            // The chained assignment sets both allowHeists and hasBuilt to true.
            Hub.State.allowHeists = cave.data.hasBuilt = true;
            // Discovery is set 1 s past the heist's waitForFirst, and the 0.5 s countdown ends
            // within the 1 s wait, so only the mini heist may start.
            cave.data.discoveredTime = Hub.situationSpecs.heist.waitForFirst + 1f;
            cave.data.nextMiniHeistTime = 0.5f;
            Wait(1f);
            Assert.True(Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.miniHeist, cave));
            Assert.False(Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.heist, cave));
        }

        [Fact]
        public void TheForestsFirstRobbersAndSiegersComeWhenTheirNotificationsShow()
        {
            var cave = Enter(1);
            Assert.False(Hub.State.allowHeists);
            CompleteNotificationsUpTo(Hub.notificationSpecs.forest_robbers);
            Assert.True(Hub.State.allowHeists);
            Assert.True(Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.miniHeist, cave));

            var third = Cave("Cave_3");
            third.UnlockCave(true);
            EnterFromTheMap("Cave_3");
            // The siegers' switch stays off until the forest_siegers notification, and the mini
            // siege then goes only to the third cave.
            Assert.False(Hub.State.allowSiegers);
            CompleteNotificationsUpTo(Hub.notificationSpecs.forest_siegers);
            Assert.True(Hub.State.allowSiegers);
            Assert.True(Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.miniSiege, third));
            Assert.False(Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.miniSiege, cave));
        }

        [Fact]
        public void ASiegeSendsSiegersFromItsSpawnIntoTheReactor()
        {
            var cave = Enter(3);
            var reactor = cave.data.reactor;
            cave.data.nextSiegeTime = 0f;
            Wait(0.5f);
            Assert.True(Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.siege, cave));
            var sieger = Assert.Single(Units<UnitSieger>(cave));
            Assert.False(sieger.data.unitSpec.friendly);
            // The sieger spawns to the left of the reactor and has to walk to it.
            Assert.True(sieger.transform.position.x < reactor.transform.position.x);

            // Polls for up to 100 × 0.1 = 10 s until the siege is over.
            for (int i = 0; i < 100 && Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.siege, cave); i++) Wait(0.1f);
            Assert.Empty(Units<UnitSieger>(cave));
            Assert.False(Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.siege, cave));
            Assert.True(reactor.health < reactor.GetMaxHealth());
        }

        [Fact]
        public void LavaFlowsIntoTheCaveAndTheWaterJobPutsItOut()
        {
            var cave = Enter(0);
            // Water on a shelf for the water job; its stock must end at 0, showing it was used.
            cave.tileMap.GetTile(6, 6).container.PlaceResource(Hub.resourceSpecs.water);
            cave.data.nextLavaTime = 0f;
            Wait(0.1f);
            Assert.True(Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.lava, cave));
            var lava = cave.data.lavaTiles.ToList();
            Assert.NotEmpty(lava);

            // Lava stops by itself only after lavaParams.stopTime (20 s at least): what is gone before was put out.
            for (int i = 0; i < 150 && lava.All(l => l != null); i++)
            {
                Wait(0.1f);
                // Newly spread lava tiles are appended too, so the loop also ends when a later
                // tile is put out; 150 × 0.1 = 15 s stays below the 20 s self-stop.
                lava.AddRange(cave.data.lavaTiles.Except(lava));
            }
            Assert.Contains(lava, l => l == null);
            Assert.Equal(0, Hub.State.resourceSet.GetQuantity(Hub.resourceSpecs.water));
        }

        [Fact]
        public void ATremorDropsDebrisAndTheBombJobClearsIt()
        {
            var cave = Enter(0);
            Hub.State.tremorTime = 0.5f;
            Wait(1f);
            // Distinct collapses repeated entries, so the assert is about a single debris tile
            // however often it is listed.
            var debris = Assert.Single(cave.data.tilesWithDebris.Distinct());
            Assert.True(debris.data.isDebris);

            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourceBomb);
            // The bomb goes to (6,6) unless that is the debris tile, in which case it goes to
            // (5,6).
            var shelf = cave.tileMap.GetTile(6, 6) != debris ? cave.tileMap.GetTile(6, 6) : cave.tileMap.GetTile(5, 6);
            shelf.container.PlaceResource(Hub.resourceSpecs.bomb);
            for (int i = 0; i < 150 && debris.data.isDebris; i++) Wait(0.1f);
            Assert.False(debris.data.isDebris);
            Assert.Equal(0, Hub.State.resourceSet.GetQuantity(Hub.resourceSpecs.bomb));
        }

        [Fact]
        public void NoSituationComesDuringTheCalmAfterOne()
        {
            Enter(0);
            var state = Hub.State;
            float calm = Hub.situationSpecs.tremor.calmTime;
            state.tremorTime = 0.5f;
            Wait(1f);
            // After the tremor, calmTime starts at the tremor's calmTime and has run down by under
            // a second.
            Assert.InRange(state.calmTime, calm - 1f, calm);

            state.tremorTime = 0.5f;
            Wait(2f);
            // A tremor due in 0.5 s is still at exactly 0.5 after 2 s, so its countdown does not
            // run during the calm.
            Assert.Equal(0.5f, state.tremorTime);

            state.calmTime = 0.5f;
            Wait(2f);
            // Once the calm ends after 0.5 s, the tremor fires, a new tremor time above 1 s is set
            // and the calm restarts.
            Assert.True(state.tremorTime > 1f);
            Assert.InRange(state.calmTime, calm - 2f, calm);
        }
    }
}
