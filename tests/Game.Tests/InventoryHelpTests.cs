/*
 * Checks the inventory and help panels on a freshly loaded Level_forest by pressing buttons by
 * name and reading the text and selection marks on the panels' child objects.
 */
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class InventoryHelpTests : Scene
    {


        /// <summary>
        /// Searches all descendants, inactive ones included, and returns the first whose name
        /// matches. First throws if none does.
        /// </summary>
        static GameObject Named(Component root, string name) => root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

        public InventoryHelpTests()
        {
            SceneManager.LoadNow("Level_forest");
            Wait(5f);
        }

        [Fact]
        public void TheInventoryListsTheItemsHeldWithTheirCounts()
        {
            var potion = Hub.potionSpecs.replenishHealth_1;
            var sword = Hub.weaponSpecs.sword_1;
            Hub.State.resourceSet.Add(potion.resourceSpec, 2);
            Hub.State.resourceSet.Add(sword.resourceSpec, 1);
            // The inventory button shows once the part upgrade is bought.
            Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourcePart);
            Hub.UpdateQueue.HUD = true;
            Wait(1f);

            Press("Inventory");
            var panel = Hub.uiLogic.activeCanvas.inventoryPanel;
            Assert.True(panel.gameObject.activeSelf);
            // The sword is listed before the potion even though the potion was added first.
            Assert.Equal(new ItemSpec[] { sword, potion }, panel.GetComponentsInChildren<InventoryButton>().Select(b => b.itemSpec));
            var potionButton = Named(panel, "Item_replenishHealth_1").transform;
            var swordButton = Named(panel, "Item_sword_1").transform;
            Assert.Equal("2", Named(potionButton, "availableCount").GetComponent<TMP_Text>().text);
            // On opening, the first listed item is already selected.
            Assert.True(Named(swordButton, "selectedImage").activeSelf);

            Press("Item_replenishHealth_1");
            Assert.True(Named(potionButton, "selectedImage").activeSelf);
            Assert.False(Named(swordButton, "selectedImage").activeSelf);
        }

        [Fact]
        public void HelpOpensOnATopicAndShowsItsSegments()
        {
            var panel = Hub.uiLogic.activeCanvas.helpPanel;
            // Joins the text of each segment's first TMP_Text with " | ", so a single segment
            // yields no separator.
            string Segments() => string.Join(" | ", panel.GetComponentsInChildren<HelpSegment>().Select(s => s.GetComponentInChildren<TMP_Text>().text));
            Press("Help");
            Assert.True(panel.gameObject.activeSelf);
            // Help opens on camera_shortcuts when no topic is pressed.
            Assert.Equal("<b>camera_shortcuts</b>\nparagraph ", Segments());
            Press("Help_walls_rooms");
            Assert.Equal("<b>walls_rooms</b>\nparagraph ", Segments());

            // A notification's help opens on its own topic.
            Press("HelpClose");
            Press("NotificationHelp_forest_enterCave_1");
            // The cave-entry notification opens help on beacons_caves, not on the last topic
            // shown.
            Assert.Equal("<b>beacons_caves</b>\nparagraph ", Segments());
        }
    }
}
