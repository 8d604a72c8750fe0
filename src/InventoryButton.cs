/*
 * One inventory slot button: it shows its item's icon, count and selected marker as InventoryPanel
 * decides. It forwards presses to that panel and supplies a tooltip with the item label.
 */
namespace Game
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class InventoryButton : MonoBehaviour, IBaseTooltipFiller
    {
        /// <summary>
        /// Fixed per button; the panel is asked whether this item is available and how many are
        /// held.
        /// </summary>
        public ItemSpec itemSpec;
        [SerializeField] private InventoryPanel inventoryPanel;
        [SerializeField] private Image selectedImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private TextMeshProUGUI availableCount;
        [SerializeField] private InputListener inputListener;

        public void ShowSelected(ItemSpec selectedSpec)
        {
            // The button is hidden entirely when the item is unavailable or its count is zero, so
            // it can't be picked.
            if(this.inventoryPanel.IsOptionAvailable(this.itemSpec) && this.inventoryPanel.GetAvailableCount(this.itemSpec) > 0)
            {
                this.gameObject.SetActive(true);
                this.iconImage.sprite = this.itemSpec.icon;
                availableCount.text = this.inventoryPanel.GetAvailableCount(this.itemSpec).ToString();
                this.selectedImage.gameObject.SetActive(this.itemSpec == selectedSpec);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        public void Press()
        {
            this.inventoryPanel.SelectOption(this.itemSpec);
        }

        public void SetGamepadImmediate()
        {
            this.inputListener.SetGamepadImmediate();
        }

        /// <summary>
        /// Tooltips appear only for buttons that have an item assigned.
        /// </summary>
        public bool ShouldShowTooltip()
        {
            return this.itemSpec != null;
        }

        /// <summary>
        /// Expects the tooltip visual to be a BaseTooltipVisualLabel; the cast throws for any other
        /// type.
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip(this.itemSpec.GetLabel());
        }
    }
}
