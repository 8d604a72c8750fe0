/*
 * Panel for marking a tile's wall for demolition, or for undoing that mark. Show places it over
 * the tile, and Update keeps it there and closes it when the tile is no longer editable or goes
 * off screen. Confirm and cancel change the tile's construction flags and queue cave and worker
 * updates.
 */
using UnityEngine;

namespace Game {
    public class DemolishPanel : MonoBehaviour {
        [HideInInspector] public Tile activeTile;
        [SerializeField] private RectTransform rectTransform;

        private LevelHub Hub => LevelHub.Instance;

        public void Show(bool show, Tile tile = null, bool doublePress = false) {
            if (show && tile != null) {
                gameObject.TransitionIn();
                activeTile = tile;
                InitPanel();
                // A double press toggles: a tile already marked for demolition is unmarked, and
                // any other tile is confirmed at once.
                if (doublePress) {
                    if (tile.data.demolishWall) {
                        PressCancel();
                    }
                    else {
                        PressConfirm();
                    }
                }
            }
            else {
                gameObject.TransitionOut(true);
                if (activeTile != null) {
                    activeTile.SetGamepadImmediate();
                    activeTile = null;
                }
            }
        }

        private void Update() {
            if (activeTile != null) {
                if (!activeTile.data.isEditable) {
                    Show(false, null, false);
                    return;
                }

                UpdatePosition(false);
            }
            else {
                Show(false, null, false);
            }
        }

        private void InitPanel() {
            if (activeTile != null) {
                UpdatePosition(true);
            }
        }

        private void UpdatePosition(bool first) {
            var screenPos = Hub.uiLogic.cameraLogic.cam.WorldToScreenPoint(activeTile.transform.position);
            screenPos.z = transform.position.z;
            transform.position = screenPos;

            if (first && Hub.levelLogic.focusOnMarker) {
                Hub.uiLogic.FitOnSafeZone(rectTransform);
            }
            else {
                if (!BaseUtility.ScreenPosInScreen(transform.position)) {
                    Show(false, null, false);
                }
            }
        }


        public void PressCancel() {
            // Only an existing mark is undone. The tile goes back on the construction list, and
            // its cave and the workers are flagged for update.
            if (activeTile.data.demolishWall) {
                activeTile.data.demolishWall = false;
                activeTile.AddToConstructionList();
                activeTile.data.cave.shouldUpdateCave = true;
                Hub.UpdateQueue.allWorkers = true;
            }

            Show(false, null, false);
        }

        public void PressConfirm() {
            Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.ui_demolish);
            // A tile with a pending wall build becomes an empty tile with no demolition mark. Any
            // other tile is marked for demolition. In both cases the pending build flag is then
            // cleared.
            if (activeTile.data.buildWall) {
                activeTile.data.type = TileType.empty;
                activeTile.data.demolishWall = false;
            }
            else {
                activeTile.data.demolishWall = true;
            }

            activeTile.data.buildWall = false;

            activeTile.AddToConstructionList();
            Hub.UpdateQueue.caves = true;
            Hub.UpdateQueue.allWorkers = true;
            activeTile.UpdateTile();

            Show(false, null, false);
        }
    }
}
