/*
 * Panel for building walls outward from a chosen tile. Show anchors it to the tile. InitPanel
 * collects the straight runs of free tiles in the four directions and picks which runs start
 * selected, and UpdatePanel marks the tile and the selected runs as build previews and sets the
 * arrow and confirm states. Arrow presses toggle a run and redraw the preview, and PressConfirm
 * builds the selected runs plus the tile, then closes. With autoBuild or a double press, the panel
 * confirms at once without fading in. It closes itself when the tile is cleared, stops being
 * editable or moves off screen, and closing removes the preview tiles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
    public class BuildWallPanel : MonoBehaviour {
        [HideInInspector] public Tile activeTile;

        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private InputListener confirmInputListener;
        [SerializeField] private InputListener leftArrowButton;
        [SerializeField] private Image leftArrowImage;
        [SerializeField] private InputListener rightArrowButton;
        [SerializeField] private Image rightArrowImage;
        [SerializeField] private InputListener upArrowButton;
        [SerializeField] private Image upArrowImage;
        [SerializeField] private InputListener downArrowButton;
        [SerializeField] private Image downArrowImage;
        private LevelHub Hub => LevelHub.Instance;

        /// <summary>
        /// Runs of tiles going outward from the active tile, nearest first, filled by FillPaths.
        /// </summary>
        private List<Tile> leftTilePath = new List<Tile>();
        private List<Tile> rightTilePath = new List<Tile>();
        private List<Tile> upTilePath = new List<Tile>();
        private List<Tile> downTilePath = new List<Tile>();

        /// <summary>
        /// Whether each run will be built on confirm. The arrow buttons toggle these.
        /// </summary>
        private bool leftSelected;
        private bool rightSelected;
        private bool upSelected;
        private bool downSelected;

        /// <summary>
        /// True when the diagonal neighbour at that corner is a wall. InitPanel uses these to
        /// decide which runs start selected.
        /// </summary>
        private bool topLeftBuild;
        private bool topRightBuild;
        private bool bottomLeftBuild;
        private bool bottomRightBuild;

        public void Show(bool show, Tile tile = null, bool doublePress = false) {
            if (show && tile != null) {
                activeTile = tile;
                InitPanel();
                // InitPanel's first positioning can close the panel when the tile is off screen,
                // which clears activeTile. The method stops here in that case.
                if (activeTile == null) return;
                UpdatePanel();
                // autoBuild or a double press builds the default selection straight away, without
                // fading the panel in.
                if (Hub.levelLogic.autoBuild || doublePress) {
                    PressConfirm();
                }
                else {
                    gameObject.TransitionIn();
                }
            }
            else {
                if (activeTile != null) {
                    activeTile.SetGamepadImmediate();
                    // Preview marks are removed before the tile reference is dropped, so no
                    // preview stays on the map.
                    activeTile.data.cave.tileMap.build.ClearPreviewTiles();
                    activeTile = null;
                }

                gameObject.TransitionOut(true);
            }
        }

        private void Update() {
            if (activeTile != null) {
                // Closes once the tile is no longer editable. Otherwise the panel is kept over the
                // tile each frame.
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
                // Same off-screen close as in Show: UpdatePosition may have cleared activeTile.
                if (activeTile == null) return;

                FillPaths();

                var topLeftTile = activeTile.data.cave.tileMap.GetTile(activeTile.data.pos.x - 1, activeTile.data.pos.y + 1);
                topLeftBuild = topLeftTile != null && topLeftTile.data.type == TileType.wall;

                var topRightTile = activeTile.data.cave.tileMap.GetTile(activeTile.data.pos.x + 1, activeTile.data.pos.y + 1);
                topRightBuild = topRightTile != null && topRightTile.data.type == TileType.wall;

                var bottomLeftTile = activeTile.data.cave.tileMap.GetTile(activeTile.data.pos.x - 1, activeTile.data.pos.y - 1);
                bottomLeftBuild = bottomLeftTile != null && bottomLeftTile.data.type == TileType.wall;

                var bottomRightTile = activeTile.data.cave.tileMap.GetTile(activeTile.data.pos.x + 1, activeTile.data.pos.y - 1);
                bottomRightBuild = bottomRightTile != null && bottomRightTile.data.type == TileType.wall;

                // Counts the build options: each non-empty run, plus one if the tile is next to
                // walls. Arrows appear only when there are at least two options. Example: a lone
                // left run with closeToWallsCount 0 gives count 1, so the left arrow stays hidden
                // although the run may still be selected.
                var count = (leftTilePath.Count > 0 ? 1 : 0) +
                            (rightTilePath.Count > 0 ? 1 : 0) +
                            (upTilePath.Count > 0 ? 1 : 0) +
                            (downTilePath.Count > 0 ? 1 : 0) +
                            (activeTile.data.closeToWallsCount > 0 ? 1 : 0);

                leftArrowButton.gameObject.SetActive(leftTilePath.Count > 0 && count > 1);
                // A run starts selected unless a wall sits on a diagonal at its side. Left checks
                // top-left and bottom-left, up checks top-left and top-right, and so on.
                leftSelected = leftTilePath.Count > 0 && !topLeftBuild && !bottomLeftBuild;

                rightArrowButton.gameObject.SetActive(rightTilePath.Count > 0 && count > 1);
                rightSelected = rightTilePath.Count > 0 && !topRightBuild && !bottomRightBuild;

                upArrowButton.gameObject.SetActive(upTilePath.Count > 0 && count > 1);
                upSelected = upTilePath.Count > 0 && !topLeftBuild && !topRightBuild;

                downArrowButton.gameObject.SetActive(downTilePath.Count > 0 && count > 1);
                downSelected = downTilePath.Count > 0 && !bottomLeftBuild && !bottomRightBuild;
            }
        }

        private void UpdatePanel() {
            if (activeTile != null) {
                var previewTiles = new List<Tile>();
                // Clears the previous preview before marking again, so a deselected run loses its
                // preview.
                activeTile.data.cave.tileMap.build.ClearPreviewTiles();
                activeTile.data.previewBuild = true;
                previewTiles.Add(activeTile);

                var totalSelected = 0;
                if (leftSelected) {
                    totalSelected++;
                    leftArrowImage.gameObject.SetColorUIAlpha(1);
                    foreach (var tile in leftTilePath) {
                        tile.data.previewBuild = true;
                        previewTiles.Add(tile);
                    }
                }
                else {
                    // Unselected arrows are drawn at 0.3 alpha, selected ones fully opaque.
                    leftArrowImage.gameObject.SetColorUIAlpha(0.3f);
                }


                if (rightSelected) {
                    totalSelected++;
                    rightArrowImage.gameObject.SetColorUIAlpha(1);
                    foreach (var tile in rightTilePath) {
                        tile.data.previewBuild = true;
                        previewTiles.Add(tile);
                    }
                }
                else {
                    rightArrowImage.gameObject.SetColorUIAlpha(0.3f);
                }

                if (upSelected) {
                    totalSelected++;
                    upArrowImage.gameObject.SetColorUIAlpha(1);
                    foreach (var tile in upTilePath) {
                        tile.data.previewBuild = true;
                        previewTiles.Add(tile);
                    }
                }
                else {
                    upArrowImage.gameObject.SetColorUIAlpha(0.3f);
                }

                if (downSelected) {
                    totalSelected++;
                    downArrowImage.gameObject.SetColorUIAlpha(1);
                    foreach (var tile in downTilePath) {
                        tile.data.previewBuild = true;
                        previewTiles.Add(tile);
                    }
                }
                else {
                    downArrowImage.gameObject.SetColorUIAlpha(0.3f);
                }

                // Confirm stays usable with no run selected if the tile is next to walls, since
                // confirming always builds the active tile.
                confirmInputListener.SetInteractable(totalSelected > 0 || activeTile.data.closeToWallsCount > 0);

                // Each preview tile and its side tiles are refreshed so their visuals follow the
                // previewBuild marks.
                foreach (var tile in previewTiles) {
                    tile.UpdateTile();
                    tile.UpdateSideTiles();
                }
            }
        }

        private void FillPaths() {
            leftTilePath.Clear();
            // Each run starts beside the active tile and walks outward to the map edge, stopping
            // at the first wall, light or beacon. Blocked and null tiles are skipped without
            // ending the run. Example: active x = 5 with a wall at x = 2 gives a left run of x = 4
            // and 3, minus any blocked ones. A direction whose BuildTo flag is off gets an empty
            // run.
            if (activeTile.data.leftBuildTo) {
                for (var i = activeTile.data.pos.x - 1; i >= 0; i--) {
                    var tile = activeTile.data.cave.tileMap.GetTile(i, activeTile.data.pos.y);
                    if (tile != null) {
                        if (tile.data.type == TileType.wall || tile.data.isLight || tile.data.isBeacon) break;
                        if (!tile.IsBlocked()) {
                            leftTilePath.Add(tile);
                        }
                    }
                }
            }

            rightTilePath.Clear();
            if (activeTile.data.rightBuildTo) {
                // Right and up are bounded by the cave's tileMapSize. Left and down stop at index
                // 0.
                for (var i = activeTile.data.pos.x + 1; i < activeTile.data.cave.data.tileMapSize.x; i++) {
                    var tile = activeTile.data.cave.tileMap.GetTile(i, activeTile.data.pos.y);
                    if (tile != null) {
                        if (tile.data.type == TileType.wall || tile.data.isLight || tile.data.isBeacon) break;
                        if (!tile.IsBlocked()) {
                            rightTilePath.Add(tile);
                        }
                    }
                }
            }

            upTilePath.Clear();
            if (activeTile.data.upBuildTo) {
                for (var i = activeTile.data.pos.y + 1; i < activeTile.data.cave.data.tileMapSize.y; i++) {
                    var tile = activeTile.data.cave.tileMap.GetTile(activeTile.data.pos.x, i);
                    if (tile != null) {
                        if (tile.data.type == TileType.wall || tile.data.isLight || tile.data.isBeacon) break;
                        if (!tile.IsBlocked()) {
                            upTilePath.Add(tile);
                        }
                    }
                }
            }

            downTilePath.Clear();
            if (activeTile.data.downBuildTo) {
                for (var i = activeTile.data.pos.y - 1; i >= 0; i--) {
                    var tile = activeTile.data.cave.tileMap.GetTile(activeTile.data.pos.x, i);
                    if (tile != null) {
                        if (tile.data.type == TileType.wall || tile.data.isLight || tile.data.isBeacon) break;
                        if (!tile.IsBlocked()) {
                            downTilePath.Add(tile);
                        }
                    }
                }
            }
        }

        private void UpdatePosition(bool first) {
            // activeTile must be non-null here; every caller checks it first.
            var screenPos = Hub.uiLogic.cameraLogic.cam.WorldToScreenPoint(activeTile.transform.position);
            screenPos.z = transform.position.z;
            transform.position = screenPos;

            // On the first placement with focusOnMarker set, the panel is fitted into the safe
            // zone. Otherwise it closes once its position leaves the screen.
            if (first && Hub.levelLogic.focusOnMarker) {
                Hub.uiLogic.FitOnSafeZone(rectTransform);
            }
            else {
                if (!BaseUtility.ScreenPosInScreen(transform.position)) {
                    Show(false, null, false);
                }
            }
        }


        public void PressLeftArrow() {
            // An arrow can turn on a run that started deselected because of a diagonal wall.
            leftSelected = !leftSelected;

            UpdatePanel();
        }

        public void PressRightArrow() {
            rightSelected = !rightSelected;

            UpdatePanel();
        }

        public void PressUpArrow() {
            upSelected = !upSelected;

            UpdatePanel();
        }

        public void PressDownArrow() {
            downSelected = !downSelected;

            UpdatePanel();
        }

        public void PressCancel() {
            Show(false, null, false);
        }

        public void PressConfirm() {
            Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.ui_build);
            // Each selected run is built from its far end back toward the active tile. The active
            // tile itself is built last.
            if (leftSelected) {
                for (var i = leftTilePath.Count - 1; i >= 0; i--) {
                    leftTilePath[i].BuildWall();
                }
            }

            if (rightSelected) {
                for (var i = rightTilePath.Count - 1; i >= 0; i--) {
                    rightTilePath[i].BuildWall();
                }
            }

            if (upSelected) {
                for (var i = upTilePath.Count - 1; i >= 0; i--) {
                    upTilePath[i].BuildWall();
                }
            }

            if (downSelected) {
                for (var i = downTilePath.Count - 1; i >= 0; i--) {
                    downTilePath[i].BuildWall();
                }
            }

            activeTile.BuildWall();
            // Closing clears any remaining preview and returns gamepad focus to the tile.
            Show(false, null, false);
        }
    }
}
