/*
 * Asks the player to pay for a structure upgrade that unlocks a rune, holding one confirm and one
 * cancel callback from the caller. The cost is taken when the panel opens, and the board redraws
 * it against current resources every frame.
 */
using UnityEngine;

namespace Game {
public class RuneUpgradePanel : MonoBehaviour {
    [SerializeField] private ResourceBoardPanel boardPanel;
    [SerializeField] private StructurePanel structurePanel;

    private System.Action onConfirm;
    private System.Action onCancel;
    private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

    private ResourceSet cost;

    public void Show(System.Action onConfirm, System.Action onCancel) {
        this.onConfirm = onConfirm;
        this.onCancel = onCancel;
        this.cost = structurePanel.GetSelectedStructure().GetUpgradeCost();
        gameObject.TransitionIn();
    }

    public void Hide() {
        onCancel = null;
        onConfirm = null;
        gameObject.TransitionOut();
    }

    private void Update() {
        if(structurePanel != null) boardPanel.SetResources(Hub.configText.structures_unlockRuneTran.GetText(), cost, Hub.State.resourceSet);
        else Hide();
    }
    
    public void PressCancel() {
        // Callbacks run before Hide, since Hide clears them.
        onCancel?.Invoke();
        Hide();
    }

    public void PressConfirm() {
        // When resources fall short, only the failure sound plays and the panel stays open with
        // its callbacks.
        if(Hub.State.resourceSet.HasAvailable(cost)) {
            Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.runes_unlock);
            Hub.resourceLogic.SubstractCostResources(cost);
            structurePanel.GetSelectedStructure().Upgrade();
            onConfirm?.Invoke();
            Hide();
        } else {
            SoundManager.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
        }
    }

    public void HidePanel() {
        // Routing through cancel makes every outside hide run the cancel callback.
        PressCancel();
    }
}
}
