/*
 * Level-wide singleton that gathers the level's configs, spec lists and logic components, so other
 * code can reach them through LevelHub.Instance. It also supplies the clocks that gameplay runs
 * on. DeltaTime and UnscaledDeltaTime stay at zero until the level state reports the game as
 * started. The battle and duel clocks use real time multiplied by their own speed factors, so the
 * global time scale does not affect them.
 */
using UnityEngine;

namespace Game
{
    public class LevelHub : BaseSingleton<LevelHub>
    {
        [Header("Configs")]
        public ConfigLevel configLevel;
        public ConfigUI configUI;
        [SerializeField]
        private ConfigCamera configCamera_pc;
        [SerializeField]
        private ConfigCamera configCamera_mobile;
        public ConfigText configText;
        public ConfigAudio configAudio;
        public ConfigParticles configParticles;
        public ConfigRegionPack configRegionPack;

        [Header("Specs")]
        public AreaTaskSpecs areaTaskSpecs;
        public AssaultSpecs assaultSpecs;
        public CaveSpecs caveSpecs;
        public UnitSpecs unitSpecs;
        public ExpeditionSpecs expeditionSpecs;
        public ExpeditionBattleUnitSpecs expeditionBattleUnitSpecs;
        public StructureSpecs structureSpecs;
        public ForgeSpecs forgeSpecs;
        public ReactorSpecs reactorSpecs;
        public TurretSpecs turretSpecs;
        public ResourceSpecs resourceSpecs;
        public SituationSpecs situationSpecs;
        public HelpSpecs helpSpecs;
        public NotificationSpecs notificationSpecs;
        public UpgradeSpecs upgradeSpecs;
        public WorkerJobSpecs workerJobSpecs;
        public RuneSpecs runeSpecs;
        public ArmorSpecs armorSpecs;
        public WeaponSpecs weaponSpecs;
        public PotionSpecs potionSpecs;
        public ElementalTypeSpecs elementalTypeSpecs;

        [Header("Logics")]
        public LevelLogic levelLogic;
        public UILogic uiLogic;
        public TextLogic textLogic;
        public ParticlesLogic particlesLogic;
        public AlertsLogic alertsLogic;
        public AudioLogic audioLogic;
        public ResourceLogic resourceLogic;
        public UpgradesLogic upgradesLogic;
        public CavesLogic cavesLogic;
        public MapLogic mapLogic;
        public UnitsLogic unitsLogic;
        public ExpeditionsLogic expeditionsLogic;
        public SituationsLogic situationsLogic;
        public WorkersLogic workersLogic;
        public WorkerJobsLogic workerJobsLogic;

        public ConfigCamera ConfigCamera
        {
            get
            {
                if (!GlobalHub.Instance.IsMobile)
                {
                    return configCamera_pc;
                }
                else
                {
                    return configCamera_mobile;
                }
            }
        }
        /// <summary>
        /// LevelLogic owns the state and the update queue; these properties only forward them.
        /// </summary>
        public LevelGameState State
        {
            get
            {
                return levelLogic.state;
            }
        }
        public UpdateQueue UpdateQueue
        {
            get
            {
                return levelLogic.updateQueue;
            }
        }

        /// <summary>
        /// Scaled frame time, or zero before the game starts, which freezes game-time logic during
        /// the intro fade.
        /// </summary>
        public float DeltaTime
        {
            get
            {
                if (!(State?.gameStarted).Value)
                {
                    return 0f;
                }
                return Time.deltaTime;
            }
        }
        /// <summary>
        /// Real frame time behind the same start gate; LevelLogic uses it for the autosave timer.
        /// </summary>
        public float UnscaledDeltaTime
        {
            get
            {
                if (!State.gameStarted)
                {
                    return 0f;
                }
                return Time.unscaledDeltaTime;
            }
        }
        /// <summary>
        /// Zero while the battle is paused, otherwise the battle's own speed factor.
        /// </summary>
        public float BattleSpeedFactor
        {
            get
            {
                if (State.battlePaused)
                {
                    return 0f;
                }
                return State.battleSpeedFactor;
            }
        }
        /// <summary>
        /// Real time multiplied by the battle factor: a 0.016 s frame at factor 2 gives 0.032, and
        /// a paused battle gives 0 even while the game runs.
        /// </summary>
        public float BattleDeltaTime
        {
            get
            {
                return Time.unscaledDeltaTime * BattleSpeedFactor;
            }
        }

        public float DuelSpeedFactor
        {
            get
            {
                if (State.duelPaused)
                {
                    return 0f;
                }
                return State.duelSpeedFactor;
            }
        }
        /// <summary>
        /// Same scheme as BattleDeltaTime, driven by the duel's pause flag and speed factor.
        /// </summary>
        public float DuelDeltaTime
        {
            get
            {
                return Time.unscaledDeltaTime * DuelSpeedFactor;
            }
        }
    }
}
