/*
 * Button for one rune option in RunePanel. It shows only when the panel says the rune fits the
 * open slot and is in stock, and marks itself when selected. It forwards presses with a
 * double-click flag and fills a label tooltip.
 */
namespace Game
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class RuneButton : MonoBehaviour, IBaseTooltipFiller
    {
        public RuneSpec runeSpec;
        [SerializeField] private RunePanel runePanel;
        [SerializeField] private Image selectedImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private TextMeshProUGUI availableCount;
        [SerializeField] private InputListener inputListener;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void ShowSelected(RuneSpec selectedSpec)
        {        
            // Both panel checks read the panel's open slot, and they are reached through
            // FillOptionsGroup only while a slot is set.
            if(this.runePanel.IsOptionAvailable(this.runeSpec) && this.runePanel.GetAvailableCount(this.runeSpec) > 0)
            {
                this.gameObject.SetActive(true);
                this.iconImage.sprite = this.runeSpec.icon;
                // The empty rune shows no number, while other runes show the panel's count.
                this.availableCount.text = this.runeSpec == this.Hub.runeSpecs.empty ? "" : this.runePanel.GetAvailableCount(this.runeSpec).ToString();
                this.selectedImage.gameObject.SetActive(this.runeSpec == selectedSpec);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        public void Press(bool doubleClick)
        {
            this.runePanel.SelectOption(this.runeSpec, doubleClick);
        }

        public void SetGamepadImmediate()
        {
            this.inputListener.SetGamepadImmediate();
        }

        public bool ShouldShowTooltip()
        {
            return this.runeSpec != null;
        }

        /// <summary>
        /// Casts to BaseTooltipVisualLabel, which throws for any other visual.
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip(this.runeSpec.GetLabel());
        }
    }
}
