/*
 * Data asset for one instruction page: a translated title and description plus an image shown by
 * InstructionsPanel.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "InstructionSpec", menuName = "Spec/Level/Instructions/Single")]
    public class InstructionSpec : BaseSpec
    {
        public Translation titleTran;
        public Translation descriptionTran;
        public Sprite image;
    }
}
