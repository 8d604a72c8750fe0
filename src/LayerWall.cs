/*
 * Draws a wall tile, or a build preview, as a corner, line, tee or cross piece rotated to join its
 * neighbours. Init fixes one variant of each piece from the tile position and starts hidden.
 * UpdateSprite asks CanConnectToTile about the four straight neighbours. It tints the wall by
 * light connection, then picks the sprite and rotation, and hides the layer for any tile that is
 * neither wall nor preview.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Game
{
    public class LayerWall : MonoBehaviour
    {
        [SerializeField] private List<Sprite> cornerSprites;
        [SerializeField] private List<Sprite> lineSprites;
        [SerializeField] private List<Sprite> teeSprites;
        [SerializeField] private List<Sprite> crossSprites;

        [SerializeField] private SpriteRenderer spriteRenderer;

        private Sprite cornerSprite;
        private Sprite lineSprite;
        private Sprite teeSprite;
        private Sprite crossSprite;

        private Tile tile;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Init(Tile tile)
        {
            this.tile = tile;
            // The variant index is (x + y) modulo the list size. For example, (1,1) with 3 corner
            // sprites gives index 2.
            cornerSprite = cornerSprites[(tile.data.pos.x + tile.data.pos.y) % cornerSprites.Count];
            lineSprite = lineSprites[(tile.data.pos.x + tile.data.pos.y) % lineSprites.Count];
            teeSprite = teeSprites[(tile.data.pos.x + tile.data.pos.y) % teeSprites.Count];
            crossSprite = crossSprites[(tile.data.pos.x + tile.data.pos.y) % crossSprites.Count];

            gameObject.SetActive(false);
        }

        private bool CanConnectToTile(int offsetX, int offsetY)
        {
            Tile tileToCheck = tile.data.cave.tileMap.GetTile(tile.data.pos.x + offsetX, tile.data.pos.y + offsetY);
            // A neighbour joins if it conducts light or is itself a build preview. Unlike cave
            // edges, a null tile never connects.
            return tileToCheck != null && (tileToCheck.data.isLightConductor || tileToCheck.data.previewBuild);
        }

        public void UpdateSprite()
        {
            if (tile.data.type == TileType.wall || tile.data.previewBuild)
            {
                bool left = CanConnectToTile(-1, 0);
                bool right = CanConnectToTile(1, 0);
                bool up = CanConnectToTile(0, 1);
                bool down = CanConnectToTile(0, -1);

                // Previews always take the disconnected colour, even if the tile is flagged as
                // connected to light.
                spriteRenderer.color = tile.data.isConnectedToLight && !tile.data.previewBuild ? Hub.configUI.colorParams.wallConnectedColor : Hub.configUI.colorParams.wallDisconnectedColor;
                gameObject.SetActive(true);

                // Branches run from most neighbours to fewest. Three-way tests must come before
                // two-way ones, since a tee would also pass the line and corner tests. For
                // example, neighbours left, up and down fail the first three tests (right is
                // false) and match the fourth: a tee at -90.
                if (left && right && up && down)
                {
                    spriteRenderer.sprite = crossSprite;
                    transform.SetLocalRotationZ(0);
                }
                else if (left && right && up)
                {
                    spriteRenderer.sprite = teeSprite;
                    transform.SetLocalRotationZ(180);
                }
                else if (left && right && down)
                {
                    spriteRenderer.sprite = teeSprite;
                    transform.SetLocalRotationZ(0);
                }
                else if (left && up && down)
                {
                    spriteRenderer.sprite = teeSprite;
                    transform.SetLocalRotationZ(-90);
                }
                else if (right && up && down)
                {
                    spriteRenderer.sprite = teeSprite;
                    transform.SetLocalRotationZ(90);
                }
                else if (left && right)
                {
                    spriteRenderer.sprite = lineSprite;
                    transform.SetLocalRotationZ(90);
                }
                else if (up && down)
                {
                    spriteRenderer.sprite = lineSprite;
                    transform.SetLocalRotationZ(0);
                }
                else if (left && up)
                {
                    spriteRenderer.sprite = cornerSprite;
                    transform.SetLocalRotationZ(180);
                }
                else if (left && down)
                {
                    spriteRenderer.sprite = cornerSprite;
                    transform.SetLocalRotationZ(-90);
                }
                else if (down && right)
                {
                    spriteRenderer.sprite = cornerSprite;
                    transform.SetLocalRotationZ(0);
                }
                else if (right && up)
                {
                    spriteRenderer.sprite = cornerSprite;
                    transform.SetLocalRotationZ(90);
                }
                else if (up)
                {
                    spriteRenderer.sprite = lineSprite;
                    transform.SetLocalRotationZ(0);
                }
                else if (down)
                {
                    spriteRenderer.sprite = lineSprite;
                    transform.SetLocalRotationZ(180);
                }
                else if (left)
                {
                    spriteRenderer.sprite = lineSprite;
                    transform.SetLocalRotationZ(90);
                }
                else if (right)
                {
                    spriteRenderer.sprite = lineSprite;
                    transform.SetLocalRotationZ(270);
                }
                else
                {
                    spriteRenderer.sprite = crossSprite;
                    transform.SetLocalRotationZ(0);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
