/*
 * List asset of forge recipes that also exposes named slots for specific recipes, grouped by
 * header, so code can reach one directly through Hub.forgeSpecs.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ForgeSpecs", menuName = "Spec/Level/Structures/Forges/List")]
    public class ForgeSpecs : BaseSpecList<ForgeSpec>
    {
        /// <summary>
        /// Sentinel recipe meaning nothing is selected: Forge compares against this reference to
        /// stop production, show the placeholder and skip material wiring, and every new forge
        /// starts with it.
        /// </summary>
        public ForgeSpec empty;
        [Header("Steel")]
        public ForgeSpec steel;
        /// <summary>
        /// One golem recipe per region, matching the golem resources that Forge's
        /// CompleteNotification checks.
        /// </summary>
        [Header("Golem")]
        public ForgeSpec golemForest;
        public ForgeSpec golemFire;
        public ForgeSpec golemIce;
        public ForgeSpec golemDesert;
        public ForgeSpec golemDark;
        [Header("Water")]
        public ForgeSpec water;
        [Header("Farmed")]
        public ForgeSpec flowers;
        public ForgeSpec fruits;
        public ForgeSpec magicDust;
        /// <summary>
        /// Smith recipes come in tiers, marked by a trailing 2 or 3.
        /// </summary>
        [Header("Smith")]
        public ForgeSpec ArmorPower_2;
        public ForgeSpec ArmorPower_3;
        public ForgeSpec ArmorDefense_2;
        public ForgeSpec ArmorDefense_3;
        public ForgeSpec ArmorSpeed_2;
        public ForgeSpec ArmorSpeed_3;
        public ForgeSpec RuneOrange_2;
        public ForgeSpec RuneOrange_3;
        public ForgeSpec RuneBlue_2;
        public ForgeSpec RuneBlue_3;
        public ForgeSpec RuneYellow_2;
        public ForgeSpec RuneYellow_3;
        public ForgeSpec WeaponSword_2;
        public ForgeSpec WeaponSword_3;
        public ForgeSpec WeaponBow_2;
        public ForgeSpec WeaponBow_3;
        public ForgeSpec WeaponStaff_2;
        public ForgeSpec WeaponStaff_3;
        [Header("Potions")]
        public ForgeSpec PotionReplenishHealth_1;
        public ForgeSpec PotionReplenishHealth_2;
        public ForgeSpec PotionReplenishHealth_3;
        public ForgeSpec PotionBoostPower;
        public ForgeSpec PotionBoostDefense;
        public ForgeSpec PotionBoostSpeed;
        public ForgeSpec PotionReducePower;
        public ForgeSpec PotionReduceDefense;
        public ForgeSpec PotionReduceSpeed;
        public ForgeSpec PotionExplosive;
        public ForgeSpec PotionRevive;
        [Header("Oil")]
        public ForgeSpec oil;
        [Header("Uranium")]
        public ForgeSpec uranium;
        [Header("Dark Crystal")]
        public ForgeSpec darkCrystal;
    }
}
