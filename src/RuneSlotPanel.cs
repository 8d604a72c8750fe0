/*
 * Routes rune slot presses for the selected structure. Slots below the structure's current level
 * open the rune panel, the slot equal to it offers an upgrade first, and higher slots only close
 * open panels. Example at level 2: slots 0 and 1 open runes, slot 2 asks to upgrade, and slot 3
 * does nothing more.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
public class RuneSlotPanel : MonoBehaviour {
    [SerializeField] private List<RuneSlotButton> runeSlotButtons;
    [SerializeField] private RunePanel runePanel;
    [SerializeField] private RuneUpgradePanel runeUpgradePanel;
    [SerializeField] private StructurePanel structurePanel;

    public void InitPanel() {
        runePanel.gameObject.SetActive(false);
        runeUpgradePanel.gameObject.SetActive(false);
    }

    public void UpdatePanel() {
        foreach(RuneSlotButton r in runeSlotButtons) r.Show(structurePanel.GetSelectedStructure().GetCurrentLevel(), structurePanel.GetSelectedStructure().GetRunePack());
    }

    public void SelectOption(RuneSlotButton runeSlotButton) {
        if(structurePanel != null) {
            // Hiding first cancels any pending upgrade prompt, which runs its cancel callback and
            // returns gamepad focus to that earlier slot.
            HidePanels();
            if (runeSlotButton.slotNumber < structurePanel.GetSelectedStructure().GetCurrentLevel()) runePanel.Show(true, runeSlotButton);
            else if (runeSlotButton.slotNumber == structurePanel.GetSelectedStructure().GetCurrentLevel()) {
                runeUpgradePanel.Show(() => {
                    runePanel.Show(true, runeSlotButton);
                }, () => {
                    runeSlotButton.SetGamepadImmediate();
                });
            }
        }
    }

    public void HidePanels() {
        if(structurePanel != null) {
            runePanel.Show(false, null);
            runeUpgradePanel.HidePanel();
        }
    }

    public bool HasOpenPanels() {
        return runePanel.gameObject.activeSelf || runeUpgradePanel.gameObject.activeSelf;
    }
}
}
