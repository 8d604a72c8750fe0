using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Shows a worker card's weapon icon and weapon tooltip. Init reads unitData.weaponSpec.icon
    /// directly, so it needs unit data with a weapon spec. The tooltip shows only when a weapon
    /// spec exists, as a bold label followed by the description.
    /// </summary>
    public class ExpeditionWorkerPanelWeapon : MonoBehaviour, IBaseTooltipFiller
    {
        [SerializeField]
        Image iconImage;

        private ExpeditionUnitData unitData;

        public void Init(ExpeditionUnitData unitData)
        {
            this.unitData = unitData;
            iconImage.sprite = unitData.weaponSpec.icon;
        }

        public bool ShouldShowTooltip()
        {
            // The null-conditional covers a tooltip request arriving before Init has bound any
            // data.
            return unitData?.weaponSpec != null;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel label = (BaseTooltipVisualLabel)tooltipVisual;
            string text = "";
            if (unitData?.weaponSpec != null)
            {
                text = "<b>" + unitData.weaponSpec.GetLabel() + "</b>\n" + unitData.weaponSpec.GetDescription(true);
            }
            label.FillTooltip(text);
        }
    }
}
