/*
 * Asset listing potion specs, with an empty entry and named inspector-grouped slots for three
 * health tiers, three boosts, three reductions, one damage potion and one revive potion.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "PotionSpecs", menuName = "Spec/Level/Items/Potions/List")]
    public class PotionSpecs : BaseSpecList<PotionSpec>
    {
        public PotionSpec empty;

        [Header("Health")]
        public PotionSpec replenishHealth_1;
        public PotionSpec replenishHealth_2;
        public PotionSpec replenishHealth_3;

        [Header("Boost")]
        public PotionSpec boostPower;
        public PotionSpec boostDefense;
        public PotionSpec boostSpeed;

        [Header("Reduce")]
        public PotionSpec reducePower;
        public PotionSpec reduceDefense;
        public PotionSpec reduceSpeed;

        [Header("Damage")]
        public PotionSpec explosive;

        [Header("Revive")]
        public PotionSpec revive;
    }
}
