using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary> Handles the workers.</summary>
    public class WorkersLogic : MonoBehaviour
    {
        [HideInInspector] public List<Worker> fieldWorkers = new();
        [HideInInspector] public List<Worker> expeditionWorkers = new();

        /// <summary> Accesor to the LevelHub. </summary>
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        //keeps track of rendering order for each spawned worker, increases with every new worker and resets when the resulting order goes past orderEnd.
        private int currentOrderCount;

        ///<summary> Add new workers to the cave. </summary>
        public void AddNewWorkers(int n)
        {
            // Zero or negative counts spawn nothing and leave the new-worker button flag
            // untouched.
            if (n <= 0) return;
            // The cap is checked once before the loop, so a batch that starts below the maximum
            // can finish above it.
            if (GetTotalWorkerCount() >= Hub.configLevel.workerParams.workerMax.Get()) return;
            Hub.State.showNewWorkerButton = true;
            for (var i = 0; i < n; i++)
            {
                var workerObj = Instantiate(Hub.configLevel.workerParams.prefab, transform).GetComponent<Worker>();
                // The batch is centred on the portal tile; for example, n = 3 gives halfGap 1, so
                // offsets run -0.5, 0, 0.5 in steps of 0.5.
                var halfGap = (n - 1) * 0.5f;
                var pos2D = Hub.cavesLogic.firstCave.data.portalTile.transform.GetPosXY() +
                            new Vector2(-halfGap / 2 + i * 0.5f, -0.5f);
                // The cave must be assigned before Init runs.
                workerObj.data.cave = Hub.cavesLogic.firstCave;
                workerObj.Init();
                workerObj.SetRenderersOrder(GetNextOrder());
                // GetNextOrder already advances the counter, so each spawn moves it forward by two
                // slots.
                currentOrderCount++;
                workerObj.transform.SetPosXY(pos2D);
                fieldWorkers.Add(workerObj);
            }
        }

        ///<summary> Gets the next order value to render the worker sprite. Resets orderCount if it goes above the limit. </summary>
        private int GetNextOrder()
        {
            // The order grows linearly; for example, start 100, step 2 and count 3 give 105.
            var tempOrderCount = Hub.configLevel.workerParams.orderStart +
                                 (Hub.configLevel.workerParams.orderPerWorker * currentOrderCount);
            if (tempOrderCount <= Hub.configLevel.workerParams.orderEnd)
            {
                currentOrderCount++;
                return tempOrderCount;
            }

            // When the value would pass orderEnd, the counter wraps to zero and the call retries
            // from orderStart. This recursion only ends if orderStart is no greater than orderEnd.
            currentOrderCount = 0;
            return GetNextOrder();
        }

        /// <summary> Deletes a worker from the list and destroys its gameObject. </summary>
        public void KillWorker(Worker worker)
        {
            if (worker == null) return;
            // A worker that is in neither list is ignored, so calling this twice does not destroy
            // the object twice.
            if (!fieldWorkers.Contains(worker) && !expeditionWorkers.Contains(worker)) return;
            fieldWorkers.Remove(worker);
            expeditionWorkers.Remove(worker);
            // The target is cleared before the object is destroyed.
            worker.ClearTarget();
            Destroy(worker.gameObject);
            // Flags the resource display for a refresh.
            Hub.UpdateQueue.resources = true;
        }

        /// <summary> Return the sum of worker in the cave and the ones on expeditions. </summary>
        public int GetTotalWorkerCount()
        {
            return fieldWorkers.Count + expeditionWorkers.Count;
        }

        /// <summary> Send an idle worker to expedition </summary>
        public Worker SendWorkerToExpedition()
        {
            // Stays null when there are no field workers, and null is what callers get back in
            // that case.
            Worker onExpeditionWorker = null;
            if (fieldWorkers.Count > 0)
            {
                // Choose the last idle worker
                foreach (var w in fieldWorkers)
                {
                    // No break, so the last idle worker in list order wins.
                    if (w.data.job == Hub.workerJobSpecs.idle) onExpeditionWorker = w;
                }

                // If nobody is idle choose the first one.
                if (onExpeditionWorker == null) onExpeditionWorker = fieldWorkers[0];

                // Remove from working workers.
                onExpeditionWorker.ClearTarget();
                // The worker moves between lists, so it is never counted twice in
                // GetTotalWorkerCount.
                fieldWorkers.Remove(onExpeditionWorker);
                expeditionWorkers.Add(onExpeditionWorker);

                // Reset data.
                onExpeditionWorker.data.job = Hub.workerJobSpecs.expedition;
                // The job and action are reset while the worker is still active, before it is
                // hidden.
                onExpeditionWorker.data.action = WorkerAction.idle;

                // Make invisible.
                onExpeditionWorker.gameObject.SetActive(false);
            }

            return onExpeditionWorker;
        }

        /// <summary> Given worker is back for expedition. </summary>
        public void ReturnWorkerFromExpedition(Worker worker)
        {
            // Only workers currently on an expedition can return; any other worker is ignored.
            if (!expeditionWorkers.Contains(worker)) return;
            expeditionWorkers.Remove(worker);
            fieldWorkers.Add(worker);
            worker.data.job = Hub.workerJobSpecs.idle;
            worker.data.action = WorkerAction.idle;
            worker.gameObject.SetActive(true);
            // Flags the idle-worker display for a refresh, since the returned worker is now idle.
            Hub.UpdateQueue.idleWorkers = true;
        }

        /// <summary> Kill a worker that is in expedition. </summary>
        public void KillExpeditionWorker(Worker worker)
        {
            // This guard keeps field workers from being killed through this path.
            if (!expeditionWorkers.Contains(worker)) return;
            KillWorker(worker);
        }
    }
}
