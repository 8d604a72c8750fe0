/*
 * Asset that gives named access to every notification asset, grouped by region under inspector
 * headers. Gameplay code completes a notification by passing one of these fields to the level
 * state's CompleteNotification, so each field must point at its asset in the inspector. Several
 * groups repeat numbered series such as enterCave_N and reachBeacon_N, with a final boss entry.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Used to declare a list of <see cref="NotificationSpec"/> regardless of its unlock logic.
    /// </summary>
    [CreateAssetMenu(fileName = "NotificatioSpecs", menuName = "Spec/Level/Notifications/List")]
    public class NotificationSpecs : BaseSpecList<NotificationSpec>
    {
        /// <summary>
        /// The Forest group has 41 entries, the largest of the five region groups.
        /// </summary>
        [Header("Forest")]
        public NotificationSpec forest_enterCave_1;
        public NotificationSpec forest_crystalTask;
        public NotificationSpec forest_stoneTask;
        public NotificationSpec forest_ironTask;
        public NotificationSpec forest_turret;
        public NotificationSpec forest_woodTask;
        public NotificationSpec forest_ammoTask;
        public NotificationSpec forest_egg;
        public NotificationSpec forest_reachBeacon_1;
        public NotificationSpec forest_enterCave_2;
        /// <summary>
        /// Completed by ShortcutButton.Select when the player selects the shortcut numbered 2.
        /// </summary>
        public NotificationSpec forest_teleport;
        public NotificationSpec forest_energyTask;
        public NotificationSpec forest_rememberResources;
        public NotificationSpec forest_robbers;
        public NotificationSpec forest_doors;
        public NotificationSpec forest_reachBeacon_2;
        public NotificationSpec forest_enterCave_3;
        public NotificationSpec forest_researchTask;
        public NotificationSpec forest_boost;
        public NotificationSpec forest_partTask;
        public NotificationSpec forest_newWorker;
        public NotificationSpec forest_siegers;
        public NotificationSpec forest_reactorEnergy;
        public NotificationSpec forest_cannon;
        public NotificationSpec forest_runes;
        public NotificationSpec forest_bombTask;
        public NotificationSpec forest_rememberBoost;
        public NotificationSpec forest_supplyTask;
        public NotificationSpec forest_reachBeacon_3;
        public NotificationSpec forest_expeditions;
        public NotificationSpec forest_enterCave_4;
        public NotificationSpec forest_buildReactor;
        public NotificationSpec forest_boostConstruction;
        public NotificationSpec forest_coalTask;
        public NotificationSpec forest_forgeSteel;
        public NotificationSpec forest_rememberExpeditions;
        public NotificationSpec forest_forgeGolems;
        public NotificationSpec forest_reachBeacon_4;
        public NotificationSpec forest_enterCave_boss;
        public NotificationSpec forest_assault;
        public NotificationSpec forest_destroyBoss;

        /// <summary>
        /// The Ice group has 20 entries.
        /// </summary>
        [Header("Ice")]
        public NotificationSpec ice_enterCave_1;
        public NotificationSpec ice_reachBeacon_1;
        public NotificationSpec ice_enterExpedition_1;
        public NotificationSpec ice_enterCave_2;
        public NotificationSpec ice_turretOvercharge;
        public NotificationSpec ice_fertilizer;
        public NotificationSpec ice_forgeWater;
        public NotificationSpec ice_forgeFlowers;
        public NotificationSpec ice_forgePotions_1;
        public NotificationSpec ice_golemPotions;
        /// <summary>
        /// Completed by OpenInventoryButton.Press each time the inventory panel is opened from the
        /// HUD.
        /// </summary>
        public NotificationSpec ice_inventory;
        public NotificationSpec ice_reachBeacon_2;
        public NotificationSpec ice_enterCave_3;
        public NotificationSpec ice_tools;
        public NotificationSpec ice_bullets;
        public NotificationSpec ice_reachBeacon_3;
        public NotificationSpec ice_iceBombs;
        public NotificationSpec ice_golemIce;
        public NotificationSpec ice_enterCave_boss;
        public NotificationSpec ice_destroyBoss;

        /// <summary>
        /// The Desert group has 16 entries.
        /// </summary>
        [Header("Desert")]
        public NotificationSpec desert_enterCave_1;
        public NotificationSpec desert_reachBeacon_1;
        public NotificationSpec desert_enterExpedition_1;
        public NotificationSpec desert_enterCave_2;
        public NotificationSpec desert_forgeOil;
        public NotificationSpec desert_flamethrower;
        public NotificationSpec desert_reachBeacon_2;
        public NotificationSpec desert_enterCave_3;
        public NotificationSpec desert_forgeFruits;
        public NotificationSpec desert_forgeMagicDust;
        public NotificationSpec desert_forgeSmith_1;
        public NotificationSpec desert_forgePotions_2;
        public NotificationSpec desert_reachBeacon_3;
        public NotificationSpec desert_golemDesert;
        public NotificationSpec desert_enterCave_boss;
        public NotificationSpec desert_destroyBoss;

        /// <summary>
        /// The Lava group has 15 entries.
        /// </summary>
        [Header("Lava")]
        public NotificationSpec lava_enterCave_1;
        public NotificationSpec lava_reachBeacon_1;
        public NotificationSpec lava_enterExpedition_1;
        public NotificationSpec lava_enterCave_2;
        public NotificationSpec lava_forgeUranium;
        public NotificationSpec lava_advancedResearch;
        public NotificationSpec lava_reachBeacon_2;
        public NotificationSpec lava_enterCave_3;
        public NotificationSpec lava_forgeSmith_2;
        public NotificationSpec lava_forgePotions_3;
        public NotificationSpec lava_reachBeacon_3;
        public NotificationSpec lava_cannonBall;
        public NotificationSpec lava_golemLava;
        public NotificationSpec lava_enterCave_boss;
        public NotificationSpec lava_destroyBoss;

        /// <summary>
        /// The Dark group has 13 entries.
        /// </summary>
        [Header("Dark")]
        public NotificationSpec dark_enterCave_1;
        public NotificationSpec dark_reachBeacon_1;
        public NotificationSpec dark_enterExpedition_1;
        public NotificationSpec dark_enterCave_2;
        public NotificationSpec dark_forgeDarkCrystal;
        public NotificationSpec dark_laser;
        public NotificationSpec dark_reachBeacon_2;
        public NotificationSpec dark_enterCave_3;
        public NotificationSpec dark_forgeSmith_3;
        public NotificationSpec dark_reachBeacon_3;
        public NotificationSpec dark_golemDark;
        public NotificationSpec dark_enterCave_boss;
        public NotificationSpec dark_destroyBoss;
    }
}
