// The world map: the caves (the first, then in the tutorial's order the second, third and fourth, each behind the one before, and the boss cave behind the fourth), each with its spec, layout and small tile map, and one expedition with its spec.
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using static Host.Wiring;

namespace Host
{
    public static partial class Scenes
    {
        const int CaveWidth = 10;

        // The caves' tile maps, top row first: c rock, . floor, L light (the portal), B beacon, W metal wall, C crystal, S stone, D door, E egg (the first cave's alone, in reach of its Turret_1 at 8,4).
        // Above, metal walls hold a room of three free tiles (2..4,8) that one line of walls from 5,7 to the metal wall at 0,7 closes.
        static readonly string[] CaveMap = {
            "cWWWWWcccc",
            "cW...Wcccc",
            "W.......Ec",
            "c......B.c",
            "c........c",
            "c.CCCC...c",
            "c.....W..c",
            "c...L..SSc",
            "c.SS....Dc",
            "cccccccccc" };

        static readonly Dictionary<char, TiledTileType> TileTypes = new Dictionary<char, TiledTileType> {
            { 'c', TiledTileType.cave }, { '.', TiledTileType.empty }, { 'L', TiledTileType.light }, { 'B', TiledTileType.beacon }, { 'W', TiledTileType.wall },
            { 'C', TiledTileType.crystal }, { 'S', TiledTileType.stone }, { 'D', TiledTileType.door }, { 'E', TiledTileType.egg } };

        static TiledMapDataLayer DataLayer(string name)
        {
            var values = new TiledTileType[CaveWidth, CaveMap.Length];
            for (int y = 0; y < CaveMap.Length; y++)
                for (int x = 0; x < CaveWidth; x++)
                {
                    char tile = CaveMap[CaveMap.Length - 1 - y][x];
                    values[x, y] = TileTypes[tile == 'E' && name != "cave_1" ? '.' : tile];
                }
            var layer = new TiledMapDataLayer { name = name };
            layer.FromArray(values);
            return layer;
        }

        // The caves' specs: the first gives the starting workers and a shortcut; the boss cave holds the dark reactor.
        static void CaveAssets(LevelHub hub, LevelPrefabs prefabs)
        {
            var r = hub.resourceSpecs;
            var c = hub.caveSpecs;
            foreach (var spec in c.GetList())
            {
                spec.caveLayoutSpec.dataLayer = DataLayer(Short(spec));
                spec.caveLayoutSpec.layoutPrefab = prefabs.layouts.TryGetValue(spec, out var layout) ? layout : prefabs.layouts[c.cave_2];
                spec.doorCosts = new List<ResourceSet> { Cost((r.crystal, 1)) };
                spec.mines = new List<ResourceSpec> { r.rawCrystal, r.rawStone };
                spec.friendly = true;
                spec.hasShortcut = true;
                spec.newWorkers = 0;
                spec.hasHeist = spec.hasSiege = spec.hasLava = spec.damageWalls = false;
                spec.hasDarkReactor = spec.hasFriendlyReactor = spec.friendlyReactorBuilt = false;
                spec.darkReactorFactor = 1f;
            }
            c.cave_1.newWorkers = 4;
            c.cave_2.newWorkers = 1;
            c.cave_2.hasHeist = true;
            // Lava flows and tremors break into the first cave, where the workers are.
            c.cave_1.hasLava = c.cave_1.damageWalls = true;
            // The third cave's reactor stands built, with its big turret, and sieges come at it.
            c.cave_3.hasSiege = true;
            c.cave_3.hasFriendlyReactor = c.cave_3.friendlyReactorBuilt = true;
            // The fourth cave's reactor is there to be built.
            c.cave_4.hasFriendlyReactor = true;
            c.cave_boss.friendly = false;
            c.cave_boss.hasDarkReactor = c.cave_boss.hasSiege = true;
            var dark = c.cave_boss.darkReactorSpec;
            dark.reactor_level = 0;
            dark.reactor_health = 200f;
            dark.reactor_regenerate = 0.01f;
            dark.reactor_damageFactor = 1f;
            dark.reactor_chargeFactor = 1f;
            dark.reactor_reactorSpec = hub.reactorSpecs.energy;
            dark.turret_level = 0;
            dark.turret_unlocked = 1;
            dark.turret_damageFactor = 1f;
            dark.turret_reloadTimeFactor = 1f;
            dark.turret_turretSpecs = new List<TurretSpec> { hub.turretSpecs.ammo };
        }

        // The expeditions' specs: lengths, one room of each kind, rewards, the map and battle prefabs and the battle units.
        static void ExpeditionAssets(LevelHub hub, LevelPrefabs prefabs)
        {
            var r = hub.resourceSpecs;
            var types = new Dictionary<string, ExpeditionRoomType> { { "battle", ExpeditionRoomType.battle }, { "chest", ExpeditionRoomType.chest }, { "risk", ExpeditionRoomType.risk }, { "trap", ExpeditionRoomType.trap }, { "store", ExpeditionRoomType.store } };
            foreach (var spec in hub.expeditionSpecs.GetList())
            {
                string id = spec.Id;
                spec.map = prefabs.expeditionMap;
                spec.battle = prefabs.expeditionBattle;
                spec.shortLength = 3;
                spec.mediumLength = 5;
                spec.longLength = 7;
                spec.rooms_empty.info.roomType = ExpeditionRoomType.empty;
                spec.rooms_start.info.roomType = ExpeditionRoomType.start;
                spec.rooms_end.info.roomType = ExpeditionRoomType.end;
                foreach (var kind in types)
                {
                    var room = Asset<ExpeditionRoomSpec>($"{id}.rooms_{kind.Key}");
                    room.info.roomType = kind.Value;
                    room.values.winPercent = 0.5f;
                    typeof(ExpeditionSpec).GetField("rooms_" + kind.Key).SetValue(spec, new List<ExpeditionRoomSpec> { room });
                }
                // A battle won gives a scroll, lost costs a supply. A chest always opens on a relic; a trap always springs for a supply unless a tool disarms it;
                // a risk costs a supply to try, by stopping its slider, for two scrolls, or a supply more on failure. The store sells a healing potion for a supply. Chests, risks and the store can be left.
                var battle = spec.rooms_battle[0].values;
                battle.reward = RandomSet((r.scroll, 1));
                battle.penalty = RandomSet((r.supply, 1));
                var chest = spec.rooms_chest[0];
                chest.values.winPercent = 1f;
                chest.values.reward = RandomSet((r.relic, 1));
                var trap = spec.rooms_trap[0];
                trap.values.winPercent = 0f;
                trap.values.penalty = RandomSet((r.supply, 1));
                trap.info.canUseTool = true;
                trap.values.toolsNeeded = 1;
                spec.rooms_risk[0].info.hasSlider = true;
                var risk = spec.rooms_risk[0].values;
                risk.price = RandomSet((r.supply, 1));
                risk.reward = RandomSet((r.scroll, 2));
                risk.penalty = RandomSet((r.supply, 1));
                spec.rooms_store[0].values.storeOptions = new List<ExpeditionRoomStoreOptions> {
                    new ExpeditionRoomStoreOptions { items = Cost((r.potionReplenishHealth_1, 1)), prices = RandomSet((r.supply, 1)) } };
                foreach (var room in new[] { chest, spec.rooms_risk[0], spec.rooms_store[0] }) room.info.hasOptionNo = true;
                spec.difficulty = Range(1f, 2f);
                spec.battleDifficulty = Range(1f, 2f);
                spec.unitCount = RangeInt(1, 3);
                spec.duelDifficulty = Range(1f, 2f);
                spec.enemyWeaponSpecs = new List<WeaponSpec> { hub.weaponSpecs.fiendMelee_1 };
                spec.enemyBattleWeaponSpecs = new List<WeaponSpec> { hub.weaponSpecs.fiendMelee_1 };
                spec.enemyDuelWeaponSpecs = new List<WeaponSpec> { hub.weaponSpecs.fiendMelee_1 };
                spec.shortReward = Cost((r.scroll, 1));
                spec.mediumReward = Cost((r.scroll, 2));
                spec.longReward = Cost((r.scroll, 3), (r.workerCore, 1));
            }
            foreach (var spec in hub.expeditionBattleUnitSpecs.GetList())
            {
                spec.friendly = Short(spec).StartsWith("worker");
                spec.unitPrefab = prefabs.battleUnit;
                spec.projectilePrefab = prefabs.projectile;
            }
            foreach (var spec in hub.weaponSpecs.GetList())
            {
                string name = Short(spec);
                spec.battleUnitSpec = Named<ExpeditionBattleUnitSpec>(hub.expeditionBattleUnitSpecs, name.StartsWith("fiend") ? name : "worker_" + name.Split('_')[0]);
                // A weapon's type is the first part of its name (sword_1); the fiends' and the empty one's is none.
                spec.type = System.Enum.TryParse<WeaponType>(name.Split('_')[0], out var type) ? type : WeaponType.none;
                spec.stats = new ExpeditionBattleStats { health = 10f, power = 2f, defense = 0f, speed = 1f, range = 1 };
                spec.maxPerBattle = 3f;
                spec.difficulty = 1f;
            }
            foreach (var spec in hub.armorSpecs.GetList())
                spec.type = System.Enum.TryParse<ArmorType>(Short(spec).Split('_')[0], out var type) ? type : ArmorType.none;
        }

        static ResourceRandomSet RandomSet(params (ResourceSpec spec, int quantity)[] items) =>
            new ResourceRandomSet { resources = items.Select(i => new ResourceRandomSetElement(i.spec, i.quantity, i.quantity)).ToList() };

        // A cave on the map: its tile map, mask and panels, entrance, inner cave (the back panel the camera hits) and its listener.
        static Cave Cave(GameObject map, CaveSpec spec, string name, Vector2 position)
        {
            var cave = Add<Cave>(map, name);
            cave.transform.position = position;
            cave.caveSpec = spec;
            cave.tileMap = Add<TileMap>(cave.gameObject, "TileMap");
            cave.squareMask = Child(cave.gameObject, "SquareMask");
            cave.blackPanel = Child(cave.gameObject, "BlackPanel");
            cave.panPosition = Child(cave.gameObject, "PanPosition");
            cave.heistSpawnPos = new List<Transform> { Child(cave.gameObject, "HeistSpawn_1").transform, Child(cave.gameObject, "HeistSpawn_2").transform };
            cave.heistSpawnPos[0].localPosition = TilePos(1, 3);
            cave.heistSpawnPos[1].localPosition = TilePos(8, 3);
            var inner = Child(cave.gameObject, "InnerCave");
            var back = Child(inner, "BackPanel");
            back.tag = "BackPanel";
            back.transform.localPosition = new Vector3(0f, 0f, 1f);
            back.AddComponent<BoxCollider2D>().size = new Vector2(20f, 20f);
            Set(cave, "innerCave", inner);
            Set(cave, "topGradient", Child(cave.gameObject, "TopGradient"));
            cave.entrance = Entrance(cave.gameObject);
            Set(cave, "inputListener", Clickable(cave.gameObject, cave.Press));
            return cave;
        }

        static Entrance Entrance(GameObject parent)
        {
            var entrance = Add<Entrance>(parent, "Entrance");
            entrance.cover = Add<EntranceCover>(entrance.gameObject, "Cover");
            entrance.cover.paths = new List<PathGenerator>();
            Fill(entrance.cover);
            entrance.connectedCaves = new List<Cave>();
            entrance.connectedExpeditions = new List<Expedition>();
            return entrance;
        }

        // The map: the first cave, its neighbour and the expedition behind its entrance, the third cave behind the neighbour's, the fourth (where the forest's demo ends) behind the third's, the boss cave behind the fourth's.
        static void Map(LevelHub hub, GameObject map)
        {
            var caves = hub.cavesLogic;
            var c = hub.caveSpecs;
            var first = Cave(map, c.cave_1, "Cave_1", new Vector2(-20f, 0f));
            var second = Cave(map, c.cave_2, "Cave_2", new Vector2(10f, 0f));
            var boss = Cave(map, c.cave_boss, "Cave_Boss", new Vector2(10f, 30f));
            var third = Cave(map, c.cave_3, "Cave_3", new Vector2(40f, 0f));
            var fourth = Cave(map, c.cave_4, "Cave_4", new Vector2(10f, -30f));
            caves.firstCave = first;
            caves.caves = new List<Cave> { first, second, boss, third, fourth };
            first.entrance.connectedCaves.Add(second);
            second.entrance.connectedCaves.Add(third);
            third.entrance.connectedCaves.Add(fourth);
            fourth.entrance.connectedCaves.Add(boss);

            var expedition = Add<Expedition>(map, "Expedition_1");
            expedition.transform.position = new Vector2(-20f, 30f);
            expedition.expeditionSpec = hub.expeditionSpecs.expedition_1;
            expedition.entrance = Entrance(expedition.gameObject);
            Set(expedition, "inputListener", Clickable(expedition.gameObject, expedition.Press));
            hub.expeditionsLogic.expeditions = new List<Expedition> { expedition };
            first.entrance.connectedExpeditions.Add(expedition);
        }
    }
}
