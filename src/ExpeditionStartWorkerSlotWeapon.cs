/*
 * Supplies the tooltip for a weapon slot on the expedition start screen. It always agrees to show
 * a tooltip and chooses the text from the slot's state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ExpeditionStartWorkerSlotWeapon : MonoBehaviour, IBaseTooltipFiller
    {
        [SerializeField]
        ExpeditionStartWorkerSlot workerSlot;

        [HideInInspector]
        public WeaponSpec weaponSpec;

        public Image icon;
        public Image selectIcon;
        public Image lockedIcon;

        public WeaponType preferredType;
        public WeaponType userType;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public bool ShouldShowTooltip()
        {
            return true;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel label = (BaseTooltipVisualLabel)tooltipVisual;
            // Three cases. A slot with no selected worker shows the locked text. A real weapon
            // (non-null and not the empty spec) shows its bold label and description. Otherwise it
            // shows a bold select-weapon prompt, plus the description of the spec when one is set.
            string text =
                !workerSlot.selectedWorker ? Hub.configText.panels_lockedTran.GetText() :
                (weaponSpec != null && weaponSpec != Hub.weaponSpecs.empty) ? "<b>" + weaponSpec.GetLabel() + "</b>\n" + weaponSpec.GetDescription(true) :
                "\n<b>" + Hub.configText.expedition_workerSlotSelectWeaponTran.GetText() + "</b>\n" + (weaponSpec != null ? weaponSpec.GetDescription(true) : "");
            label.FillTooltip(text);
        }
    }
}
