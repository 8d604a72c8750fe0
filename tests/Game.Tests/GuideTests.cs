using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class GuideTests : Scene
    {


        static GameObject Notification(string name) => Object.FindObjectsByType<NotificationButton>(FindObjectsInactive.Include, FindObjectsSortMode.None)
            .First(b => b.name == "Notification_" + name).gameObject;

        static bool Shown(string notification) => Notification(notification).activeInHierarchy;

        // The guide's alerts by their text, with whether each is on.
        static (string text, bool active)[] Alerts() => Object.FindObjectsByType<AlertVisual>(FindObjectsSortMode.None)
            .Select(a => (a.GetComponentInChildren<AlertDescription>(true).GetText(), a.isActive)).OrderBy(a => a.Item1).ToArray();

        public GuideTests()
        {
            SceneManager.LoadNow("Level_forest");
            Wait(5f);
        }

        // Three walls ring the single tile (7,4) beside the metal wall into an area.
        static void RingTaskArea()
        {
            foreach (var tile in new[] { "Tile_8_3", "Tile_8_5", "Tile_6_5" })
            {
                Press(tile);
                Press("WallConfirm");
            }
        }

        static string ActiveAlert() => Assert.Single(Alerts(), a => a.active).text;

        static bool Completed(NotificationSpec step) => Hub.State.IsNotificationCompleted(step);

        // Turret_1 built for ammo and loaded, as the steps before forest_egg have it, shoots Cave_1's egg; its death completes the step.
        [Fact]
        public void TheTurretKillingTheFirstCavesEggCompletesTheEggNotification()
        {
            Press("Cave_1");
            Wait(2f);
            Press("Turret_1");
            Press("StructureConfirm");
            Press("Turret_ammo");
            Press("TurretConfirm");
            CompleteNotificationsUpTo(Hub.notificationSpecs.forest_egg);
            Assert.True(Shown("forest_egg"));
            var cave = Hub.cavesLogic.firstCave;
            var egg = Assert.Single(cave.data.units.OfType<UnitEgg>());
            Wait(3f);
            Assert.False(egg.data.dead);

            var turret = cave.data.structures.OfType<Turret>().Single(t => t.name == "Turret_1");
            foreach (var container in turret.GetAllInputContainers()) container.PlaceResource(Hub.resourceSpecs.ammo);
            for (int i = 0; i < 10 && !egg.data.dead; i++) Wait(1f);
            Assert.True(egg.data.dead);
            Assert.True(Completed(Hub.notificationSpecs.forest_egg));
            Wait(1f);
            Assert.False(Shown("forest_egg"));
            Assert.True(Shown("forest_reachBeacon_1"));
        }

        // Nothing completes the reminder: the robbers' step waits for the energy task before it instead.
        [Fact]
        public void TheRobbersShowAfterTheEnergyTaskWhileTheResourcesReminderStaysOpen()
        {
            CompleteNotificationsUpTo(Hub.notificationSpecs.forest_energyTask);
            Assert.False(Shown("forest_robbers"));
            Hub.State.CompleteNotification(Hub.notificationSpecs.forest_energyTask);
            Wait(1f);
            Assert.True(Shown("forest_rememberResources"));
            Assert.False(Completed(Hub.notificationSpecs.forest_rememberResources));
            Assert.True(Shown("forest_robbers"));
        }

        // Cave_3, opened as Cave_2's beacon would open it.
        [Fact]
        public void EnteringTheThirdCaveCompletesItsEnterNotification()
        {
            CompleteNotificationsUpTo(Hub.notificationSpecs.forest_enterCave_3);
            Assert.True(Shown("forest_enterCave_3"));
            Cave("Cave_3").UnlockCave(true);
            Press("Cave_3");
            Wait(2f);
            Assert.True(Completed(Hub.notificationSpecs.forest_enterCave_3));
            Assert.True(Shown("forest_researchTask"));
        }

        // Cave_4, opened as Cave_3's beacon would open it, holds a reactor not built yet.
        [Fact]
        public void BuildingTheFourthCavesReactorCompletesTheBuildReactorNotification()
        {
            CompleteNotificationsUpTo(Hub.notificationSpecs.forest_buildReactor);
            var cave = Cave("Cave_4");
            cave.UnlockCave(true);
            Press("Cave_4");
            Wait(2f);
            Assert.True(Shown("forest_buildReactor"));
            Assert.False(cave.data.reactor.built);
            Press("Reactor");
            Press("StructureConfirm");
            Assert.True(cave.data.reactor.built);
            Assert.True(Completed(Hub.notificationSpecs.forest_buildReactor));
        }

        // With an area ringed round (7,4), the iron task points at its marker, then at the task's button, then at the accept button.
        [Fact]
        public void ATaskNotificationGuidesToTheAreaThenToItsTaskAndItsAccept()
        {
            Press("Cave_1");
            Wait(2f);
            RingTaskArea();
            Hub.State.CompleteNotification(Hub.notificationSpecs.forest_crystalTask);
            Hub.State.CompleteNotification(Hub.notificationSpecs.forest_stoneTask);
            Wait(2f);
            Assert.True(Shown("forest_ironTask"));
            Assert.Equal("taskAlertDescriptionTran", ActiveAlert());

            Press("AreaMarker(Clone)");
            Assert.Equal("taskButtonAlertDescriptionTran", ActiveAlert());
            Press("AreaTask_iron");
            Assert.Equal("taskAcceptAlertDescriptionTran", ActiveAlert());
        }

        // A step points from elsewhere at the shortcut of the cave that its notification's Go goes to, then, in that cave, at its target:
        // the energy task, Cave_2's first, at the walls that ring (7,4) there and then at that area; the cannon at Cave_3's reactor's action button.
        [Fact]
        public void StepsPointAtTheShortcutOfTheCaveOfTheirGoThenAtTheirTargetInIt()
        {
            Cave("Cave_2").UnlockCave(true);
            Cave("Cave_3").UnlockCave(true);
            Press("Cave_2");
            Wait(2f);
            EnterFromTheMap("Cave_1");
            CompleteNotificationsUpTo(Hub.notificationSpecs.forest_energyTask);
            Assert.True(Shown("forest_energyTask"));
            Assert.Equal("shortcutDescriptionTran", ActiveAlert());
            EnterFromTheMap("Cave_2");
            Assert.Equal("build1DescriptionTran", ActiveAlert());
            RingTaskArea();
            Wait(2f);
            Assert.Equal("taskAlertDescriptionTran", ActiveAlert());

            EnterFromTheMap("Cave_3");
            Press("Map");
            Wait(3f);
            CompleteNotificationsUpTo(Hub.notificationSpecs.forest_cannon);
            Assert.True(Shown("forest_cannon"));
            Assert.Equal("shortcutDescriptionTran", ActiveAlert());
            Press("Cave_3");
            Wait(2f);
            Assert.Equal("cannonAlertDescriptionTran", ActiveAlert());
        }

        // In the ice, the turret overcharge's step points at the HUD's Upgrades button until the upgrade is bought; then the next, the fertilizer's, shows.
        [Fact]
        public void AnUpgradeStepPointsAtTheUpgradesButtonUntilItsUpgradeIsBought()
        {
            SceneManager.LoadNow("Level_ice");
            Wait(5f);
            CompleteNotificationsUpTo(Hub.notificationSpecs.ice_turretOvercharge);
            Assert.True(Shown("ice_turretOvercharge"));
            Assert.Equal("openUpgradeButtonDescriptionTran", ActiveAlert());
            Press("Upgrades");
            Press("Upgrade_turretOvercharge");
            Press("UpgradeBuy");
            Press("UpgradeClose");
            Wait(1f);
            Assert.True(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.turretOvercharge, 1));
            Assert.False(Shown("ice_turretOvercharge"));
            Assert.True(Shown("ice_fertilizer"));
        }

        [Fact]
        public void TheFirstNotificationGuidesToItsCaveItsGoEntersItAndThatReadiesTheNext()
        {
            Assert.True(Shown("forest_enterCave_1"));
            Assert.False(Shown("forest_crystalTask"));
            // On the map the step points at the cave, not at the map button.
            Assert.Equal(new[] { ("mapButtonDescriptionTran", false), ("outsideDescriptionTran", true) }, Alerts());

            Press("NotificationGo_forest_enterCave_1");
            Wait(2f);
            var cave = Hub.cavesLogic.caves[0];
            Assert.Equal(cave, Hub.cavesLogic.selectedCave);
            Assert.Equal(cave.transform.position.x, Hub.uiLogic.cameraLogic.cam.transform.position.x, 1);
            Assert.False(Shown("forest_enterCave_1"));
            Assert.True(Shown("forest_crystalTask"));
            Assert.DoesNotContain(Alerts(), a => a.text == "outsideDescriptionTran");
        }

        // In the cave the crystal task's step turns on the first wall's hint alone: the alerts it turns off show no text.
        [Fact]
        public void AGuideStepShowsOnlyTheTextOfTheAlertItTurnsOn()
        {
            Press("NotificationGo_forest_enterCave_1");
            Wait(2f);
            var texts = Hub.uiLogic.activeCanvas.alertPanel.GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text).Where(t => t.Length > 0);
            Assert.Equal(new[] { "build1DescriptionTran" }, texts);
        }

        [Fact]
        public void BoostingTheWorkersCompletesTheConstructionBoostNotification()
        {
            Press("Cave_1");
            Wait(2f);
            Press("Resource_worker");
            Assert.True(Hub.resourceLogic.IsBoosted(Hub.resourceSpecs.worker));
            Assert.True(Hub.State.IsNotificationCompleted(Hub.notificationSpecs.forest_boostConstruction));
            Assert.False(Hub.State.IsNotificationCompleted(Hub.notificationSpecs.forest_boost));
        }

        [Fact]
        public void ANotificationsInstructionsComeFirstAndPageOnlyOnceUnlocked()
        {
            Press("Cave_1");
            Wait(2f);
            // A ring of walls with the crystal task: the first crystal refined in it completes forest_crystalTask.
            RingTaskArea();
            Press("AreaMarker(Clone)");
            Press("AreaTask_crystal");
            Press("AreaTaskConfirm");
            var instructions = Hub.uiLogic.activeCanvas.instructionsPanel;
            for (int i = 0; i < 90 && !instructions.gameObject.activeSelf; i++) Wait(1f);
            Assert.True(Hub.State.IsNotificationCompleted(Hub.notificationSpecs.forest_crystalTask));
            Assert.True(instructions.gameObject.activeSelf);
            Assert.True(StateManager.Instance.IsPaused());
            var group = Notification("forest_stoneTask").transform.Find("Group").gameObject;
            Assert.False(group.activeSelf);

            // Continue is locked for the page's first seconds.
            Press("InstructionsNext");
            Assert.True(instructions.gameObject.activeSelf);
            Wait(2f);
            Press("InstructionsNext");
            Wait(1f);
            Assert.False(instructions.gameObject.activeSelf);
            Assert.True(group.activeSelf);
            Assert.False(StateManager.Instance.IsPaused());
        }
    }
}
