/*
 * Level-scene input logic that gates UI and world input on the camera state and keeps the gamepad
 * cursor inside an on-screen margin box. When the cursor leaves the box and the right stick is
 * idle, the camera is panned by the overshoot. The cursor is then clamped back inside the box. The
 * LevelHub and GlobalHub singletons supply the camera, game state and gamepad input.
 */
using UnityEngine;

namespace Game
{
    public class InputLogic_Level : InputLogic
    {
        //Private
        private LevelHub Hub
        {
            get
            {
                return BaseSingleton<LevelHub>.Instance;
            }
        }
        private GlobalHub GHub
        {
            get
            {
                return BaseSingleton<GlobalHub>.Instance;
            }
        }

        //Serializable
        [SerializeField]
        private RectTransform gamepadCursorMarginTopRight;
        /// <summary>
        /// Corners of the box the gamepad cursor is kept in; their transform positions are used
        /// directly as screen coordinates.
        /// </summary>
        [SerializeField]
        private RectTransform gamepadCursorMarginBottomLeft;

        //Public
        public override bool IsUIInputEnabled()
        {
            // UI input is blocked only while the camera is in a transition.
            return !Hub.uiLogic.cameraLogic.onCameraTransition;
        }

        public override bool IsWorldInputEnabled()
        {
            // World input also needs canInteractNow.
            return Hub.uiLogic.cameraLogic.canInteractNow && !Hub.uiLogic.cameraLogic.onCameraTransition;
        }


        //Camera
        protected override void ClampGamepadCursorPos()
        {
            // Clamping runs only with marker focus on, the game started, camera interaction and
            // dragging allowed, and the game not paused; otherwise the cursor is left alone.
            if (Hub.levelLogic.focusOnMarker && Hub.State.gameStarted && Hub.uiLogic.cameraLogic.canInteractNow && Hub.uiLogic.cameraLogic.canDrag && !BasePersistentSingleton<StateManager>.Instance.IsPaused())
            {
                Vector2 gamepadCursorMarginBottomLeftPos = gamepadCursorMarginBottomLeft.transform.position;
                Vector2 gamepadCursorMarginTopRightPos = gamepadCursorMarginTopRight.transform.position;
                // Camera panning is skipped whenever the right stick reports any input.
                if (GHub.inputLogic.GetGamepadState().GetRightJoystickValue().magnitude == 0)
                {
                    Camera cam = Hub.uiLogic.cameraLogic.cam;
                    // The camera's own position, projected to screen space, is the screen point it
                    // is centered on.
                    Vector2 camScreenPos = cam.WorldToScreenPoint(cam.transform.position);
                    Vector2 cursorScreenPos = GetGamepadCursorPos();
                    Vector2 targetScreenPos = camScreenPos * 1f;
                    if (cursorScreenPos.x < gamepadCursorMarginBottomLeftPos.x)
                    {
                        // Shifts the camera target by the overshoot. For example, center x 960,
                        // left margin 100 and cursor 80 give 80 + 860 = 940, a 20 pixel shift
                        // left.
                        targetScreenPos.x = cursorScreenPos.x + (camScreenPos.x - gamepadCursorMarginBottomLeftPos.x);
                    }
                    else if (cursorScreenPos.x > gamepadCursorMarginTopRightPos.x)
                    {
                        targetScreenPos.x = cursorScreenPos.x - (gamepadCursorMarginTopRightPos.x - camScreenPos.x);
                    }
                    if (cursorScreenPos.y < gamepadCursorMarginBottomLeftPos.y)
                    {
                        targetScreenPos.y = cursorScreenPos.y + (camScreenPos.y - gamepadCursorMarginBottomLeftPos.y);
                    }
                    else if (cursorScreenPos.y > gamepadCursorMarginTopRightPos.y)
                    {
                        targetScreenPos.y = cursorScreenPos.y - (gamepadCursorMarginTopRightPos.y - camScreenPos.y);
                    }
                    // Any nonzero shift is converted back to world space before MoveCamera.
                    if (Vector2.Distance(camScreenPos, targetScreenPos) > 0)
                    {
                        targetScreenPos = cam.ScreenToWorldPoint(targetScreenPos);
                        Hub.uiLogic.cameraLogic.MoveCamera(targetScreenPos, 0f, true);
                    }
                }
                // The cursor is read again and clamped into the box whether or not the camera
                // moved.
                Vector2 gamepadCursorPos = GetGamepadCursorPos();
                gamepadCursorPos.x = Mathf.Clamp(gamepadCursorPos.x, gamepadCursorMarginBottomLeftPos.x, gamepadCursorMarginTopRightPos.x);
                gamepadCursorPos.y = Mathf.Clamp(gamepadCursorPos.y, gamepadCursorMarginBottomLeftPos.y, gamepadCursorMarginTopRightPos.y);
                SetGamepadCursorPos(gamepadCursorPos);
            }
        }
    }
}
