/*
 * Matches the expedition's workers to a fixed list of worker cards, by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ExpeditionWorkersPanel : MonoBehaviour
    {
        [SerializeField]
        List<ExpeditionWorkerPanel> workerPanels;

        public void Init(List<ExpeditionUnitData> unitsData)
        {
            for (int i = 0; i < workerPanels.Count; i++)
            {
                // For example, 4 cards and 2 workers initialise cards 0 and 1 and hide cards 2 and
                // 3; workers beyond the card count get no card.
                if (unitsData.Count > i)
                {
                    //init panel
                    workerPanels[i].gameObject.SetActive(true);
                    workerPanels[i].Init(unitsData[i]);
                }
                else
                {
                    //deactivate
                    workerPanels[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
