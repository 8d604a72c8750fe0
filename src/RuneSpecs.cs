/*
 * Asset listing rune specs, with an empty entry and three tiers each of orange, blue and yellow
 * runes as named inspector slots.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "RuneSpecs", menuName = "Spec/Level/Items/Runes/List")]
    public class RuneSpecs : BaseSpecList<RuneSpec>
    {
        public RuneSpec empty;

        [Header("Orange")]
        public RuneSpec orange_1;
        public RuneSpec orange_2;
        public RuneSpec orange_3;

        [Header("Blue")]
        public RuneSpec blue_1;
        public RuneSpec blue_2;
        public RuneSpec blue_3;

        [Header("Yellow")]
        public RuneSpec yellow_1;
        public RuneSpec yellow_2;
        public RuneSpec yellow_3;
    }
}
