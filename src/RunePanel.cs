/*
 * Picks a rune for one slot of the structure selected in StructurePanel. Show opens from a
 * RuneSlotButton and starts on that slot's current rune; option buttons select and a second press
 * confirms. Confirming moves one unit of resources between the new and the old rune and writes the
 * rune into the structure's rune pack. It then closes and records a notification, a saved progress
 * flag and an achievement check. Availability and counts depend on the open slot, so they only
 * work while selected is set.
 */
namespace Game
{
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;

    public class RunePanel : MonoBehaviour
    {
        [Header("Options Group")]
        [SerializeField]
        private List<RuneButton> optionsButtons;

        [Header("Description Group")]
        [SerializeField]
        private TextMeshProUGUI descriptionDetailText;
        [Header("Structure Panel")]
        [SerializeField] private StructurePanel structurePanel;

        /// <summary>
        /// The slot being edited; it is null while the panel is closed, and UpdatePanel closes the
        /// panel if it is missing.
        /// </summary>
        private RuneSlotButton selected;
        private RuneSpec selectedSpec;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        public void Show(bool show, RuneSlotButton runeSlotButton)
        {
            if(show)
            {
                this.selected = runeSlotButton;
                // Needs a non-null slot button; the slot's current rune is preselected and its
                // option gets gamepad focus.
                this.selectedSpec = runeSlotButton.runeSpec;
                if(this.selectedSpec != null)
                {
                    foreach(RuneButton b in this.optionsButtons)
                    {
                        if(b.runeSpec == this.selectedSpec)
                        {
                            b.SetGamepadImmediate();
                        }
                    }
                }
                this.UpdatePanel();
                this.gameObject.TransitionIn();
            }
            else
            {
                // Gamepad focus goes back to the slot that opened the panel.
                if(this.selected != null)
                {
                    this.selected.SetGamepadImmediate();
                    this.selected = null;
                }
                this.gameObject.TransitionOut(true);
            }
        }

        private void UpdatePanel()
        {
            if(this.selected != null)
            {
                this.FillOptionsGroup();
            }
            else
            {
                this.Show(false, null);
            }
        }

        private void FillOptionsGroup()
        {
            foreach(RuneButton b in this.optionsButtons)
            {
                b.ShowSelected(this.selectedSpec);
            }
            // Descriptions are worded for the structure currently selected in StructurePanel.
            this.descriptionDetailText.text = this.selectedSpec != null ? "<b>" + this.selectedSpec.GetLabel() + "</b>\n" + this.selectedSpec.GetDescription(this.structurePanel.GetSelectedStructure()) : "";
        }

        public void SelectOption(RuneSpec runeSpec, bool doubleClick)
        {
            // A first press selects; pressing the selected rune again confirms it on a double
            // click or while a gamepad is in use.
            if(this.selectedSpec != runeSpec)
            {
                this.selectedSpec = runeSpec;
                this.UpdatePanel();
            }else if(doubleClick || GHub.IsGamepad)
            {
                this.ConfirmOption();
            }
        }

        public void ConfirmOption()
        {
            if(this.selected != null && this.selectedSpec != null && this.IsOptionAvailable(this.selectedSpec))
            {
                // Re-confirming the rune already in the slot moves no resources; otherwise one
                // unit of the new rune is spent and one of the old is returned.
                if(this.selectedSpec != this.selected.runeSpec)
                {
                    if (this.selectedSpec.resourceSpec != null)
                    {
                        this.Hub.State.resourceSet.Substract(this.selectedSpec.resourceSpec, 1);
                    }
                    if (this.selected.runeSpec != null && this.selected.runeSpec.resourceSpec)
                    {
                        this.Hub.State.resourceSet.Add(this.selected.runeSpec.resourceSpec, 1);
                    }
                }
                // Must run before Show(false), which clears selected and with it the slot number.
                this.structurePanel.GetSelectedStructure().GetRunePack().ChangeRune(this.selected.slotNumber, this.selectedSpec);
                this.Hub.audioLogic.PlaySoundOnUI(this.Hub.configAudio.runes_change);
                this.Show(false, null);
                // After closing, the rune notification is completed, the equip-rune progress flag
                // is saved and achievements are rechecked.
                this.Hub.State.CompleteNotification(this.Hub.notificationSpecs.forest_runes);
                BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(GHub.SaveSpecs.progress_equipRune, true);
                BasePersistentSingleton<SocialManager>.Instance.CheckAchievements();
            }
        }

        public bool IsOptionAvailable(RuneSpec runeSpec)
        {
            // The empty rune fits any slot; other runes need CanEquipOnSlot for this slot and the
            // rune's type.
            return runeSpec == this.Hub.runeSpecs.empty || this.structurePanel.GetSelectedStructure().GetRunePack().CanEquipOnSlot(this.selected.slotNumber, runeSpec.type);
        }

        public int GetAvailableCount(RuneSpec runeSpec)
        {
            if (runeSpec.resourceSpec != null)
            {
                int count = this.Hub.State.resourceSet.GetQuantity(runeSpec.resourceSpec);
                // The rune already in the slot counts one extra since equipping another rune
                // returns it; 0 held plus equipped gives 1, which keeps it listed.
                if (runeSpec == this.selected.runeSpec)
                {
                    count++;
                }
                return count;
            }
            else
            {
                return 1;
            }
        }

        public void HidePanel()
        {
            this.Show(false, null);
        }
    }
}
