/*
 * Describes one unit type as an asset: per-element prefabs, base stats, robber and sieger
 * behaviour flags, and audio lists. Its stat properties scale the base stats by level config
 * factors chosen by the unit's role. GetDescription turns those scaled values into localized text
 * lines.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
    [CreateAssetMenu(fileName = "UnitSpec", menuName = "Spec/Level/Units/Single")]
    public class UnitSpec : BaseSpec
    {
        [Header("Spawn")]
        public int orderGroup;
        [System.Serializable]
        public class ElementalUnit
        {
            public ElementalTypeSpec elementalTypeSpec;
            public GameObject unitPrefab;
        }
        /// <summary>
        /// GetUnitPrefab returns only the first entry for a given element, so later duplicates are
        /// never used.
        /// </summary>
        [SerializeField] public List<ElementalUnit> unitPrefabs;
        [Header("Values")]
        public float difficulty;
        public Translation labelTran;

        public UnitStats stats;
        [Header("Robbers")]
        public int stealResourceCount;
        public bool destroyWalls;
        public bool spawnEggs;
        [Header("Siegers")]
        public bool siege;
        public bool friendly;
        public int cost;
        [Header("Audio")]
        public List<BaseAudioElement> spawnAudio;
        public List<BaseAudioElement> deadAudio;
        public List<BaseAudioElement> crashAudio;
        public List<BaseAudioElement> damageAudio;
        private LevelHub Hub => LevelHub.Instance;
        /// <summary>
        /// Linear search by element that returns null when no entry matches.
        /// </summary>
        public GameObject GetUnitPrefab(ElementalTypeSpec elementalType)
        {
            foreach (var unit in unitPrefabs)
            {
                if(unit.elementalTypeSpec == elementalType)
                {
                    return unit.unitPrefab;
                }
            }
            return null;
        }

        /// <summary>
        /// Roles are checked in the order friendly, then siege, then robber, so a spec flagged both
        /// friendly and siege uses the golem factor.
        /// </summary>
        public float Health
        {
            get
            {
                if(friendly)
                {
                    return stats.health * Hub.configLevel.caveParams.golem_healthFactor.Get();
                }
                else if (siege)
                {
                    return stats.health * Hub.configLevel.difficultyParams.sieger_statsFactor.Get();
                }
                else
                {
                    return stats.health * Hub.configLevel.difficultyParams.robber_statsFactor.Get();
                }
            }
        }

        /// <summary>
        /// Unlike Health and Speed, robbers get their raw power with no difficulty factor applied.
        /// </summary>
        public float Power
        {
            get
            {
                if (friendly)
                {
                    return stats.power * Hub.configLevel.caveParams.golem_damageFactor.Get();
                }
                else if (siege)
                {
                    return stats.power * Hub.configLevel.difficultyParams.sieger_statsFactor.Get();
                }
                return stats.power;
            }
        }

        public float Speed
        {
            get
            {
                if (friendly)
                {
                    return stats.speed * Hub.configLevel.caveParams.golem_speedFactor.Get();
                }
                else if (siege)
                {
                    return stats.speed * Hub.configLevel.difficultyParams.sieger_statsFactor.Get();
                }
                else
                {
                    return stats.speed * Hub.configLevel.difficultyParams.robber_statsFactor.Get();
                }
            }
        }

        /// <summary>
        /// The result is a float and is not rounded here. For example, 3 stolen with a robber
        /// factor of 1.5 gives 4.5.
        /// </summary>
        public float StealResourceCount
        {
            get
            {
                return stealResourceCount * Hub.configLevel.difficultyParams.robber_statsFactor.Get();
            }
        }

        /// <summary>
        /// Adds one "label: value" line for each stat that is non-zero after scaling, each line
        /// preceded by a newline. The joined string goes through CleanString before it is returned.
        /// </summary>
        public string GetDescription()
        {
            var ret = "";
            if(Health != 0)
            {
                ret += "\n" + Hub.configText.stats_healthTran.GetText() + ": " + Health.ToString();
            }
            if(Power != 0)
            {
                ret += "\n" + Hub.configText.stats_powerTran.GetText() + ": " + Power.ToString();
            }
            if (Speed != 0)
            {
                ret += "\n" + Hub.configText.stats_speedTran.GetText() + ": " + Speed.ToString();
            }
            return ret.CleanString();
        }
    }
}
