/*
 * Holds the armor choice for its parent worker slot: the spec, three icon images that the parent
 * draws, and the types the parent's AutoFill searches by. Its tooltip shows locked text until the
 * parent holds a worker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    
    public class ExpeditionStartWorkerSlotArmor : MonoBehaviour, IBaseTooltipFiller
    {
        #region Serialized

        [SerializeField]
        private ExpeditionStartWorkerSlot workerSlot = default;

        #endregion
        
        #region Stats

        [HideInInspector]
        public ArmorSpec armorSpec;

        #endregion

        #region View

        public Image icon;
        public Image selectIcon;
        public Image lockedIcon;

        #endregion

        #region Logic

        public ArmorType preferredType;
        /// <summary>
        /// AutoFill prefers userType. Choosing armor updates it, and a null or empty choice resets
        /// it to preferredType.
        /// </summary>
        public ArmorType userType;

        #endregion

        #region Getters

        private LevelHub Hub => LevelHub.Instance;

        #endregion

        #region Tooltip

        public bool ShouldShowTooltip()
        {
            return true;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel tooltipLabel = (BaseTooltipVisualLabel) tooltipVisual;

            // With a worker, real armor shows its name and description; otherwise a select prompt
            // appears, followed by the empty spec's description when the spec is not null.
            string description =
                !workerSlot.selectedWorker ? Hub.configText.panels_lockedTran.GetText() :
                armorSpec != null && armorSpec != Hub.armorSpecs.empty ?
                "<b>" + armorSpec.GetLabel() + "</b>\n" + armorSpec.GetDescription(true) :
                "\n<b>" + Hub.configText.expedition_workerSlotSelectArmorTran.GetText() + "</b>\n" + (armorSpec != null ? armorSpec.GetDescription(true) : "");

            tooltipLabel.FillTooltip(description);
        }
        
        #endregion
    }
}
