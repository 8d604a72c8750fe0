// The level's configs and spec lists, as the project's asset files would hold them: every spec the code reads by name exists (Asset fills the lists), the specs point at each other by name, and the plainest content that lets each job run is set here.
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using static Host.Wiring;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Keeps only the part of the Id after its last dot, so "a.b.stone" gives "stone". An Id
        /// with no dot gives -1 + 1 = 0, and the whole Id is kept. Every by-name link below
        /// compares or builds names from this short form.
        /// </summary>
        internal static string Short(BaseSpec spec) => spec.Id.Substring(spec.Id.LastIndexOf('.') + 1);

        /// <summary>
        /// Reflects on the list's runtime type for a public field with exactly this name and
        /// returns its value as T. A missing field, or a value of another type, gives null instead
        /// of throwing. The fallbacks below (`??`, `?.`) depend on that null.
        /// </summary>
        static T Named<T>(object list, string name) where T : class => list.GetType().GetField(name)?.GetValue(list) as T;

        /// <summary>
        /// Capitalises only the first character, so "raw" + Upper("stone") is "rawStone". It
        /// indexes s[0], so the string must not be empty.
        /// </summary>
        static string Upper(string s) => char.ToUpper(s[0]) + s.Substring(1);

        /// <summary>
        /// Adds each (spec, quantity) pair to a fresh set in argument order. With no pairs the set
        /// stays empty.
        /// </summary>
        static ResourceSet Cost(params (ResourceSpec spec, int quantity)[] items)
        {
            var set = new ResourceSet();
            foreach (var (spec, quantity) in items) set.Add(spec, quantity);
            return set;
        }

        /// <summary>
        /// Sets only the "start" field of a fresh UpgradeValue; every other field keeps its
        /// default.
        /// </summary>
        static UpgradeValue Value(float start)
        {
            var value = new UpgradeValue();
            Set(value, "start", start);
            return value;
        }

        /// <summary>
        /// The integer twin of Value: only "start" is set.
        /// </summary>
        static UpgradeValueInt ValueInt(int start)
        {
            var value = new UpgradeValueInt();
            Set(value, "start", start);
            return value;
        }

        /// <summary>
        /// Stores min and max as given, with no check that min ≤ max. Every caller passes them in
        /// order.
        /// </summary>
        static BaseRange Range(float min, float max) => new BaseRange { min = min, max = max };

        static BaseRangeInt RangeInt(int min, int max) => new BaseRangeInt { min = min, max = max };

        // A factor a quarter lower on EASY and a quarter higher on HARD.
        static DifficultyValue Factor(float value) => new DifficultyValue { easy = value * 0.75f, normal = value, hard = value * 1.25f };

        // The hub's configs and specs, with the prefabs they name.
        static void LevelAssets(LevelHub hub, LevelPrefabs prefabs, string region)
        {
            // Every list and config is loaded before any helper runs, because the helpers read
            // specs out of these lists by field name and link them to one another.
            hub.resourceSpecs = Asset<ResourceSpecs>("resourceSpecs");
            hub.areaTaskSpecs = Asset<AreaTaskSpecs>("areaTaskSpecs");
            hub.workerJobSpecs = Asset<WorkerJobSpecs>("workerJobSpecs");
            hub.upgradeSpecs = Asset<UpgradeSpecs>("upgradeSpecs");
            hub.structureSpecs = Asset<StructureSpecs>("structureSpecs");
            hub.forgeSpecs = Asset<ForgeSpecs>("forgeSpecs");
            hub.turretSpecs = Asset<TurretSpecs>("turretSpecs");
            hub.reactorSpecs = Asset<ReactorSpecs>("reactorSpecs");
            hub.runeSpecs = Asset<RuneSpecs>("runeSpecs");
            hub.elementalTypeSpecs = Asset<ElementalTypeSpecs>("elementalTypeSpecs");
            hub.unitSpecs = Asset<UnitSpecs>("unitSpecs");
            hub.situationSpecs = Asset<SituationSpecs>("situationSpecs");
            hub.assaultSpecs = Asset<AssaultSpecs>("assaultSpecs");
            hub.caveSpecs = Asset<CaveSpecs>("caveSpecs");
            hub.expeditionSpecs = Asset<ExpeditionSpecs>("expeditionSpecs");
            hub.expeditionBattleUnitSpecs = Asset<ExpeditionBattleUnitSpecs>("expeditionBattleUnitSpecs");
            hub.notificationSpecs = Asset<NotificationSpecs>("notificationSpecs");
            hub.helpSpecs = Asset<HelpSpecs>("helpSpecs");
            hub.weaponSpecs = Asset<WeaponSpecs>("weaponSpecs");
            hub.armorSpecs = Asset<ArmorSpecs>("armorSpecs");
            hub.potionSpecs = Asset<PotionSpecs>("potionSpecs");
            hub.configLevel = Asset<ConfigLevel>("configLevel");
            hub.configUI = Asset<ConfigUI>("configUI");
            hub.configText = Asset<ConfigText>("configText");
            hub.configAudio = Asset<ConfigAudio>("configAudio");
            hub.configParticles = Asset<ConfigParticles>("configParticles");
            // One camera config fills both the pc and mobile slots. ConfigAssets edits this same
            // object (passed as camera), so its settings reach both.
            var camera = Asset<ConfigCamera>("configCamera");
            Set(hub, "configCamera_pc", camera);
            Set(hub, "configCamera_mobile", camera);
            // The pack is picked by the region's name, e.g. "forest" loads
            // "configRegionPack_forest".
            hub.configRegionPack = Asset<ConfigRegionPack>("configRegionPack_" + region);

            // The order matters. ResourceAssets gives every resource its task, job and upgrade,
            // and the later helpers copy resourceSpec.upgradeSpec from those resources. It also
            // sets each upgrade's regionFlags, which the canvas's upgrade groups sort by.
            ResourceAssets(hub);
            StructureAssets(hub, prefabs);
            UnitAssets(hub, prefabs);
            ConfigAssets(hub, prefabs, camera);
            CaveAssets(hub, prefabs);
            ExpeditionAssets(hub, prefabs);
            GuideAssets(hub);

            var pack = hub.configRegionPack;
            // A region name with no matching field in RegionSpecs() leaves regionSpec null.
            pack.regionSpec = Named<RegionSpec>(RegionSpecs(), region);
            pack.allowTremors = pack.allowFires = true;
            // The forest's notifications open its heists and sieges (forest_robbers, forest_siegers).
            pack.allowHeists = pack.allowSiegers = region != "forest";
            // The region starts with one worker core and two scrolls.
            pack.startItems = Cost((hub.resourceSpecs.workerCore, 1), (hub.resourceSpecs.scroll, 2));
            pack.tilePrefab = prefabs.tile;
            pack.worldProfile = Asset<PostProcessProfile>("postProcess.world");
            pack.caveProfile = Asset<PostProcessProfile>("postProcess.cave");
            pack.bossProfile = Asset<PostProcessProfile>("postProcess.boss");
            // Two robber kinds and one sieger kind. Every sieger is of the forest elemental type.
            pack.robber_specs = new List<UnitSpec> { hub.unitSpecs.robber0, hub.unitSpecs.robber1 };
            pack.sieger_specs = new List<UnitSpec> { hub.unitSpecs.sieger0 };
            pack.sieger_elementalTypes = new List<ElementalTypeSpec> { hub.elementalTypeSpecs.forest };
            // Each expedition unlocks the region's postcard of its number, the gallery's own.
            var postcards = PostcardSpecs();
            // The region's number is its place in RegionNames plus one. The second region's
            // expedition_3 takes "postcard_2_3". A region missing from RegionNames gives IndexOf
            // -1, which builds "postcard_0_p".
            for (int p = 1; p <= 3; p++)
                Named<ExpeditionSpec>(hub.expeditionSpecs, "expedition_" + p).postcardSpec = Named<PostcardSpec>(postcards, $"postcard_{System.Array.IndexOf(RegionNames, region) + 1}_{p}");
        }

        // Resources, area tasks, worker jobs and upgrades: a task, job or upgrade names its resource, and the resource its task, job and upgrade ("resource" + name).
        static void ResourceAssets(LevelHub hub)
        {
            // The list order of r matters: countOnTiles below is decided by each resource's place
            // relative to scroll.
            var r = hub.resourceSpecs;
            var upgrades = hub.upgradeSpecs;
            foreach (var spec in r.GetList())
            {
                string name = Short(spec);
                // The "tool" resource links to the "tools" task; every other resource links to the
                // task of its own name. A resource with no such task gets null.
                spec.areaTaskSpec = Named<AreaTaskSpec>(hub.areaTaskSpecs, name == "tool" ? "tools" : name);
                spec.workerJobSpec = Named<WorkerJobSpec>(hub.workerJobSpecs, name);
                // For example, "stone" takes the upgrade "resourceStone". The potion and smith
                // rules just below overwrite this for potions and for level-2 and level-3 items.
                spec.upgradeSpec = Named<UpgradeSpec>(upgrades, "resource" + Upper(name));
                spec.emojiName = name;
                // Each resource's label comes from the translation asset named "resourceLabels."
                // plus its short name.
                spec.labelTran = Asset<Translation>("resourceLabels." + name);
                // Items come in levels by the end of their name (weaponSword_2); the rest are level 1.
                spec.level = name.EndsWith("_2") ? 2 : name.EndsWith("_3") ? 3 : 1;
                // A potion is its potion forge's research of its level; a smith product (level 2 and 3) the smith's one below, its first being what lets it forge.
                if (name.StartsWith("potion")) spec.upgradeSpec = Named<UpgradeSpec>(upgrades, "structurePotions_" + spec.level);
                else if (spec.level > 1) spec.upgradeSpec = Named<UpgradeSpec>(upgrades, "structureSmith_" + (spec.level - 1));
                // Mined, combined, forged and farmed resources lie on tiles and containers; workers, expedition finds, runes and items are kept in the inventory.
                spec.countOnTiles = spec != r.worker && r.GetList().IndexOf(spec) < r.GetList().IndexOf(r.scroll);
                // The resources kept after an expedition are exactly those not counted on tiles.
                spec.keepAfterExpedition = !spec.countOnTiles;
                spec.lowThreshold = 0.5f;
                spec.produceTime = 2f;
                spec.useTime = 1f;
                // These defaults hold for every resource. The loops below replace production and
                // materials only for the listed ones, so a resource that is in no list keeps no
                // materials and no production.
                spec.materials = new ResourceSet();
                // Every resource whose name starts with "raw" is mined and yields 10 per mine at
                // the start. Raw resources keep the empty materials set above.
                spec.production = name.StartsWith("raw") ? ResourceProduction.mined : ResourceProduction.none;
                if (name.StartsWith("raw")) spec.resourcePerMineStart = 10;
            }
            // The ice bomb's upgrade is the ice's (ice_iceBombs).
            r.iceBomb.upgradeSpec = upgrades.resourceIce;
            // Each refined resource is also marked mined, costing one of its raw form: "iron"
            // costs 1 "rawIron".
            foreach (var name in new[] { "crystal", "stone", "wood", "iron", "coal" })
            {
                var spec = Named<ResourceSpec>(r, name);
                spec.production = ResourceProduction.mined;
                spec.materials = Cost((Named<ResourceSpec>(r, "raw" + Upper(name)), 1));
            }
            // Combined resources default to one crystal each. The four lines after this loop
            // overwrite some of them, so they must come after it.
            foreach (var spec in new[] { r.research, r.energy, r.ammo, r.part, r.bomb, r.supply, r.tool, r.iceBomb, r.bullet, r.fertilizer, r.flamethrower, r.cannonBall, r.advancedResearch, r.laser })
            {
                spec.production = ResourceProduction.combined;
                spec.materials = Cost((r.crystal, 1));
            }
            // Ammo and tool cost stone instead of crystal; part and bomb cost one crystal plus one
            // stone.
            r.ammo.materials = Cost((r.stone, 1));
            r.tool.materials = Cost((r.stone, 1));
            r.part.materials = Cost((r.crystal, 1), (r.stone, 1));
            r.bomb.materials = Cost((r.crystal, 1), (r.stone, 1));
            // Forged and farmed resources all cost one stone.
            foreach (var spec in new[] { r.steel, r.golemForest, r.golemFire, r.golemIce, r.golemDesert, r.golemDark, r.water, r.oil, r.uranium, r.darkCrystal,
                r.flowerYellow, r.flowerBlue, r.flowerOrange, r.fruitYellow, r.fruitBlue, r.fruitOrange, r.magicDustYellow, r.magicDustBlue, r.magicDustOrange })
            {
                spec.production = ResourceProduction.forged;
                spec.materials = Cost((r.stone, 1));
            }
            // Expedition finds keep the empty materials set from the first loop.
            foreach (var spec in new[] { r.scroll, r.relic, r.rareScroll, r.monsterJunk, r.fangs, r.workerCore })
                spec.production = ResourceProduction.expeditions;

            // This is the reverse link, built after every resource is set up. The "tools" task
            // maps back to the "tool" resource. A task with no matching resource gets null for its
            // resource, job and upgrade through `?.`.
            foreach (var task in hub.areaTaskSpecs.GetList())
            {
                string name = Short(task);
                task.resourceSpec = Named<ResourceSpec>(r, name == "tools" ? "tool" : name);
                task.workerJobSpec = task.resourceSpec?.workerJobSpec;
                task.upgradeSpec = task.resourceSpec?.upgradeSpec;
            }
            // Each job must be named exactly as its resource. Otherwise its resource, task and
            // upgrade are all null.
            foreach (var job in hub.workerJobSpecs.GetList())
            {
                job.resourceSpec = Named<ResourceSpec>(r, Short(job));
                job.areaTaskSpec = job.resourceSpec?.areaTaskSpec;
                job.upgradeSpec = job.resourceSpec?.upgradeSpec;
            }
            var jobs = hub.workerJobSpecs;
            // Only these four jobs are marked as not active work. Every other job keeps the value
            // it already had.
            foreach (var job in new[] { jobs.idle, jobs.rechargingLow, jobs.rechargingVeryLow, jobs.expedition })
                job.isActiveWork = false;

            // Each upgrade has one level, bought with a scroll. An upgrade of a later region's notification (ice_…, desert_…) is that region's; the others are the forest's.
            foreach (var upgrade in upgrades.GetList())
            {
                // A pair in NotificationUpgrades whose value is this upgrade's short name gives
                // its region. The part of the pair's key before the first underscore is parsed as
                // a RegionFlags name, so a key "desert_x" gives desert. With no matching pair,
                // FirstOrDefault falls back to forest. Enum.Parse throws if that part names no
                // RegionFlags value.
                upgrade.regionFlags = NotificationUpgrades.Where(n => n.Value == Short(upgrade)).Select(n => System.Enum.Parse<RegionFlags>(n.Key.Split('_')[0])).FirstOrDefault(RegionFlags.forest);
                // A list holding one cost gives each upgrade exactly one level.
                upgrade.costs = new List<ResourceSet> { Cost((r.scroll, 1)) };
            }

            var text = hub.configText;
            text.emoji_plusSign = "plusSign";
            // This must run after the loop, because emojiName is set there. Each resource's emoji
            // takes a private-use code point in list order: the first gets U+E000, the second
            // U+E001. With N resources, "plusSign" comes last at 0xE000 + N.
            text.spriteAsset.spriteCharacterTable = r.GetList().Select(s => s.emojiName).Append("plusSign")
                .Select((name, i) => new TMPro.TMP_SpriteCharacter { name = name, unicode = (uint)(0xE000 + i) }).ToList();
        }

        // Structures, forges, turrets and reactors: costs, what each produces or shoots, and their prefabs.
        static void StructureAssets(LevelHub hub, LevelPrefabs prefabs)
        {
            var r = hub.resourceSpecs;
            var s = hub.structureSpecs;
            var f = hub.forgeSpecs;
            var forest = hub.elementalTypeSpecs.forest;
            // These are the defaults for every structure: no research, a build cost of one
            // crystal, and three upgrade costs. The prefab comes from prefabs.forges, keyed by the
            // spec; structures without an entry get null.
            foreach (var spec in s.GetList())
            {
                spec.upgradeSpec = null;
                spec.buildCost = Cost((r.crystal, 1));
                // One cost for each rune slot a structure unlocks (Structure.Upgrade goes up to level 3).
                spec.upgradeCosts = new List<ResourceSet> { Cost((r.crystal, 1)), Cost((r.crystal, 1)), Cost((r.crystal, 1)) };
                spec.structurePrefab = prefabs.forges.TryGetValue(spec, out var forge) ? forge : null;
            }
            // Turret and reactor each start with one default spec. The reactor then costs two
            // crystals, and the empty structure costs nothing.
            s.turret.defaultSpec = hub.turretSpecs.ammo;
            s.reactor.buildCost = Cost((r.crystal, 2));
            s.reactor.defaultSpec = hub.reactorSpecs.energy;
            s.empty.buildCost = new ResourceSet();
            // Each forge structure is built after its research.
            var u = hub.upgradeSpecs;
            // This must come after the loop above, which clears every structure's upgradeSpec.
            // Structures not in this map (turret, reactor, empty) keep null.
            var research = new Dictionary<StructureSpec, UpgradeSpec> {
                { s.forgeSteel, u.structureSteel }, { s.forgeGolem, u.structureGolems }, { s.forgeWater, u.structureWater }, { s.forgeOil, u.structureOil },
                { s.forgeUranium, u.structureUranium }, { s.forgeDarkCrystal, u.structureDarkCrystal }, { s.farmFlower, u.structureFlowers }, { s.farmFruit, u.structureFruits },
                { s.farmMagicDust, u.structureMagicDust }, { s.smithPotions, u.structurePotions_1 }, { s.smithWeapons, u.structureSmith_1 } };
            foreach (var pair in research) pair.Key.upgradeSpec = pair.Value;

            // A forge spec makes its resources (by name) on its structure.
            var structureOf = new Dictionary<string, StructureSpec> {
                { "steel", s.forgeSteel }, { "water", s.forgeWater }, { "oil", s.forgeOil }, { "uranium", s.forgeUranium }, { "darkCrystal", s.forgeDarkCrystal },
                { "flowers", s.farmFlower }, { "fruits", s.farmFruit }, { "magicDust", s.farmMagicDust } };
            // Each forge spec finds its structure by name. Names in structureOf map directly.
            // Otherwise "golem…" goes to forgeGolem, "Potion…" (capital P) to smithPotions,
            // "empty" to null, and any other name to smithWeapons, e.g. "WeaponSword_2".
            foreach (var spec in f.GetList())
            {
                string name = Short(spec);
                spec.required = null;
                spec.structureSpec = structureOf.TryGetValue(name, out var structure) ? structure
                    : name.StartsWith("golem") ? s.forgeGolem : name.StartsWith("Potion") ? s.smithPotions : name == "empty" ? null : s.smithWeapons;
                // The made resource is the spec's name with its first letter lowered:
                // "PotionReplenishHealth_1" looks up "potionReplenishHealth_1". Names such as
                // "flowers" have no resource field, so made is null.
                var made = Named<ResourceSpec>(r, char.ToLower(name[0]) + name.Substring(1));
                // A spec without a structure's upgrade has its resource's: a golem, its research.
                spec.upgradeSpec = Named<UpgradeSpec>(hub.upgradeSpecs, "structure" + Upper(name)) ?? made?.upgradeSpec;
                // One made resource, no resources for "empty", or else three colour variants.
                // TrimEnd removes every trailing 's': "flowers" gives "flowerYellow", "fruits"
                // gives "fruitBlue", and "magicDust" is unchanged, giving "magicDustOrange".
                spec.resourceSpecs = made != null ? new List<ResourceSpec> { made }
                    : name == "empty" ? new List<ResourceSpec>()
                    : new[] { "Yellow", "Blue", "Orange" }.Select(c => Named<ResourceSpec>(r, name.TrimEnd('s') + c)).ToList();
            }
            // Each forge structure's defaultSpec is one of the forge specs linked to it in the
            // loop above.
            var defaults = new Dictionary<StructureSpec, ForgeSpec> {
                { s.forgeSteel, f.steel }, { s.forgeGolem, f.golemForest }, { s.forgeWater, f.water }, { s.forgeOil, f.oil }, { s.forgeUranium, f.uranium },
                { s.forgeDarkCrystal, f.darkCrystal }, { s.farmFlower, f.flowers }, { s.farmFruit, f.fruits }, { s.farmMagicDust, f.magicDust },
                { s.smithPotions, f.PotionReplenishHealth_1 }, { s.smithWeapons, f.WeaponSword_2 } };
            foreach (var pair in defaults) pair.Key.defaultSpec = pair.Value;

            // All turret specs share the same forest bullet stats. Each takes its resource by name
            // and that resource's upgrade. prefabs.bullets is indexed directly, so every turret
            // spec needs an entry or the indexer throws KeyNotFoundException.
            foreach (var spec in hub.turretSpecs.GetList())
            {
                spec.resourceSpec = Named<ResourceSpec>(r, Short(spec));
                spec.upgradeSpec = spec.resourceSpec?.upgradeSpec;
                spec.allowOnBigTurret = spec.allowOnSmallTurret = true;
                spec.ammoPerResource = 3;
                spec.ammoReloadTime = 1f;
                spec.bullet_elementalTypeSpec = forest;
                spec.bullet_speed = 10f;
                spec.bullet_range = 6f;
                spec.bullet_cooldown = 1f;
                spec.bullet_damage = 10f;
                spec.bulletPrefab = prefabs.bullets[spec];
            }
            // Reactors follow the turret pattern with their own stronger, slower bullet. They
            // likewise need an entry in prefabs.bullets for each spec.
            foreach (var spec in hub.reactorSpecs.GetList())
            {
                spec.resourceSpec = Named<ResourceSpec>(r, Short(spec));
                spec.upgradeSpec = spec.resourceSpec?.upgradeSpec;
                spec.consumeTime = 10f;
                spec.bullet_elementalTypeSpec = forest;
                spec.bullet_speed = 10f;
                spec.bullet_damage = 30f;
                spec.bullet_rechargeTime = 5f;
                spec.bullet_range = 10f;
                spec.bulletPrefab = prefabs.bullets[spec];
            }
            foreach (var spec in hub.runeSpecs.GetList())
            {
                // A rune "orange_1" takes the resource "runeOrange_1".
                spec.resourceSpec = Named<ResourceSpec>(r, "rune" + Upper(Short(spec)));
                // Its colour is the first part of its name (orange_1), the empty rune's is empty.
                spec.type = System.Enum.Parse<RuneType>(Short(spec).Split('_')[0]);
            }
            // Weapons and armor take "weapon" or "armor" plus their capitalised short name as
            // their resource.
            foreach (var spec in hub.weaponSpecs.GetList()) spec.resourceSpec = Named<ResourceSpec>(r, "weapon" + Upper(Short(spec)));
            foreach (var spec in hub.armorSpecs.GetList()) spec.resourceSpec = Named<ResourceSpec>(r, "armor" + Upper(Short(spec)));
            // Every potion shares the one particle prefab as its use effect.
            foreach (var spec in hub.potionSpecs.GetList())
            {
                spec.resourceSpec = Named<ResourceSpec>(r, "potion" + Upper(Short(spec)));
                spec.useEffect = prefabs.particle;
            }
            foreach (var spec in hub.assaultSpecs.GetList())
            {
                // An assault takes the elemental type of its own name and the golem resource of
                // that name, e.g. "fire" takes "golemFire". The stone assault is the exception.
                spec.elementalType = Named<ElementalTypeSpec>(hub.elementalTypeSpecs, Short(spec));
                // The stone golem is the desert's.
                spec.resourceSpec = spec == hub.assaultSpecs.stone ? r.golemDesert : Named<ResourceSpec>(r, "golem" + Upper(Short(spec)));
                spec.upgradeSpec = spec.resourceSpec?.upgradeSpec;
            }
        }

        // Units: eggs, robbers, siegers and golems, each with its forest prefab and plain stats; the golem potions; the situations' times.
        static void UnitAssets(LevelHub hub, LevelPrefabs prefabs)
        {
            var u = hub.unitSpecs;
            var forest = hub.elementalTypeSpecs.forest;
            // The prefab is chosen by name: "egg", then any "robber…", then any "sieger…", and
            // every other unit uses the golem prefab.
            foreach (var spec in u.GetList())
            {
                string name = Short(spec);
                var prefab = name == "egg" ? prefabs.egg : name.StartsWith("robber") ? prefabs.robber : name.StartsWith("sieger") ? prefabs.sieger : prefabs.golem;
                // Each unit gets one entry per elemental type, all pointing at the same prefab.
                spec.unitPrefabs = hub.elementalTypeSpecs.GetList().Select(e => new UnitSpec.ElementalUnit { elementalTypeSpec = e, unitPrefab = prefab }).ToList();
                // Each unit gets its own UnitStats object, so the per-unit edits below (egg speed,
                // golem health) change only that unit.
                spec.stats = new UnitStats { health = 20f, power = 5f, defense = 0f, speed = 1f };
                spec.difficulty = 1f;
                // Siegers and golems are siege units, and only golems are friendly. Only robbers
                // steal, one resource each, and only robber0 spawns eggs.
                spec.siege = name.StartsWith("sieger") || name.StartsWith("golem");
                spec.friendly = name.StartsWith("golem");
                spec.stealResourceCount = name.StartsWith("robber") ? 1 : 0;
                spec.spawnEggs = name == "robber0";
                spec.cost = 1;
            }
            // Speed 0 means the egg never moves.
            u.egg.stats.speed = 0f;
            // The first robber lays an egg at each theft; its eggs hatch the second, stronger robber, who joins heists as they grow harder.
            u.robber1.difficulty = 2f;
            // Golems outlast the dark reactor's cannon and turret on their way to it.
            foreach (var golem in new[] { u.golem0, u.golem1, u.golem2, u.golem3, u.golem4 }) golem.stats.health = 100f;

            // Golem potions: the friendly ones heal, revive or boost a golem, the others weaken or hurt a sieger.
            var p = hub.potionSpecs;
            // Each tuple gives a potion its type and its stat change. Potions not in this table,
            // such as the empty one, keep their defaults.
            foreach (var (spec, type, stats) in new[] {
                (p.replenishHealth_1, PotionType.health, new ExpeditionBattleStats { health = 25f }), (p.replenishHealth_2, PotionType.health, new ExpeditionBattleStats { health = 50f }),
                (p.replenishHealth_3, PotionType.health, new ExpeditionBattleStats { health = 100f }), (p.revive, PotionType.revive, new ExpeditionBattleStats { health = 50f }),
                (p.boostPower, PotionType.power, new ExpeditionBattleStats { power = 5f }), (p.boostDefense, PotionType.defense, new ExpeditionBattleStats { defense = 25f }),
                (p.boostSpeed, PotionType.speed, new ExpeditionBattleStats { speed = 0.5f }), (p.reducePower, PotionType.power, new ExpeditionBattleStats { power = -3f }),
                (p.reduceDefense, PotionType.defense, new ExpeditionBattleStats { defense = -25f }), (p.reduceSpeed, PotionType.speed, new ExpeditionBattleStats { speed = -0.5f }),
                (p.explosive, PotionType.damage, new ExpeditionBattleStats { health = -10f }) })
            {
                spec.Type = type;
                spec.stats = stats;
                // A potion is friendly unless its name starts with "reduce" or it is the
                // explosive. So boostSpeed is friendly and reduceSpeed is not.
                spec.friendly = !Short(spec).StartsWith("reduce") && spec != p.explosive;
                spec.useCooldown = 5f;
            }
            // Every situation shares these times: the first comes after 300, the next ones 300–600
            // apart, and 60 of calm follows. Difficulty runs 1–3 over a lapse of 600. Units arrive
            // 1–2 apart, 1 to 3 at a time.
            foreach (var spec in hub.situationSpecs.GetList())
            {
                spec.waitForFirst = 300f;
                spec.timeBetween = Range(300f, 600f);
                spec.calmTime = 60f;
                spec.difficulty = Range(1f, 3f);
                spec.difficultyLapse = 600f;
                spec.unit_timeBetween = Range(1f, 2f);
                spec.unit_quantity = RangeInt(1, 3);
            }
        }

        // ConfigLevel (distances, tiles, workers, enemies, expeditions, difficulty), the camera and the particles.
        static void ConfigAssets(LevelHub hub, LevelPrefabs prefabs, ConfigCamera camera)
        {
            var r = hub.resourceSpecs;
            var level = hub.configLevel;
            var cave = level.caveParams;
            cave.resource_boostTime = 180f; // BoostButton shows the whole minutes left
            // One big turret is unlocked at the start.
            cave.turret_bigTurretsUnlocked = ValueInt(1);
            cave.turret_overchargeTime = 5f;
            cave.turret_overchargeCooldown = 30f;
            cave.turret_overchargeSpeedFactor = 2f;
            cave.turret_overchargePowerFactor = 2f;
            cave.reactor_health = 100f;
            cave.reactor_regeneratePerSecond = 0.01f; // a share of its health each second
            cave.elementalType_burnDamage = 1f;
            // Frost halves speed, dark damage is doubled, and resistance is 50% within a distance
            // of 2.
            cave.elementalType_frostSlow = 0.5f;
            cave.elementalType_knockbackSpeed = 1f;
            cave.elementalType_darkDamageFactor = 2f;
            cave.elementalType_resistanceShareDistance = 2f;
            cave.elementalType_resistancePercent = 0.5f;
            cave.assault_spawnCooldown = 1f;
            // One spawn per cooldown of 1, up to 10 assault units.
            cave.assault_spawnMaxCount = 10;
            // The golem factors start at 1, so golems keep the unit stats set in UnitAssets.
            cave.golem_healthFactor = Value(1f);
            cave.golem_speedFactor = Value(1f);
            cave.golem_damageFactor = Value(1f);

            // Tiles are 1 unit; a cave is 20 by 20 units and the world map 100 by 100.
            var distance = level.distanceParams;
            distance.mapSize = new Vector2(100f, 100f);
            distance.caveSize = new Vector2(20f, 20f);
            distance.tileSize = Vector2.one;
            distance.tileSpriteSize = Vector2.one;

            var tile = level.tileParams;
            tile.markerPrefab = prefabs.areaMarker;
            tile.doorPrefab = prefabs.door;
            // Walls start at strength 1 and each costs one stone.
            tile.wallStrength = Value(1f);
            tile.wallMaterials = Cost((r.stone, 1));
            tile.freeWallResourceTime = 10f;

            var lava = level.lavaParams;
            lava.prefab = prefabs.lava;
            // Lava spreads every 2–4 and stops after 20–30, as integer ranges. It spreads with
            // probability 0.5 and expands at most 3 times.
            lava.spreadTime = RangeInt(2, 4);
            lava.stopTime = RangeInt(20, 30);
            lava.spreadProbability = 0.5f;
            lava.maxExpandTimes = 3;

            var worker = level.workerParams;
            worker.prefab = prefabs.worker;
            // Workers are ordered from 100 to 200, 2 per worker. This range stays apart from the
            // enemies' 300–400 below.
            worker.orderStart = 100;
            worker.orderEnd = 200;
            worker.orderPerWorker = 2;
            // There are at most 10 workers. The base price is one crystal, with a factor of 0.25
            // per worker.
            worker.workerMax = ValueInt(10);
            worker.workerBaseCost = Cost((r.crystal, 1));
            worker.workerCostFactorPerWorker = 0.25f;
            worker.speed = Value(2f);
            worker.workerActionFactor = Value(1f);
            worker.buildTime = 1f;
            worker.demolishTime = 1f;
            worker.pickTime = 0.5f;
            worker.deliverTime = 0.5f;
            worker.idleTime = 1f;
            worker.flipTime = 0.2f;
            worker.animationSalt = Range(0.9f, 1.1f);
            // Energy runs from 1 (full, as WorkerData starts) down to 0.
            worker.energyIdleUseSpeed = 0.001f;
            worker.energyMoveUseSpeed = 0.002f;
            worker.energyWorkUseSpeed = 0.003f;
            worker.energyBorn = 1f;
            worker.energyRecharged = 1f;
            // The thresholds descend: low 0.3, very low 0.15, critical 0.05, dead 0. Speed factors
            // fall with them, from 0.75 to 0.5 to 0.25.
            worker.energyLow = 0.3f;
            worker.energyLowSpeedFactor = 0.75f;
            worker.energyVeryLow = 0.15f;
            worker.energyVeryLowSpeedFactor = 0.5f;
            worker.energyCritical = 0.05f;
            worker.energyCriticalSpeedFactor = 0.25f;
            worker.energyDead = 0f;

            var enemy = level.enemyParams;
            enemy.orderStart = 300;
            enemy.orderEnd = 400;
            enemy.orderGroups = 5;
            enemy.orderPerEnemy = 2;
            enemy.robber_maxIdleTime = 5f;
            enemy.robber_grabResourceTime = 1f;
            // Chance 1 means a robber always lays eggs: 2 eggs, with an egg time of 30.
            enemy.robber_eggChance = 1f;
            enemy.robber_eggTime = 30f;
            enemy.robber_eggCount = 2f;
            enemy.robber_destroyChance = 0.2f;

            var expedition = level.expeditionParams;
            // An expedition needs at least one worker and one supply. Its upgradeable limits start
            // at 3 workers, 10 supplies, 3 tools and 2 potions.
            expedition.minimunWorkers = 1;
            expedition.workers = ValueInt(3);
            expedition.recommendedFactor = Range(0.8f, 1.2f);
            expedition.minimunSupply = 1;
            expedition.supply = ValueInt(10);
            expedition.tools = ValueInt(3);
            expedition.potions = ValueInt(2);

            var difficulty = level.difficultyParams;
            // Every public field of DifficultyParams is set to Factor(1f), which is 0.75 on easy,
            // 1 on normal and 1.25 on hard. SetValue throws ArgumentException if a field is not of
            // type DifficultyValue.
            foreach (var field in typeof(DifficultyParams).GetFields()) field.SetValue(difficulty, Factor(1f));

            var cameraParams = camera.cameraParams;
            cameraParams.dragTolerance = 10f;
            cameraParams.pressMoveTolerance = 10f;
            // The inner zoom runs 3–10 and the outer 10–50, so the two bands meet at 10. Each band
            // has its own steps and speeds.
            cameraParams.inner_zoomMin = 3f;
            cameraParams.inner_zoomMax = 10f;
            cameraParams.inner_zoomClose = 5f;
            cameraParams.inner_zoomFar = 8f;
            cameraParams.inner_zoomStep = 1f;
            cameraParams.inner_pinchStep = 0.1f;
            cameraParams.inner_adjustSpeed = 0.3f;
            cameraParams.inner_interactiveSpeed = 0.5f;
            cameraParams.inner_interactiveSpeedZoom = 1f;
            cameraParams.outer_zoomMin = 10f;
            cameraParams.outer_zoomMax = 50f;
            cameraParams.outer_zoomClose = 20f;
            cameraParams.outer_zoomFar = 40f;
            cameraParams.outer_zoomStep = 5f;
            cameraParams.outer_pinchStep = 0.5f;
            cameraParams.outer_adjustSpeed = 0.3f;
            cameraParams.outer_interactiveSpeed = 0.5f;
            cameraParams.outer_interactiveSpeedZoom = 1f;

            var particles = hub.configParticles;
            // Every particle slot uses the one particle prefab.
            particles.cave_debrisEffect = prefabs.particle;
            particles.worker_useBomb = prefabs.particle;
            particles.worker_useIceBomb = prefabs.particle;
            particles.worker_useEnergy = prefabs.particle;
            hub.configAudio.enemy_steal = new List<BaseAudioElement> { Asset<BaseAudioElement>("configAudio.enemy_steal") };
            var alerts = hub.configUI.alertParamas;
            // The chained assignment gives all four alert slots the same alert prefab.
            alerts.arrowsAlertPrefab = alerts.radialAlert_smallPrefab = alerts.radialAlert_mediumPrefab = alerts.radialAlert_largePrefab = prefabs.alert;
        }
    }
}
