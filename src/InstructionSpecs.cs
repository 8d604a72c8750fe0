/*
 * List asset of instruction pages with named references to the crystal and stone task pages.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "InstructionSpecs", menuName = "Spec/Level/Instructions/List")]
    public class InstructionSpecs : BaseSpecList<InstructionSpec>
    {
        public InstructionSpec crystalTask;
        public InstructionSpec stoneTask;
    }
}
