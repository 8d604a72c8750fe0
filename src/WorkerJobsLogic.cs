/*
 * Assigns idle field workers to jobs and drives their per-frame work. Init collects the active job
 * specs, and Update ticks every worker and a timer used for free wall materials. UpdateWorkersJobs
 * snapshots the workers into a WorkerJobPack held in the jp field. It then runs three passes in
 * order: very-low-energy recharging, then importance levels 7 down to 1 over jobs ordered by
 * fewest workers, then low-energy recharging. AssignJob hands each job to helpers that try
 * fallbacks in sequence, each ending in MatchWorkers. MatchWorkers pairs the nearest free worker
 * with a target and claims it, and SetFinalTarget can then give that worker a second, final
 * destination. All helpers read jp, which exists only during UpdateWorkersJobs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class WorkerJobsLogic : MonoBehaviour
    {
        /// <summary>
        /// Filled once at Init with specs whose isActiveWork is set; each pass filters it again by
        /// upgrade unlock before offering jobs.
        /// </summary>
        [HideInInspector] public List<WorkerJobSpec> activeJobs = new List<WorkerJobSpec>();

        /// <summary>
        /// Working pack for a single UpdateWorkersJobs call; it is created in FillJobPack and
        /// nulled at the end, so every helper that reads it must run inside that call.
        /// </summary>
        private WorkerJobPack jp;
        /// <summary>
        /// Seconds accumulated from Hub.DeltaTime since the last successful wall-build assignment;
        /// BuildWall compares it to freeWallResourceTime to allow building without carried
        /// materials.
        /// </summary>
        private float freeResource;

        private LevelHub Hub
        {
            get { return BaseSingleton<LevelHub>.Instance; }
        }
        
        public void Init()
        {
            // Keeps only specs flagged isActiveWork; unlock checks are deferred to each
            // FillJobPack because upgrades can change between passes.
            foreach (var js in Hub.workerJobSpecs.GetList())
            {
                if (js.isActiveWork)
                {
                    activeJobs.Add(js);
                }
            }

            Hub.UpdateQueue.allWorkers = true;
        }
        
        void Update()
        {
            // Iterating from the end keeps indices valid if a worker's Work call removes it from
            // fieldWorkers.
            for (int i = Hub.workersLogic.fieldWorkers.Count - 1; i >= 0; i--)
            {
                Hub.workersLogic.fieldWorkers[i].Work();
            }

            freeResource += Hub.DeltaTime;
        }

        /// <summary>
        /// Builds the pack for one pass. With allWorkers, every field worker is cleared and forced
        /// back to idle; otherwise only workers already holding the idle job are cleared and
        /// queued. The recharge lists are subsets of workersIdle.
        /// </summary>
        void FillJobPack(bool allWorkers)
        {
            jp = new WorkerJobPack();
            
            foreach (var worker in Hub.workersLogic.fieldWorkers)
            {
                if (allWorkers)
                {
                    worker.ClearTarget();
                    worker.data.job = Hub.workerJobSpecs.idle;
                    worker.data.action = WorkerAction.idle;
                    jp.workersIdle.Add(worker);
                }
                else if (worker.data.job == Hub.workerJobSpecs.idle)
                {
                    worker.ClearTarget();
                    jp.workersIdle.Add(worker);
                }
            }

            foreach (var worker in jp.workersIdle)
            {
                // Energy thresholds are exclusive tiers: at or below energyVeryLow goes to the
                // very-low list, otherwise at or below energyLow goes to the low list, and a
                // worker is never in both.
                if (worker.data.energy <= Hub.configLevel.workerParams.energyVeryLow)
                {
                    jp.workersNeedRechargeVeryLow.Add(worker);
                }
                else if (worker.data.energy <= Hub.configLevel.workerParams.energyLow)
                {
                    jp.workersNeedRechargeLow.Add(worker);
                }
            }

            // Counts start at zero for every active, unlocked job, so the dictionary keys are
            // exactly jp.activeJobs.
            jp.currentJobCount = new WorkerJobCount();
            foreach (var job in activeJobs)
            {
                if (job.isActiveWork && Hub.upgradesLogic.IsUpgradeUnlocked(job.upgradeSpec))
                {
                    jp.activeJobs.Add(job);
                    jp.currentJobCount.counts.Add(job, 0);
                }
            }

            foreach (var worker in Hub.workersLogic.fieldWorkers)
            {
                // Counts every field worker whose current job is active and unlocked, including
                // workers not being reassigned, so staffing reflects the whole field.
                if (worker.data.job.isActiveWork && Hub.upgradesLogic.IsUpgradeUnlocked(worker.data.job.upgradeSpec))
                {
                    jp.currentJobCount.counts[worker.data.job] += 1;
                }
            }

            // Stays true only if IsProducingResource is non-zero for every wall material; a single
            // zero turns it false, and an empty material list leaves it true.
            jp.producingWallMaterials = true;
            foreach (var resourceSpec in Hub.configLevel.tileParams.wallMaterials.GetResourceSpecs())
            {
                if (Hub.cavesLogic.IsProducingResource(resourceSpec) == 0)
                {
                    jp.producingWallMaterials = false;
                }
            }
        }

        /// <summary>
        /// Reorders jp.activeJobs by ascending worker count. It walks each count value from
        /// GetMin() to GetMax() and appends the jobs having exactly that count, so ties keep their
        /// previous order. For example, counts A=2, B=0, C=2 over the range 0..2 produce B, A, C.
        /// </summary>
        void SortActiveJobs()
        {
            var min = jp.currentJobCount.GetMin();
            var max = jp.currentJobCount.GetMax();

            var list = new List<WorkerJobSpec>();
            for (int i = min; i <= max; i++)
            {
                foreach (var job in jp.activeJobs)
                {
                    if (jp.currentJobCount.counts[job] == i)
                    {
                        list.Add(job);
                    }
                }
            }
            
            jp.activeJobs = list;
        }

        /// <summary>
        /// Entry point for reassignment; allWorkers is passed on to FillJobPack to choose between a
        /// full reset and only refilling currently idle workers.
        /// </summary>
        public void UpdateWorkersJobs(bool allWorkers)
        {
            FillJobPack(allWorkers);

            var iterate = true;
            // Repeats while the last attempt matched someone, so each very-low worker gets a
            // chance before any ordinary job is handed out.
            while (iterate && jp.workersNeedRechargeVeryLow.Count > 0)
            {
                iterate = false;

                jp.foundWorker = null;
                jp.job = Hub.workerJobSpecs.rechargingVeryLow;
                jp.importance = 0;
                if (AssignJob())
                {
                    jp.foundWorker.data.job = Hub.workerJobSpecs.rechargingVeryLow;
                    // Removing from both lists stops the worker from being offered again in later
                    // passes of this call.
                    jp.workersIdle.Remove(jp.foundWorker);
                    jp.workersNeedRechargeVeryLow.Remove(jp.foundWorker);
                    iterate = true;
                }
            }
            
            // Higher importance runs first. The importance is compared to each job's maxMatch in
            // Available(tiles), and to each container's own importance, so early passes reach only
            // less-staffed jobs and high-importance containers. Low-energy workers stay in
            // workersIdle here, so they can take ordinary jobs before the low recharge pass
            // reaches whoever remains.
            for (int importance = 7; importance >= 1; importance--)
            {
                iterate = true;
                while (iterate && jp.workersIdle.Count > 0)
                {
                    iterate = false;

                    // Re-sorted after every success, because the count incremented below can move
                    // that job behind others with fewer workers.
                    SortActiveJobs();
                    
                    foreach (var job in jp.activeJobs)
                    {
                        jp.foundWorker = null;
                        jp.job = job;
                        jp.importance = importance;
                        if (AssignJob())
                        {
                            jp.foundWorker.data.job = job;
                            jp.workersIdle.Remove(jp.foundWorker);
                            jp.currentJobCount.counts[job] += 1;
                            iterate = true;
                            // Breaks after one assignment so the next attempt uses the refreshed
                            // order; the while loop ends once a full sweep of jobs finds no match.
                            break;
                        }
                    }
                }
            }
            
            iterate = true;
            while (iterate && jp.workersNeedRechargeLow.Count > 0)
            {
                iterate = false;

                jp.foundWorker = null;
                jp.job = Hub.workerJobSpecs.rechargingLow;
                jp.importance = 0;
                if (AssignJob())
                {
                    jp.foundWorker.data.job = Hub.workerJobSpecs.rechargingLow;
                    jp.workersIdle.Remove(jp.foundWorker);
                    jp.workersNeedRechargeLow.Remove(jp.foundWorker);
                    iterate = true;
                }
            }

            foreach (var worker in Hub.workersLogic.fieldWorkers)
            {
                // Every field worker refreshes its sprite, not only the reassigned ones, since a
                // full reset also changed untouched workers.
                worker.UpdateSprite();
            }
            
            // Dropping the pack makes any later helper call without FillJobPack fail on jp rather
            // than reuse stale lists.
            jp = null;
        }

        /// <summary>
        /// Tries to give one worker a step toward jp.job at jp.importance and returns true once a
        /// worker is recorded in jp.foundWorker. Each helper is tried in order, and the first
        /// success wins.
        /// </summary>
        bool AssignJob()
        {
            if (jp.job != null)
            {
                if (jp.job == Hub.workerJobSpecs.construction)
                {
                    // Construction is gated by the unclaimed construction tiles plus the staffing
                    // limit in Available(tiles).
                    if (Available(jp.ConstructionTiles, jp.importance))
                    {
                        if (ManageConstruction(jp.importance)) return true;
                    }
                }
                else if (jp.job == Hub.workerJobSpecs.rechargingLow)
                {
                    if (Available(jp.GetResources(Hub.resourceSpecs.energy)))
                    {
                        // A worker already in the recharge list is paired with an energy resource
                        // to use; failing that, some idle worker is sent to produce energy.
                        if (MatchWorkers(WorkerAction.use, Hub.resourceSpecs.energy, jp.workersNeedRechargeLow, jp.GetResources(Hub.resourceSpecs.energy))) return true;
                    }

                    // After a production match the worker's first target is a step toward energy,
                    // so SetFinalTarget adds an energy task container as its final stop, at
                    // importance 0.
                    if (RefineOrMine(Hub.resourceSpecs.energy, jp.importance)) return SetFinalTarget(jp.GetTask(Hub.resourceSpecs.energy.areaTaskSpec), 0);
                }
                else if (jp.job == Hub.workerJobSpecs.rechargingVeryLow)
                {
                    if (Available(jp.GetResources(Hub.resourceSpecs.energy)))
                    {
                        if (MatchWorkers(WorkerAction.use, Hub.resourceSpecs.energy, jp.workersNeedRechargeVeryLow, jp.GetResources(Hub.resourceSpecs.energy))) return true;
                    }

                    if (RefineOrMine(Hub.resourceSpecs.energy, jp.importance)) return SetFinalTarget(jp.GetTask(Hub.resourceSpecs.energy.areaTaskSpec), 0);
                }
                else
                {
                    // Bomb and water first try to spend their resource on debris or lava tiles; if
                    // that fails they continue into the generic branch below instead of returning.
                    if (jp.job == Hub.workerJobSpecs.bomb)
                    {
                        if (Available(jp.DebrisTiles, jp.importance))
                        {
                            if (UseResource(jp.job.resourceSpec, jp.DebrisTiles, jp.importance))
                            {
                                return SetFinalTarget(jp.DebrisTiles);
                            }
                        }
                    }
                    else if (jp.job == Hub.workerJobSpecs.water)
                    {
                        if (Available(jp.LavaTiles, jp.importance))
                        {
                            if (UseResource(jp.job.resourceSpec, jp.LavaTiles, jp.importance))
                            {
                                return SetFinalTarget(jp.LavaTiles);
                            }
                        }
                    }
                    
                    // Generic path: first supply the containers returned by GetInputs for this
                    // resource, and otherwise produce more of it at its area task. Either way a
                    // final container may be chained.
                    if (jp.job.isActiveWork && jp.job.resourceSpec != null)
                    {
                        if (Available(jp.GetInputs(jp.job.resourceSpec), jp.importance))
                        {
                            if (FillContainersWithResource(jp.job.resourceSpec, jp.GetInputs(jp.job.resourceSpec), jp.importance))
                                return SetFinalTarget(jp.GetInputs(jp.job.resourceSpec), jp.importance);
                        }

                        if (RefineOrMine(jp.job.resourceSpec, jp.importance)) return SetFinalTarget(jp.GetTask(jp.job.resourceSpec.areaTaskSpec), jp.importance);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Considers only the first unclaimed construction tile in list order; if no worker can
        /// serve that tile, it returns false without trying later tiles.
        /// </summary>
        bool ManageConstruction(int importance)
        {
            Tile cTile = null;
            foreach (var tile in jp.ConstructionTiles)
            {
                if (!tile.data.claimed)
                {
                    cTile = tile;
                    break;
                }
            }

            if (cTile != null)
            {
                var list = new List<Tile>{ cTile };

                if (cTile.data.demolishWall)
                {
                    var action = WorkerAction.demolish;
                    // Demolition needs no material, so any idle worker may take it.
                    if (MatchWorkers(action, null, jp.workersIdle, list, false, importance))
                    {
                        // MatchWorkers removes the tile only from the local list, so it is also
                        // removed from the pack's ConstructionTiles to keep it from being offered
                        // again this call.
                        jp.ConstructionTiles.Remove(cTile);
                        return SetFinalTarget(list);
                    }
                }
                else if (cTile.data.buildWall)
                {
                    if (BuildWall(cTile, Hub.configLevel.tileParams.wallMaterials.GetResourceSpecs(), importance))
                    {
                        jp.ConstructionTiles.Remove(cTile);
                        // Each successful wall assignment restarts the free-material timer, so
                        // free builds need a fresh wait of freeWallResourceTime.
                        freeResource = 0;
                        // If the worker was sent to fetch or make material, this makes cTile its
                        // final tile; if it targets cTile directly, nothing is added.
                        return SetFinalTarget(list);
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Handles walls needing one or two materials; other counts match nothing. For a single
        /// material, a worker already carrying it builds first. Otherwise a mined material is
        /// mined, and a combined one is picked up or produced; a forged single material has no
        /// branch here.
        /// </summary>
        bool BuildWall(Tile cTile, List<ResourceSpec> materials, int importance)
        {
            if (materials != null && materials.Count > 0 && cTile != null)
            {
                var m1 = materials[0];

                // 1 Mat
                if (materials.Count == 1)
                {
                    var list = new List<Tile>{ cTile };

                    if (MatchWorkers(WorkerAction.build1Mat, null, jp.GetWorkersHas(m1), list, false, importance)) return true;
                    
                    if (m1.production == ResourceProduction.mined)
                    {
                        // allowClaimed is true, so several workers can mine the same resource tile
                        // and it stays in the list.
                        if (MatchWorkers(WorkerAction.mine, m1, jp.GetWorkersNotHas(m1), jp.GetResources(m1), true)) return true;
                    }
                    else if (m1.production == ResourceProduction.combined)
                    {
                        if (MatchWorkers(WorkerAction.pickFirst, m1, jp.GetWorkersNotHas(m1), jp.GetResources(m1))) return true;
                        if (RefineOrMine(m1, 0)) return true;
                    }
                }

                // 2 Mats
                else if (materials.Count == 2)
                {
                    var m2 = materials[1];
                    var list = new List<Tile>{ cTile };
                    
                    // Two-material order: build with both; give a half-loaded worker its missing
                    // second material; start a worker on either first material; and finally
                    // produce whichever material is missing. Each RefineOrMine step runs only if a
                    // matching worker group has an idle member.
                    if (MatchWorkers(WorkerAction.build2Mat, null, jp.GetWorkerHasBoth(m1, m2), list, false, importance)) return true;
                    
                    if (MatchWorkers(WorkerAction.pickSecond, m1, jp.GetWorkerHasFirst(m2, m1), jp.GetResources(m1))) return true;
                    if (MatchWorkers(WorkerAction.pickSecond, m2, jp.GetWorkerHasFirst(m1, m2), jp.GetResources(m2))) return true;
                    if (MatchWorkers(WorkerAction.pickFirst, m1, jp.GetWorkersNotHas(m1), jp.GetResources(m1))) return true;
                    if (MatchWorkers(WorkerAction.pickFirst, m2, jp.GetWorkersNotHas(m2), jp.GetResources(m2))) return true;
                    if (Available(jp.GetWorkerHasFirst(m2, m1)) && RefineOrMine(m1, 0)) return true;
                    if (Available(jp.GetWorkerHasFirst(m1, m2)) && RefineOrMine(m2, 0)) return true;
                    if (Available(jp.GetWorkersNotHas(m2)) && RefineOrMine(m2, 0)) return true;
                    if (Available(jp.GetWorkersNotHas(m1)) && RefineOrMine(m1, 0)) return true;
                }

                // Free resource
                if (!jp.producingWallMaterials && freeResource >= Hub.configLevel.tileParams.freeWallResourceTime)
                {
                    // 1 Mat
                    if (materials.Count == 1)
                    {
                        var list = new List<Tile>{ cTile };
                        if (Available(jp.GetWorkersNotHas(m1)))
                        {
                            if (MatchWorkers(WorkerAction.build1Mat, null, jp.GetWorkersNotHas(m1), list, false,
                                importance)) return true;
                        }
                    }

                    // 2 Mats
                    else if (materials.Count == 2)
                    {
                        var m2 = materials[1];
                        var list = new List<Tile>{ cTile };

                        if (Available(jp.GetWorkerHasFirst(m2, m1)))
                        {
                            if (MatchWorkers(WorkerAction.build2Mat, null, jp.GetWorkerHasFirst(m2, m1), list, false,
                                importance)) return true;
                        }

                        if (Available(jp.GetWorkerHasFirst(m1, m2)))
                        {
                            if (MatchWorkers(WorkerAction.build2Mat, null, jp.GetWorkerHasFirst(m1, m2), list, false,
                                importance)) return true;
                        }

                        if (Available(jp.GetWorkersNotHas(m2)))
                        {
                            if (MatchWorkers(WorkerAction.build2Mat, null, jp.GetWorkersNotHas(m2), list, false,
                                importance)) return true;
                        }
                        
                        if (Available(jp.GetWorkersNotHas(m1)))
                        {
                            if (MatchWorkers(WorkerAction.build2Mat, null, jp.GetWorkersNotHas(m1), list, false,
                                importance)) return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sends a worker toward making resourceSpec at its area task, gated by an available task
        /// container at the given importance. A resource that is not forged and has no materials
        /// returns false, so mined materials are reached through the mine action in the callers.
        /// </summary>
        bool RefineOrMine(ResourceSpec resourceSpec, int importance)
        {
            if (resourceSpec != null && Available(jp.GetTask(resourceSpec.areaTaskSpec), importance))
            {
                if (resourceSpec.production == ResourceProduction.forged)
                {
                    // Forged resources are delivered to the task by a worker carrying them, or
                    // else picked from the output containers.
                    if (MatchWorkers(WorkerAction.deliver, resourceSpec, jp.GetWorkersHas(resourceSpec), jp.GetTask(resourceSpec.areaTaskSpec), false, importance)) return true;
                    if (MatchWorkers(WorkerAction.pickFirst, resourceSpec, jp.GetWorkersNotHas(resourceSpec), jp.GetOutputs(resourceSpec))) return true;
                }
                else
                {
                    var m = resourceSpec.materials?.GetResourceSpecs();

                    if (m != null && m.Count > 0)
                    {
                        var m1 = m[0];

                        // 1 Mat
                        if (m.Count == 1)
                        {
                            if (MatchWorkers(WorkerAction.refine1Mat, resourceSpec, jp.GetWorkersHas(m1), jp.GetTask(resourceSpec.areaTaskSpec), false, importance)) return true;
                            
                            if (m1.production == ResourceProduction.mined)
                            {
                                if (MatchWorkers(WorkerAction.mine, m1, jp.GetWorkersNotHas(m1), jp.GetResources(m1), true)) return true;
                            }
                            else
                            {
                                if (MatchWorkers(WorkerAction.pickFirst, m1, jp.GetWorkersNotHas(m1), jp.GetResources(m1))) return true;
                                // Recursing with importance 0 keeps the current pass threshold
                                // from blocking intermediate materials.
                                if (RefineOrMine(m1, 0)) return true;
                            }
                        }
                        
                        // 2 Mats
                        else if (m.Count == 2)
                        {
                            var m2 = m[1];
                            // Same two-material order as in BuildWall, ending at the refine2Mat
                            // task instead of a wall tile.
                            if (MatchWorkers(WorkerAction.refine2Mat, resourceSpec, jp.GetWorkerHasBoth(m1, m2), jp.GetTask(resourceSpec.areaTaskSpec), false, importance)) return true;
                            if (MatchWorkers(WorkerAction.pickSecond, m1, jp.GetWorkerHasFirst(m2, m1), jp.GetResources(m1))) return true;
                            if (MatchWorkers(WorkerAction.pickSecond, m2, jp.GetWorkerHasFirst(m1, m2), jp.GetResources(m2))) return true;
                            if (MatchWorkers(WorkerAction.pickFirst, m1, jp.GetWorkersNotHas(m1), jp.GetResources(m1))) return true;
                            if (MatchWorkers(WorkerAction.pickFirst, m2, jp.GetWorkersNotHas(m2), jp.GetResources(m2))) return true;
                            if (Available(jp.GetWorkerHasFirst(m2, m1)) && RefineOrMine(m1, 0)) return true;
                            if (Available(jp.GetWorkerHasFirst(m1, m2)) && RefineOrMine(m2, 0)) return true;
                            if (Available(jp.GetWorkersNotHas(m2)) && RefineOrMine(m2, 0)) return true;
                            if (Available(jp.GetWorkersNotHas(m1)) && RefineOrMine(m1, 0)) return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Feeds the given containers with resourceSpec: deliver what a worker carries, else pick
        /// it up to use, else produce it. Only the first two steps target these containers
        /// directly.
        /// </summary>
        bool FillContainersWithResource(ResourceSpec resourceSpec, List<ResourceContainer> containers, int importance)
        {
            if (Available(containers, importance))
            {
                if (MatchWorkers(WorkerAction.deliver, resourceSpec, jp.GetWorkersHas(resourceSpec), containers, false, importance)) return true;
                if (MatchWorkers(WorkerAction.pickToUse, resourceSpec, jp.GetWorkersNotHas(resourceSpec), jp.GetResources(resourceSpec))) return true;
                if (RefineOrMine(resourceSpec, 0)) return true;
            }

            return false;
        }

        /// <summary>
        /// Like FillContainersWithResource but aimed at tiles: use the carried resource on a tile,
        /// else pick it up, else produce it.
        /// </summary>
        bool UseResource(ResourceSpec resourceSpec, List<Tile> tiles, int importance)
        {
            if (Available(tiles, importance))
            {
                if (MatchWorkers(WorkerAction.use, resourceSpec, jp.GetWorkersHas(resourceSpec), tiles, false, importance)) return true;
                if (MatchWorkers(WorkerAction.pickToUse, resourceSpec, jp.GetWorkersNotHas(resourceSpec), jp.GetResources(resourceSpec))) return true;
                if (RefineOrMine(resourceSpec, 0)) return true;
            }

            return false;
        }
        
        /// <summary>
        /// Among the non-busy workers in the list, finds the worker–tile pair with the smallest
        /// GetDistanceToPos distance; on equal distances the earlier worker wins. Deliver first
        /// asks GetClosestTile with the extra flag true, other actions use its default, and both
        /// fall back to false when nothing is found.
        /// </summary>
        bool MatchWorkers(WorkerAction action, ResourceSpec resourceSpec, List<Worker> workersToMatch, List<Tile> tilesToMatch, bool allowClaimed = false, int importance = 0)
        {
            if (Available(workersToMatch) && Available(tilesToMatch, importance))
            {
                var dist = 0f;
                Tile foundTile = null;
                Worker foundWorker = null;

                foreach (var worker in workersToMatch)
                {
                    if (!worker.data.Busy)
                    {
                        var tile = (action == WorkerAction.deliver) ? worker.GetClosestTile(worker.transform.position, tilesToMatch, allowClaimed, true) : worker.GetClosestTile(worker.transform.position, tilesToMatch, allowClaimed);
                        if (tile == null)
                        {
                            tile = worker.GetClosestTile(worker.transform.position, tilesToMatch, allowClaimed, false);
                        }
                       
                        if (tile != null)
                        {
                            var d = worker.GetDistanceToPos(worker.transform.position, tile.data.cave, tile.transform.position);
                            if (foundTile == null || d < dist)
                            {
                                foundTile = tile;
                                foundWorker = worker;
                                dist = d;
                            }
                        }
                    }
                }

                if (foundTile != null)
                {
                    foundWorker.ClearTarget();
                    foundWorker.data.targetTile = foundTile;
                    foundWorker.SetAction(action, resourceSpec);
                    // Unless claiming is waived, the tile is marked claimed and removed from the
                    // caller's list, which mutates lists held by the pack.
                    if (!allowClaimed)
                    {
                        foundWorker.data.targetTile.data.claimed = true;
                        tilesToMatch.Remove(foundTile);
                        foundTile.UpdateTile();
                    }
                    // The caller reads the chosen worker from jp.foundWorker to set its job and
                    // chain a final target.
                    jp.foundWorker = foundWorker;
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Container version of the tile matcher. Deliver and both refine actions first search with
        /// the flag true, importance is passed through to GetClosestContainer, and distance is
        /// measured to the container's ReceivePosition.
        /// </summary>
        bool MatchWorkers(WorkerAction action, ResourceSpec resourceSpec, List<Worker> workersToMatch, List<ResourceContainer> containersToMatch, bool allowClaimed = false, int importance = 0)
        {
            if (Available(workersToMatch) && Available(containersToMatch, importance))
            {
                var dist = 0f;
                ResourceContainer foundContainer = null;
                Worker foundWorker = null;

                foreach (var worker in workersToMatch)
                {
                    if (!worker.data.Busy)
                    {
                        var container = (action == WorkerAction.deliver || action == WorkerAction.refine1Mat || action == WorkerAction.refine2Mat) ? worker.GetClosestContainer(worker.transform.position, containersToMatch, allowClaimed, true, importance) : worker.GetClosestContainer(worker.transform.position, containersToMatch, allowClaimed, false, importance);

                        if (container == null)
                        {
                            container = worker.GetClosestContainer(worker.transform.position, containersToMatch, allowClaimed, false, importance);
                        }
                       
                        if (container != null)
                        {
                            var d = worker.GetDistanceToPos(worker.transform.position, container.cave, container.ReceivePosition.position);
                            if (foundContainer == null || d < dist)
                            {
                                foundContainer = container;
                                foundWorker = worker;
                                dist = d;
                            }
                        }
                    }
                }

                if (foundContainer != null)
                {
                    foundWorker.ClearTarget();
                    foundWorker.data.targetContainer = foundContainer;
                    foundWorker.SetAction(action, resourceSpec);
                    if (!allowClaimed)
                    {
                        foundWorker.data.targetContainer.claimed = true;
                        containersToMatch.Remove(foundContainer);
                        foundContainer.UpdateContainer();
                    }
                    jp.foundWorker = foundWorker;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The tile gate ignores per-tile importance and uses a staffing cap maxMatch instead,
        /// which reads counts[jp.job]. For construction the cap is 6 when the worker resource is
        /// boosted; otherwise it is 6, 4, 3 or 2 as the job's count stays within 20%, 30% or 40% of
        /// field workers, or exceeds that. Other jobs use 6 when boosted, else 7, 5, 4 or 3. For
        /// example, with 10 field workers and 3 on a job, 3 ≤ 3 gives 5, so the job is eligible
        /// only for importance 5 and below.
        /// </summary>
        bool Available(List<Tile> tiles, int importance = 0)
        {
            var maxMatch = (jp.job == Hub.workerJobSpecs.construction) ? (Hub.resourceLogic.IsBoosted(Hub.resourceSpecs.worker) ? 6 :
                (jp.currentJobCount.counts[jp.job] <= Hub.workersLogic.fieldWorkers.Count * 0.2f) ? 6 : (jp.currentJobCount.counts[jp.job] <= Hub.workersLogic.fieldWorkers.Count * 0.3f) ? 4 : (jp.currentJobCount.counts[jp.job] <= Hub.workersLogic.fieldWorkers.Count * 0.4f) ? 3 : 2) : 
                (Hub.resourceLogic.IsBoosted(jp.job.resourceSpec) ? 6 :
                    (jp.currentJobCount.counts[jp.job] <= Hub.workersLogic.fieldWorkers.Count * 0.2f) ? 7 : (jp.currentJobCount.counts[jp.job] <= Hub.workersLogic.fieldWorkers.Count * 0.3f) ? 5 : (jp.currentJobCount.counts[jp.job] <= Hub.workersLogic.fieldWorkers.Count * 0.4f) ? 4 : 3);

            // Beyond the cap, at least one unclaimed tile is needed; a null or empty list gives
            // false.
            if (tiles != null && maxMatch >= importance)
            {
                foreach (var tile in tiles)
                {
                    if (!tile.data.claimed)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        bool Available(List<ResourceContainer> containers, int importance = 0)
        {
            if (containers != null)
            {
                foreach (var container in containers)
                {
                    // Each container carries its own importance, and it qualifies only when that
                    // importance is at least the pass importance and it is unclaimed.
                    if (!container.claimed && container.importance >= importance)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        bool Available(List<Worker> workers)
        {
            if (workers != null)
            {
                foreach (var worker in workers)
                {
                    // Passes if any listed worker still holds the idle job, which excludes workers
                    // already assigned earlier in this call.
                    if (worker.data.job == Hub.workerJobSpecs.idle)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// If the matched worker's first target tile is not in tiles, it picks the tile closest to
        /// that first target and claims it as the final tile. The first target tile is used when
        /// set, otherwise the target container. It returns true whenever a worker was matched, even
        /// if no final tile was chosen.
        /// </summary>
        bool SetFinalTarget(List<Tile> tiles)
        {
            if (jp.foundWorker != null)
            {
                if (!tiles.Contains(jp.foundWorker.data.targetTile))
                {
                    var targetPos = jp.foundWorker.data.targetTile != null ? jp.foundWorker.data.targetTile.transform : null;
                    if (targetPos == null)
                    {
                        targetPos = jp.foundWorker.data.targetContainer != null ? jp.foundWorker.data.targetContainer.transform : null;
                    }

                    if (targetPos != null)
                    {
                        var tile = jp.foundWorker.GetClosestTile(targetPos.position, tiles, false);

                        if (tile != null)
                        {
                            jp.foundWorker.ClearFinalTarget();
                            jp.foundWorker.data.finalTile = tile;
                            tile.data.claimed = true;
                            tile.UpdateTile();   	
                        }
                    }
                }

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Container counterpart of the tile version: the final container is the one nearest the
        /// worker's first target, filtered by importance and claimed. It returns true whenever a
        /// worker was matched.
        /// </summary>
        bool SetFinalTarget(List<ResourceContainer> containers, int importance)
        {
            if (jp.foundWorker != null)
            {
                if (!containers.Contains(jp.foundWorker.data.targetContainer))
                {
                    var targetPos = jp.foundWorker.data.targetTile != null ? jp.foundWorker.data.targetTile.transform : null;
                    if (targetPos == null)
                    {
                        targetPos = jp.foundWorker.data.targetContainer != null ? jp.foundWorker.data.targetContainer.transform : null;
                    }

                    if (targetPos != null)
                    {
                        var container = jp.foundWorker.GetClosestContainer(targetPos.position, containers, false, false, importance);

                        if (container != null)
                        {
                            jp.foundWorker.ClearFinalTarget();
                            jp.foundWorker.data.finalContainer = container;
                            container.claimed = true;
                            container.UpdateContainer();
                        }
                    }
                }

                return true;
            }

            return false;
        }
    }
}
