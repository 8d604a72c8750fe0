/*
 * Collects the level's sound references in one ScriptableObject asset, grouped by Inspector
 * headers for music, UI, world, cave, structures, reactor, forge, turrets, items, units, workers
 * and expeditions. It holds data only: other code reads these public fields and plays the
 * elements. Every entry is a single BaseAudioElement except enemy_steal, which is a list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Creatable from the Assets menu under Config/Level/Audio, with ConfigAudio as the default
    /// file name.
    /// </summary>
    [CreateAssetMenu(fileName = "ConfigAudio", menuName = "Config/Level/Audio")]
    public class ConfigAudio : ScriptableObject
    {
        /// <summary>
        /// Header attributes only group fields in the Inspector and have no effect at runtime; the
        /// music entries are separate fields, one per named mode, so each mode can be given its own
        /// track.
        /// </summary>
        [Header("Music")]
        public BaseAudioElement music_normal;
        public BaseAudioElement music_battle;
        public BaseAudioElement music_siege;
        public BaseAudioElement music_heist;
        public BaseAudioElement music_danger;
        public BaseAudioElement music_assault;
        public BaseAudioElement music_expedition;

        [Header("UI")]
        public BaseAudioElement ui_click;

        public BaseAudioElement ui_lock;
        public BaseAudioElement ui_notEnoughResources;
        public BaseAudioElement ui_buyUpgrade;
        public BaseAudioElement ui_buyWorker;
        public BaseAudioElement ui_build;
        public BaseAudioElement ui_demolish;
        public BaseAudioElement ui_boost;
        public BaseAudioElement ui_notification_researchReady;
        public BaseAudioElement ui_notification_alert;
        public BaseAudioElement ui_mouseOverCave;

        [Header("World")]
        public BaseAudioElement world_cleanCave;

        public BaseAudioElement world_zoomIn;
        public BaseAudioElement world_zoomOut;
        public BaseAudioElement world_activateCave;
        public BaseAudioElement world_earthquake;
        
        [Header("Cave")]
        public BaseAudioElement cave_beacon;
        public BaseAudioElement cave_debris;
        public BaseAudioElement cave_fire;
        
        [Header("Structures")]
        public BaseAudioElement structure_changeResource;

        public BaseAudioElement structure_boost;
        public BaseAudioElement structure_cancelBoost;
        public BaseAudioElement structure_build;
        public BaseAudioElement structure_demolish;

        [Header("Reactor")]
        public BaseAudioElement reactor_consume;

        public BaseAudioElement reactor_damaged;
        public BaseAudioElement reactor_darkDamaged;
        public BaseAudioElement reactor_destroyed;
        public BaseAudioElement reactor_darkDestroyed;

        [Header("Forge")]
        public BaseAudioElement forge_consume;

        public BaseAudioElement forge_produce;

        [Header("Turrets")]
        public BaseAudioElement turret_consume;

        [Header("Items")]
        public BaseAudioElement runes_unlock;

        public BaseAudioElement runes_change;
        public BaseAudioElement items_change;

        /// <summary>
        /// A list rather than a single element, so more than one sound can be assigned to this
        /// event; how one is picked is left to the code that reads it.
        /// </summary>
        [Header("Units")]
        public List<BaseAudioElement> enemy_steal;

        [Header("Workers")]
        public BaseAudioElement worker_vacuumIn;

        public BaseAudioElement worker_vacuumOut;
        public BaseAudioElement worker_refine;
        public BaseAudioElement worker_pick;
        public BaseAudioElement worker_deliver;
        public BaseAudioElement worker_useBomb;
        public BaseAudioElement worker_useIce;
        public BaseAudioElement worker_useEnergy;
        public BaseAudioElement worker_dead;
        public BaseAudioElement worker_teleport;
        public BaseAudioElement worker_wallBuild;
        public BaseAudioElement worker_wallDemolished;

        [Header("Expeditions")]
        public BaseAudioElement expedition_start;

        public BaseAudioElement expedition_finish;
        public BaseAudioElement expedition_chooseDestination;
        public BaseAudioElement expedition_showMap;
        public BaseAudioElement expedition_failed;
        public BaseAudioElement expedition_useTool;
        public BaseAudioElement expedition_showPostcard;
        public BaseAudioElement expedition_spendSupply;
    }
}
