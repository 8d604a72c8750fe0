/*
 * Drives the door build prompt. Show either pays at once under auto-build or opens the panel over
 * the door. Update then redraws the cost against current resources and follows the door each
 * frame, until the door's cave reports the door opened. Every close path hands gamepad focus back
 * to the door and drops it.
 */
using UnityEngine;

namespace Game {
public class BuildDoorPanel : MonoBehaviour {
    [HideInInspector] public Door door;
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private ResourceBoardPanel boardPanel;

   private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

    private ResourceSet cost;

    public void Show(bool show, Door door = null) {
        if(show && door != null) {
            this.door = door;
            cost = door.cost;
            
            // Under auto-build the panel never transitions in, and if resources fall short only
            // the failure sound plays.
            if(Hub.levelLogic.autoBuild) PressConfirm();
            else {
                gameObject.TransitionIn();
                InitPanel();
            }
        } else {
            if(this.door != null) {
                this.door.SetGamepadImmediate();
                this.door = null;
            }

            gameObject.TransitionOut();
        }
    }

    private void Update() {
        if(door != null && !door.cave.data.hasDoorOpened) {
            boardPanel.SetResources(Hub.configText.panels_buildDoorTran.GetText(), cost, Hub.State.resourceSet);
            UpdatePosition(false);
        } else Show(false, null);
    }

    private void UpdatePosition(bool first) {
        Vector3 pos = Hub.uiLogic.cameraLogic.cam.WorldToScreenPoint(door.transform.position);
        pos.z = transform.position.z;
        transform.position = pos;
        // Only the first placement with marker focus is fitted into the safe zone, and that path
        // skips the off-screen check. Otherwise the panel closes once the door's screen point
        // leaves the screen.
        if(first && Hub.levelLogic.focusOnMarker) Hub.uiLogic.FitOnSafeZone(rectTransform);
        else if(!BaseUtility.ScreenPosInScreen(transform.position)) Show(false, null);
    }

    private void InitPanel() {
        if(door != null) UpdatePosition(true);
    }
    
    public void PressCancel() {
        Show(false, null);
    }

    public void PressConfirm() {
        if(Hub.State.resourceSet.HasAvailable(cost)) {
            Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_build);
            Hub.resourceLogic.SubstractCostResources(cost);
            door.OpenDoor(false);
            Show(false, null);
        } else {
            SoundManager.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
        }
    }
}
}
