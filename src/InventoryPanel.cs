/*
 * A read-only inventory view. On open it selects the first button whose item is available and
 * held, refreshes every button and writes the selected item's label and description. Pressing
 * another button only changes what is highlighted and described. Availability and counts are
 * virtual so subclasses can filter options; here every item is available and counts come from the
 * level state's resource set.
 */
namespace Game
{
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;

    public class InventoryPanel : MonoBehaviour
    {
        [Header("Options Group")]
        [SerializeField]
        private List<InventoryButton> optionsButtons;

        [Header("Description Group")]
        [SerializeField]
        private TextMeshProUGUI descriptionDetailText;

        private ItemSpec selectedSpec;       
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Show(bool show, bool immediate = false)
        {
            if(show)
            {
                // The first button with an available, held item becomes selected and gets gamepad
                // focus; if none qualifies, selectedSpec keeps its earlier value.
                foreach(InventoryButton b in this.optionsButtons)
                {
                    if(this.IsOptionAvailable(b.itemSpec) && this.GetAvailableCount(b.itemSpec) > 0)
                    {
                        this.selectedSpec = b.itemSpec;
                        b.SetGamepadImmediate();
                        break;
                    }
                }
                this.UpdatePanel();
                if(immediate)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    // A transition open disables the level camera, and only a transition close
                    // enables it again.
                    this.gameObject.TransitionIn();
                    if(this.Hub.uiLogic.cameraLogic.cam.enabled)
                    {
                        this.Hub.uiLogic.cameraLogic.cam.enabled = false;
                    }
                }
            }
            else
            {
                if(immediate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    if(!this.Hub.uiLogic.cameraLogic.cam.enabled)
                    {
                        this.Hub.uiLogic.cameraLogic.cam.enabled = true;
                    }
                    this.gameObject.TransitionOut(true);
                }
            }
        }

        protected virtual void UpdatePanel()
        {
            this.FillOptionsGroup();
        }

        protected virtual void FillOptionsGroup()
        {
            foreach(InventoryButton b in this.optionsButtons)
            {
                b.ShowSelected(this.selectedSpec);
            }
            // Shows the label in bold on the first line with the description below, or empty text
            // when nothing is selected.
            this.descriptionDetailText.text = this.selectedSpec != null ? "<b>" + this.selectedSpec.GetLabel() + "</b>\n" + this.selectedSpec.GetDescription(true) : "";
        }

        public virtual void SelectOption(ItemSpec itemSpec)
        {
            // Re-selecting the current item skips the refresh.
            if(this.selectedSpec != itemSpec)
            {
                this.selectedSpec = itemSpec;
                this.UpdatePanel();
            }
        }

        public virtual bool IsOptionAvailable(ItemSpec itemSpec)
        {
            return true;
        }

        public virtual int GetAvailableCount(ItemSpec itemSpec)
        {
            // Items without a resource count as one, so they always show; others report the held
            // quantity, so a quantity of zero hides their button.
            return itemSpec.resourceSpec == null ? 1 : this.Hub.State.resourceSet.GetQuantity(itemSpec.resourceSpec);
        }

        public void HidePanel()
        {
            this.Show(false, false);
        }
    }
}
