/*
 * A battle-grid or bench tile. It draws its obstacle and checkerboard back sprites, shows
 * selectable, selected and hover highlights, and lets the player swap units between tiles before
 * the battle. The selection is stored in the grid's selectedTile, which all tiles share. The first
 * press on a tile with a living unit selects it, a second press on the same tile clears it, and a
 * press on another selectable tile swaps the two tiles' units. The grid must set pos before
 * calling Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class ExpeditionBattleTile : RenderTextureInteractable {
        public ExpeditionBattleTileType type = ExpeditionBattleTileType.empty;
        [HideInInspector] public Vector2Int pos = Vector2Int.zero;
        /// <summary>
        /// Working state for A*, overwritten by each grid FindPath call.
        /// </summary>
        [HideInInspector] public ASearch aSearch = new ASearch();

        [Header("Sprite Renderers")]
        [SerializeField] SpriteRenderer selectableSpriteRenderer;
        [SerializeField] SpriteRenderer selectedSpriteRenderer;
        [SerializeField] SpriteRenderer overSpriteRenderer;
        [SerializeField] SpriteRenderer obstacleSpriteRenderer;
        [SerializeField] SpriteRenderer backSpriteRenderer;

        [Header("Sprites")]
        [SerializeField] List<Sprite> darkBacksSprites;
        [SerializeField] List<Sprite> lightBacksSprites;
        [SerializeField] List<Sprite> obstacleSprites;

        [HideInInspector] public ExpeditionBattleUnit currentUnit;
        ExpeditionBattle expeditionBattle;

        public void Init(ExpeditionBattle expeditionBattle, RenderTextureImage renderTextureImage) {
            Init(renderTextureImage);
            this.expeditionBattle = expeditionBattle;

            if (type == ExpeditionBattleTileType.obstacle) {
                obstacleSpriteRenderer.sprite = obstacleSprites.GetRandomElement();
                obstacleSpriteRenderer.gameObject.SetActive(true);
            } else {
                obstacleSpriteRenderer.gameObject.SetActive(false);
            }

            // Checkerboard pattern: tiles whose x + y is odd get a dark back. For example, (1,0)
            // is dark and (1,1) is light.
            backSpriteRenderer.sprite = (pos.x + pos.y) % 2 == 1 ? darkBacksSprites.GetRandomElement() : lightBacksSprites.GetRandomElement();
        }

        protected override void Update() {
            // Does nothing until Init assigns the battle, since the selection checks read it.
            if (expeditionBattle != null) {
                base.Update();
                inputListener.SetInteractable(IsSelectable());

                selectableSpriteRenderer.gameObject.SetActive(IsSelectable());
                selectedSpriteRenderer.gameObject.SetActive(IsSelected());
                overSpriteRenderer.gameObject.SetActive(IsOver());
            }
        }

        /// <summary>
        /// Tiles can only be used before the battle starts and with no potion selected. Only
        /// workerStart and bench tiles qualify, and only when there is something to pick or a pick
        /// is already held.
        /// </summary>
        public bool IsSelectable() {
            // With no pick held, only occupied tiles can be selected. Once a pick is held, empty
            // start and bench tiles become valid targets too.
            return !expeditionBattle.battleStarted && !expeditionBattle.battleEnded && (expeditionBattle.battleGrid.selectedTile != null || currentUnit != null) &&
                  (type == ExpeditionBattleTileType.workerStart || type == ExpeditionBattleTileType.bench) && expeditionBattle.selectedPotion == null;
        }

        public bool IsSelected() {
            return IsSelectable() && expeditionBattle.battleGrid.selectedTile == this;
        }

        public bool IsOver() {
            return IsSelectable() && inputListener.hovering && (currentUnit != null || expeditionBattle.battleGrid.selectedTile != null);
        }

        public override void OnFillerPress(BasePointerState pointerState, bool doublePress) {
            if (IsSelectable()) {
                if (expeditionBattle.battleGrid.selectedTile == null) {
                    if (currentUnit != null && currentUnit.IsAlive()) {
                        expeditionBattle.battleGrid.selectedTile = this; // First selected
                    }
                } else {
                    if (expeditionBattle.battleGrid.selectedTile == this) {
                        expeditionBattle.battleGrid.selectedTile = null; // Simple unselect
                    } else {
                        // Switch
                        ExpeditionBattleUnit unitA = currentUnit;
                        ExpeditionBattleUnit unitB = expeditionBattle.battleGrid.selectedTile.currentUnit;

                        if (unitA != null) {
                            unitA.SetCurrentTile(expeditionBattle.battleGrid.selectedTile);
                        }

                        if (unitB != null) {
                            unitB.SetCurrentTile(this);
                        }

                        expeditionBattle.battleGrid.selectedTile = null;
                    }
                }
            }
        }
    }
}
