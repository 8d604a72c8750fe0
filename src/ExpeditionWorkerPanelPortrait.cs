/*
 * Shows the worker portrait's tooltip, filled from the unit's own description. Before Init binds
 * data, no tooltip is requested, and the text would be empty.
 */
using UnityEngine;

namespace Game
{
    public class ExpeditionWorkerPanelPortrait : MonoBehaviour, IBaseTooltipFiller
    {
        private ExpeditionUnitData unitData;

        public void Init(ExpeditionUnitData unitData)
        {
            this.unitData = unitData;
        }

        public bool ShouldShowTooltip()
        {
            return unitData != null;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel label = (BaseTooltipVisualLabel)tooltipVisual;
            string text = "";
            if (unitData != null)
            {
                text = unitData.GetDescription();
            }
            label.FillTooltip(text);
        }
    }
}
