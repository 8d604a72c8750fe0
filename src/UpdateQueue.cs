/*
 * Set of refresh requests that any code can raise. LevelLogic takes a snapshot with Copy, clears
 * the queue with Reset and runs the matching updates once per frame.
 */
namespace Game
{
    [System.Serializable]
    public class UpdateQueue
    {
        public bool unlock;
        public bool visibility;
        public bool caves;
        public bool resources;

        public bool HUD;
        /// <summary>
        /// Both worker flags trigger the same job update. allWorkers decides the argument, so it
        /// takes precedence when both flags are set.
        /// </summary>
        public bool idleWorkers;
        public bool allWorkers;

        public bool unitTargets;

        public void Reset()
        {
            unlock = false;
            visibility = false;
            caves = false;
            resources = false;

            HUD = false;
            idleWorkers = false;
            allWorkers = false;

            unitTargets = false;
        }

        /// <summary>
        /// Copies all eight flags field by field, so clearing the live queue leaves the snapshot
        /// intact.
        /// </summary>
        public UpdateQueue Copy()
        {
            return new UpdateQueue
            {
                unlock = unlock,
                visibility = visibility,
                caves = caves,
                resources = resources,

                HUD = HUD,
                idleWorkers = idleWorkers,
                allWorkers = allWorkers,
                unitTargets = unitTargets,
            };
        }
    }
}
