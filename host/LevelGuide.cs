// The tutorial's content: the help topics' segments, each notification's help topic and instructions, and the guide steps on the notification buttons (their tiles marked by the layouts' guide markers).
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.Wiring;

namespace Host
{
    public static partial class Scenes
    {
        // The tasks of each cave in the tutorial's order, the caves that their Go goes to (NotificationsPanel.GoButton).
        static readonly (string cave, string[] tasks)[] TaskCaves = {
            ("Cave_1", new[] { "crystal", "stone", "iron", "wood", "ammo" }), ("Cave_2", new[] { "energy" }), ("Cave_3", new[] { "research", "part", "bomb", "supply" }), ("Cave_4", new[] { "coal" }) };

        // The upgrade whose button each notification's Go alerts (NotificationsPanel.GoButton).
        static readonly Dictionary<string, string> NotificationUpgrades = new Dictionary<string, string> {
            { "ice_turretOvercharge", "turretOvercharge" }, { "ice_tools", "resourceTool" }, { "ice_bullets", "resourceBullet" }, { "ice_fertilizer", "resourceFertilizer" },
            { "ice_forgeWater", "structureWater" }, { "ice_forgeFlowers", "structureFlowers" }, { "ice_forgePotions_1", "structurePotions_1" }, { "ice_golemPotions", "golemPotions" },
            { "ice_iceBombs", "resourceIce" }, { "ice_golemIce", "resourceGolemIce" },
            { "desert_forgeOil", "structureOil" }, { "desert_flamethrower", "resourceFlamethrower" }, { "desert_forgeFruits", "structureFruits" }, { "desert_forgeMagicDust", "structureMagicDust" },
            { "desert_forgeSmith_1", "structureSmith_1" }, { "desert_forgePotions_2", "structurePotions_2" }, { "desert_golemDesert", "resourceGolemDesert" },
            { "lava_forgeUranium", "structureUranium" }, { "lava_advancedResearch", "resourceAdvancedResearch" }, { "lava_cannonBall", "resourceCannonBall" },
            { "lava_forgeSmith_2", "structureSmith_2" }, { "lava_forgePotions_3", "structurePotions_3" }, { "lava_golemLava", "resourceGolemFire" },
            { "dark_forgeDarkCrystal", "structureDarkCrystal" }, { "dark_laser", "resourceLaser" }, { "dark_forgeSmith_3", "structureSmith_3" }, { "dark_golemDark", "resourceGolemDark" } };

        // A notification's help topic is the first whose words its name holds; any other opens "resources".
        static readonly (string topic, string[] words)[] HelpTopics = {
            ("golems_assaults", new[] { "golem", "assault", "boss" }),
            ("beacons_caves", new[] { "beacon", "cave", "teleport", "door" }),
            ("expeditions", new[] { "expedition" }),
            ("turrets_attacks", new[] { "turret", "robber", "sieger", "egg", "cannon", "rune", "bullet" }),
            ("reactors", new[] { "reactor" }),
            ("forges", new[] { "forge" }),
            ("workers_priority", new[] { "worker" }) };

        // Each help topic has one segment: a title (the topic's name) and a paragraph. The stone task shows its instruction page before it shows.
        static void GuideAssets(LevelHub hub)
        {
            foreach (var help in hub.helpSpecs.GetList())
            {
                var segment = Asset<HelpSegmentSpec>(help.Id + ".segment");
                var title = Asset<Translation>(segment.Id + ".title");
                title.en = Short(help);
                segment.texts = new List<HelpSegmentText> {
                    new HelpSegmentText { text = title, format = HelpSegmentTextFormat.TITLE },
                    new HelpSegmentText { text = Asset<Translation>(segment.Id + ".paragraph"), format = HelpSegmentTextFormat.PARAGRAPH } };
                help.helpSegments = new List<HelpSegmentSpec> { segment };
            }
            foreach (var spec in hub.notificationSpecs.GetList())
            {
                string name = Short(spec).ToLower();
                spec.helpSpec = Named<HelpSpec>(hub.helpSpecs, HelpTopics.FirstOrDefault(t => t.words.Any(name.Contains)).topic ?? "resources");
            }
            hub.notificationSpecs.forest_stoneTask.instructionSpecs = new List<InstructionSpec> { Asset<InstructionSpecs>("instructionSpecs").stoneTask };
        }

        // The help panel's topic buttons: the controls for mouse and keyboard first, for a gamepad second (HelpPanel opens on one of these), then the rest.
        static List<HelpSpec> HelpButtonsOrder(HelpSpecs specs)
        {
            var list = specs.GetList().Where(s => s != specs.gamepad_controls).ToList();
            list.Insert(1, specs.gamepad_controls);
            return list;
        }

        // The tiles a beacon step points at, on the way from the portal (4,2) past the metal wall (6,3) to the beacon (7,6);
        // the task steps' area (7,4) beside the metal wall and the three walls that ring it.
        static void GuideMarkers(CaveLayout layout)
        {
            var tiles = new[] { ("beacon_1", 5, 2), ("beacon_2", 6, 2), ("beacon_3", 6, 4), ("task", 7, 4), ("task_1", 8, 3), ("task_2", 8, 5), ("task_3", 6, 5) };
            foreach (var (id, x, y) in tiles)
            {
                var marker = Add<GuideMarker>(layout.caveGuide, "GuideMarker_" + id);
                marker.id = id;
                marker.transform.localPosition = TilePos(x, y);
            }
        }

        static UnityEvent Event(UnityAction call)
        {
            var e = new UnityEvent();
            e.AddListener(call);
            return e;
        }

        static void Step<T>(NotificationButton button, params (string field, object value)[] fields) where T : GuideStep_Base
        {
            var step = button.gameObject.AddComponent<T>();
            Set(step, "alertPrefab", prefabs.alert);
            foreach (var (field, value) in fields) Set(step, field, value);
            Fill(step);
        }

        // The guide step of a notification whose target is on this map: entering a cave points at it on the map, reaching a beacon at the marked tiles,
        // a cave's first task at the walls that ring its task area and then at the area and its task, its later tasks at the area and their task (in the cave of their Go),
        // the others at their turret, shortcuts, door, HUD button, assault marker, reactor, forge marker, expedition, upgrade button, egg or dark reactor.
        // The robbers' notification opens the heists of the second cave, the siegers' the sieges of the third, where the built reactor and its big turret stand.
        static void GuideStep(NotificationButton button, LevelHub hub, CanvasLogic logic)
        {
            string name = Short(button.notificationSpec);
            string suffix = name.Substring(name.LastIndexOf('_') + 1);
            var task = name.EndsWith("Task") ? Named<AreaTaskSpec>(hub.areaTaskSpecs, suffix.Substring(0, suffix.Length - "Task".Length)) : null;
            var cave = hub.cavesLogic.caves.FirstOrDefault(c => c.name == "Cave_" + Upper(suffix));
            var taskCave = task != null ? TaskCaves.First(t => t.tasks.Contains(Short(task))) : default;
            var caveOfTask = task != null ? hub.cavesLogic.caves.First(c => c.name == taskCave.cave) : null;
            Cave first = hub.cavesLogic.caves[0], second = hub.cavesLogic.caves[1], boss = hub.cavesLogic.caves[2], third = hub.cavesLogic.caves[3], fourth = hub.cavesLogic.caves[4];
            GameObject Find(string n) => logic.GetComponentsInChildren<Transform>(true).First(t => t.name == n).gameObject;
            if (name.Contains("_enterCave_") && cave != null)
                Step<GuideStep_OutsideAlert>(button, ("mapButton", logic.mapButton), ("outsideGameObject", cave.gameObject));
            else if (name.Contains("_reachBeacon_") && cave != null && cave != boss)
                Step<GuideStep_Beacon>(button, ("cave", cave), ("build1GuideMarkerId", "beacon_1"), ("build2GuideMarkerId", "beacon_2"), ("build3GuideMarkerId", "beacon_3"));
            else if (name == "forest_turret")
                Step<GuideStep_Turret>(button, ("cave", first), ("buildButton", Find("StructureConfirm")), ("turretSpec", hub.turretSpecs.ammo), ("turretAcceptButton", Find("TurretConfirm")),
                    ("turretButton", logic.turretPanel.GetComponentsInChildren<TurretButton>(true).First(b => b.turretSpec == hub.turretSpecs.ammo)));
            else if (name == "forest_teleport")
                Step<GuideStep_Teleport>(button, ("cave1", first), ("cave2", second));
            else if (name == "forest_doors")
                Step<GuideStep_Door>(button, ("cave", second));
            else if (name == "forest_boost")
                Step<GuideStep_Boost>(button, ("boostImage", Find("Resource_research").GetComponent<Image>()));
            else if (name == "forest_newWorker" || name == "ice_inventory")
                Step<GuideStep_HudAlert>(button, ("hudGameObject", name == "ice_inventory" ? logic.openInventoryButton.gameObject : logic.buyNewWorkerButton.gameObject));
            else if (name == "forest_assault")
                Step<GuideStep_Assault>(button, ("cave", boss));
            else if (task != null && taskCave.tasks[0] == Short(task))
                Step<GuideStep_Build>(button, ("cave", caveOfTask), ("build1GuideMarkerId", "task_1"), ("build2GuideMarkerId", "task_2"), ("build3GuideMarkerId", "task_3"), ("buildButton", Find("WallConfirm")),
                    ("taskGuideMarkerId", "task"), ("taskButton", TaskButton(logic, task)), ("areaTaskSpec", task), ("taskAcceptButton", Find("AreaTaskConfirm")));
            else if (task != null)
                Step<GuideStep_AreaTask>(button, ("cave", caveOfTask), ("taskGuideMarkerId", "task"), ("taskButton", TaskButton(logic, task)), ("areaTaskSpec", task), ("taskAcceptButton", Find("AreaTaskConfirm")));
            else if (name == "forest_robbers")
                Set(button, "onStartNotification", Event(() => button.notificationPanel.AllowHeist(second)));
            else if (name == "forest_siegers")
            {
                Step<GuideStep_Siegers>(button, ("cave", third));
                Set(button, "onStartNotification", Event(() => button.notificationPanel.AllowSiege(third)));
            }
            else if (name == "forest_cannon")
                Step<GuideStep_Cannon>(button, ("cave", third));
            else if (name == "forest_runes")
                Step<GuideStep_Runes>(button, ("cave", third), ("runeSlotButton", Find("TurretRuneSlot_1").GetComponent<RuneSlotButton>()),
                    ("runePanel", Find("TurretRunePanel").GetComponent<RunePanel>()), ("runeUpgradePanel", Find("TurretRuneUpgradePanel").GetComponent<RuneUpgradePanel>()));
            else if (name == "forest_buildReactor")
                Step<GuideStep_Reactor>(button, ("cave", fourth));
            else if (name == "forest_forgeSteel" || name == "forest_forgeGolems")
                Step<GuideStep_Forge>(button, ("cave", fourth));
            else if (name == "forest_expeditions" || name.EndsWith("_enterExpedition_1"))
                Step<GuideStep_Expedition>(button, ("mapButton", logic.mapButton), ("expedition", hub.expeditionsLogic.expeditions[0]),
                    ("startExpeditionButton", Find("ExpeditionStart").GetComponent<InputListener>()), ("count", 1), ("battleGroupPanel", Find("ExpeditionBattleGroup").GetComponent<ExpeditionBattleGroupPanel>()),
                    ("benchTileAlertDescriptionsTran", new List<Translation> { Asset<Translation>(button.name + ".benchTileAlertDescriptionTran") }),
                    ("startTileAlertDescriptionsTran", new List<Translation> { Asset<Translation>(button.name + ".startTileAlertDescriptionTran") }));
            else if (NotificationUpgrades.TryGetValue(name, out var upgrade))
                Step<GuideStep_Upgrade>(button, ("upgradeSpec", Named<UpgradeSpec>(hub.upgradeSpecs, upgrade)), ("openUpgradeButton", logic.openUpgradeButton.gameObject));
            else if (name == "forest_egg" || name == "forest_destroyBoss")
            {
                // The egg and the dark reactor stand once their cave is explored: the step takes them when its notification starts, before it shows.
                bool egg = name == "forest_egg";
                Step<GuideStep_InsideAlert>(button, ("cave", egg ? first : boss));
                var step = button.GetComponent<GuideStep_InsideAlert>();
                Set(button, "onStartNotification", Event(() => Set(step, "insideGameObject",
                    egg ? first.data.units.OfType<UnitEgg>().FirstOrDefault()?.gameObject : boss.data.darkReactor?.gameObject)));
            }
        }

        static AreaTaskButton TaskButton(CanvasLogic logic, AreaTaskSpec task) => logic.areaTasksPanel.GetComponentsInChildren<AreaTaskButton>(true).First(b => b.areaTaskSpec == task);
    }
}
