/*
 * Overlays editable tiles. It takes pointer and gamepad hover, tints its border while hovered,
 * forwards presses to the tile and picks build or demolish cursors. Init hides it and makes the
 * input listener interactable. UpdateSprite shows it only while the tile is editable and applies
 * the hover colour. Hover starts only when the game has started, marker focus is on, the tile's
 * cave is selected, the camera allows interaction and the pointer is not over UI. Hover ends on
 * exit, or whenever the object is enabled or disabled.
 */
using UnityEngine;


namespace Game
{
    public class LayerGuide : MonoBehaviour, IBaseMouseCursorFiller, IBaseInputEventFiller, IBaseGamepadCursorFiller
    {
        [SerializeField] private InputListener inputListener;
        [SerializeField] private SpriteRenderer borderRenderer;

        [SerializeField] private Color normalColor;
        [SerializeField] private Color hoverColor;

        private Tile tile;
        private bool hovering;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;


        public void Init(Tile tile)
        {
            this.tile = tile;

            gameObject.SetActive(false);
            inputListener.SetInteractable(true);
        }

        public void UpdateSprite()
        {
            gameObject.SetActive(tile.data.isEditable);
            borderRenderer.color = hovering ? hoverColor : normalColor;
        }

        /// <summary>
        /// Resetting on both enable and disable stops a hover left over from before the overlay was
        /// hidden from showing the hover colour when it reappears.
        /// </summary>
        private void OnEnable()
        {
            hovering = false;
        }

        private void OnDisable()
        {
            hovering = false;
        }

        public void Press(bool doublePress)
        {
            tile.Press(doublePress);
        }

        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }

        public bool ShouldChangeMouseCursor()
        {
            return true;
        }

        /// <summary>
        /// Empty, constructable tiles get the build cursor. Constructable walls that are not metal
        /// get the demolish cursor. Anything else returns null. GetGamepadCursorToShow applies the
        /// same two checks.
        /// </summary>
        public BaseMouseCursorSpec GetMouseCursorToShow()
        {
            if (tile.data.type == TileType.empty && !tile.data.isUnconstructable)
                return GHub.ConfigInput.MouseCursorSpecs.build;

            if (tile.data.type == TileType.wall && !tile.data.isMetal && !tile.data.isUnconstructable)
                return GHub.ConfigInput.MouseCursorSpecs.demolish;

            return null;
        }

        public void OnFillerEnter(BasePointerState pointerState)
        {
            if (!hovering && tile.data.isEditable && Hub.State.gameStarted && Hub.levelLogic.focusOnMarker &&
                Hub.cavesLogic.selectedCave == tile.data.cave && Hub.uiLogic.cameraLogic.canInteractNow &&
                !pointerState.IsHoveringOverAnyUI())
            {
                hovering = true;
                UpdateSprite();
            }
        }

        public void OnFillerExit(BasePointerState pointerState)
        {
            // Exit needs only the game-started flag, so a hover still clears even if selection or
            // camera state has changed since it began.
            if (hovering && Hub.State.gameStarted)
            {
                hovering = false;
                UpdateSprite();
            }
        }

        /// <summary>
        /// The down, up and press filler events do nothing here.
        /// </summary>
        public void OnFillerDown(BasePointerState pointerState)
        {
        }

        public void OnFillerUp(BasePointerState pointerState)
        {
        }

        public void OnFillerPress(BasePointerState pointerState, bool doublePress)
        {
        }

        public bool ShouldChangeGamepadCursor()
        {
            return true;
        }

        public BaseGamepadCursorSpec GetGamepadCursorToShow()
        {
            if (tile.data.type == TileType.empty && !tile.data.isUnconstructable)
                return GHub.ConfigInput.GamepadCursorSpecs.build;

            if (tile.data.type == TileType.wall && !tile.data.isMetal && !tile.data.isUnconstructable)
                return GHub.ConfigInput.GamepadCursorSpecs.demolish;

            return null;
        }
    }
}
