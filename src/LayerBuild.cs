/*
 * Shows a debris sprite over a tile while its data marks it as debris, and hides itself otherwise.
 * Init picks the sprite once from the tile position and starts hidden. UpdateSprite applies the
 * current state and resets the tint to white.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Game
{
    public class LayerBuild : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer spriteRenderer;
        [SerializeField] private List<Sprite> debrisSprites;

        private Sprite debrisSprite;
        private Tile tile;

        public void Init(Tile tile)
        {
            this.tile = tile;
            // The sum of the coordinates picks the variant. For example, pos (3,4) with 3 sprites
            // gives index 7 % 3 = 1.
            debrisSprite = debrisSprites[(tile.data.pos.x + tile.data.pos.y) % debrisSprites.Count];

            gameObject.SetActive(false);
        }

        public void UpdateSprite()
        {
            spriteRenderer.color = Color.white;

            if (tile.data.isDebris)
            {
                spriteRenderer.sprite = debrisSprite;
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
