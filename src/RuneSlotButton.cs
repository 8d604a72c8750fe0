/*
 * One rune slot of a structure. Show draws it as filled, unlockable or locked from the structure
 * level and its RunePack. Presses go to RuneSlotPanel, and the tooltip text depends on the slot's
 * state.
 */
namespace Game
{
    using UnityEngine;
    using UnityEngine.UI;

    public class RuneSlotButton : MonoBehaviour, IBaseTooltipFiller
    {
        /// <summary>
        /// Index into runePack.runes, also compared with the level to decide the slot's state.
        /// </summary>
        public int slotNumber;
        public RuneSlotPanel runeSlotPanel;
        /// <summary>
        /// Set by Show from the rune pack and read by RunePanel when this slot opens it.
        /// </summary>
        [HideInInspector]
        public RuneSpec runeSpec;
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private Image lockImage;
        [SerializeField]
        private Image unlockImage;
        [SerializeField]
        private InputListener inputListener;

        private bool locked;
        private bool available;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Show(int level, RunePack runePack)
        {
            // All markers and flags are reset first so a redraw never keeps a previous state.
            this.lockImage.gameObject.SetActive(false);
            this.unlockImage.gameObject.SetActive(false);
            this.iconImage.gameObject.SetActive(false);
            this.locked = false;
            this.available = false;
            if (this.slotNumber < runePack.runes.Count)
            {
                this.runeSpec = runePack.runes[this.slotNumber];
                // Slots below the level show their rune, the slot equal to the level can be
                // unlocked and higher ones are locked; at level 2, slots 0 and 1 show icons, slot
                // 2 is unlockable and slot 3 is locked.
                if (this.slotNumber < level)
                {
                    this.iconImage.gameObject.SetActive(true);
                    this.iconImage.sprite = this.runeSpec.icon;
                }
                else if(this.slotNumber == level)
                {
                    this.unlockImage.gameObject.SetActive(true);
                    this.available = true;
                }
                else
                {
                    this.lockImage.gameObject.SetActive(true);
                    this.locked = true;
                }
            }
        }

        public void Press()
        {
            this.runeSlotPanel.SelectOption(this);
        }

        public void SetGamepadImmediate()
        {
            this.inputListener.SetGamepadImmediate();
        }

        public bool ShouldShowTooltip()
        {
            return this.runeSpec != null;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel label = (BaseTooltipVisualLabel)tooltipVisual;
            // Locked wins over unlockable; otherwise a real rune shows its label, and a null or
            // empty rune asks the player to select one.
            string text = this.locked ? this.Hub.configText.panels_lockedTran.GetText() : this.available ? this.Hub.configText.structures_unlockRuneTran.GetText() : this.runeSpec != null && this.runeSpec != this.Hub.runeSpecs.empty ? this.runeSpec.GetLabel() : this.Hub.configText.structures_selectRuneTran.GetText();
            label.FillTooltip(text);
        }
    }
}
