/*
 * Shows a worker card's armor icon and armor tooltip. Init reads unitData.armorSpec.icon directly,
 * so it needs unit data with an armor spec. The tooltip shows only when an armor spec exists, as a
 * bold label followed by the description.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ExpeditionWorkerPanelArmor : MonoBehaviour, IBaseTooltipFiller
    {
        [SerializeField]
        Image iconImage;

        private ExpeditionUnitData unitData;

        public void Init(ExpeditionUnitData unitData)
        {
            this.unitData = unitData;
            iconImage.sprite = unitData.armorSpec.icon;
        }

        public bool ShouldShowTooltip()
        {
            // The null-conditional covers a tooltip request arriving before Init has bound any
            // data.
            return unitData?.armorSpec != null;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel label = (BaseTooltipVisualLabel)tooltipVisual;
            string text = "";
            if (unitData?.armorSpec != null)
            {
                text = "<b>" + unitData.armorSpec.GetLabel() + "</b>\n" + unitData.armorSpec.GetDescription(true);
            }
            label.FillTooltip(text);
        }
    }
}
