/*
 * Fills a fixed list of worker panels from unit data, in order, showing one panel per unit and
 * hiding the rest.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    
    public class ExpeditionDuelWorkersPanel : MonoBehaviour
    {

        #region Serialized

        [SerializeField]
        private List<ExpeditionWorkerPanel> workerPanels = default;

        #endregion
        
        #region Public

        public void Init(List<ExpeditionUnitData> unitsData)
        {
            for (int u = 0; u < workerPanels.Count; ++u)
            {
                // Panels past the unit count are hidden. For example, three units and five panels
                // activate the first three; units past the panel count are ignored.
                if (unitsData.Count > u)
                {
                    workerPanels[u].gameObject.SetActive(true);
                    workerPanels[u].Init(unitsData[u]);
                }
                else
                {
                    workerPanels[u].gameObject.SetActive(false);
                }
            }
        }

        #endregion




    }

}
