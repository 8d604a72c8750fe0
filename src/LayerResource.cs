/*
 * Shows a tile's resource icon. Init also initializes the tile's container with the tile's cave
 * before hiding the layer, so UpdateSprite depends on Init having run. UpdateSprite shows the
 * container's own resource at full alpha, or at 0.8 alpha when claimed. An empty but claimed
 * container on a tile whose area has a non-empty task shows that task's resource icon at 0.1
 * alpha. Otherwise the layer hides.
 */
using UnityEngine;


namespace Game
{
    public class LayerResource : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer spriteRenderer;

        private Tile tile;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        private readonly Color normalColor = Color.white;
        private readonly Color claimedResourceColor = new(1, 1, 1, 0.8f);
        private readonly Color claimedAreaColor = new(1, 1, 1, 0.1f);


        public void Init(Tile tile)
        {
            this.tile = tile;
            tile.container.Init(tile.data.cave);

            gameObject.SetActive(false);
        }

        public void UpdateSprite()
        {
            if (tile.container.HasAnyResource())
            {
                spriteRenderer.sprite = tile.container.ResourceSpec.icon;
                spriteRenderer.color = tile.container.claimed ? claimedResourceColor : normalColor;

                gameObject.SetActive(true);
            }
            else if (tile.container.claimed && tile.data.belongsToArea != null && tile.data.belongsToArea.task != Hub.areaTaskSpecs.empty)
            {
                spriteRenderer.sprite = tile.data.belongsToArea.task.resourceSpec.icon;
                spriteRenderer.color = claimedAreaColor;

                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
