/*
 * Builds a steel forge on the first forest cave's marker before every test, then checks that it
 * turns stone into steel and that its rune pack holds one rune per colour.
 */
using System.Linq;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // A steel forge, its research had, built on the first cave's marker through its panel, which stays open on the new forge.
    public class StructureTests : Scene
    {


        readonly Forge forge;

        /// <summary>
        /// xUnit constructs the class anew for each test, so every test gets its own level and
        /// forge.
        /// </summary>
        public StructureTests()
        {
            SceneManager.LoadNow("Level_forest");
            Wait(12f);
            Press("Cave_1");
            Wait(3f);
            // The steel structure upgrade is unlocked first, so the forge marker can offer
            // forgeSteel.
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.structureSteel, 1);
            Press("ForgeMarker_1");
            Press("BuildForge_forgeSteel");
            Press("BuildForgeConfirm");
            // Single requires the build to have produced exactly one forge in the first cave.
            forge = Hub.cavesLogic.firstCave.data.structures.OfType<Forge>().Single();
        }

        [Fact]
        public void AForgeWithItsInputFilledProducesIntoItsOutput()
        {
            var r = Hub.resourceSpecs;
            Press("ForgeConfirm");
            var input = forge.inputGroups[0];
            var output = forge.outputGroups[0];
            Assert.Equal(r.stone, input.resourceSpec);
            Assert.Equal(r.steel, output.resourceSpec);
            Assert.Equal(0, output.GetFilledCount());

            // Filling every input container with stone lets 3 s of work fill some output and
            // consume some input.
            foreach (var container in input.containers) container.PlaceResource(r.stone);
            Wait(3f);
            Assert.True(output.GetFilledCount() > 0);
            Assert.True(input.GetFilledCount() < input.containers.Count);
        }

        [Fact]
        public void ARuneEquippedInASlotIsWhatGetRuneReturnsAndItsColourCantBeEquippedTwice()
        {
            var r = Hub.resourceSpecs;
            var runes = Hub.runeSpecs;
            foreach (var rune in new[] { r.runeBlue_1, r.runeBlue_2, r.runeOrange_1 }) Hub.State.resourceSet.Add(rune, 1);
            var pack = forge.GetRunePack();
            Assert.Null(pack.GetRune(RuneType.blue));

            Press("ForgeRuneSlot_1");
            Press("ForgeRuneUpgradeConfirm");
            Press("ForgeRune_blue_1");
            Press("ForgeRuneConfirm");
            Assert.Equal(runes.blue_1, pack.GetRune(RuneType.blue));
            Assert.Null(pack.GetRune(RuneType.orange));

            Press("ForgeRuneSlot_2");
            Press("ForgeRuneUpgradeConfirm");
            // Program.Press returns false because blue is already equipped in slot 1, so blue_2
            // cannot be chosen for slot 2.
            Assert.False(Program.Press("ForgeRune_blue_2"));
            Press("ForgeRune_orange_1");
            Press("ForgeRuneConfirm");
            Assert.Equal(runes.blue_1, pack.GetRune(RuneType.blue));
            Assert.Equal(runes.orange_1, pack.GetRune(RuneType.orange));
        }
    }
}
