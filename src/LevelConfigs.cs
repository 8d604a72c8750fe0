/*
 * Defines the level's tuning assets: ConfigLevel bundles serializable parameter groups for caves,
 * distances, tiles, lava, workers, enemies, expeditions and difficulty, while ConfigRegionPack,
 * ConfigCamera and ConfigUI hold region content, camera tuning, and UI icons, colors and alert
 * prefabs. The Serializable classes have no behaviour of their own except DistanceParams.TileScale
 * and the two ColorParams helpers, and Unity shows them nested under the asset that owns them.
 * Each ScriptableObject type gets its own Config/Level menu entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Game
{
    /// <summary>
    /// Marked Serializable so Unity saves it and draws it inline inside ConfigLevel.
    /// </summary>
    [Serializable]
    public class CaveParams
    {
        [Header("Resources")]
        public float resource_boostTime;

        [Header("Turrets")]
        public UpgradeValueInt turret_bigTurretsUnlocked;

        /// <summary>
        /// Overcharge is tuned by a duration, a cooldown and two multipliers, one for speed and one
        /// for power.
        /// </summary>
        public float turret_overchargeTime;
        public float turret_overchargeCooldown;
        public float turret_overchargeSpeedFactor;
        public float turret_overchargePowerFactor;

        [Header("Reactors")]
        public float reactor_health;

        public float reactor_regeneratePerSecond;

        [Header("ElementalType")]
        public float elementalType_burnDamage;

        public float elementalType_frostSlow;
        public float elementalType_knockbackSpeed;
        public float elementalType_darkDamageFactor;
        public float elementalType_resistanceShareDistance;
        public float elementalType_resistancePercent;

        [Header("Assault")]
        public float assault_spawnCooldown;

        public int assault_spawnMaxCount;
        public UpgradeValue golem_healthFactor;
        public UpgradeValue golem_speedFactor;
        public UpgradeValue golem_damageFactor;
    }

    [Serializable]
    public class DistanceParams
    {
        /// <summary>
        /// Sizes default to zero and must be filled in on the asset.
        /// </summary>
        [Header("Map")]
        public Vector2 mapSize = Vector2.zero;

        [Header("Cave")]
        public Vector2 caveSize = Vector2.zero;

        [Header("Tile")]
        public Vector2 tileSize = Vector2.zero;

        public Vector2 tileSpriteSize = Vector2.zero;

        /// <summary>
        /// Per-axis ratio of tile size to sprite size: a tileSize of (1,1) with a tileSpriteSize of
        /// (2,4) gives (0.5,0.25). A zero sprite axis makes float division give infinity, or NaN
        /// when the tile axis is also zero.
        /// </summary>
        public Vector2 TileScale => new(tileSize.x / tileSpriteSize.x, tileSize.y / tileSpriteSize.y);
    }

    [Serializable]
    public class LavaParams
    {
        [Header("Lava")]
        public GameObject prefab;

        /// <summary>
        /// Lava is configured by a prefab, two integer time ranges, a spread probability and an
        /// expansion cap.
        /// </summary>
        public BaseRangeInt spreadTime;
        public BaseRangeInt stopTime;
        public float spreadProbability;
        public int maxExpandTimes;
    }

    [Serializable]
    public class TileParams
    {
        [Header("Tiles")]
        public GameObject markerPrefab;

        public GameObject doorPrefab;
        public UpgradeValue wallStrength;
        public ResourceSet wallMaterials;
        public float freeWallResourceTime;
    }

    [Serializable]
    public class WorkerParams
    {
        [Header("Spawn")]
        public GameObject prefab;

        /// <summary>
        /// orderStart, orderEnd and orderPerWorker feed WorkersLogic.GetNextOrder: each order is
        /// orderStart plus orderPerWorker times a running count, and once that passes orderEnd the
        /// count restarts, so orders begin again at orderStart.
        /// </summary>
        public int orderStart;
        public int orderEnd;
        public int orderPerWorker;

        /// <summary>
        /// WorkersLogic.AddNewWorkers adds nothing once the combined field and expedition worker
        /// total reaches workerMax.Get().
        /// </summary>
        [Header("Buy Workers")]
        public UpgradeValueInt workerMax;

        public ResourceSet workerBaseCost;
        public float workerCostFactorPerWorker;

        [Header("Attributes")]
        public UpgradeValue speed;

        [Header("Times")]
        public UpgradeValue workerActionFactor;

        public float buildTime;
        public float demolishTime;
        public float pickTime;
        public float deliverTime;
        public float idleTime;
        public float flipTime;
        public BaseRange animationSalt;

        /// <summary>
        /// Energy has idle, move and work use speeds, born and recharged amounts, and three
        /// thresholds (low, very low, critical), each paired with a speed factor, plus energyDead.
        /// </summary>
        [Header("Energy")]
        public float energyIdleUseSpeed;

        public float energyMoveUseSpeed;
        public float energyWorkUseSpeed;
        public float energyBorn;
        public float energyRecharged;
        public float energyLow;
        public float energyLowSpeedFactor;
        public float energyVeryLow;
        public float energyVeryLowSpeedFactor;
        public float energyCritical;
        public float energyCriticalSpeedFactor;
        public float energyDead;
    }

    [Serializable]
    public class EnemyParams
    {
        /// <summary>
        /// A rendering order range for enemies, laid out like the worker fields, with an extra
        /// orderGroups count.
        /// </summary>
        [Header("Spawn")]
        public int orderStart;

        public int orderEnd;
        public int orderGroups;
        public int orderPerEnemy;

        [Header("Robbers")]
        public float robber_maxIdleTime;

        public float robber_grabResourceTime;
        public float robber_eggChance;
        public float robber_eggTime;
        public float robber_eggCount;
        public float robber_destroyChance;
    }

    [Serializable]
    public class ExpeditionParams
    {
        /// <summary>
        /// The Expeditions header has no field of its own, so Unity draws it directly above the
        /// Workers header.
        /// </summary>
        [Header("Expeditions")]

        [Header("Workers")]
        public int minimunWorkers;

        public UpgradeValueInt workers;

        [Header("Rewards")]
        public BaseRange recommendedFactor;

        [Header("Supply")]
        public int minimunSupply;

        public UpgradeValueInt supply;

        [Header("Tools")]
        public UpgradeValueInt tools;

        [Header("Potions")]
        public UpgradeValueInt potions;
    }

    /// <summary>
    /// Every entry is a DifficultyValue, one per enemy, structure, expedition or situation factor.
    /// </summary>
    [Serializable]
    public class DifficultyParams
    {
        [Header("Difficulty")]
        public DifficultyValue robber_difficultyFactor;

        public DifficultyValue robber_statsFactor;
        public DifficultyValue sieger_difficultyFactor;
        public DifficultyValue sieger_statsFactor;
        public DifficultyValue darkTurret_statsFactor;
        public DifficultyValue darkReactor_statsFactor;

        public DifficultyValue expedition_sliderFactor;
        public DifficultyValue expedition_probabilityFactor;
        public DifficultyValue expedition_difficultyFactor;
        public DifficultyValue expedition_statsFactor;

        public DifficultyValue situation_tremorFactor;
        public DifficultyValue situation_fireFactor;
    }
    
    /// <summary>
    /// Bundles the parameter groups above into one asset made from Config/Level/Level; each group
    /// is its own Inspector section.
    /// </summary>
    [CreateAssetMenu(fileName = "ConfigLevel", menuName = "Config/Level/Level")]
    public class ConfigLevel : ScriptableObject
    {
        [Header("Caves")]
        public CaveParams caveParams;

        [Header("Distance")]
        public DistanceParams distanceParams;
        
        [Header("Tiles")]
        public TileParams tileParams;
        
        [Header("Lava")]
        public LavaParams lavaParams;
        
        [Header("Workers")]
        public WorkerParams workerParams;
        
        [Header("Enemies")]
        public EnemyParams enemyParams;
        
        [Header("Expeditions")]
        public ExpeditionParams expeditionParams;
        
        [Header("Difficulty")]
        public DifficultyParams difficultyParams;
    }
    
    /// <summary>
    /// Per-region content: post-processing profiles for cave, world and boss views, the region
    /// spec, which situations may occur, starting items, tile and mine visuals, and robber and
    /// sieger unit lists.
    /// </summary>
    [CreateAssetMenu(fileName = "ConfigRegionPack", menuName = "Config/Level/RegionPack")]
    public class ConfigRegionPack : ScriptableObject
    {
        [Header("PostProcess")]
        public PostProcessProfile caveProfile;

        public PostProcessProfile worldProfile;
        public PostProcessProfile bossProfile;

        [Header("Region")]
        public RegionSpec regionSpec;

        [Header("Situations")]
        public bool allowTremors;

        public bool allowHeists;
        public bool allowSiegers;
        public bool allowFires;

        [Header("Resources")]
        public ResourceSet startItems;

        [Header("Tiles")]
        public Tile tilePrefab;

        [Header("Mines")]
        public Sprite mineTopSprite;

        public Sprite mineBackSprite;

        [Header("Robbers")]
        public List<UnitSpec> robber_specs;

        [Header("Siegers")]
        public List<ElementalTypeSpec> sieger_elementalTypes;
        public List<UnitSpec> sieger_specs;
    }
    
    [CreateAssetMenu(fileName = "ConfigCamera", menuName = "Config/Level/Camera")]
    public class ConfigCamera : ScriptableObject
    {
        [Header("Camera")]
        public CameraParams cameraParams;
    }
    
    /// <summary>
    /// A UI asset grouping icon sprites, color settings and alert prefabs.
    /// </summary>
    [CreateAssetMenu(fileName = "ConfigUI", menuName = "Config/Level/UI")]
    public class ConfigUI : ScriptableObject
    {
        [Header("Icons")]
        public IconsParams iconParams;
        
        [Header("Colors")]
        public ColorParams colorParams;
        
        [Header("Alerts")]
        public AlertParams alertParamas;
    }
    
    /// <summary>
    /// Prefabs for the arrows alert and the small, medium and large radial alerts, of the type
    /// AlertsLogic.SpawnVisualAlert takes as its prefab argument.
    /// </summary>
    [Serializable]
    public class AlertParams
    {
        [Header("Arrows")]
        public AlertVisual arrowsAlertPrefab;
        
        [Header("Radial")]
        public AlertVisual radialAlert_smallPrefab;
        public AlertVisual radialAlert_mediumPrefab;
        public AlertVisual radialAlert_largePrefab;
    }
    
    /// <summary>
    /// The inner and outer camera sets carry the same nine fields, so each view is tuned
    /// separately.
    /// </summary>
    [Serializable]
    public class CameraParams
    {
        [Header("Camera")]
        public float dragTolerance;
        public float pressMoveTolerance;
        
        [Header("Inner Camera")]
        public float inner_zoomMin;
        public float inner_zoomMax;
        public float inner_zoomClose;
        public float inner_zoomFar;
        public float inner_zoomStep;
        public float inner_pinchStep;
        public float inner_adjustSpeed;
        public float inner_interactiveSpeed;
        public float inner_interactiveSpeedZoom;
        
        [Header("Outer Camera")]
        public float outer_zoomMin;
        public float outer_zoomMax;
        public float outer_zoomClose;
        public float outer_zoomFar;
        public float outer_zoomStep;
        public float outer_pinchStep;
        public float outer_adjustSpeed;
        public float outer_interactiveSpeed;
        public float outer_interactiveSpeedZoom;
    }
    
    /// <summary>
    /// Every color defaults to white, so an unset color shows as white.
    /// </summary>
    [Serializable]
    public class ColorParams
    {
        [Header("Upgrades")]
        public Color boughtColor = Color.white;

        public Color unavailableColor = Color.white;
        public Color availableColor = Color.white;

        [Header("Resource Text Colors")]
        public Color resourceGoodColor = Color.white;

        public Color resourceNormalColor = Color.white;
        public Color resourceBadColor = Color.white;

        [Header("Resource Producing Colors")]
        public Color borderProducingColor = Color.white;

        public Color borderProducingLocalColor = Color.white;
        public Color borderProducingOtherColor = Color.white;
        public Color borderProducingNotColor = Color.white;

        [Header("Build Icon Colors")]
        public Color buildIconColor = Color.white;

        public Color demolishIconColor = Color.white;

        [Header("Cave Colors")]
        public Color wallConnectedColor = Color.white;

        public Color wallDisconnectedColor = Color.white;

        /// <summary>
        /// Picks by producing count: 0 gives the not-producing color; 1 gives the other-caves color
        /// when warnOtherCaves is set and the plain producing color otherwise; any other value,
        /// negatives included, gives the local color. alphaOne keeps the RGB but forces alpha to 1,
        /// so (1,0,0,0.3) becomes (1,0,0,1).
        /// </summary>
        public Color GetMarkerColor(int producing, bool alphaOne = false, bool warnOtherCaves = false)
        {
            var fillColor = producing switch
            {
                0 => borderProducingNotColor,
                1 => warnOtherCaves ? borderProducingOtherColor : borderProducingColor,
                _ => borderProducingLocalColor
            };
            return alphaOne ? new Color(fillColor.r, fillColor.g, fillColor.b, 1f) : fillColor;
        }

        /// <summary>
        /// True only for 0, the same case that GetMarkerColor maps to borderProducingNotColor.
        /// </summary>
        public bool ShowWarningSign(int producing)
        {
            return producing == 0;
        }
    }
    
    /// <summary>
    /// Sprites for build and demolish queue entries and for a room not yet known.
    /// </summary>
    [Serializable]
    public class IconsParams
    {
        [Header("Build Queue Icons")]
        public Sprite buildQueueIcon;

        public Sprite demolishQueueIcon;

        [Header("Icons")]
        public Sprite unknownRoomIcon;
    }
}
