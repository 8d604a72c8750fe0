/*
 * A turret ammo asset. It names the resource the turret consumes, sets the ammo and reload values,
 * and holds the bullet stats and prefab that Turret and TurretBullet read. GetDescription lists
 * every non-zero bullet stat with a translated label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    [CreateAssetMenu(fileName = "TurretSpec", menuName = "Spec/Level/Structures/Turrets/Single")]
    public class TurretSpec : BaseSpec
    {
        [Header("Spec")]
        public ResourceSpec resourceSpec;
        public UpgradeSpec upgradeSpec;

        [Header("UI")]
        public Translation labelTran;
        public Translation descriptionTran;
        public Sprite icon;

        [Header("Values")]
        public bool allowOnBigTurret;
        public bool allowOnSmallTurret;
        /// <summary>
        /// Rounds added per resource consumed. SetContainersToFill also divides by this value.
        /// </summary>
        public int ammoPerResource;
        /// <summary>
        /// The base reload interval for enemy turrets, scaled in Turret.AutoReload by dark reactor
        /// values.
        /// </summary>
        public float ammoReloadTime;

        [Header("Bullets")]
        public ElementalTypeSpec bullet_elementalTypeSpec;
        public float bullet_speed;
        public float bullet_range;
        public float bullet_cooldown;
        public float bullet_damage;
        public float bullet_splashRange;
        public float bullet_burnTime;
        public float bullet_frostTime;
        public float bullet_knockback;
        public float bullet_darkTime;
        public GameObject bulletPrefab;

        [Header("Audio")]
        public BaseAudioElement shootAudio;
        public BaseAudioElement hitAudio;

        private LevelHub Hub => LevelHub.Instance;
        /// <summary>
        /// Builds one newline-led line per non-zero stat, in a fixed order, and passes the result
        /// through CleanString. For example, a range of 3 with a cooldown of 0 produces only the
        /// range line.
        /// </summary>
        public string GetDescription()
        {
            string description = "";

            if (bullet_range != 0)
            {
                description += "\n" + Hub.configText.stats_rangeTran.GetText() + ": " + bullet_range;
            }
            if (bullet_cooldown != 0)
            {
                description += "\n" + Hub.configText.stats_cooldownTran.GetText() + ": " + bullet_cooldown;
            }
            if (bullet_damage != 0)
            {
                description += "\n" + Hub.configText.stats_powerTran.GetText() + ": " + bullet_damage;
            }
            if (bullet_splashRange != 0)
            {
                description += "\n" + Hub.configText.stats_splashRangeTran.GetText() + ": " + bullet_splashRange;
            }
            if (bullet_burnTime != 0)
            {
                description += "\n" + Hub.configText.stats_burnTimeTran.GetText() + ": " + bullet_burnTime;
            }
            if (bullet_frostTime != 0)
            {
                description += "\n" + Hub.configText.stats_frostTimeTran.GetText() + ": " + bullet_frostTime;
            }
            if (bullet_knockback != 0)
            {
                description += "\n" + Hub.configText.stats_knockbackTran.GetText() + ": " + bullet_knockback;
            }
            if (bullet_darkTime != 0)
            {
                description += "\n" + Hub.configText.stats_darkTimeTran.GetText() + ": " + bullet_darkTime;
            }

            return BaseUtility.CleanString(description);
        }
    }
}
