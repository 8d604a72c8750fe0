/*
 * Asset listing weapon specs, with an empty entry, three tiers each of sword, bow and staff, and
 * fiend weapons in three melee tiers, three ranged tiers and one boss entry, all as named
 * inspector slots.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "WeaponSpecs", menuName = "Spec/Level/Items/Weapons/List")]
    public class WeaponSpecs : BaseSpecList<WeaponSpec>
    {
        public WeaponSpec empty;

        [Header("Sword")]
        public WeaponSpec sword_1;
        public WeaponSpec sword_2;
        public WeaponSpec sword_3;

        [Header("Bow")]
        public WeaponSpec bow_1;
        public WeaponSpec bow_2;
        public WeaponSpec bow_3;

        [Header("Staff")]
        public WeaponSpec staff_1;
        public WeaponSpec staff_2;
        public WeaponSpec staff_3;

        [Header("Fiends")]
        public WeaponSpec fiendMelee_1;
        public WeaponSpec fiendMelee_2;
        public WeaponSpec fiendMelee_3;
        public WeaponSpec fiendRanged_1;
        public WeaponSpec fiendRanged_2;
        public WeaponSpec fiendRanged_3;
        public WeaponSpec fiendBoss;
    }
}
