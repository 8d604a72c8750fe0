/*
 * Stores the level's localizable UI strings as Translation fields in one asset, grouped by
 * Inspector headers for stats, misc settings, panels, resources, markers, HUD, structures,
 * upgrades and expeditions. A TextMeshPro sprite asset and three plain-string emoji fields sit
 * alongside them. The asset holds data only; readers fetch entries through these public fields.
 */
using TMPro;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ConfigText", menuName = "Config/Level/Text")]
    public class ConfigText : ScriptableObject
    {
        /// <summary>
        /// A TextMeshPro sprite asset, the kind TMP uses to render inline sprite tags in text.
        /// </summary>
        public TMP_SpriteAsset spriteAsset;

        /// <summary>
        /// One Translation per stat name, from health through production time.
        /// </summary>
        [Header("Stats")]
        public Translation stats_healthTran;

        public Translation stats_powerTran;
        public Translation stats_defenseTran;
        public Translation stats_speedTran;
        public Translation stats_rangeTran;
        public Translation stats_cooldownTran;
        public Translation stats_splashRangeTran;
        public Translation stats_burnTimeTran;
        public Translation stats_frostTimeTran;
        public Translation stats_knockbackTran;
        public Translation stats_darkTimeTran;
        public Translation stats_rechargeTimeTran;
        public Translation stats_productionTimeTran;

        [Header("Misc")]
        public Translation misc_wallNameTran;

        /// <summary>
        /// Settings labels come in on/off pairs for sound and music, plus single entries for cursor
        /// confinement, side scrolling and attack audio alerts.
        /// </summary>
        public Translation misc_soundOnTran;
        public Translation misc_soundOffTran;
        public Translation misc_musicOnTran;
        public Translation misc_musicOffTran;
        public Translation misc_confineCursorTran;
        public Translation misc_sideScrollingTran;
        public Translation misc_attackAudioAlertsTran;

        [Header("Panels")]
        public Translation panels_acceptTran;

        public Translation panels_researchTran;
        public Translation panels_maxReachedTran;
        public Translation panels_materialsTran;
        public Translation panels_priceTran;
        public Translation panels_buildDoorTran;
        public Translation panels_lockedTran;
        public Translation panels_minesTran;
        public Translation panels_producingTran;
        public Translation panels_expeditionTran;

        /// <summary>
        /// The producing and mined texts each come in plain, local, other and not variants, the
        /// same four variants that ColorParams has border colors for.
        /// </summary>
        [Header("Resources")]
        public Translation resource_requiresTran;

        public Translation resource_producedOnWarehouseTran;
        public Translation resource_producedOnForgeTran;
        public Translation resource_producingTran;
        public Translation resource_producingLocalTran;
        public Translation resource_producingOtherTran;
        public Translation resource_producingNotTran;
        public Translation resource_minedTran;
        public Translation resource_minedLocalTran;
        public Translation resource_minedOtherTran;
        public Translation resource_minedNotTran;
        public Translation resource_expeditionsTran;
        public Translation resource_materialsMissingTran;
        public Translation resource_materialsOtherTran;
        public Translation resource_materialsNoSpaceTran;

        [Header("Markers")]
        public Translation marker_selectProductionTran;

        public Translation marker_selectAmmoTran;
        public Translation marker_selectFuelTran;
        public Translation marker_buildTurretTran;
        public Translation marker_buildReactorTran;

        [Header("Hud")]
        public Translation hud_speedTran;

        public Translation hud_goToExpeditionTran;
        public Translation hud_developerBuildTran;

        [Header("Structures")]
        public Translation structures_unlockRuneTran;

        public Translation structures_selectRuneTran;
        /// <summary>
        /// These structure entries drop the Tran suffix but are Translation fields like the rest.
        /// </summary>
        public Translation structures_shootCannon;
        public Translation structures_overchargeTurret;
        public Translation structures_charging;
        public Translation structures_ready;
        public Translation structures_recovering;

        [Header("Upgrades")]
        public Translation upgrades_pinTran;

        public Translation upgrades_unpinTran;

        /// <summary>
        /// Expedition texts cover rewards, supply and worker needs, counts, board labels, victory
        /// and defeat summaries, and slot actions for workers, armor, weapons and potions.
        /// </summary>
        [Header("Expeditions")]
        public Translation expedition_alreayReceivedPriceTran;

        public Translation expedition_needMoreSupplyTran;
        public Translation expedition_needMoreWorkersTran;
        public Translation expedition_availableTran;
        public Translation expedition_countAvailableTran;
        public Translation expedition_countRequiredTran;
        public Translation expedition_endBoardLabelTran;
        public Translation expedition_summaryBoardLabelTran;
        public Translation expedition_summaryExpeditionVictoryTran;
        public Translation expedition_summaryExpeditionDefeatTran;
        public Translation expedition_soldOutTran;
        public Translation expedition_workerSlotSelectArmorTran;
        public Translation expedition_workerSlotSelectWeaponTran;
        public Translation expedition_workerSlotAddTran;
        public Translation expedition_workerSlotNotAvailableTran;
        public Translation expedition_workerSlotRemoveTran;
        public Translation expedition_potionSlotSelectTran;

        /// <summary>
        /// Emoji entries are plain strings set on the asset rather than Translation entries.
        /// </summary>
        [Header("Emojis")]
        public string emoji_plusSign = "";
        public string emoji_golemHealth = "";
        public string emoji_golemDamage = "";
    }
}
