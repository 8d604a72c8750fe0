/*
 * Drives the main-menu 2D camera between three framings: close, far, and beside a chosen region.
 * Each one starts a zoom and a move with the same configured duration, so both finish together. It
 * also tells the base camera when pointer rays must be ignored.
 */
using UnityEngine;

namespace Game
{
    public class MainMenuCameraLogic : BaseCamera2D
    {
        private MainMenuHub Hub => BaseSingleton<MainMenuHub>.Instance;
        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        public void ZoomClose()
        {
            this.ZoomCamera(this.Hub.configMainMenu.camera_closeZoom, this.Hub.configMainMenu.camera_zoomTime);
            this.MoveCamera(Vector2.zero, this.Hub.configMainMenu.camera_zoomTime);
        }

        public void ZoomFar()
        {
            this.ZoomCamera(this.Hub.configMainMenu.camera_farZoom, this.Hub.configMainMenu.camera_zoomTime);
            this.MoveCamera(Vector2.zero, this.Hub.configMainMenu.camera_zoomTime);
        }

        public void ZoomSide(Region region, bool zoomLeft)
        {
            this.ZoomCamera(this.Hub.configMainMenu.camera_sideZoom, this.Hub.configMainMenu.camera_zoomTime);
            Vector2 position = region.buttonAnchor.transform.position;
            // The camera lands beside the region's anchor rather than on it. For example, with the
            // anchor at x = 5 and camera_sideOffsetX = 3, zoomLeft gives a target x of 8 and
            // otherwise 2.
            position.x += (zoomLeft ? 1 : -1) * this.Hub.configMainMenu.camera_sideOffsetX;
            this.MoveCamera(position, this.Hub.configMainMenu.camera_zoomTime);
        }

        /// <summary>
        /// Rays count as blocked whenever world input is switched off or the pointer hovers any UI
        /// element.
        /// </summary>
        protected override bool IsRayBlocked() => !this.GHub.inputLogic.IsWorldInputEnabled() || this.GHub.inputLogic.GetPointerState().IsHoveringOverAnyUI();
    }
}
