/*
 * Defines the job data assets that workers are assigned to. Each job links a resource, an area
 * task and an unlocking upgrade, and carries a flag marking it as active work. The list asset
 * gathers all jobs and also exposes named slots. The job logic compares those slots by reference
 * to choose special handling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "WorkerJobSpec", menuName = "Spec/Level/WorkerJobs/Single")]
    public class WorkerJobSpec : BaseSpec
    {
        [Header("Specs")]
        public ResourceSpec resourceSpec;
        public AreaTaskSpec areaTaskSpec;
        /// <summary>
        /// The job is offered to workers, and counted, only while IsUpgradeUnlocked returns true
        /// for this upgrade.
        /// </summary>
        public UpgradeSpec upgradeSpec;
        
        [Header("Work")]
        public bool isActiveWork = true;
    }
    
    [CreateAssetMenu(fileName = "WorkerJobSpec", menuName = "Spec/Level/WorkerJobs/List")]
    public class WorkerJobSpecs : BaseSpecList<WorkerJobSpec>
    {
        [Header("Misc")]
        public WorkerJobSpec idle;
        public WorkerJobSpec construction;
        public WorkerJobSpec rechargingVeryLow;
        public WorkerJobSpec rechargingLow;
        public WorkerJobSpec expedition;

        [Header("Mined")]
        public WorkerJobSpec crystal;
        public WorkerJobSpec stone;
        public WorkerJobSpec wood;
        public WorkerJobSpec iron;
        public WorkerJobSpec coal;
        public WorkerJobSpec rawWater;
        public WorkerJobSpec rawOil;
        public WorkerJobSpec rawUranium;
        public WorkerJobSpec rawDarkCrystal;

        [Header("Combined")]
        public WorkerJobSpec research;
        public WorkerJobSpec energy;
        public WorkerJobSpec ammo;
        public WorkerJobSpec part;
        /// <summary>
        /// This job first tries to spend its resource on debris tiles, and only then falls through
        /// to ordinary production.
        /// </summary>
        public WorkerJobSpec bomb;
        public WorkerJobSpec supply;
        public WorkerJobSpec tool;
        public WorkerJobSpec iceBomb;
        public WorkerJobSpec bullet;
        public WorkerJobSpec fertilizer;
        public WorkerJobSpec flamethrower;
        public WorkerJobSpec cannonBall;
        public WorkerJobSpec advancedResearch;
        public WorkerJobSpec laser;
        
        [Header("Forged")]
        public WorkerJobSpec steel;
        public WorkerJobSpec golemForest;
        public WorkerJobSpec golemFire;
        public WorkerJobSpec golemIce;
        public WorkerJobSpec golemDesert;
        public WorkerJobSpec golemDark;
        /// <summary>
        /// This job first tries lava tiles, and only then falls through to ordinary production.
        /// </summary>
        public WorkerJobSpec water;
        public WorkerJobSpec oil;
        public WorkerJobSpec uranium;
        public WorkerJobSpec darkCrystal;

        [Header("Farmed")]
        public WorkerJobSpec flowerYellow;
        public WorkerJobSpec flowerBlue;
        public WorkerJobSpec flowerOrange;
        public WorkerJobSpec fruitYellow;
        public WorkerJobSpec fruitBlue;
        public WorkerJobSpec fruitOrange;
        public WorkerJobSpec magicDustYellow;
        public WorkerJobSpec magicDustBlue;
        public WorkerJobSpec magicDustOrange;
    }
}
