// The level's prefabs: GameObjects under one inactive holder kept across scenes and built once, so Instantiate clones active copies and the prefabs themselves never wake.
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
    public class LevelPrefabs
    {
        public GameObject holder;
        public Tile tile;
        public GameObject worker, areaMarker, door, lava, egg, robber, sieger, golem, shortcutButton, helpSegment, listener;
        public Dictionary<BaseSpec, GameObject> bullets = new Dictionary<BaseSpec, GameObject>();
        public Dictionary<StructureSpec, GameObject> forges = new Dictionary<StructureSpec, GameObject>();
        public Dictionary<CaveSpec, CaveLayout> layouts = new Dictionary<CaveSpec, CaveLayout>();
        public ParticleElement particle;
        public AlertVisual alert;
        public GameObject postProcessingButton;
        public ResourceBoardItem boardItem;
        public AssaultQueueUnit queueUnit;
        public UnitDamageText damageText;
        public ExpeditionMap expeditionMap;
        public ExpeditionBattle expeditionBattle;
        public ExpeditionBattleUnit battleUnit;
        public ExpeditionBattleProjectile projectile;
        public BaseTooltipVisualLabel tooltip;
        public TooltipVisualCave caveTooltip;
        public TooltipVisualExpedition expeditionTooltip;
    }

    // The engine's event call with a bool argument, kept in the tile prefab so that each clone calls its own guide layer.
    public class GuidePress : MonoBehaviour
    {
        public LayerGuide guide;
        public void Press() => guide.Press(false);
        public void DoublePress() => guide.Press(true);
    }

    // The engine's layout of the post-processing picker's row: each clone of the button stands at its own place, named by its label (PostProcess_-1 clears the profile).
    public class PostProcessPlace : MonoBehaviour
    {
        void Start()
        {
            string label = GetComponentInChildren<TMPro.TMP_Text>(true).text;
            name = "PostProcess_" + label;
            transform.localPosition = new Vector3(150f * (int.Parse(label) + 1), 0f, 0f);
        }
    }

    // The engine's layout of the assault queue and the event calls kept in the queue unit's prefab, so that each clone calls its own unit:
    // the clones stand right to left in the queue's order (a drop on a unit's right puts the dragged one before it), each named by its golem, as its remove button.
    public class QueueUnitPlace : MonoBehaviour
    {
        public GameObject remove;
        AssaultQueueUnit Unit => GetComponent<AssaultQueueUnit>();

        void Start()
        {
            var data = Unit.data;
            string golem = Scenes.Short(data.elementalType) + "_" + Scenes.Short(data.unitSpec);
            name = "QueueUnit_" + golem;
            remove.name = "QueueRemove_" + golem;
            transform.localPosition = new Vector3(-150f * data.index, 0f, 0f);
        }

        public void MouseEnter(BaseEventData data) => Unit.MouseEnter();
        public void MouseExit(BaseEventData data) => Unit.MouseExit();
        public void BeginDrag(BaseEventData data) => Unit.BeginDrag();
        public void Drop(BaseEventData data) => Unit.Drop();
        public void EndDrag(BaseEventData data) => Unit.EndDrag();
    }

    public static partial class Scenes
    {
        static LevelPrefabs prefabs;
        static readonly Sprite Blank = new Sprite { name = "blank" };

        static LevelPrefabs Prefabs()
        {
            if (prefabs != null && prefabs.holder != null) return prefabs;
            prefabs = new LevelPrefabs { holder = new GameObject("LevelPrefabs") };
            prefabs.holder.SetActive(false);
            Object.DontDestroyOnLoad(prefabs.holder);
            var p = prefabs;

            p.particle = Prefab("Particle").AddComponent<ParticleElement>();
            p.tooltip = Complete(Prefab("Tooltip", true).AddComponent<BaseTooltipVisualLabel>());
            p.caveTooltip = Prefab("TooltipVisualCave", true).AddComponent<TooltipVisualCave>();
            OnPress(HoverPanel(p.caveTooltip, "TooltipCave")).AddListener(p.caveTooltip.OnPress);
            // The forge items in a row inside the hover panel, each pressed on its own.
            var row = Add<HorizontalLayoutGroup>(p.caveTooltip.gameObject, "horizontalGroup", true);
            row.transform.localPosition = new Vector3(0f, -30f, 0f);
            Set(p.caveTooltip, "horizontalGroup", row);
            var forgeItem = Prefab("TooltipVisualCave_Forge", true).AddComponent<TooltipVisualCave_Forge>();
            ((RectTransform)forgeItem.transform).sizeDelta = new Vector2(40f, 40f);
            OnPress(UIListener(forgeItem.gameObject)).AddListener(forgeItem.OnPress);
            Set(p.caveTooltip, "forgeMarkerItemPrefab", Complete(forgeItem));
            Complete(p.caveTooltip);
            p.expeditionTooltip = Prefab("TooltipVisualExpedition", true).AddComponent<TooltipVisualExpedition>();
            OnPress(HoverPanel(p.expeditionTooltip, "TooltipExpedition")).AddListener(p.expeditionTooltip.Press);
            Complete(p.expeditionTooltip);
            p.listener = Prefab("Listener", true);
            Set(UIListener(p.listener), "hasEventFiller", true);
            p.boardItem = Prefab("BoardItem", true).AddComponent<ResourceBoardItem>();
            ((RectTransform)p.boardItem.transform).sizeDelta = new Vector2(24f, 24f);
            var itemListener = UIListener(p.boardItem.gameObject);
            OnPress(itemListener).AddListener(p.boardItem.OnPress);
            Set(p.boardItem, "inputListener", itemListener);
            Complete(p.boardItem);
            p.alert = Prefab("Alert", true).AddComponent<AlertVisual>();
            p.alert.gameObject.AddComponent<BaseTransitionUI>();
            p.alert.gameObject.AddComponent<Animator>();
            // The description lies inside the visual group, so a hidden alert shows no text.
            var visualGroup = Child(p.alert.gameObject, "visualGroup", true);
            Set(p.alert, "visualGroup", visualGroup);
            Set(p.alert, "alertDescription", Add<AlertDescription>(visualGroup, "alertDescription", true));
            Complete(p.alert);
            Set(p.alert, "startAlertPrefab", null);
            p.shortcutButton = Prefab("ShortcutButton", true);
            ((RectTransform)p.shortcutButton.transform).sizeDelta = new Vector2(120f, 28f);
            p.shortcutButton.transform.localPosition = new Vector3(70f, 900f, 0f);
            var shortcut = p.shortcutButton.AddComponent<ShortcutButton>();
            Set(shortcut, "alertPrefab", p.alert);
            OnPress(UIListener(p.shortcutButton)).AddListener(shortcut.Select);
            Complete(shortcut);
            p.helpSegment = Complete(Prefab("HelpSegment", true).AddComponent<HelpSegment>()).gameObject;
            QueueUnitPrefab(p);
            var post = Prefab("PostProcessingButton", true).AddComponent<PostProcessingButton>();
            ((RectTransform)post.transform).sizeDelta = new Vector2(140f, 28f);
            OnPress(UIListener(post.gameObject)).AddListener(post.Press);
            post.gameObject.AddComponent<PostProcessPlace>();
            p.postProcessingButton = Unset(Complete(post), "postPanel").gameObject;

            TilePrefab(p);
            p.worker = Complete(Prefab("Worker").AddComponent<Worker>()).gameObject;
            var marker = Prefab("AreaMarker").AddComponent<AreaMarker>();
            marker.transform.localPosition = new Vector3(0f, 0f, -0.5f);
            Set(marker, "inputListener", Clickable(marker.gameObject, marker.Press));
            p.areaMarker = Complete(marker).gameObject;
            var door = Prefab("Door").AddComponent<Door>();
            door.gameObject.AddComponent<Animator>();
            Set(door, "inputListener", Clickable(door.gameObject, door.Press));
            p.door = Complete(door).gameObject;
            p.lava = Complete(Prefab("Lava").AddComponent<TileLava>()).gameObject;
            // A bullet per turret and reactor spec, flying as its spec says.
            foreach (var spec in Asset<TurretSpecs>("turretSpecs").GetList())
                p.bullets[spec] = Complete(Effects(Prefab("TurretBullet_" + Short(spec)).AddComponent<TurretBullet>(), "shootEffectPrefab", "hitEffectPrefab", "trailEffectPrefab", ("turretSpec", spec))).gameObject;
            foreach (var spec in Asset<ReactorSpecs>("reactorSpecs").GetList())
                p.bullets[spec] = Complete(Effects(Prefab("ReactorBullet_" + Short(spec)).AddComponent<ReactorBullet>(), "shootEffectPrefab", "hitEffectPrefab", "trailEffectPrefab", ("reactorSpec", spec))).gameObject;
            p.damageText = Complete(Prefab("DamageText").AddComponent<UnitDamageText>());
            p.egg = Complete(Healthbar(Prefab("Egg").AddComponent<UnitEgg>())).gameObject;
            p.robber = Complete(Healthbar(Prefab("Robber").AddComponent<UnitRobber>())).gameObject;
            p.sieger = Sieger("Sieger");
            p.golem = Sieger("Golem");

            var structures = Asset<StructureSpecs>("structureSpecs");
            foreach (var spec in structures.GetList().Where(s => s != structures.empty && s != structures.turret && s != structures.reactor))
                p.forges[spec] = ForgePrefab(spec);
            var caves = Asset<CaveSpecs>("caveSpecs");
            foreach (var spec in new[] { caves.cave_1, caves.cave_2, caves.cave_boss })
                p.layouts[spec] = LayoutPrefab(spec, spec == caves.cave_boss);
            ExpeditionPrefabs(p);
            return p;
        }

        // The listeners whose objects (their filler, or their own) fill a tooltip, in the scene and in the prefabs, show it from its prefab:
        // caves and their shortcuts the cave tooltip, the expedition the expedition tooltip, the others the label tooltip.
        static void Tooltips(LevelPrefabs p)
        {
            foreach (var listener in Object.FindObjectsByType<BaseInputListenerAdvanced>(FindObjectsInactive.Include, FindObjectsSortMode.None))
            {
                var go = Filler(listener) ?? listener.gameObject;
                var fills = go.GetComponent<IBaseTooltipFiller>();
                if (fills == null) continue;
                Set(listener, "hasTooltip", true);
                Set(listener, "tooltipVisualPrefab", fills is Cave || fills is ShortcutButton ? p.caveTooltip : fills is Expedition ? p.expeditionTooltip : (BaseTooltipVisual)p.tooltip);
                listener.SetFiller(go);
            }
        }

        // A tooltip's back, hanging below the pointer: the pointer moves onto it from the listener without closing the tooltip, and a press on it goes to the tooltip.
        static InputListener HoverPanel(BaseTooltipVisual tooltip, string name)
        {
            var back = Child(tooltip.gameObject, name, true);
            var rt = (RectTransform)back.transform;
            rt.pivot = new Vector2(0.5f, 1f);
            rt.sizeDelta = new Vector2(120f, 60f);
            Set(tooltip, "hoverPanel", back);
            return UIListener(back);
        }

        // A queued unit: its remove button, and the pointer events (enter, exit, drag and drop) that its EventTrigger sends to it.
        static void QueueUnitPrefab(LevelPrefabs p)
        {
            var unit = Prefab("QueueUnit", true).AddComponent<AssaultQueueUnit>();
            ((RectTransform)unit.transform).sizeDelta = new Vector2(120f, 60f);
            unit.gameObject.AddComponent<Image>();
            var place = unit.gameObject.AddComponent<QueueUnitPlace>();
            place.remove = Child(unit.gameObject, "QueueRemove", true);
            ((RectTransform)place.remove.transform).sizeDelta = new Vector2(30f, 20f);
            place.remove.transform.localPosition = new Vector3(40f, 15f, 0f);
            OnPress(UIListener(place.remove)).AddListener(unit.PressRemove);
            Trigger(unit.gameObject, EventTriggerType.PointerEnter, place.MouseEnter);
            Trigger(unit.gameObject, EventTriggerType.PointerExit, place.MouseExit);
            Trigger(unit.gameObject, EventTriggerType.BeginDrag, place.BeginDrag);
            Trigger(unit.gameObject, EventTriggerType.Drop, place.Drop);
            Trigger(unit.gameObject, EventTriggerType.EndDrag, place.EndDrag);
            p.queueUnit = Unset(Complete(unit), "assaultQueue");
        }

        static GameObject Prefab(string name, bool ui = false) => Child(prefabs.holder, name, ui);

        // Effects spawned by the component: the particle prefab.
        static T Effects<T>(T component, params string[] fields) where T : Component
        {
            foreach (var field in fields) Set(component, field, prefabs.particle);
            return component;
        }

        static T Effects<T>(T component, string shoot, string hit, string trail, (string field, BaseSpec spec) spec) where T : Component
        {
            Set(component, spec.field, spec.spec);
            return Effects(component, shoot, hit, trail);
        }

        // The prefab's null references: engine objects and parts made inside it, game scripts looked up inside it.
        static T Complete<T>(T component) where T : Component
        {
            var root = component.transform;
            while (root.parent != prefabs.holder.transform) root = root.parent;
            foreach (var c in component.GetComponentsInChildren<MonoBehaviour>(true).Where(c => !(c is BaseInputListenerAdvanced)))
                Fill(c, 0, root.gameObject);
            return component;
        }

        // A reference the code sets when it places the clone, left empty in the prefab.
        static T Unset<T>(T component, params string[] fields) where T : Component
        {
            foreach (var field in fields)
            {
                var f = component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                    ?? component.GetType().BaseType.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (f.GetValue(component) is Component made) Object.DestroyImmediate(made.gameObject);
                f.SetValue(component, null);
            }
            return component;
        }

        // A world object's own listener: a collider the camera hits (tagged for LevelCameraLogic) calling the handler.
        static InputListener Clickable(GameObject go, UnityAction onPress)
        {
            go.tag = "InputListener";
            go.AddComponent<BoxCollider2D>();
            var listener = go.AddComponent<InputListener>();
            Set(listener, "physicCollider", go.GetComponent<BoxCollider2D>());
            if (onPress != null) OnPress(listener).AddListener(onPress);
            if (go.GetComponent<IBaseInputEventFiller>() != null)
            {
                Set(listener, "hasEventFiller", true);
                Set(listener, "filler", go);
            }
            if (go.GetComponent<IBaseMouseCursorFiller>() != null) Set(listener, "hasMouseCursor", true);
            return Navigable(listener);
        }

        static InputListener UIListener(GameObject go)
        {
            var image = go.GetComponent<Image>() ?? go.AddComponent<Image>();
            var listener = go.AddComponent<InputListener>();
            Set(listener, "imageCollider", image);
            return Navigable(listener);
        }

        static List<Sprite> Sprites() => new List<Sprite> { Blank };

        // A tile: its resource container and the six layers, the guide layer's listener pressing the tile.
        static void TilePrefab(LevelPrefabs p)
        {
            var tile = Prefab("Tile").AddComponent<Tile>();
            tile.container = tile.gameObject.AddComponent<TileResourceContainer>();
            tile.container.tile = tile;
            tile.container.canBeGrabbed = tile.container.canBeStealed = true;
            var build = Add<LayerBuild>(tile.gameObject, "LayerBuild");
            Set(build, "debrisSprites", Sprites());
            var cave = Add<LayerCave>(tile.gameObject, "LayerCave");
            foreach (var list in new[] { "sides1", "sides2", "sides3", "sides4", "innerCorners", "outerCorners" }) Set(cave, list, Sprites());
            var wall = Add<LayerWall>(tile.gameObject, "LayerWall");
            foreach (var list in new[] { "cornerSprites", "lineSprites", "teeSprites", "crossSprites" }) Set(wall, list, Sprites());
            Add<LayerResource>(tile.gameObject, "LayerResource");
            Add<LayerTool>(tile.gameObject, "LayerTool");
            var guide = Add<LayerGuide>(tile.gameObject, "LayerGuide");
            var call = guide.gameObject.AddComponent<GuidePress>();
            call.guide = guide;
            var listener = Clickable(guide.gameObject, call.Press);
            OnDoublePress(listener).AddListener(call.DoublePress);
            Set(guide, "inputListener", listener);
            p.tile = Complete(tile);
        }

        // A unit's healthbar, spawning its damage texts from the damage text prefab.
        static T Healthbar<T>(T unit) where T : Unit
        {
            var healthbar = Add<UnitHealthbar>(unit.gameObject, "Healthbar");
            Set(healthbar, "damageTextPrefab", prefabs.damageText);
            Set(unit, "healthbar", healthbar);
            return unit;
        }

        // A sieger or golem: the unit, its listener (potions are used by pressing it), buffs and resistance area.
        static GameObject Sieger(string name)
        {
            var unit = Healthbar(Prefab(name).AddComponent<UnitSieger>());
            unit.transform.localPosition = new Vector3(0f, 0f, -1f);
            Set(unit, "inputListener", Clickable(unit.gameObject, unit.Press));
            return Complete(unit).gameObject;
        }

        // Resource containers in groups, as structures hold them: workers fill the inputs and take from the outputs.
        static List<StructureResourceContainerGroup> Groups(GameObject parent, string name, int groups, int containers)
        {
            var list = new List<StructureResourceContainerGroup>();
            for (int g = 0; g < groups; g++)
            {
                var group = Add<StructureResourceContainerGroup>(parent, name + g);
                group.containers = new List<StructureResourceContainer>();
                for (int c = 0; c < containers; c++)
                {
                    var container = Add<StructureResourceContainer>(group.gameObject, "Container" + c);
                    container.transform.localPosition = new Vector3(c * 0.3f, g * 0.3f, 0f);
                    container.group = group;
                    container.canBeGrabbed = name == "Output";
                    container.canBeStealed = true;
                    group.containers.Add(container);
                }
                list.Add(group);
            }
            return list;
        }

        static List<T> Levels<T>(GameObject parent, string name, int count) where T : Component =>
            Enumerable.Range(0, count).Select(i => Add<T>(parent, name + i)).ToList();

        static GameObject ForgePrefab(StructureSpec spec)
        {
            var forge = Prefab("Forge_" + Short(spec)).AddComponent<Forge>();
            string name = Short(spec);
            forge.structureSpec = spec;
            forge.friendly = true;
            forge.forgeType = name.StartsWith("smith") ? ForgeType.item : name.StartsWith("farm") ? ForgeType.farm : ForgeType.normal;
            Set(forge, "inputListener", Clickable(forge.gameObject, forge.Press));
            forge.inputGroups = Groups(forge.gameObject, "Input", 2, 2);
            forge.outputGroups = Groups(forge.gameObject, "Output", 3, 2);
            Set(forge, "forgeLevel", Levels<ForgeGroup>(forge.gameObject, "Level", 4));
            return Complete(forge).gameObject;
        }

        static Turret TurretPart(GameObject parent, string name, bool friendly, bool big)
        {
            var turret = Add<Turret>(parent, name);
            turret.structureSpec = Asset<StructureSpecs>("structureSpecs").turret;
            turret.friendly = friendly;
            turret.bigTurret = big;
            turret.turretNumber = 1;
            Set(turret, "inputListener", Clickable(turret.gameObject, turret.Press));
            turret.inputGroups = Groups(turret.gameObject, "Input", 1, 3);
            turret.outputGroups = new List<StructureResourceContainerGroup>();
            var levels = Levels<TurretGroup>(turret.gameObject, "Level", 4);
            foreach (var level in levels) level.gameObject.AddComponent<Animator>();
            Set(turret, "turretLevel", levels);
            var counters = Child(turret.gameObject, "AmmoCounters");
            Set(turret, "ammoCountersContainer", counters);
            Set(turret, "ammoCounters", Levels<TurretAmmoCounter>(counters, "Ammo", 9));
            var overcharge = Add<TurretOverchargeButton>(turret.gameObject, "Overcharge");
            // Above the turret, clear of its collider, so a click on the button lands on it.
            overcharge.transform.localPosition = new Vector3(0f, 1f, 0f);
            Set(overcharge, "turret", turret);
            Set(overcharge, "inputListener", Clickable(overcharge.gameObject, overcharge.Press));
            Set(turret, "overchargeButton", overcharge);
            return turret;
        }

        static Reactor ReactorPart(GameObject parent, string name, bool friendly)
        {
            var reactor = Add<Reactor>(parent, name);
            reactor.structureSpec = Asset<StructureSpecs>("structureSpecs").reactor;
            reactor.friendly = friendly;
            Set(reactor, "inputListener", Clickable(reactor.gameObject, reactor.Press));
            reactor.gameObject.AddComponent<Animator>();
            reactor.inputGroups = Groups(reactor.gameObject, "Input", 1, 3);
            reactor.outputGroups = new List<StructureResourceContainerGroup>();
            Set(reactor, "reactorLevel", Levels<ReactorGroup>(reactor.gameObject, "Level", 4));
            var action = Add<ReactorActionButton>(reactor.gameObject, "Action");
            // Above the reactor, clear of its collider, so a click on the button lands on it.
            action.transform.localPosition = new Vector3(0f, 1f, 0f);
            Set(action, "reactor", reactor);
            Set(action, "inputListener", Clickable(action.gameObject, action.Press));
            Set(reactor, "reactorAction", action);
            Effects(reactor, "destroyEffect");
            return reactor;
        }

        // Where the data layer's tiles lie in the layout (TileMapGenerate: x centred on the width, y up from 0).
        static Vector3 TilePos(int x, int y) => new Vector3(x - CaveWidth / 2f, y, 0f);

        // A cave layout: the layers, the portal on the light tile, the beacon on the beacon tile, a forge marker, a turret, the reactor pack (reactor, siege spawn, assault marker; the boss cave's dark reactor and turret) and two mines.
        static CaveLayout LayoutPrefab(CaveSpec spec, bool boss)
        {
            var layout = Prefab("Layout_" + Short(spec)).AddComponent<CaveLayout>();
            var go = layout.gameObject;
            layout.caveGuide = Child(go, "CaveGuide");
            layout.maskLayer = Child(go, "MaskLayer");
            layout.tileMapLayer = Child(go, "TileMapLayer");
            layout.structuresLayer = Child(go, "StructuresLayer");
            var structures = layout.structuresLayer;
            // Structures, markers and doors lie in front of the tiles, so a tap reaches them first.
            structures.transform.localPosition = new Vector3(0f, 0f, -1f);

            // The reactors come first: structures read the cave's reactors (Cave.CanBuild) as they are initialised in this order.
            var pack = Add<ReactorPack>(structures, "ReactorPack");
            pack.siegeZoomPos = Child(pack.gameObject, "SiegeZoomPos").transform;
            pack.darkTurrets = new List<Turret>();
            if (boss)
            {
                pack.darkReactor = ReactorPart(pack.gameObject, "DarkReactor", false);
                pack.darkReactor.transform.localPosition = TilePos(5, 6);
                pack.darkTurrets.Add(TurretPart(pack.gameObject, "DarkTurret_1", false, true));
            }
            pack.frienldyReactor = ReactorPart(pack.gameObject, "Reactor", true);
            pack.frienldyReactor.transform.localPosition = TilePos(5, 4);
            pack.friendlyTurrets = new List<Turret> { TurretPart(pack.gameObject, "BigTurret_1", true, true) };
            pack.siegeSpawn = Add<SiegeSpawn>(pack.gameObject, "SiegeSpawn");
            // Siegers and golems come from the left: reactors shoot toward negative x.
            pack.siegeSpawn.transform.localPosition = TilePos(1, 5);
            pack.assaultMarker = Add<AssaultMarker>(pack.gameObject, "AssaultMarker");
            pack.assaultMarker.transform.localPosition = TilePos(3, 6);
            Set(pack.assaultMarker, "inputListener", Clickable(pack.assaultMarker.gameObject, pack.assaultMarker.Press));

            var portal = Add<Portal>(structures, "Portal");
            portal.transform.localPosition = TilePos(4, 2);
            var beacon = Add<Beacon>(structures, "Beacon");
            beacon.transform.localPosition = TilePos(7, 6);
            var marker = Add<ForgeMarker>(structures, "ForgeMarker_1");
            marker.transform.localPosition = TilePos(1, 6);
            Set(marker, "inputListener", Clickable(marker.gameObject, marker.Press));
            TurretPart(structures, "Turret_1", true, false).transform.localPosition = TilePos(8, 4);

            var resources = Asset<ResourceSpecs>("resourceSpecs");
            foreach (var (raw, x, y) in new[] { (resources.rawCrystal, 1, 1), (resources.rawStone, 8, 5) })
            {
                var mine = Add<Mine>(structures, "Mine_" + Short(raw));
                mine.mineResourceSpec = raw;
                mine.canBeGrabbed = true;
                mine.transform.localPosition = TilePos(x, y);
            }
            GuideMarkers(layout);
            return Complete(layout);
        }

        // The expedition's map (rooms in a small grid) and battle (a 3 by 3 grid, a bench of 3), with the unit and projectile prefabs.
        static void ExpeditionPrefabs(LevelPrefabs p)
        {
            var room = Prefab("Room").AddComponent<ExpeditionRoom>();
            Set(room, "inputListenerPrefab", p.listener);
            foreach (var list in new[] { "upPathSprites", "straightPathSprites", "downPathSprites" }) Set(room, list, Sprites());
            Unset(Complete(room), "mapPanel", "renderTextureImage");
            var map = Prefab("ExpeditionMap").AddComponent<ExpeditionMap>();
            Set(map, "roomPrefab", room);
            Set(map, "mapSize", new Vector2Int(5, 3));
            Set(map, "mapDistance", new Vector2(2f, 1f));
            map.minBounds = Child(map.gameObject, "MinBounds");
            map.minBounds.transform.localPosition = new Vector3(-6f, -3f, 0f);
            map.maxBounds = Child(map.gameObject, "MaxBounds");
            map.maxBounds.transform.localPosition = new Vector3(6f, 3f, 0f);
            p.expeditionMap = Complete(map);

            p.projectile = Complete(Effects(Prefab("Projectile").AddComponent<ExpeditionBattleProjectile>(), "startEffectPrefab", "endEffectPrefab", "travelEffectPrefab"));
            p.battleUnit = Prefab("BattleUnit").AddComponent<ExpeditionBattleUnit>();
            Set(p.battleUnit, "inputListenerPrefab", p.listener);
            var healthbar = Add<ExpeditionBattleHealthbar>(p.battleUnit.gameObject, "Healthbar");
            Set(healthbar, "damageTextPrefab", Complete(Prefab("BattleDamageText").AddComponent<ExpeditionBattleDamageText>()));
            Set(p.battleUnit, "healthbar", healthbar);
            Unset(Complete(p.battleUnit), "currentTile", "renderTextureImage");

            var battle = Prefab("ExpeditionBattle").AddComponent<ExpeditionBattle>();
            var grid = Add<ExpeditionBattleGrid>(battle.gameObject, "Grid");
            battle.battleGrid = grid;
            Set(grid, "expeditionBattle", battle);
            Set(grid, "gridSize", new Vector2Int(3, 3));
            Set(grid, "benchSize", new Vector2Int(3, 1));
            ExpeditionBattleTile Tile(string name, float x, float y)
            {
                var tile = Add<ExpeditionBattleTile>(grid.gameObject, name);
                tile.transform.localPosition = new Vector3(x, y, 0f);
                Set(tile, "inputListenerPrefab", p.listener);
                foreach (var list in new[] { "darkBacksSprites", "lightBacksSprites", "obstacleSprites" }) Set(tile, list, Sprites());
                return tile;
            }
            var tiles = new List<ExpeditionBattleTile>();
            for (int y = 0; y < 3; y++)
                for (int x = 0; x < 3; x++) tiles.Add(Tile($"Tile_{x}_{y}", x, y));
            Set(grid, "tiles", tiles);
            grid.bench = Enumerable.Range(0, 3).Select(x => Tile("Bench_" + x, x, -2f)).ToList();
            grid.workerStartTiles = tiles.Take(3).ToList();
            grid.enemyStartTiles = tiles.Skip(6).ToList();
            grid.autoPlaceSwordTiles = tiles.Skip(3).Take(3).ToList();
            grid.autoPlaceBowTiles = tiles.Take(3).ToList();
            grid.autoPlaceStaffTiles = tiles.Take(3).ToList();
            // The workers' rows (where they start and swords go) and the enemies' row; the bench holds the workers not placed.
            foreach (var tile in grid.workerStartTiles.Concat(grid.autoPlaceSwordTiles)) tile.type = ExpeditionBattleTileType.workerStart;
            foreach (var tile in grid.enemyStartTiles) tile.type = ExpeditionBattleTileType.enemyStart;
            foreach (var tile in grid.bench) tile.type = ExpeditionBattleTileType.bench;
            battle.battleUnits = Add<ExpeditionBattleUnits>(battle.gameObject, "Units");
            Set(battle.battleUnits, "expeditionBattle", battle);
            battle.battleParticles = Child(battle.gameObject, "Particles");
            p.expeditionBattle = Complete(battle);
            foreach (var tile in tiles.Concat(grid.bench)) Unset(tile, "renderTextureImage");
        }
    }
}
