/*
 * Moves the level's 2D camera between the world map and single caves, swapping pan bounds, zoom
 * limits and post-processing to suit. GoToCavePos and GoToMapPos pick an instant snap or an
 * animated transition; the animation is a coroutine that widens the limits during the move, swaps
 * map layers part way and applies the destination limits at the end. onCameraTransition and
 * onCaveTransition mark a running transition, which the victory pan waits out. Each ZoomToInner or
 * ZoomToOuter call stops every running coroutine first, so a later request cancels an earlier one.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Game
{
    public class LevelCameraLogic : BaseCamera2D
    {
        #region Fields

        // State

        [HideInInspector] public bool onCameraTransition;
        /// <summary>
        /// Cave being entered or left while a transition coroutine runs, otherwise null; together
        /// with onCameraTransition it holds back VictoryPanCoroutine.
        /// </summary>
        [HideInInspector] public Cave onCaveTransition;

        // Serialized

        [SerializeField] private PostProcessVolume postProcessVolume;

        /// <summary>
        /// Profiles chosen by UpdatePostProcess; a null profile switches the whole post-process
        /// volume off for that mode.
        /// </summary>
        [HideInInspector] public PostProcessProfile caveProfile;
        [HideInInspector] public PostProcessProfile worldProfile;
        [HideInInspector] public PostProcessProfile bossProfile;

        // Properties

        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }
        private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

        #endregion

        #region Methods

        // Init

        public void Init()
        {
            // The camera works in unscaled time, matching the WaitForSecondsRealtime waits in the
            // transition coroutines.
            useScaledTime = false;

            canInteract = true;
            dragTolerance = Hub.ConfigCamera.cameraParams.dragTolerance;
            pressMoveTolerance = Hub.ConfigCamera.cameraParams.pressMoveTolerance;

            SetOuterValues(new Vector2(0, 0));
            ResetCamera();
        }

        // Actions

        public void GoToCavePos(Cave cave, Vector2 pos, float zoom = 0f, bool force = false)
        {
            // Only explored caves can be entered; any other status makes the call do nothing.
            if (cave.data.status == CaveStatus.EXPLORED)
            {
                // The move is skipped when this cave is already selected and the point is on
                // screen, unless forced.
                if (force || Hub.cavesLogic.selectedCave != cave || !BaseUtility.WorldPosInScreen(Hub.uiLogic.cameraLogic.cam, pos))
                {
                    if (Hub.cavesLogic.selectedCave != null)
                    {
                        // Going straight from one cave to another snaps without the fade;
                        // refocusing the current cave animates zoom and position inside its
                        // existing bounds.
                        if (Hub.cavesLogic.selectedCave != cave)
                        {
                            Hub.cavesLogic.selectedCave.LeaveCave();
                            cave.EnterCave();
                            Hub.uiLogic.cameraLogic.ZoomToInner(cave, pos, zoom, false);
                        }
                        else
                        {
                            // A zoom of 0 or less means the configured inner_zoomFar.
                            var newZoom = zoom > 0 ? zoom : Hub.ConfigCamera.cameraParams.inner_zoomFar;
                            ZoomCamera(newZoom, Hub.ConfigCamera.cameraParams.inner_interactiveSpeedZoom, true);
                            MoveCamera(pos, Hub.ConfigCamera.cameraParams.inner_interactiveSpeedZoom, true);
                        }
                    }
                    else
                    {
                        // Coming from the world map, the cave is entered and the animated zoom-in
                        // plays.
                        cave.EnterCave();
                        Hub.uiLogic.cameraLogic.ZoomToInner(cave, pos, zoom, true);
                    }

                    GHub.inputLogic.SetGamepadCursorOnCenter();
                    Hub.uiLogic.HidePanels();
                }
            }
        }

        public void GoToMapPos(Vector2 pos, bool force = false)
        {
            // Acts when forced, when a cave is open and the map must be restored, or when the
            // point is off screen.
            if (force || Hub.cavesLogic.selectedCave != null || !BaseUtility.WorldPosInScreen(Hub.uiLogic.cameraLogic.cam, pos))
            {
                if (Hub.cavesLogic.selectedCave != null)
                {
                    // Held in a local so ZoomToOuter receives this cave whatever LeaveCave does to
                    // the selection.
                    var cave = Hub.cavesLogic.selectedCave;
                    Hub.cavesLogic.selectedCave.SetGamepadImmediate();
                    Hub.cavesLogic.selectedCave.LeaveCave();
                    Hub.uiLogic.cameraLogic.ZoomToOuter(cave, pos, true);
                }
                else
                {
                    Hub.uiLogic.cameraLogic.ZoomCamera(Hub.ConfigCamera.cameraParams.outer_zoomFar, Hub.ConfigCamera.cameraParams.outer_interactiveSpeedZoom, true);
                    Hub.uiLogic.cameraLogic.MoveCamera(pos, Hub.ConfigCamera.cameraParams.outer_interactiveSpeedZoom, true);
                }

                GHub.inputLogic.SetGamepadCursorOnCenter();
                Hub.uiLogic.HidePanels();
            }
        }

        public void VictoryPan(Cave cave, Vector2 pos)
        {
            // The cave and position travel as one boxed tuple, because a coroutine started by name
            // takes a single argument.
            StartCoroutine("VictoryPanCoroutine", (cave, pos));
        }

        private void ZoomToInner(Cave cave, Vector2 pos, float zoom, bool withTransition)
        {
            // Cancels any transition or pan in progress and clears its flags, which a stopped
            // coroutine would otherwise leave set.
            StopAllCoroutines();
            onCameraTransition = false;
            onCaveTransition = null;

            if (withTransition)
            {
                Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.world_zoomIn);
                StartCoroutine("ZoomToInnerCoroutine", (cave, pos, zoom));
            }
            else
            {
                SetInnerValues(cave, pos);
                UpdatePostProcess();

                var newZoom = zoom > 0 ? zoom : Hub.ConfigCamera.cameraParams.inner_zoomFar;
                ZoomCamera(newZoom, 0, true);
                MoveCamera(pos, 0, true);
            }

            Hub.UpdateQueue.visibility = true;
        }

        private System.Collections.IEnumerator ZoomToInnerCoroutine((Cave, Vector2, float) p)
        {
            // The flags are raised before the first yield, so code checking them sees the
            // transition from this frame on.
            onCameraTransition = true;
            onCaveTransition = p.Item1;
            Hub.UpdateQueue.visibility = true;

            yield return null;

            var fadeTime = 0.7f;

            // Map-wide bounds and a zoom range from the inner minimum to the outer maximum let the
            // camera travel between both modes without being clamped part way.
            SetTransitionValues(p.Item2);

            var zoom = p.Item3 > 0 ? p.Item3 : Hub.ConfigCamera.cameraParams.inner_zoomFar;
            ZoomCamera(zoom, Hub.ConfigCamera.cameraParams.inner_interactiveSpeedZoom, true);
            MoveCamera(p.Item2, Hub.ConfigCamera.cameraParams.inner_interactiveSpeedZoom, true);

            Hub.mapLogic.mapFog.TransitionIn(false, false);

            // Fog fades in over 0.7 s of real time with the cave mask off; then the outer map is
            // hidden, the mask returns, the cave's black panel fades out and post-process
            // switches.
            p.Item1.squareMask.SetActive(false);
            yield return new WaitForSecondsRealtime(fadeTime);

            Hub.mapLogic.outerMap.SetActive(false);

            p.Item1.squareMask.SetActive(true);
            p.Item1.blackPanel.SetActive(true);
            p.Item1.blackPanel.TransitionOut(false);

            UpdatePostProcess();

            // Waits out the rest of the zoom time: with inner_interactiveSpeedZoom 1.5 this is 0.8
            // s, and at 0.7 or less it ends at once.
            yield return new WaitForSecondsRealtime(Hub.ConfigCamera.cameraParams.inner_interactiveSpeedZoom - fadeTime);

            // Cave limits are applied only after the full wait, so the wide transition bounds hold
            // during the move.
            SetInnerValues(p.Item1, p.Item2);

            onCameraTransition = false;
            onCaveTransition = null;
            Hub.UpdateQueue.visibility = true;
        }

        private void ZoomToOuter(Cave cave, Vector2 pos, bool withTransition)
        {
            StopAllCoroutines();
            onCameraTransition = false;
            onCaveTransition = null;

            if (withTransition)
            {
                Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.world_zoomOut);
                StartCoroutine("ZoomToOuterCoroutine", (cave, pos));
            }
            else
            {
                // The instant path leaves post-process unchanged and lands at outer_zoomClose
                // rather than the far zoom.
                SetOuterValues(pos);

                ZoomCamera(Hub.ConfigCamera.cameraParams.outer_zoomClose, 0, true);
                MoveCamera(pos, 0, true);
            }

            Hub.UpdateQueue.visibility = true;
        }

        private System.Collections.IEnumerator ZoomToOuterCoroutine((Cave, Vector2) p)
        {
            onCameraTransition = true;
            onCaveTransition = p.Item1;
            Hub.UpdateQueue.visibility = true;

            yield return null;

            SetTransitionValues(p.Item2);

            ZoomCamera(Hub.ConfigCamera.cameraParams.outer_zoomClose, Hub.ConfigCamera.cameraParams.outer_interactiveSpeedZoom, true);
            MoveCamera(p.Item2, Hub.ConfigCamera.cameraParams.outer_interactiveSpeedZoom, true);

            var fadeTime = 0.3f;

            // The cave may be null on this path, so each cave step is guarded while the map steps
            // always run.
            if (p.Item1 != null) { p.Item1.squareMask.SetActive(true); }
            if (p.Item1 != null) { p.Item1.blackPanel.TransitionIn(false, true); }
            Hub.mapLogic.mapFog.TransitionOut(false);
            // After a 0.3 s fade the cave mask is removed and the outer map is shown before
            // post-process updates.
            yield return new WaitForSecondsRealtime(fadeTime);

            if (p.Item1 != null) { p.Item1.squareMask.SetActive(false); }
            Hub.mapLogic.outerMap.SetActive(true);

            UpdatePostProcess();

            // The remaining wait is inner_interactiveSpeedZoom minus 0.3 s, and the map limits are
            // set only after it.
            yield return new WaitForSecondsRealtime(Hub.ConfigCamera.cameraParams.inner_interactiveSpeedZoom - fadeTime);
            SetOuterValues(p.Item2);

            onCameraTransition = false;
            onCaveTransition = null;
            Hub.UpdateQueue.visibility = true;
        }

        private void SetInnerValues(Cave cave, Vector2 pos)
        {
            // Bounds are a caveSize box centred on the cave: a cave at (10, 4) with size (8, 6)
            // gives x from 6 to 14 and y from 1 to 7.
            var caveBase = (Vector2)cave.transform.position;

            startPosX = pos.x;
            startPosY = pos.y;

            leftBound = caveBase.x - Hub.configLevel.distanceParams.caveSize.x / 2;
            bottomBound = caveBase.y - Hub.configLevel.distanceParams.caveSize.y / 2;
            rightBound = caveBase.x + Hub.configLevel.distanceParams.caveSize.x / 2;
            topBound = caveBase.y + Hub.configLevel.distanceParams.caveSize.y / 2;

            zoomMin = Hub.ConfigCamera.cameraParams.inner_zoomMin;
            zoomMax = Hub.ConfigCamera.cameraParams.inner_zoomMax;
            zoomStart = Hub.ConfigCamera.cameraParams.inner_zoomMax;
            zoomStep = Hub.ConfigCamera.cameraParams.inner_zoomStep;
            pinchStep = Hub.ConfigCamera.cameraParams.inner_pinchStep;
        }

        private void SetOuterValues(Vector2 pos)
        {
            startPosX = pos.x;
            startPosY = pos.y;

            // The map is centred on the origin, so mapSize (100, 60) gives x from -50 to 50 and y
            // from -30 to 30.
            leftBound = -Hub.configLevel.distanceParams.mapSize.x / 2;
            bottomBound = -Hub.configLevel.distanceParams.mapSize.y / 2;
            rightBound = Hub.configLevel.distanceParams.mapSize.x / 2;
            topBound = Hub.configLevel.distanceParams.mapSize.y / 2;

            zoomMin = Hub.ConfigCamera.cameraParams.outer_zoomMin;
            zoomMax = Hub.ConfigCamera.cameraParams.outer_zoomMax;
            zoomStart = Hub.ConfigCamera.cameraParams.outer_zoomMax;
            zoomStep = Hub.ConfigCamera.cameraParams.outer_zoomStep;
            pinchStep = Hub.ConfigCamera.cameraParams.outer_pinchStep;
        }

        private void SetTransitionValues(Vector2 pos)
        {
            startPosX = pos.x;
            startPosY = pos.y;

            leftBound = 0;
            bottomBound = 0;
            leftBound = -Hub.configLevel.distanceParams.mapSize.x / 2;
            bottomBound = -Hub.configLevel.distanceParams.mapSize.y / 2;
            rightBound = Hub.configLevel.distanceParams.mapSize.x / 2;
            topBound = Hub.configLevel.distanceParams.mapSize.y / 2;

            // Only the zoom range spans both modes; zoom start, step and pinch step keep the
            // values of the previous mode.
            zoomMin = Hub.ConfigCamera.cameraParams.inner_zoomMin;
            zoomMax = Hub.ConfigCamera.cameraParams.outer_zoomMax;
        }

        private System.Collections.IEnumerator VictoryPanCoroutine((Cave, Vector2) p)
        {
            // Waits frame by frame until no transition runs, then marks one so a second victory
            // pan also waits.
            while (onCameraTransition || onCaveTransition != null)
            {
                yield return null;
            }

            onCameraTransition = true;

            yield return null;

            // A slow pan to the cave at inner_zoomMax with speed 5, then after 3 s of real time
            // the cave's beacon is lit.
            ZoomCamera(Hub.ConfigCamera.cameraParams.inner_zoomMax, 5, true);
            MoveCamera(p.Item2, 5, true);
            yield return new WaitForSecondsRealtime(3);

            p.Item1.LightBeacon(false);
        }

        protected override void Press(RaycastHit2D[] hits, int mouseButton, bool doublePress)
        {
            // Presses with mouseButton below -1 are ignored; only the first hit is examined, and a
            // RaycastHit2D converts to false when it hit no collider.
            if (mouseButton >= -1)
            {
                if (hits[0])
                {
                    var hit = hits[0];

                    // An object tagged InputListener consumes the press even when it lacks the
                    // InputListener component.
                    if (hit.transform.CompareTag("InputListener"))
                    {
                        if (hit.transform.TryGetComponent<InputListener>(out var listener))
                        {
                            listener.ForcePress(doublePress);
                        }

                        return;
                    }

                    // With a cave open, a press on the back panel closes the context panels.
                    if (Hub.cavesLogic.selectedCave != null && hit.transform.CompareTag("BackPanel"))
                    {
                        Hub.uiLogic.HideContextPanels();
                        return;
                    }
                }
            }
        }

        public void UpdatePostProcess()
        {
            // World profile with no cave open, the boss profile for the cave_boss spec, otherwise
            // the cave profile.
            if (Hub.cavesLogic.selectedCave == null)
            {
                SetPostProcess(worldProfile);
                return;
            }

            if (Hub.cavesLogic.selectedCave.caveSpec == Hub.caveSpecs.cave_boss)
            {
                SetPostProcess(bossProfile);
                return;
            }

            SetPostProcess(caveProfile);
        }

        private void SetPostProcess(PostProcessProfile profile)
        {
            if (profile != null)
            {
                postProcessVolume.gameObject.SetActive(true);
                postProcessVolume.profile = profile;
            }
            else
            {
                postProcessVolume.gameObject.SetActive(false);
            }
        }
        
        // Validators

        protected override bool IsRayBlocked()
        {
            // World rays are blocked while world input is off or the pointer is over any UI
            // element.
            return !GHub.inputLogic.IsWorldInputEnabled() || GHub.inputLogic.GetPointerState(false).IsHoveringOverAnyUI();
        }
        #endregion
    }
}
