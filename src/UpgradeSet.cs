/*
 * Serializable config values that grow with an upgrade's unlocked level, read from UpgradesLogic
 * on each Get call. Resource sets scale proportionally, random ranges scale both bounds with
 * rounding, and float or int values grow linearly.
 */
using UnityEngine;
namespace Game
{
    [System.Serializable]
    public class UpgradeSet
    {
        [SerializeField] private UpgradeSpec upgradeSpec;
        [SerializeField] private ResourceSet start;
        [SerializeField] private float extra;
        private LevelHub Hub => LevelHub.Instance;
        public ResourceSet Get()
        {
            var level = Hub.upgradesLogic.GetUpgradeLevel(upgradeSpec);
            // Returns start plus start scaled by extra*level, that is start*(1+extra*level), so
            // extra 0.5 at level 2 doubles it. It works on Copy() results rather than on start
            // itself.
            return start.Copy().Add(start.Copy().Mult(extra * level));
        }
    }

    [System.Serializable]
    public class UpgradeRangeSet
    {
        [SerializeField] private UpgradeSpec upgradeSpec;
        [SerializeField] private ResourceRandomSet start;
        [SerializeField] private float extra;
        private LevelHub Hub => LevelHub.Instance;
        public ResourceRandomSet Get()
        {
            var level = Hub.upgradesLogic.GetUpgradeLevel(upgradeSpec);
            var ret = start.Copy();
            foreach(var res in ret.resources)
            {
                // Each bound grows by its own rounded share. For example, min 10, extra 0.1 and
                // level 3 add RoundToInt(3) = 3, giving 13.
                res.min += Mathf.RoundToInt(res.min * extra * level);
                res.max += Mathf.RoundToInt(res.max * extra * level);
            }
            foreach (var res in ret.unique)
            {
                res.min += Mathf.RoundToInt(res.min * extra * level);
                res.max += Mathf.RoundToInt(res.max * extra * level);
            }
            return ret;
        }
    }

    [System.Serializable]
    public class UpgradeValue
    {
        [SerializeField] private UpgradeSpec upgradeSpec;
        [SerializeField] private float start;
        [SerializeField] private float extra;
        private LevelHub Hub => LevelHub.Instance;
        public float Get()
        {
            var level = Hub.upgradesLogic.GetUpgradeLevel(upgradeSpec);
            return start + extra * level;
        }
        /// <summary>
        /// Evaluates at a given level, such as one not yet unlocked. Negative levels clamp to 0, so
        /// Get(-1) equals start.
        /// </summary>
        public float Get(int level)
        {
            if(level < 0)
            {
                level = 0;
            }
            return start + extra * level;
        }
    }

    [System.Serializable]
    public class UpgradeValueInt
    {
        [SerializeField] private UpgradeSpec upgradeSpec;
        [SerializeField] private int start;
        [SerializeField] private int extra;
        private LevelHub Hub => LevelHub.Instance;
        public int Get()
        {
            var level = Hub.upgradesLogic.GetUpgradeLevel(upgradeSpec);
            return start + extra * level;
        }
        /// <summary>
        /// Same as the float version but in integer arithmetic. For example, start 2, extra 3 and
        /// level 4 give 14.
        /// </summary>
        public int Get(int level)
        {
            if (level < 0)
            {
                level = 0;
            }
            return start + extra * level;
        }
    }
}
