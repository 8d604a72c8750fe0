/*
 * Owns the worker slots and the armor and weapon pickers they share. Init enables the first max
 * slots and marks the first available ones usable. HasRequired and GetWorkers count only slots
 * that are enabled and hold a worker.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    
    public class ExpeditionStartWorkerSlots : MonoBehaviour
    {

        #region Public

        public ItemSelectPanel armorPanel;
        public ItemSelectPanel weaponPanel;

        public List<ExpeditionStartWorkerSlot> workerSlots;

        private int required;

        public void Init(int max, int available, int required)
        {
            this.required = required;
            
            for (int u = 0; u < workerSlots.Count; ++u)
            {
                // For example, with max 4 and available 2, slots 0 and 1 can hold workers, 2 and 3
                // are enabled but unavailable, and slot 4 onward is locked.
                workerSlots[u].Init(u < max, u < available);
            }
        }
        
        public bool HasRequired()
        {
            int current = 0;
            foreach (ExpeditionStartWorkerSlot workerSlot in workerSlots)
            {
                // Null entries are skipped, and a required count of 0 is always met.
                if (workerSlot != null && workerSlot.isEnabled && workerSlot.selectedWorker)
                    current += 1;
            }

            return current >= required;
        }

        public List<ExpeditionUnitData> GetWorkers()
        {
            List<ExpeditionUnitData> list = new List<ExpeditionUnitData>();
            foreach (ExpeditionStartWorkerSlot workerSlot in workerSlots)
            {
                // Result order follows the slot list, skipping locked and empty slots.
                if (workerSlot != null && workerSlot.isEnabled && workerSlot.selectedWorker)
                    list.Add(workerSlot.CreateExpeditionWorker());
            }

            return list;
        }

        public void ClearWorkerSlots(bool returnBack)
        {
            foreach (ExpeditionStartWorkerSlot workerSlot in workerSlots)
            {
                workerSlot.ClearWorkerSlot(returnBack);
            }
        }

        #endregion




    }
}
