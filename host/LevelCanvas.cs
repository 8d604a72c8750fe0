// The level's canvas: the HUD, the context panels over tiles and structures, and the panels that pause the game; each button is an InputListener wired to the handler the scene calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Wiring;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Reads the listener's onDoublePress field through reflection, including a non-public
        /// field. The field must exist and be a UnityEvent, or this throws.
        /// </summary>
        static UnityEvent OnDoublePress(BaseInputListenerAdvanced listener) => (UnityEvent)typeof(BaseInputListenerAdvanced).GetField("onDoublePress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(listener);

        // A button that is its own parent object (panels show and hide it through GetParent).
        static InputListener Btn(GameObject parent, string name, UnityAction onPress)
        {
            // Makes the button its own parentObject, so that showing or hiding it shows or hides
            // only that button.
            var listener = Button(parent, name, onPress);
            Set(listener, "parentObject", listener.gameObject);
            return listener;
        }

        /// <summary>
        /// Also stores the listener in the owner's field of that name, e.g. the wall panel's
        /// confirmInputListener.
        /// </summary>
        static InputListener Btn(Component owner, string field, string name, UnityAction onPress)
        {
            var listener = Btn(owner.gameObject, name, onPress);
            Set(owner, field, listener);
            return listener;
        }

        static T Panel<T>(GameObject parent, string name) where T : Component => Add<T>(parent, name, true);

        // A HUD button's place: the HUD keeps to the top and bottom edges of the screen, so a tap in the middle reaches the cave.
        static void At(Component button, float x, float y, float width = 120f)
        {
            var rt = (RectTransform)button.transform;
            // Every HUD button is 28 high, with a default width of 120. Setting position instead
            // of anchoredPosition puts the button at x, y whatever its anchors are.
            rt.sizeDelta = new Vector2(width, 28f);
            rt.position = new Vector3(x, y, 0f);
        }

        // A button holding the component T, which handles its press (and double press).
        static T Option<T>(GameObject parent, string name, Action<T, bool> press) where T : Component
        {
            // The listener is made with no handler and wired afterwards, because the handlers
            // capture option, which exists only after AddComponent.
            var listener = Btn(parent, name, null);
            var option = listener.gameObject.AddComponent<T>();
            // A single press passes false and a double press passes true. Handlers that take no
            // flag ignore it.
            OnPress(listener).AddListener(() => press(option, false));
            OnDoublePress(listener).AddListener(() => press(option, true));
            // A T with an inputListener field of type InputListener, public or not, gets the
            // button's listener. Any other T is left alone.
            var field = typeof(T).GetField("inputListener", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (field != null && field.FieldType == typeof(InputListener)) field.SetValue(option, listener);
            return option;
        }

        // One option button per spec: the button takes the spec and its panel.
        static List<T> Options<T, TSpec>(Component panel, string prefix, IEnumerable<TSpec> specs, string specField, string panelField, Action<T, bool> press) where T : Component where TSpec : BaseSpec
        {
            // The buttons go in a child named prefix + "Options", each named prefix_short, e.g.
            // "Turret_ammo". The spec and panel fields are set before Fill runs on each button.
            var group = Child(panel.gameObject, prefix + "Options", true);
            var list = new List<T>();
            foreach (var spec in specs)
            {
                var option = Option(group, prefix + "_" + Short(spec), press);
                Set(option, specField, spec);
                Set(option, panelField, panel);
                Fill(option);
                list.Add(option);
            }
            return list;
        }

        // A panel's resource board: its items cloned from the board item prefab, its own listener.
        static ResourceBoardPanel Board(Component owner, string field)
        {
            var board = Panel<ResourceBoardPanel>(owner.gameObject, field);
            // The item prefab comes from the shared prefabs, not from the owner.
            Set(board, "itemPrefab", prefabs.boardItem);
            // The board's own listener is not a button, and its parentObject is the board itself.
            board.inputListener = board.gameObject.AddComponent<InputListener>();
            board.inputListener.isButton = false;
            Set(board.inputListener, "parentObject", board.gameObject);
            // A button's price sits under its label, so a tap on the button reaches the button.
            if (owner.GetComponent<InputListener>() != null) board.transform.localPosition = new Vector3(0f, -30f, 0f);
            Fill(board);
            // The owner's field is set only after the board is filled and placed.
            Set(owner, field, board);
            return board;
        }

        static BoostButton Boost(Component owner, UnityAction boost)
        {
            // The button is named after its owner plus "Boost" and lands in the owner's
            // boostButton field.
            var button = Btn(owner.gameObject, owner.name + "Boost", boost).gameObject.AddComponent<BoostButton>();
            Fill(button);
            Set(owner, "boostButton", button);
            return button;
        }

        /// <summary>
        /// press builds the handler from the new component, e.g. `b =&gt; b.Press`, because the
        /// component exists only after AddComponent.
        /// </summary>
        static T Hud<T>(GameObject parent, string name, Func<T, UnityAction> press) where T : Component
        {
            var listener = Btn(parent, name, null);
            var button = listener.gameObject.AddComponent<T>();
            OnPress(listener).AddListener(press(button));
            return button;
        }

        // A panel's button that opens the help at the panel's topic.
        static ViewHelpButton ViewHelp(Component panel, HelpSpec topic)
        {
            // The helpSpec is set after the press is wired. That works because Press reads it only
            // when the button is pressed.
            var button = Hud<ViewHelpButton>(panel.gameObject, "ViewHelp_" + Short(topic), b => b.Press);
            Set(button, "helpSpec", topic);
            return button;
        }

        /// <summary>
        /// Drops only the given empty spec, by reference, and keeps the list order.
        /// </summary>
        static IEnumerable<T> Except<T>(BaseSpecList<T> list, T empty) where T : BaseSpec => list.GetList().Where(s => s != empty);

        static CanvasLogic LevelCanvas(GameObject canvas, LevelHub hub, UILogic ui, string region)
        {
            var logic = canvas.AddComponent<CanvasLogic>();
            // Finds a tooltips panel among the canvas's existing children, inactive ones included.
            logic.tooltipsPanel = canvas.GetComponentInChildren<BaseTooltipsPanel>(true);
            var hud = Child(canvas, "HUD", true);
            logic.hudGroup = hud;
            // The HUD, context, menu and expedition panels are built first, so the upgrade button
            // below can link to the upgrade panel that MenuPanels made.
            Hud(hub, hud, logic);
            ContextPanels(hub, canvas, logic);
            MenuPanels(hub, canvas, logic);
            ExpeditionPanel(hub, canvas, logic, ui);
            // The gamepad's tabs: LB and RB step through the upgrade, inventory, material sheet, help and pause panels, Start or Select closes them.
            Add<CombinedHeaderBar>(canvas, "CombinedHeaderBar", true);
            Set(logic.openUpgradeButton, "upgradePanel", logic.upgradePanel);
            Fill(logic.openUpgradeButton);
            logic.alertPanel = Panel<AlertsPanel>(canvas, "AlertsPanel");
            Fill(logic.alertPanel);

            // The tutorial panels, one per region: a notification per step, each waiting for the one before.
            foreach (var name in RegionNames)
            {
                var panel = Panel<NotificationsPanel>(hud, "NotificationsPanel_" + name);
                Set(panel, "alertPrefab", prefabs.alert);
                var buttons = new List<NotificationButton>();
                // A region's steps are the notifications whose short names start with its name and
                // "_", in list order.
                foreach (var spec in hub.notificationSpecs.GetList().Where(s => Short(s).StartsWith(name + "_")))
                {
                    var button = Add<NotificationButton>(panel.gameObject, "Notification_" + Short(spec), true);
                    button.notificationSpec = spec;
                    button.notificationPanel = panel;
                    Set(button, "startAlertPrefab", prefabs.alert);
                    var group = Child(button.gameObject, "Group", true);
                    Set(button, "group", group);
                    // forest_rememberResources is a reminder that nothing completes: it stays shown and the step after it waits for the one before it.
                    var previous = buttons.LastOrDefault(b => b.notificationSpec != hub.notificationSpecs.forest_rememberResources);
                    // A step's requirement is the last earlier step other than
                    // forest_rememberResources. So in a sequence a, forest_rememberResources, b,
                    // step b requires a. The first step requires nothing.
                    Set(button, "required", previous != null ? new List<NotificationButton> { previous } : new List<NotificationButton>());
                    // The Go and Help buttons sit 35 apart at the right of the screen.
                    At(Btn(group, "NotificationGo_" + Short(spec), button.PressGo), 1800f, 880f);
                    At(Btn(group, "NotificationHelp_" + Short(spec), button.PressHelp), 1800f, 845f);
                    Fill(button);
                    GuideStep(button, hub, logic);
                    buttons.Add(button);
                }
                Set(panel, "buttons", buttons);
                // Each region needs a public CanvasLogic field named "notificationsPanel_" plus
                // its name. GetField returns null otherwise, and SetValue then throws.
                typeof(CanvasLogic).GetField("notificationsPanel_" + name).SetValue(logic, panel);
            }
            // Only the current region's panel becomes the active notifications panel of both ui
            // and logic.
            ui.notificationPanel = (NotificationsPanel)typeof(CanvasLogic).GetField("notificationsPanel_" + region).GetValue(logic);
            logic.notificationsPanel = ui.notificationPanel;
            // The logic is filled last, after every panel field it holds has been set.
            Fill(logic);
            return logic;
        }

        // The HUD: resources, shortcuts, the map, pause, speed, upgrade, expedition, inventory, worker, help and material sheet buttons, golem potions.
        static void Hud(LevelHub hub, GameObject hud, CanvasLogic logic)
        {
            logic.resourcePanel = Panel<ResourcePanel>(hud, "ResourcePanel");
            var group = Panel<ResourceGroup>(logic.resourcePanel.gameObject, "ResourceGroup");
            group.resourceLabels = hub.resourceSpecs.GetList().Select((spec, i) =>
            {
                var label = Hud<ResourceLabel>(group.gameObject, "Resource_" + Short(spec), l => l.Press);
                // Labels run in rows of 24, 80 apart from x 40 at y 1065, each row 30 lower. Label
                // 25 (i = 25) lands at x 120, y 1035.
                At(label, 40f + i % 24 * 80f, 1065f - i / 24 * 30f, 78f);
                label.resourceSpec = spec;
                Fill(label);
                return label;
            }).ToList();
            Fill(group);
            // The panel has this one group.
            Set(logic.resourcePanel, "resourceGroups", new List<ResourceGroup> { group });

            logic.shortcutsPanel = Panel<ShortcutsPanel>(hud, "ShortcutsPanel");
            Set(logic.shortcutsPanel, "shortcutButtonPrefab", prefabs.shortcutButton);
            // The shortcut list starts empty; its buttons come from the shortcut prefab.
            Set(logic.shortcutsPanel, "shortcutButtons", new List<ShortcutButton>());

            logic.mapButton = Hud<MapButton>(hud, "Map", b => b.Press);
            Fill(logic.mapButton);
            logic.pauseButton = Hud<PauseButton>(hud, "Pause", b => b.Press);
            logic.speedButtons = Child(hud, "SpeedButtons", true);
            foreach (var speed in new[] { 0f, 1f, 1.5f, 2f })
            {
                // The names are formatted with the invariant culture, so the 1.5 speed is always
                // "Speed_1.5", whatever the locale's decimal mark.
                var button = Hud<SpeedButton>(logic.speedButtons, "Speed_" + speed.ToString(System.Globalization.CultureInfo.InvariantCulture), b => b.Press);
                Set(button, "speedFactor", speed);
                Fill(button);
            }
            logic.openUpgradeButton = Hud<OpenUpgradeButton>(hud, "Upgrades", b => b.Press);
            Set(logic.openUpgradeButton, "alertPrefab", prefabs.alert);
            Board(logic.openUpgradeButton, "boardPanel");
            logic.openExpeditionButton = Hud<OpenExpeditionButton>(hud, "Expeditions", b => b.Press);
            logic.openInventoryButton = Hud<OpenInventoryButton>(hud, "Inventory", b => b.Press);
            logic.buyNewWorkerButton = Hud<BuyNewWorkerButton>(hud, "BuyWorker", b => b.Press);
            Board(logic.buyNewWorkerButton, "boardPanel");
            Fill(logic.buyNewWorkerButton);
            logic.openHelpButton = Hud<OpenHelpButton>(hud, "Help", b => b.Press);
            logic.openMaterialButton = Hud<OpenMaterialSheetButton>(hud, "MaterialSheet", b => b.Press);
            // The bottom row holds the map, pause, the four speed buttons and the six panel
            // buttons: twelve in all, 130 apart. Map sits at x 70, speed 0 at 330, and the
            // material sheet button, at index 11, at 1500.
            var bottom = new Component[] { logic.mapButton, logic.pauseButton }.Concat(logic.speedButtons.GetComponentsInChildren<SpeedButton>())
                .Concat(new Component[] { logic.openUpgradeButton, logic.openExpeditionButton, logic.openInventoryButton, logic.buyNewWorkerButton, logic.openHelpButton, logic.openMaterialButton }).ToList();
            for (int i = 0; i < bottom.Count; i++) At(bottom[i], 70f + i * 130f, 20f);

            var potions = Panel<GolemPotionsPanel>(hud, "GolemPotionsPanel");
            logic.golemPotionsPanel = potions;
            // Every potion but the empty one gets a button. The double-press flag is ignored.
            Set(potions, "potionButtons", Options<GolemPotionsButton, PotionSpec>(potions, "Potion", Except(hub.potionSpecs, hub.potionSpecs.empty), "potionSpec", "potionsPanel", (b, d) => b.Press()));
            Btn(potions.gameObject, "PotionCancel", potions.CancelPotion);
            // Collects the potion buttons and the cancel button, inactive ones included, in
            // hierarchy order. They form a row at y 55, just above the bottom row at 20.
            var potionButtons = potions.GetComponentsInChildren<InputListener>(true);
            for (int i = 0; i < potionButtons.Length; i++) At(potionButtons[i], 70f + i * 130f, 55f);
            Fill(potions);
        }

        // The panels over a tile, door, area, forge marker or structure in the selected cave.
        static void ContextPanels(LevelHub hub, GameObject canvas, CanvasLogic logic)
        {
            var wall = Panel<BuildWallPanel>(canvas, "BuildWallPanel");
            logic.buildWallPanel = wall;
            Btn(wall, "confirmInputListener", "WallConfirm", wall.PressConfirm);
            foreach (var side in new[] { "left", "right", "up", "down" })
            {
                // The cast on one branch gives the conditional chain a delegate type, which bare
                // method groups lack.
                UnityAction press = side == "left" ? wall.PressLeftArrow : side == "right" ? wall.PressRightArrow : side == "up" ? (UnityAction)wall.PressUpArrow : wall.PressDownArrow;
                var arrow = Btn(wall, side + "ArrowButton", "Wall" + Upper(side), press);
                // Each arrow's image field takes the Image on that arrow's button.
                Set(wall, side + "ArrowImage", arrow.GetComponent<Image>());
            }
            Btn(wall.gameObject, "WallCancel", wall.PressCancel);
            ViewHelp(wall, hub.helpSpecs.walls_rooms);
            Fill(wall);

            var structure = Panel<BuildStructurePanel>(canvas, "BuildStructurePanel");
            logic.buildStructurePanel = structure;
            Board(structure, "boardPanel");
            Btn(structure.gameObject, "StructureConfirm", structure.PressConfirm);
            Btn(structure.gameObject, "StructureCancel", structure.PressCancel);
            Fill(structure);

            var door = Panel<BuildDoorPanel>(canvas, "BuildDoorPanel");
            logic.buildDoorPanel = door;
            Board(door, "boardPanel");
            Btn(door.gameObject, "DoorConfirm", door.PressConfirm);
            Btn(door.gameObject, "DoorCancel", door.PressCancel);
            Fill(door);

            var demolish = Panel<DemolishPanel>(canvas, "DemolishPanel");
            logic.demolishPanel = demolish;
            Btn(demolish.gameObject, "DemolishConfirm", demolish.PressConfirm);
            Btn(demolish.gameObject, "DemolishCancel", demolish.PressCancel);
            Fill(demolish);

            var area = Panel<AreaTaskPanel>(canvas, "AreaTaskPanel");
            logic.areaTasksPanel = area;
            Board(area, "boardPanel");
            Boost(area, area.Boost);
            // Unlike the turret, forge and reactor panels, the area task panel offers every area
            // task, with none dropped.
            Set(area, "optionsButtons", Options<AreaTaskButton, AreaTaskSpec>(area, "AreaTask", hub.areaTaskSpecs.GetList(), "areaTaskSpec", "areaTaskPanel", (b, d) => b.Press(d)));
            Btn(area.gameObject, "AreaTaskConfirm", area.ConfirmOption);
            Btn(area.gameObject, "AreaTaskClose", area.HidePanel);
            Fill(area);

            var turret = Panel<TurretPanel>(canvas, "TurretPanel");
            logic.turretPanel = turret;
            Boost(turret, turret.Boost);
            Set(turret, "optionsButtons", Options<TurretButton, TurretSpec>(turret, "Turret", Except(hub.turretSpecs, hub.turretSpecs.empty), "turretSpec", "turretPanel", (b, d) => b.Press(d)));
            Btn(turret.gameObject, "TurretConfirm", turret.ConfirmOption);
            Btn(turret.gameObject, "TurretClose", turret.HidePanel);
            RuneSlots(hub, turret, "Turret");
            ViewHelp(turret, hub.helpSpecs.turrets_attacks);
            Fill(turret);

            var forge = Panel<ForgePanel>(canvas, "ForgePanel");
            logic.forgePanel = forge;
            Board(forge, "boardPanel");
            Boost(forge, forge.Boost);
            Set(forge, "optionsButtons", Options<ForgeButton, ForgeSpec>(forge, "Forge", Except(hub.forgeSpecs, hub.forgeSpecs.empty), "forgeSpec", "forgePanel", (b, d) => b.Press(d)));
            Btn(forge.gameObject, "ForgeConfirm", forge.ConfirmOption);
            Btn(forge.gameObject, "ForgeClose", forge.HidePanel);
            Btn(forge.gameObject, "ForgeDemolish", forge.DemolishForge);
            // The demolish confirmation is a child of the forge panel, holding its own confirm and
            // cancel buttons.
            var dialog = Child(forge.gameObject, "DemolishDialog", true);
            Set(forge, "demolishDialog", dialog);
            Btn(dialog, "ForgeDemolishConfirm", forge.ConfirmDemolishForge);
            Btn(dialog, "ForgeDemolishCancel", forge.CancelDemolishForge);
            RuneSlots(hub, forge, "Forge");
            ViewHelp(forge, hub.helpSpecs.forges);
            Fill(forge);

            var reactor = Panel<ReactorPanel>(canvas, "ReactorPanel");
            logic.reactorPanel = reactor;
            Boost(reactor, reactor.Boost);
            Set(reactor, "optionsButtons", Options<ReactorButton, ReactorSpec>(reactor, "Reactor", Except(hub.reactorSpecs, hub.reactorSpecs.empty), "reactorSpec", "reactorPanel", (b, d) => b.Press(d)));
            Btn(reactor.gameObject, "ReactorConfirm", reactor.ConfirmOption);
            Btn(reactor.gameObject, "ReactorClose", reactor.HidePanel);
            RuneSlots(hub, reactor, "Reactor");
            ViewHelp(reactor, hub.helpSpecs.reactors);
            Fill(reactor);

            var build = Panel<BuildForgePanel>(canvas, "BuildForgePanel");
            logic.buildForgePanel = build;
            Board(build, "boardPanel");
            var s = hub.structureSpecs;
            // Build options cover every structure except empty, turret and reactor, which are
            // placed in other ways.
            Set(build, "optionsButtons", Options<BuildForgeButton, StructureSpec>(build, "BuildForge", s.GetList().Where(x => x != s.empty && x != s.turret && x != s.reactor), "structureSpec", "buildForgePanel", (b, d) => b.Press(d)));
            // The confirm listener is also stored in the panel's confirmButtonListener field.
            Btn(build, "confirmButtonListener", "BuildForgeConfirm", build.ConfirmOption);
            Btn(build.gameObject, "BuildForgeClose", build.HidePanel);
            ViewHelp(build, hub.helpSpecs.forges);
            Fill(build);
        }

        // A structure panel's rune slots, with the rune choice and the rune upgrade panels.
        static void RuneSlots(LevelHub hub, StructurePanel owner, string prefix)
        {
            // The prefix keeps the turret, forge and reactor slot panels and their buttons
            // uniquely named.
            var slots = Panel<RuneSlotPanel>(owner.gameObject, prefix + "RuneSlots");
            Set(slots, "structurePanel", owner);
            var runes = Panel<RunePanel>(slots.gameObject, prefix + "RunePanel");
            Set(runes, "structurePanel", owner);
            Set(runes, "optionsButtons", Options<RuneButton, RuneSpec>(runes, prefix + "Rune", Except(hub.runeSpecs, hub.runeSpecs.empty), "runeSpec", "runePanel", (b, d) => b.Press(d)));
            Btn(runes.gameObject, prefix + "RuneConfirm", runes.ConfirmOption);
            Btn(runes.gameObject, prefix + "RuneClose", runes.HidePanel);
            Fill(runes);
            Set(slots, "runePanel", runes);
            var upgrade = Panel<RuneUpgradePanel>(slots.gameObject, prefix + "RuneUpgradePanel");
            Set(upgrade, "structurePanel", owner);
            Board(upgrade, "boardPanel");
            Btn(upgrade.gameObject, prefix + "RuneUpgradeConfirm", upgrade.PressConfirm);
            Btn(upgrade.gameObject, prefix + "RuneUpgradeCancel", upgrade.PressCancel);
            Fill(upgrade);
            Set(slots, "runeUpgradePanel", upgrade);
            var buttons = new List<RuneSlotButton>();
            // Three slots match the three upgrade costs each structure has. The names count from 1
            // and slotNumber from 0, so "TurretRuneSlot_1" has slotNumber 0.
            for (int i = 1; i <= 3; i++)
            {
                var slot = Option<RuneSlotButton>(slots.gameObject, $"{prefix}RuneSlot_{i}", (b, d) => b.Press());
                Set(slot, "runeSlotPanel", slots);
                slot.slotNumber = i - 1;
                Fill(slot);
                buttons.Add(slot);
            }
            Set(slots, "runeSlotButtons", buttons);
            Fill(slots);
            Set(owner, "runeSlotPanel", slots);
        }

        // The panels that pause the game: upgrades, instructions, material sheet, help, victory, demo end, pause, assault, inventory; and the fade panel.
        static void MenuPanels(LevelHub hub, GameObject canvas, CanvasLogic logic)
        {
            var upgrades = Panel<UpgradePanel>(canvas, "UpgradePanel");
            logic.upgradePanel = upgrades;
            // The board goes in the panel's field under that name, exactly as spelled.
            Board(upgrades, "avalilabeBoardPanel");
            var detail = Panel<UpgradeDetailPanel>(upgrades.gameObject, "UpgradeDetailPanel");
            Set(detail, "upgradePanel", upgrades);
            Board(detail, "priceBoardPanel");
            Btn(detail, "upgradeBuyInputListener", "UpgradeBuy", upgrades.BuyUpgrade);
            Btn(detail, "upgradeTrackInputListener", "UpgradeTrack", upgrades.TrackUpgrade);
            Btn(detail.gameObject, "UpgradeDetailClose", detail.HidePanel);
            Fill(detail);
            Set(upgrades, "detailPanel", detail);
            var groups = RegionNames.Select((name, i) =>
            {
                var group = Panel<UpgradeRegionGroup>(upgrades.gameObject, "UpgradeGroup_" + name);
                // The n-th region name gets flag 1 << n: the first gets 1, the second 2, the third
                // 4. The upgrade loop finds groups by equality with these values.
                group.regionFlags = (RegionFlags)(1 << i);
                return group;
            }).ToList();
            Set(upgrades, "regionGroups", groups);
            var buttons = new List<UpgradeButton>();
            // Each upgrade's button is in its region's group, placed in the groups' order.
            foreach (var spec in hub.upgradeSpecs.GetList().OrderBy(s => s.regionFlags))
            {
                // Upgrades are sorted by their flag's numeric value. First throws if an upgrade's
                // regionFlags matches no group, for example a combined flag.
                var group = groups.First(g => g.regionFlags == spec.regionFlags);
                var button = Option<UpgradeButton>(group.gameObject, "Upgrade_" + Short(spec), (b, d) => b.Press());
                button.upgradeSpec = spec;
                // Level 1 is the only level, since each upgrade has a single cost.
                button.level = 1;
                button.upgradeRegionGroupPanel = group;
                Set(button, "upgradePanel", upgrades);
                // No upgrade requires another.
                Set(button, "requiredUpgrades", new List<UpgradeButton>());
                Board(button, "priceBoardPanel");
                Fill(button);
                buttons.Add(button);
            }
            Set(upgrades, "upgradeButtons", buttons);
            // A group's regionUnavalible, made after its buttons, stands over each of them.
            foreach (var group in groups)
            {
                var cover = Child(group.gameObject, "regionUnavalible", true);
                foreach (var button in buttons.Where(b => b.upgradeRegionGroupPanel == group))
                {
                    // Each cover is an Image with the same position and size as its button.
                    var rt = (RectTransform)Add<Image>(cover, "Cover_" + button.name, true).transform;
                    rt.position = button.transform.position;
                    rt.sizeDelta = ((RectTransform)button.transform).sizeDelta;
                }
                Set(group, "regionUnavalible", cover);
                Fill(group);
            }
            Btn(upgrades.gameObject, "UpgradeClose", upgrades.HidePanel);
            ViewHelp(upgrades, hub.helpSpecs.upgrades);
            Fill(upgrades);

            var instructions = Panel<InstructionsPanel>(canvas, "InstructionsPanel");
            logic.instructionsPanel = instructions;
            // The next button is stored in the panel's continueButton field.
            Btn(instructions, "continueButton", "InstructionsNext", instructions.PressNext);
            Fill(instructions);

            var sheet = Panel<MaterialSheetPanel>(canvas, "MaterialSheetPanel");
            logic.materialSheetPanel = sheet;
            var grid = Add<GridLayoutGroup>(sheet.gameObject, "Grid", true);
            Set(sheet, "gridLayouts", new List<GridLayoutGroup> { grid });
            // The sheet's rows: the wall's materials, then each resource's, or the expedition text where it has none; a row hides itself where the region lacks its resource.
            foreach (var spec in hub.resourceSpecs.GetList().Prepend(null))
            {
                // The leading null gives the wall row, named "MaterialRow_wall" and flagged
                // isWall.
                var materialRow = Add<MaterialSheetElement>(grid.gameObject, "MaterialRow_" + (spec != null ? Short(spec) : "wall"), true);
                Set(materialRow, "isWall", spec == null);
                Set(materialRow, "resourceSpec", spec);
                Set(materialRow, "resourceName", Text(materialRow.gameObject, "resourceName"));
                var expedition = Text(materialRow.gameObject, "expeditionText");
                var label = expedition.gameObject.AddComponent<BaseTranslationLabel>();
                label.labelText = expedition;
                // The expedition text shows the shared resource_expeditionsTran translation.
                label.translationTran = hub.configText.resource_expeditionsTran;
                Set(materialRow, "expeditionText", expedition);
                Board(materialRow, "resourceBoard");
                Fill(materialRow);
            }
            Btn(sheet.gameObject, "MaterialSheetClose", sheet.HidePanel);
            Fill(sheet);

            var help = Panel<HelpPanel>(canvas, "HelpPanel");
            logic.helpPanel = help;
            Set(help, "segmentPrefab", prefabs.helpSegment);
            // The help buttons come in the order HelpButtonsOrder gives.
            Set(help, "buttons", Options<HelpButton, HelpSpec>(help, "Help", HelpButtonsOrder(hub.helpSpecs), "helpSpec", "helpPanel", (b, d) => b.Press()));
            Btn(help.gameObject, "HelpClose", help.HidePanel);
            Fill(help);

            var victory = Panel<VictoryPanel>(canvas, "VictoryPanel");
            logic.victoryPanel = victory;
            Btn(victory.gameObject, "VictoryContinue", victory.Continue);

            var demo = Panel<DemoEndPanel>(canvas, "DemoEndPanel");
            logic.demoEndPanel = demo;
            Btn(demo.gameObject, "DemoPlayAgain", demo.PlayAgain);
            Btn(demo.gameObject, "DemoWishlist", demo.Wishlist);
            Btn(demo.gameObject, "DemoExit", demo.Exit);

            var pause = Panel<PausePanel>(canvas, "PausePanel");
            logic.pausePanel = pause;
            Btn(pause.gameObject, "PauseContinue", pause.Continue);
            // The up and down buttons pass +1 and -1 to the music and sound handlers.
            Btn(pause.gameObject, "PauseMusicUp", () => pause.PressMusic(1));
            Btn(pause.gameObject, "PauseMusicDown", () => pause.PressMusic(-1));
            Btn(pause.gameObject, "PauseSoundUp", () => pause.PressSound(1));
            Btn(pause.gameObject, "PauseSoundDown", () => pause.PressSound(-1));
            Btn(pause.gameObject, "PauseConfineCursor", pause.PressConfineCursor);
            Btn(pause.gameObject, "PauseSideScrolling", pause.PressSideScrolling);
            Btn(pause.gameObject, "PauseAttackAlerts", pause.PressAttackAudioAlerts);
            Btn(pause.gameObject, "PauseRestart", pause.Restart);
            Btn(pause.gameObject, "PauseExit", pause.Exit);
            // The confirm panel sits inside the pause panel and handles its restart yes and no.
            var confirm = Panel<ConfirmPanel>(pause.gameObject, "ConfirmPanel");
            Btn(confirm.gameObject, "RestartYes", pause.RestartConfirm);
            Btn(confirm.gameObject, "RestartNo", pause.RestartCancel);
            Set(pause, "confirmPanel", confirm);
            Fill(pause);

            var assault = Panel<AssaultPanel>(canvas, "AssaultPanel");
            logic.assaultPanel = assault;
            var queue = Panel<AssaultQueue>(assault.gameObject, "AssaultQueue");
            Set(queue, "queueUnitPrefab", prefabs.queueUnit);
            // The queue's first unit stands at the right of the screen's bottom, the others to its left.
            var container = Child(queue.gameObject, "container", true);
            container.transform.position = new Vector3(1700f, 150f, 0f);
            Set(queue, "container", container.transform);
            Fill(queue);
            Set(assault, "queue", queue);
            Set(assault, "optionsButtons", Options<AssaultButton, AssaultSpec>(assault, "Assault", hub.assaultSpecs.GetList(), "assaultSpec", "assaultPanel", (b, d) => b.Press()));
            var golems = new[] { hub.unitSpecs.golem0, hub.unitSpecs.golem1, hub.unitSpecs.golem2, hub.unitSpecs.golem3, hub.unitSpecs.golem4 };
            // Five size buttons, one per golem. Each is tied to the golemSize upgrade at its index
            // as level, so golem0 takes level 0 and golem4 level 4.
            var sizes = Options<AssaultSizeButton, UnitSpec>(assault, "AssaultSize", golems, "unitSpec", "assaultPanel", (b, d) => b.Press());
            for (int i = 0; i < sizes.Count; i++)
            {
                Set(sizes[i], "upgradeSpec", hub.upgradeSpecs.golemSize);
                Set(sizes[i], "upgradeLevel", i);
            }
            Set(assault, "sizeButtons", sizes);
            Btn(assault, "startButton", "AssaultStart", assault.StartAttack);
            // The gamepad buttons are made with no press handler and stored in the assault panel's
            // fields.
            Btn(assault, "gamepadLeftButton", "AssaultLeft", null);
            Btn(assault, "gamepadRightButton", "AssaultRight", null);
            Btn(assault.gameObject, "AssaultClose", assault.HidePanel);
            ViewHelp(assault, hub.helpSpecs.golems_assaults);
            Fill(assault);

            var inventory = Panel<InventoryPanel>(canvas, "InventoryPanel");
            logic.inventoryPanel = inventory;
            // Inventory items come from Items, in its order.
            Set(inventory, "optionsButtons", Options<InventoryButton, ItemSpec>(inventory, "Item", Items(hub), "itemSpec", "inventoryPanel", (b, d) => b.Press()));
            Btn(inventory.gameObject, "InventoryClose", inventory.HidePanel);
            Fill(inventory);

            logic.fadePanel = Child(canvas, "FadePanel", true);
            logic.thirdsGuide = Child(canvas, "ThirdsGuide", true);
            // The post-processing picker, a developer tool in the thirds guide that G shows in developer mode: in each context (world, cave, boss cave)
            // a button per profile of the region and one that clears it.
            var picker = Add<PostProcessingPanel>(logic.thirdsGuide, "PostProcessingPanel", true);
            var row = Child(picker.gameObject, "Container", true);
            row.transform.position = new Vector3(810f, 60f, 0f);
            Set(picker, "container", row);
            Set(picker, "buttonPrefab", prefabs.postProcessingButton);
            var pack = hub.configRegionPack;
            foreach (var list in new[] { "worldProfiles", "caveProfiles", "bossProfiles" })
                Set(picker, list, new List<UnityEngine.Rendering.PostProcessing.PostProcessProfile> { pack.worldProfile, pack.caveProfile, pack.bossProfile });
        }

        /// <summary>
        /// Weapons other than the empty one and the "fiend…" ones come first, then armor, potions
        /// and runes, each without its empty spec. The one Cast gives Concat a common ItemSpec type
        /// for the later lists.
        /// </summary>
        static IEnumerable<ItemSpec> Items(LevelHub hub) =>
            Except(hub.weaponSpecs, hub.weaponSpecs.empty).Where(s => !Short(s).StartsWith("fiend")).Cast<ItemSpec>()
                .Concat(Except(hub.armorSpecs, hub.armorSpecs.empty)).Concat(Except(hub.potionSpecs, hub.potionSpecs.empty)).Concat(Except(hub.runeSpecs, hub.runeSpecs.empty));

        // An item choice (potions, weapons or armor) for the expedition start.
        static ItemSelectPanel ItemSelect(GameObject parent, string name, IEnumerable<ItemSpec> items)
        {
            var panel = Panel<ItemSelectPanel>(parent, name);
            Set(panel, "optionsButtons", Options<ItemSelectButton, ItemSpec>(panel, name, items, "itemSpec", "itemSelectPanel", (b, d) => b.Press(d)));
            Btn(panel.gameObject, name + "Confirm", panel.ConfirmOption);
            Btn(panel.gameObject, name + "Close", panel.HidePanel);
            Fill(panel);
            // The panel starts hidden.
            panel.gameObject.SetActive(false);
            return panel;
        }

        // The expedition panel: the start (size, supply, tools, potions, workers), the map of rooms, the room decisions, the battle, the summary, postcard and leave panels.
        static void ExpeditionPanel(LevelHub hub, GameObject canvas, CanvasLogic logic, UILogic ui)
        {
            var panel = Panel<ExpeditionPanel>(canvas, "ExpeditionPanel");
            logic.expeditionPanel = panel;
            Board(panel, "resourceBoard");
            // At the right edge, clear of the map and battle images, which would take its click.
            At(Btn(panel.gameObject, "ExpeditionClose", panel.HidePanel), 1840f, 540f);
            At(ViewHelp(panel, hub.helpSpecs.expeditions), 1840f, 505f);

            // The end, summary and postcard panels each point back to the expedition panel and sit
            // in its fields.
            var end = Panel<ExpeditionEndPanel>(panel.gameObject, "ExpeditionEndPanel");
            Set(end, "expeditionPanel", panel);
            Board(end, "boardPanel");
            Btn(end.gameObject, "ExpeditionEndYes", end.PressYes);
            Btn(end.gameObject, "ExpeditionEndNo", end.PressNo);
            Fill(end);
            Set(panel, "endPanel", end);
            var summary = Panel<ExpeditionSummaryPanel>(panel.gameObject, "ExpeditionSummaryPanel");
            Set(summary, "expeditionPanel", panel);
            Board(summary, "boardPanel");
            Btn(summary.gameObject, "ExpeditionSummaryContinue", summary.PressContinue);
            Fill(summary);
            Set(panel, "summaryPanel", summary);
            var postcard = Panel<ExpeditionPostcardPanel>(panel.gameObject, "ExpeditionPostcardPanel");
            // The postcard panel is given an Animator of its own.
            postcard.gameObject.AddComponent<Animator>();
            Set(postcard, "expeditionPanel", panel);
            Btn(postcard.gameObject, "ExpeditionPostcardContinue", postcard.PressContinue);
            Fill(postcard);
            Set(panel, "postcardPanel", postcard);

            var start = Panel<ExpeditionStartGroupPanel>(panel.gameObject, "ExpeditionStartGroup");
            Set(start, "expeditionPanel", panel);
            foreach (var size in new[] { ExpeditionSize.SHORT, ExpeditionSize.MEDIUM, ExpeditionSize.LONG })
            {
                // The enum name is lowered and then capitalised, so SHORT becomes "Short". That
                // gives the button "ExpeditionShort" and the field "shortButton".
                string name = Upper(size.ToString().ToLower());
                var button = Option<ExpeditionStartSizeButton>(start.gameObject, "Expedition" + name, (b, d) => b.Press());
                Set(button, "startGroup", start);
                Set(button, "expeditionSize", size);
                Fill(button);
                Set(start, name.ToLower() + "Button", button);
            }
            foreach (var name in new[] { "supply", "tools" })
            {
                var counter = Panel<ExpeditionStartInventoryCounter>(start.gameObject, name + "Counter");
                // Each counter's add and remove buttons pass +1 and -1. Its component lands in
                // "supplyCounter" or "toolsCounter".
                Btn(counter.gameObject, "Expedition" + Upper(name) + "Add", () => counter.PressAdd(1));
                Btn(counter.gameObject, "Expedition" + Upper(name) + "Remove", () => counter.PressAdd(-1));
                Btn(counter.gameObject, "Expedition" + Upper(name) + "Max", counter.PressMax);
                Fill(counter);
                Set(start, name + "Counter", counter);
            }
            var potionSlots = Panel<ExpeditionStartPotionSlots>(start.gameObject, "PotionSlots");
            // Three potion slots share one selection panel of every potion except the empty one.
            potionSlots.potionPanel = ItemSelect(potionSlots.gameObject, "PotionSelect", Except(hub.potionSpecs, hub.potionSpecs.empty));
            Set(potionSlots, "potionSlots", Enumerable.Range(1, 3).Select(i =>
            {
                var slot = Option<ExpeditionStartPotionSlot>(potionSlots.gameObject, "PotionSlot_" + i, (b, d) => b.PressPotion());
                Set(slot, "potionSlots", potionSlots);
                Fill(slot);
                return slot;
            }).ToList());
            Fill(potionSlots);
            Set(start, "potionSlots", potionSlots);
            var workerSlots = Panel<ExpeditionStartWorkerSlots>(start.gameObject, "WorkerSlots");
            // The weapon choice drops "fiend…" weapons, as Items does.
            workerSlots.weaponPanel = ItemSelect(workerSlots.gameObject, "WeaponSelect", Except(hub.weaponSpecs, hub.weaponSpecs.empty).Where(s => !Short(s).StartsWith("fiend")));
            workerSlots.armorPanel = ItemSelect(workerSlots.gameObject, "ArmorSelect", Except(hub.armorSpecs, hub.armorSpecs.empty));
            Set(workerSlots, "workerSlots", Enumerable.Range(1, 5).Select(i =>
            {
                var slot = Option<ExpeditionStartWorkerSlot>(workerSlots.gameObject, "WorkerSlot_" + i, (b, d) => b.PressWorker());
                Set(slot, "workerSlots", workerSlots);
                var weapon = Btn(slot, "weaponInputListener", $"WorkerSlot_{i}_Weapon", slot.PressWeapon);
                var armor = Btn(slot, "armorInputListener", $"WorkerSlot_{i}_Armor", slot.PressArmor);
                Fill(slot, 0, slot.gameObject);
                // The weapon and armor buttons show the tooltips of the slot's weapon and armor.
                Set(weapon, "filler", slot.weaponSlot.gameObject);
                Set(armor, "filler", slot.armorSlot.gameObject);
                return slot;
            }).ToList());
            Fill(workerSlots);
            Set(start, "workerSlots", workerSlots);
            // The start listener is stored in the group's startButtonListener field.
            Btn(start, "startButtonListener", "ExpeditionStart", start.SelectStart);
            Fill(start);
            Set(panel, "startGroup", start);

            var destination = Panel<ExpeditionDestinationGroupPanel>(panel.gameObject, "ExpeditionDestinationGroup");
            Set(destination, "expeditionPanel", panel);
            // The map image shows what ui.expeditionMapRenderCamera renders.
            Set(destination, "renderTextureImage", RenderImage(destination.gameObject, "MapImage", ui.expeditionMapRenderCamera));
            Fill(destination);
            Set(panel, "destinationGroup", destination);

            var decision = Panel<ExpeditionDecisionGroupPanel>(panel.gameObject, "ExpeditionDecisionGroup");
            Set(decision, "expeditionPanel", panel);
            Board(decision, "boardPanel");
            var slider = Panel<ExpeditionDesicionSlider>(decision.gameObject, "Slider");
            Set(slider, "decisionGroupPanel", decision);
            // The bar's window: a stop inside it wins.
            var window = Add<ExpeditionDesicionSliderCorrect>(slider.gameObject, "Window", true);
            // The window's rectTransform field is set to its own RectTransform.
            window.rectTransform = (RectTransform)window.transform;
            Set(slider, "correctRects", new List<ExpeditionDesicionSliderCorrect> { window });
            Fill(slider);
            Set(decision, "slider", slider);
            // The slider button and the original yes button both choose option 0; the extra
            // buttons choose 1 to 3.
            Btn(decision, "sliderButton", "DecisionSlider", () => decision.SelectOptionYes(0));
            Btn(decision, "originalYesButton", "DecisionYes", () => decision.SelectOptionYes(0));
            Btn(decision, "optionExtraButton", "DecisionExtra", () => decision.SelectOptionYes(1));
            Btn(decision, "optionExtra2Button", "DecisionExtra2", () => decision.SelectOptionYes(2));
            Btn(decision, "optionExtra3Button", "DecisionExtra3", () => decision.SelectOptionYes(3));
            Btn(decision, "optionNoButton", "DecisionNo", decision.SelectOptionNo);
            Btn(decision, "toolButton", "DecisionTool", decision.SelectOptionTool);
            Fill(decision);
            Set(panel, "decisionGroup", decision);

            var battle = Panel<ExpeditionBattleGroupPanel>(panel.gameObject, "ExpeditionBattleGroup");
            Set(battle, "expeditionPanel", panel);
            Set(battle, "renderTextureImage", RenderImage(battle.gameObject, "BattleImage", ui.expeditionBattleRenderCamera));
            var potionGroup = Panel<ExpeditionBattlePotionGroup>(battle.gameObject, "BattlePotions");
            Set(potionGroup, "battleGroupPanel", battle);
            // Three battle potion buttons, with a cancel button beside them.
            Set(potionGroup, "potionButtons", Enumerable.Range(1, 3).Select(i =>
            {
                var button = Option<ExpeditionBattlePotionButton>(potionGroup.gameObject, "BattlePotion_" + i, (b, d) => b.Press());
                Set(button, "potionGroup", potionGroup);
                Fill(button);
                return button;
            }).ToList());
            Btn(potionGroup.gameObject, "BattlePotionCancel", potionGroup.CancelPotion);
            Fill(potionGroup);
            Set(battle, "potionGroup", potionGroup);
            Btn(battle, "fightInputListener", "BattleFight", battle.Fight);
            Btn(battle, "autoPlaceInputListener", "BattleAutoPlace", battle.AutoPlace);
            // Battle speeds 1 and 2 print as "1" and "2". Unlike the HUD's speed buttons, this
            // list holds the listeners rather than the speed components.
            Set(battle, "speedButtons", new[] { 1f, 2f }.Select(speed =>
            {
                var listener = Btn(battle.gameObject, "BattleSpeed_" + speed, null);
                var button = listener.gameObject.AddComponent<ExpeditionBattleSpeedButton>();
                OnPress(listener).AddListener(button.Press);
                Set(button, "expeditionGroupPanel", battle);
                Set(button, "speedFactor", speed);
                Fill(button);
                return listener;
            }).ToList());
            Fill(battle);
            Set(panel, "battleGroup", battle);

            var workers = Panel<ExpeditionWorkersPanel>(panel.gameObject, "ExpeditionWorkers");
            // Five worker panels, each tied to the battle group and pressed through OnPress.
            Set(workers, "workerPanels", Enumerable.Range(1, 5).Select(i =>
            {
                var worker = Option<ExpeditionWorkerPanel>(workers.gameObject, "ExpeditionWorker_" + i, (b, d) => b.OnPress());
                Set(worker, "battleGroup", battle);
                Fill(worker, 0, worker.gameObject);
                return worker;
            }).ToList());
            Set(panel, "workersPanel", workers);
            // The expedition panel is filled last, after every sub-panel field has been set.
            Fill(panel);
        }

        // A UI image showing a render camera's view; its pointer down and up drag the view.
        static RenderTextureImage RenderImage(GameObject parent, string name, RenderTextureCamera camera)
        {
            var image = Panel<RenderTextureImage>(parent, name);
            // The Image gives the object a graphic that pointer events can hit.
            image.gameObject.AddComponent<Image>();
            Set(image, "renderTextureCamera", camera);
            // Pointer down and up are passed to the image's MouseDown and MouseUp.
            Trigger(image.gameObject, EventTriggerType.PointerDown, _ => image.MouseDown());
            Trigger(image.gameObject, EventTriggerType.PointerUp, _ => image.MouseUp());
            // The view fills the middle of the screen; the rooms, tiles and units are pressed where the camera shows them on it.
            var rect = (RectTransform)image.transform;
            rect.sizeDelta = new Vector2(1600f, 800f);
            // If the pivot is centred, the image spans x 160 to 1760 and y 140 to 940. That leaves
            // the close and help buttons at x 1840 outside it.
            rect.position = new Vector3(960f, 540f, 0f);
            Set(image, "rectTransform", rect);
            Fill(image);
            return image;
        }
    }
}
