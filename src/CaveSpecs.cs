/*
 * List asset of cave specs with named slots for six caves and a boss cave. CavesLogic compares
 * against cave_boss when recording clear progress.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "CaveSpecs", menuName = "Spec/Level/Caves/List")]
    public class CaveSpecs : BaseSpecList<CaveSpec>
    {
        public CaveSpec cave_1;
        public CaveSpec cave_2;
        public CaveSpec cave_3;
        public CaveSpec cave_4;
        public CaveSpec cave_5;
        public CaveSpec cave_6;
        public CaveSpec cave_boss;
    }
}
