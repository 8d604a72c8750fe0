/*
 * Defines one upgrade as an asset, with an icon, localized texts, region flags and a cost per
 * level. A list asset exposes named slots for resource, structure, worker, cave, expedition and
 * golem upgrades. The number of cost entries is the maximum level, and levels index that list
 * starting at 1.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
    [CreateAssetMenu(fileName = "UpgradeSpec", menuName = "Spec/Level/Upgrades/Single")]
    public class UpgradeSpec : BaseSpec
    {
        public Sprite icon;
        public Translation labelTran;
        public Translation descriptionTran;
        public RegionFlags regionFlags;
        /// <summary>
        /// One entry per level: costs[0] is the price of level 1, so the list length sets the
        /// maximum level.
        /// </summary>
        public List<ResourceSet> costs;

        /// <summary>
        /// Returns null when there are no costs or the level is past the last entry. For example,
        /// with three costs, level 3 returns costs[2] and level 4 returns null.
        /// </summary>
        public ResourceSet GetCost(int level)
        {
            if (costs == null || level > costs.Count)
            {
                return null;
            }
            return costs[level - 1];
        }

        /// <summary>
        /// Pairs with GetCost: every level from 1 up to this value has a cost entry.
        /// </summary>
        public int GetMaxLevel()
        {
            return costs.Count;
        }
    }

    [CreateAssetMenu(fileName = "UpgradeSpecs", menuName = "Spec/Level/Upgrades/List")]
    public class UpgradeSpecs : BaseSpecList<UpgradeSpec>
    {
        [Header("Resources")]
        public UpgradeSpec resourceEnergy;
        public UpgradeSpec resourceResearch;
        public UpgradeSpec resourcePart;
        public UpgradeSpec resourceBomb;
        public UpgradeSpec resourceSupply;
        public UpgradeSpec resourceCoal;
        public UpgradeSpec resourceIce;
        public UpgradeSpec resourceTool;
        public UpgradeSpec resourceBullet;
        public UpgradeSpec resourceFertilizer;
        public UpgradeSpec resourceFlamethrower;
        public UpgradeSpec resourceCannonBall;
        public UpgradeSpec resourceAdvancedResearch;
        public UpgradeSpec resourceLaser;
        public UpgradeSpec resourceGolemIce;
        public UpgradeSpec resourceGolemFire;
        public UpgradeSpec resourceGolemDesert;
        public UpgradeSpec resourceGolemDark;

        [Header("Structures")]
        public UpgradeSpec structureSteel;
        public UpgradeSpec structureGolems;
        public UpgradeSpec structureWater;
        public UpgradeSpec structureOil;
        public UpgradeSpec structureUranium;
        public UpgradeSpec structureDarkCrystal;
        public UpgradeSpec structureFlowers;
        public UpgradeSpec structureFruits;
        public UpgradeSpec structureMagicDust;
        public UpgradeSpec structurePotions_1;
        public UpgradeSpec structurePotions_2;
        public UpgradeSpec structurePotions_3;
        public UpgradeSpec structureSmith_1;
        public UpgradeSpec structureSmith_2;
        public UpgradeSpec structureSmith_3;

        [Header("Workers")]
        public UpgradeSpec workerMovementSpeed;
        public UpgradeSpec workerActionSpeed;
        public UpgradeSpec workerMax;

        [Header("Cave")]
        public UpgradeSpec turretBigCount;
        public UpgradeSpec wallStrength;
        public UpgradeSpec turretOvercharge;

        [Header("Expeditions")]
        public UpgradeSpec expeditionSupply;
        public UpgradeSpec expeditionWorkers;
        public UpgradeSpec expeditionPotions;

        [Header("Golems")]
        public UpgradeSpec golemSpeed;
        public UpgradeSpec golemHealth;
        public UpgradeSpec golemDamage;
        public UpgradeSpec golemSize;
        public UpgradeSpec golemPotions;
    }
}
