/*
 * Edge-scrolls the camera for mouse and keyboard. Each frame, certain conditions must all hold:
 * side scrolling is enabled, focusOnMarker is set, the game has started, the camera allows
 * interaction and dragging, the game is not paused, and no pointer button is held. When they do, a
 * pointer within the configured offset of a screen edge moves the camera toward that edge.
 */
using UnityEngine;

namespace Game {
    public class SideScrollLogic : MonoBehaviour {

        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }
        private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

        private void Update() {
            if(GHub.IsMouseKeyboard) {
                if(Hub.uiLogic.sideScrolling && Hub.levelLogic.focusOnMarker && Hub.State.gameStarted) {
                    if(Hub.uiLogic.cameraLogic.canInteractNow && Hub.uiLogic.cameraLogic.canDrag) {
                        if(!BasePersistentSingleton<StateManager>.Instance.IsPaused()) {
                            BasePointerState pointerState = GHub.inputLogic.GetPointerState();
                            if(!pointerState.holding && !pointerState.secondaryHolding) {
                                float offset = GHub.configInput.sidescrollOffset;
                                Camera cam = Hub.uiLogic.cameraLogic.cam;

                                // The speed is twice the orthographic size per unit of delta time.
                                // For example, a camera of size 5 moves 10 units per second.
                                float speed = cam.orthographicSize * Hub.UnscaledDeltaTime * 2.0f;
                                Vector2 move = new Vector2();
                                // A position outside the screen matches neither band, so a pointer
                                // off the window does not scroll. x and y are tested
                                // independently, so corners move diagonally.
                                if(pointerState.position.x >= 0.0f && pointerState.position.x <= offset) {
                                    move.x = -1.0f;
                                } else if(pointerState.position.x >= Screen.width - offset && pointerState.position.x <= Screen.width) {
                                    move.x = 1.0f;
                                }
                                if(pointerState.position.y >= 0.0f && pointerState.position.y <= offset) {
                                    move.y = -1.0f;
                                } else if(pointerState.position.y >= Screen.height - offset && pointerState.position.y <= Screen.height) {
                                    move.y = 1.0f;
                                }
                                if(move.x != 0.0f || move.y != 0.0f) {
                                    Hub.uiLogic.cameraLogic.MoveCamera(cam.transform.position + ((Vector3)(move * speed)), 0.0f, true);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
