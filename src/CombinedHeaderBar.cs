/*
 * Lets the gamepad step through five menu panels as one tabbed header: LB and RB move left or
 * right around a fixed ring, and Start or Select close the panels. Going right, the ring runs
 * upgrade, inventory, material sheet, help, pause, then back to upgrade, and MoveLeft walks the
 * same ring backwards. Each Show method activates one panel and deactivates the other four with
 * the immediate flag, so switching tabs skips transitions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
public class CombinedHeaderBar : MonoBehaviour {
    private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;
    private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

    private void Update() {
        // Input is read only while UI input is on and the gamepad is the active device. The
        // else-if chain handles at most one button per frame: LB first, then RB, then Start or
        // Select.
        if(GHub.inputLogic.IsUIInputEnabled() && GHub.IsGamepad) {
            if(GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_LB)) MoveLeft();
            else if(GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_RB)) MoveRight();
            else if(GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_start) || 
            GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_select)) Hub.uiLogic.HidePanels();
        }
    }

    public void MoveLeft() {
        // The first active panel in this check order decides the move, so with several open only
        // one counts, and with none of the five open nothing happens. Example: with pause open, LB
        // shows help.
        if(Hub.uiLogic.activeCanvas.upgradePanel.gameObject.activeSelf) ShowPausePanel();
        else if(Hub.uiLogic.activeCanvas.pausePanel.gameObject.activeSelf) ShowHelpPanel();
        else if(Hub.uiLogic.activeCanvas.helpPanel.gameObject.activeSelf) ShowMaterialPanel();
        else if(Hub.uiLogic.activeCanvas.materialSheetPanel.gameObject.activeSelf) ShowInventoryPanel();
        else if(Hub.uiLogic.activeCanvas.inventoryPanel.gameObject.activeSelf) ShowUpgradePanel();
    }

    public void MoveRight() {
        // Example: with pause open, RB wraps round to the upgrade panel.
        if(Hub.uiLogic.activeCanvas.upgradePanel.gameObject.activeSelf) ShowInventoryPanel();
        else if(Hub.uiLogic.activeCanvas.inventoryPanel.gameObject.activeSelf) ShowMaterialPanel();
        else if(Hub.uiLogic.activeCanvas.materialSheetPanel.gameObject.activeSelf) ShowHelpPanel();
        else if(Hub.uiLogic.activeCanvas.helpPanel.gameObject.activeSelf) ShowPausePanel();
        else if(Hub.uiLogic.activeCanvas.pausePanel.gameObject.activeSelf) ShowUpgradePanel();
    }

    public void ShowUpgradePanel() {
        // For the material sheet and pause panels, the immediate path only toggles activity, so
        // the camera keeps the enabled state the opening transition gave it.
        Hub.uiLogic.activeCanvas.upgradePanel.Show(true, null, true);
        Hub.uiLogic.activeCanvas.inventoryPanel.Show(false, true);
        Hub.uiLogic.activeCanvas.materialSheetPanel.Show(false, true);
        Hub.uiLogic.activeCanvas.helpPanel.Show(false, null, true);
        Hub.uiLogic.activeCanvas.pausePanel.Show(false, true);
    }

    public void ShowInventoryPanel() {
        Hub.uiLogic.activeCanvas.upgradePanel.Show(false, null, true);
        Hub.uiLogic.activeCanvas.inventoryPanel.Show(true, true);
        Hub.uiLogic.activeCanvas.materialSheetPanel.Show(false, true);
        Hub.uiLogic.activeCanvas.helpPanel.Show(false, null, true);
        Hub.uiLogic.activeCanvas.pausePanel.Show(false, true);
    }

    public void ShowMaterialPanel() {
        Hub.uiLogic.activeCanvas.upgradePanel.Show(false, null, true);
        Hub.uiLogic.activeCanvas.inventoryPanel.Show(false, true);
        Hub.uiLogic.activeCanvas.materialSheetPanel.Show(true, true);
        Hub.uiLogic.activeCanvas.helpPanel.Show(false, null, true);
        Hub.uiLogic.activeCanvas.pausePanel.Show(false, true);
    }

    public void ShowHelpPanel() {
        Hub.uiLogic.activeCanvas.upgradePanel.Show(false, null, true);
        Hub.uiLogic.activeCanvas.inventoryPanel.Show(false, true);
        Hub.uiLogic.activeCanvas.materialSheetPanel.Show(false, true);
        Hub.uiLogic.activeCanvas.helpPanel.Show(true, null, true);
        Hub.uiLogic.activeCanvas.pausePanel.Show(false, true);
    }

    public void ShowPausePanel() {
        Hub.uiLogic.activeCanvas.upgradePanel.Show(false, null, true);
        Hub.uiLogic.activeCanvas.inventoryPanel.Show(false, true);
        Hub.uiLogic.activeCanvas.materialSheetPanel.Show(false, true);
        Hub.uiLogic.activeCanvas.helpPanel.Show(false, null, true);
        Hub.uiLogic.activeCanvas.pausePanel.Show(true, true);
    }
}
}
