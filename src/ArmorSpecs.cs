/*
 * Asset listing armor specs, with an empty entry and three tiers each of power, defense and speed
 * armor as named slots grouped in the inspector.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ArmorSpecs", menuName = "Spec/Level/Items/Armor/List")]
    public class ArmorSpecs : BaseSpecList<ArmorSpec>
    {
        /// <summary>
        /// Separate slot for the empty armor entry, outside the three tiered groups below.
        /// </summary>
        public ArmorSpec empty;

        [Header("Power")]
        public ArmorSpec power_1;
        public ArmorSpec power_2;
        public ArmorSpec power_3;

        [Header("Defense")]
        public ArmorSpec defense_1;
        public ArmorSpec defense_2;
        public ArmorSpec defense_3;

        [Header("Speed")]
        public ArmorSpec speed_1;
        public ArmorSpec speed_2;
        public ArmorSpec speed_3;
    }
}
