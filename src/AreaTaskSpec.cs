/*
 * Describes one area task: the resource it makes, the worker job, the upgrade that gates it, and
 * its icon and texts.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "AreaTaskSpec", menuName = "Spec/Level/AreaTasks/Single")]
    public class AreaTaskSpec : BaseSpec
    {
        [Header("Specs")]
        public ResourceSpec resourceSpec = null;
        public WorkerJobSpec workerJobSpec = null;
        /// <summary>
        /// Auto-build picks this task only once this upgrade is unlocked at level 1.
        /// </summary>
        public UpgradeSpec upgradeSpec = null;

        [Header("UI")]
        public Sprite icon = null;
        public Translation labelTran = null;
        public Translation descriptionTran = null;
    }
}
