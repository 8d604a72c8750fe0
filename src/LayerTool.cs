/*
 * Marks a tile queued for wall building or wall demolishing with a coloured back and an icon taken
 * from the UI config. Init only stores the tile and hides the marker.
 */
using UnityEngine;


namespace Game
{
    public class LayerTool : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer backSpriteRenderer;
        [SerializeField] private SpriteRenderer iconSpriteRenderer;

        private Tile tile;


        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Init(Tile tile)
        {
            this.tile = tile;

            gameObject.SetActive(false);
        }

        public void UpdateSprite()
        {
            // Build is checked first, so a tile flagged for both shows the build marker. Neither
            // flag hides the marker.
            if (tile.data.buildWall)
            {
                // Colours and icons are read from the level hub on every call, so the current
                // config applies at each update.
                backSpriteRenderer.color = Hub.configUI.colorParams.buildIconColor;
                iconSpriteRenderer.sprite = Hub.configUI.iconParams.buildQueueIcon;
                gameObject.SetActive(true);
            }
            else if (tile.data.demolishWall)
            {
                backSpriteRenderer.color = Hub.configUI.colorParams.demolishIconColor;
                iconSpriteRenderer.sprite = Hub.configUI.iconParams.demolishQueueIcon;
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
