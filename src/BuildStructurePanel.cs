/*
 * Shows a build-cost board anchored over a structure and builds the structure when confirmed. Show
 * stores the structure and its cost. Each frame, Update refreshes the board against the player's
 * current resources and follows the structure's screen position. The panel closes once the
 * structure is built, cleared or off screen. With autoBuild set, Show confirms at once without
 * displaying the panel.
 */
using UnityEngine;
using TMPro;

namespace Game {
    public class BuildStructurePanel : MonoBehaviour {
        [HideInInspector] public Structure structure;

        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private ResourceBoardPanel boardPanel;

        /// <summary>
        /// The cost is captured once in Show, so the board and the confirm check use the same value
        /// while the panel is open.
        /// </summary>
        private ResourceSet cost;
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public void Show(bool show, Structure structure = null) {
            if(show && structure != null) {
                this.structure = structure;
                cost = structure.GetBuildCost();
                if(Hub.levelLogic.autoBuild) {
                    PressConfirm();
                } else {
                    gameObject.TransitionIn();
                    InitPanel();
                }
            } else {
                // Gamepad focus goes back to the structure before it is cleared. Update reaches
                // this branch every frame while no structure is set, so the clear step is guarded.
                if(this.structure != null) {
                    this.structure.SetGamepadImmediate();
                    this.structure = null;
                }
                gameObject.TransitionOut();
            }
        }

        private void Update() {
            if(structure != null && !structure.built) {
                boardPanel.SetResources(structure.GetBuildTitle(), cost, Hub.State.resourceSet, false, true, null);
                UpdatePosition(false);
            } else {
                Show(false, null);
            }
        }

        private void UpdatePosition(bool first) {
            Vector3 position = Hub.uiLogic.cameraLogic.cam.WorldToScreenPoint(structure.transform.position);
            position.z = transform.position.z;
            transform.position = position;

            // Only the first placement with focusOnMarker set is fitted into the safe zone. Later
            // frames instead close the panel once its point leaves the screen.
            if(first && Hub.levelLogic.focusOnMarker) {
                Hub.uiLogic.FitOnSafeZone(rectTransform);
            } else {
                if(!BaseUtility.ScreenPosInScreen(transform.position)) {
                    Show(false, null);
                }
            }
        }

        private void InitPanel() {
            if(structure != null) {
                UpdatePosition(true);
            }
        }

        public void PressCancel() {
            Show(false, null);
        }

        public void PressConfirm() {
            // Without enough resources nothing is built and only the not-enough-resources sound
            // plays; the panel stays open.
            if(Hub.State.resourceSet.HasAvailable(cost)) {
                Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_build);
                structure.cave.data.hasBuilt = true;
                structure.Build();
                Show(false, null);
            } else {
                BasePersistentSingleton<SoundManager>.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
            }
        }
    }
}
