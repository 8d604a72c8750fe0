/*
 * Button for one choosable item in ItemSelectPanel. It shows the item's icon, count and selected
 * marker, and forwards presses with a double-click flag so the panel can select or confirm. It
 * also fills a label tooltip.
 */
namespace Game
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class ItemSelectButton : MonoBehaviour, IBaseTooltipFiller
    {
        public ItemSpec itemSpec;
        [SerializeField] private ItemSelectPanel itemSelectPanel;
        [SerializeField] private Image selectedImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private TextMeshProUGUI availableCount;
        [SerializeField] private InputListener inputListener;

        public void ShowSelected(ItemSpec selectedSpec)
        {
            // The button is hidden when the panel reports the item unavailable or its count as
            // zero.
            if(this.itemSelectPanel.IsOptionAvailable(this.itemSpec) && this.itemSelectPanel.GetAvailableCount(this.itemSpec) > 0)
            {
                this.gameObject.SetActive(true);
                this.iconImage.sprite = this.itemSpec.icon;
                // Items without a resource show no number, since the panel counts them as a fixed
                // one.
                this.availableCount.text = this.itemSpec.resourceSpec == null ? "" : this.itemSelectPanel.GetAvailableCount(this.itemSpec).ToString();
                this.selectedImage.gameObject.SetActive(this.itemSpec == selectedSpec);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        public void Press(bool doubleClick)
        {
            this.itemSelectPanel.SelectOption(this.itemSpec, doubleClick);
        }

        public void SetGamepadImmediate()
        {
            this.inputListener.SetGamepadImmediate();
        }

        public bool ShouldShowTooltip()
        {
            return this.itemSpec != null;
        }

        /// <summary>
        /// The tooltip visual must be a BaseTooltipVisualLabel, or the cast throws.
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip(this.itemSpec.GetLabel());
        }
    }
}
