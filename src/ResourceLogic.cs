/*
 * Per-level manager of resource state, reached through the LevelHub singleton. It keeps timed
 * boosts per resource, counting them down by Hub.DeltaTime each frame and asking cavesLogic to
 * recompute importance when a boost toggles or expires. Each frame it also rebuilds a watched set
 * from active board panels whose targets exceed current stock. UpdateResources derives global
 * quantities from worker counts and cave containers. SubstractCostResources deducts a cost,
 * clearing containers for tile-counted resources and decrementing the others, and the upgrade and
 * worker purchases go through it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ResourceLogic : MonoBehaviour
    {
        private LevelHub Hub => LevelHub.Instance;

        /// <summary>
        /// For each resource, the number of containers that can hold it, rebuilt by every
        /// UpdateResources call; the worker entry holds workerMax instead.
        /// </summary>
        [HideInInspector] public ResourceSet contaniersForResources = new ResourceSet();

        // Resource boosting
        private Dictionary<ResourceSpec, float>
            boostedResources = new Dictionary<ResourceSpec, float>(); // Boosted resources

        // Watched resources
        private List<ResourceBoardPanel> watchBoardPanels = new List<ResourceBoardPanel>();

        // Resources watched by boards
        private List<ResourceSpec> watchBoostedResources = new List<ResourceSpec>();

        public void Init()
        {
            // Only raises the queue flag, so the recount happens later through the update queue.
            Hub.UpdateQueue.resources = true;
        }

        private void Update()
        {
            // Update boosted resources
            var removeResources = new List<ResourceSpec>();
            // Copies the keys first because the loop below removes entries, and removing from a
            // Dictionary while enumerating its Keys throws.
            foreach (var r in boostedResources.Keys)
            {
                removeResources.Add(r);
            }

            foreach (var r in removeResources)
            {
                if (boostedResources[r] > 0f)
                    boostedResources[r] -= Hub.DeltaTime;
                // Once the remaining time reaches zero or below, the boost is dropped and the
                // resource's importance is recomputed.
                if (boostedResources[r] <= 0f)
                {
                    boostedResources.Remove(r);
                    Hub.cavesLogic.UpdateImportance(r);
                }
            }

            // Update watched resources
            var previousWatchBoostedResources = watchBoostedResources;
            // Rebuilt from scratch every frame, with the old list kept so it can be compared
            // below.
            watchBoostedResources = new List<ResourceSpec>();
            // Panels that are destroyed, inactive or have no currentSet are skipped but stay in
            // the list.
            for (var i = watchBoardPanels.Count - 1; i >= 0; i--)
            {
                if (watchBoardPanels[i] != null && watchBoardPanels[i].gameObject.activeInHierarchy &&
                    watchBoardPanels[i].currentSet != null)
                {
                    foreach (var e in watchBoardPanels[i].currentSet.GetAll())
                    {
                        // A resource joins the watch when it is counted on tiles and global stock
                        // is below the quantity the panel asks for; duplicates across panels are
                        // added once.
                        if (e.ResourceSpec.countOnTiles &&
                            Hub.State.resourceSet.GetQuantity(e.ResourceSpec) < e.Quantity &&
                            !watchBoostedResources.Contains(e.ResourceSpec))
                            watchBoostedResources.Add(e.ResourceSpec);
                    }
                }
            }

            // Every resource watched last frame is refreshed, which also covers resources that
            // have just left the watch; the next loop adds only newly watched ones, so none is
            // refreshed twice.
            foreach (var r in previousWatchBoostedResources)
            {
                Hub.cavesLogic.UpdateImportance(r);
            }

            foreach (var r in watchBoostedResources)
            {
                if (!previousWatchBoostedResources.Contains(r))
                    Hub.cavesLogic.UpdateImportance(r);
            }
        }

        /// <summary>
        /// Acts as a toggle: boosting an already boosted resource cancels it. A new boost lasts
        /// caveParams.resource_boostTime seconds, and importance is recomputed in both cases.
        /// </summary>
        public void Boost(ResourceSpec resourceSpec)
        {
            if (resourceSpec != null)
            {
                if (boostedResources.ContainsKey(resourceSpec))
                {
                    boostedResources.Remove(resourceSpec);
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_cancelBoost);
                }
                else
                {
                    boostedResources.Add(resourceSpec,
                        Hub.configLevel.caveParams.resource_boostTime);
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_boost);
                    // Boosting the workers boosts construction.
                    Hub.State.CompleteNotification(resourceSpec == Hub.resourceSpecs.worker ? Hub.notificationSpecs.forest_boostConstruction : Hub.notificationSpecs.forest_boost);
                    if (resourceSpec == Hub.resourceSpecs.supply)
                        Hub.State.CompleteNotification(Hub.notificationSpecs.forest_rememberBoost);
                }

                Hub.cavesLogic.UpdateImportance(resourceSpec);
            }
        }

        public bool IsBoosted(ResourceSpec resourceSpec)
        {
            return resourceSpec != null && boostedResources.ContainsKey(resourceSpec);
        }

        /// <summary>
        /// True if any resource in the list is boosted.
        /// </summary>
        public bool IsBoosted(List<ResourceSpec> resourceSpecs)
        {
            foreach (var r in resourceSpecs)
            {
                if (IsBoosted(r))
                    return true;
            }

            return false;
        }

        public void AddToWatchBoard(ResourceBoardPanel resourceBoardPanel)
        {
            if (!watchBoardPanels.Contains(resourceBoardPanel))
                watchBoardPanels.Add(resourceBoardPanel);
        }

        public bool IsOnWatch(ResourceSpec resourceSpec)
        {
            // Watched when global stock is below the recommended quantity or when a board panel
            // currently asks for more; resources not counted on tiles are never watched.
            return resourceSpec != null && resourceSpec.countOnTiles &&
                   (Hub.State.resourceSet.GetQuantity(resourceSpec) < resourceSpec.recommendedGlobalQuantity ||
                    watchBoostedResources.Contains(resourceSpec));
        }

        /// <summary>
        /// True if any resource in the list is watched.
        /// </summary>
        public bool IsOnWatch(List<ResourceSpec> resourceSpecs)
        {
            foreach (var r in resourceSpecs)
            {
                if (IsOnWatch(r))
                    return true;
            }

            return false;
        }

        // ======================== RESOURCE MANAGEMENT ========================

        public void UpdateResources()
        {
            // Replaced rather than cleared, so references to the old set keep the old numbers.
            contaniersForResources = new ResourceSet();
            foreach (var r in Hub.resourceSpecs.GetList())
            {
                var resource = Hub.State.resourceSet.Get(r);
                // The worker quantity comes from the worker count, not from containers.
                if (resource.ResourceSpec == Hub.resourceSpecs.worker)
                {
                    resource.Quantity = Hub.workersLogic.GetTotalWorkerCount();
                    contaniersForResources.Add(Hub.resourceSpecs.worker, Hub.configLevel.workerParams.workerMax.Get());
                }
                else if (resource.ResourceSpec.countOnTiles)
                {
                    // For tile resources, capacity is the number of containers that can take the
                    // resource, and quantity is the number of containers that hold it, not the sum
                    // of their quantities.
                    contaniersForResources.Add(resource.ResourceSpec,
                        Hub.cavesLogic.GetContainersForResource(resource.ResourceSpec).Count);
                    resource.Quantity = Hub.cavesLogic.GetContainersWithResource(resource.ResourceSpec, true).Count;
                }
                else if (resource.ResourceSpec.maxInInventory > 0)
                    resource.Quantity =
                        Mathf.Clamp(resource.Quantity, 0, resource.ResourceSpec.maxInInventory);
            }

            Hub.uiLogic.activeCanvas.resourcePanel.UpdatePanel();
        }

        public bool SubstractCostResources(ResourceSet cost)
        {
            // Affordability is checked before any deduction, so a cost is either paid in full or
            // not at all.
            if (Hub.State.resourceSet.HasAvailable(cost))
            {
                foreach (var c in cost.GetAll())
                {
                    foreach (var i in Hub.State.resourceSet.GetAll())
                    {
                        if (c.ResourceSpec == i.ResourceSpec)
                        {
                            // Tile resources are paid by clearing that many containers; the others
                            // are subtracted from stock.
                            if (i.ResourceSpec.countOnTiles)
                                FindAndClearResources(i.ResourceSpec, c.Quantity);
                            else
                            {
                                i.Quantity -= c.Quantity;
                                // Floors at zero, since HasAvailable returns true under
                                // freeResources even when stock is short.
                                if (i.Quantity < 0)
                                    i.Quantity = 0;
                            }
                        }
                    }
                }

                Hub.UpdateQueue.unitTargets = true;
                Hub.UpdateQueue.resources = true;
                Hub.UpdateQueue.idleWorkers = true;
                // Recounts at once so that later checks in the same frame see the reduced stock.
                UpdateResources();
                return true;
            }

            return false;
        }

        private void FindAndClearResources(ResourceSpec resourceSpec, int count)
        {
            // Clears one whole container per unit of count, in the order cavesLogic returns them,
            // and stops after count. If there are fewer containers, all of them are cleared; a
            // count of zero or less clears nothing.
            if (count > 0)
            {
                var j = 0;
                var resourcesToClear = Hub.cavesLogic.GetContainersWithResource(resourceSpec, true);
                foreach (var r in resourcesToClear)
                {
                    r.ClearResource();
                    j++;
                    if (j >= count)
                        return;
                }
            }
        }

        public bool BuyUpgrade(UpgradeSpec upgradeSpec, int level)
        {
            // The price depends on the requested level; the upgrade is unlocked only if the cost
            // was paid.
            var cost = upgradeSpec.GetCost(level);
            if (SubstractCostResources(cost))
            {
                Hub.upgradesLogic.UnlockUpgrade(upgradeSpec, level);
                SoundManager.Instance.PlaySound(Hub.configAudio.ui_buyUpgrade);
                return true;
            }
            else
            {
                SoundManager.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
            }

            return false;
        }

        public void BuyWorker()
        {
            var cost = GetWorkerCost();
            if (SubstractCostResources(cost))
            {
                SoundManager.Instance.PlaySound(Hub.configAudio.ui_buyWorker);
                Hub.workersLogic.AddNewWorkers(1);
                Hub.UpdateQueue.resources = true;
                Hub.UpdateQueue.idleWorkers = true;
                Hub.State.CompleteNotification(Hub.notificationSpecs.forest_newWorker);
            }
            else
                SoundManager.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
        }

        /// <summary>
        /// The first workers are free: with three or fewer workers the cost is empty. From four on,
        /// the base cost is scaled by count times workerCostFactorPerWorker and one workerCore is
        /// added; for example, 4 workers with a factor of 0.5 double the base cost, with each
        /// quantity rounded by Mult.
        /// </summary>
        public ResourceSet GetWorkerCost()
        {
            var resourceSet = new ResourceSet();
            if (Hub.workersLogic.GetTotalWorkerCount() > 3)
            {
                resourceSet = Hub.configLevel.workerParams.workerBaseCost.Copy()
                    .Mult(Hub.workersLogic.GetTotalWorkerCount() *
                          Hub.configLevel.workerParams.workerCostFactorPerWorker);
                resourceSet.Add(Hub.resourceSpecs.workerCore, 1);
            }

            return resourceSet;
        }

        public void AddToHudResources(ResourceSpec resourceSpec)
        {
            if (resourceSpec != null && !Hub.State.hudResources.Contains(resourceSpec))
            {
                Hub.State.hudResources.Add(resourceSpec);
            }
        }

        public bool IsInHudResources(ResourceSpec resourceSpec)
        {
            return resourceSpec != null && Hub.State.hudResources.Contains(resourceSpec);
        }

        /// <summary>
        /// Returns the lowest IsProducingResource value across the recipe's materials, starting
        /// from 2, so a recipe with no entries yields 2. A null spec or a null recipe yields 0.
        /// </summary>
        public int IsProducingAllMaterials(ResourceSpec resourceSpec, Cave caveCheck)
        {
            var producing = 0;
            if (resourceSpec != null && resourceSpec.materials != null)
            {
                producing = 2;
                List<ResourceSpec> materials = resourceSpec.materials.GetResourceSpecs();
                foreach (var m in materials)
                {
                    var p = Hub.cavesLogic.IsProducingResource(m, caveCheck);
                    producing = Mathf.Min(producing, p);
                }
            }

            return producing;
        }
    }
}
