/*
 * Draws the edge of a cave tile as a main sprite plus up to four outer-corner sprites, chosen from
 * which neighbours are also cave. Init fixes one variant of each sprite kind from the tile
 * position and starts hidden. UpdateSprite tests the eight surrounding tiles through
 * CanConnectToTile. It picks the main sprite and rotation from the four straight sides, then shows
 * a corner piece wherever both adjacent sides connect but the diagonal does not. Non-cave tiles
 * hide the whole layer.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Game
{
    public class LayerCave : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer mainSR;
        [SerializeField] private SpriteRenderer topLeftSR;
        [SerializeField] private SpriteRenderer topRightSR;
        [SerializeField] private SpriteRenderer bottomLeftSR;
        [SerializeField] private SpriteRenderer bottomRightSR;

        [SerializeField] private List<Sprite> sides1;
        [SerializeField] private List<Sprite> sides2;
        [SerializeField] private List<Sprite> sides3;
        [SerializeField] private List<Sprite> sides4;
        [SerializeField] private List<Sprite> innerCorners;
        [SerializeField] private List<Sprite> outerCorners;

        private Sprite side1;
        private Sprite side2;
        private Sprite side3;
        private Sprite side4;
        private Sprite innerCorner;

        private Tile tile;

        public void Init(Tile tile)
        {
            this.tile = tile;
            // Every variant uses the same rule: (x + y) modulo the list size, with each list
            // indexed on its own. For example, at (2,5) with 4 sprites the index is 7 % 4 = 3.
            side1 = sides1[(tile.data.pos.x + tile.data.pos.y) % sides1.Count];
            side2 = sides2[(tile.data.pos.x + tile.data.pos.y) % sides2.Count];
            side3 = sides3[(tile.data.pos.x + tile.data.pos.y) % sides3.Count];
            side4 = sides4[(tile.data.pos.x + tile.data.pos.y) % sides4.Count];
            innerCorner = innerCorners[(tile.data.pos.x + tile.data.pos.y) % innerCorners.Count];
            // All four corner renderers get the same sprite from one index.
            topLeftSR.sprite = outerCorners[(tile.data.pos.x + tile.data.pos.y) % outerCorners.Count];
            topRightSR.sprite = outerCorners[(tile.data.pos.x + tile.data.pos.y) % outerCorners.Count];
            bottomLeftSR.sprite = outerCorners[(tile.data.pos.x + tile.data.pos.y) % outerCorners.Count];
            bottomRightSR.sprite = outerCorners[(tile.data.pos.x + tile.data.pos.y) % outerCorners.Count];

            gameObject.SetActive(false);
        }

        public void UpdateSprite()
        {
            if (tile.data.type == TileType.cave)
            {
                gameObject.SetActive(true);
                // Each flag is true when that neighbour is a non-cave tile on the map, which means
                // an edge must be drawn on that side.
                bool left = !CanConnectToTile(-1, 0);
                bool right = !CanConnectToTile(1, 0);
                bool up = !CanConnectToTile(0, 1);
                bool down = !CanConnectToTile(0, -1);

                bool upLeft = !CanConnectToTile(-1, 1);
                bool upRight = !CanConnectToTile(1, 1);
                bool downLeft = !CanConnectToTile(-1, -1);
                bool downRight = !CanConnectToTile(1, -1);


                mainSR.gameObject.SetActive(true);

                // Cases run from most edges to fewest. The order matters because a three-edged
                // tile also passes the two- and one-edge tests below. For example, edges on left,
                // up and down fail the first three tests (right is false) and match the fourth:
                // side3 at -180.
                if (left && right && up && down)
                {
                    mainSR.sprite = side4;
                    mainSR.transform.SetLocalRotationZ(0);
                }
                else if (left && right && up)
                {
                    mainSR.sprite = side3;
                    mainSR.transform.SetLocalRotationZ(90);
                }
                else if (left && right && down)
                {
                    mainSR.sprite = side3;
                    mainSR.transform.SetLocalRotationZ(-90);
                }
                else if (left && up && down)
                {
                    mainSR.sprite = side3;
                    mainSR.transform.SetLocalRotationZ(-180);
                }
                else if (right && up && down)
                {
                    mainSR.sprite = side3;
                    mainSR.transform.SetLocalRotationZ(0);
                }
                else if (left && right)
                {
                    mainSR.sprite = side2;
                    mainSR.transform.SetLocalRotationZ(0);
                }
                else if (up && down)
                {
                    mainSR.sprite = side2;
                    mainSR.transform.SetLocalRotationZ(-90);
                }
                else if (left && up)
                {
                    mainSR.sprite = innerCorner;
                    mainSR.transform.SetLocalRotationZ(90);
                }
                else if (left && down)
                {
                    mainSR.sprite = innerCorner;
                    mainSR.transform.SetLocalRotationZ(-180);
                }
                else if (down && right)
                {
                    mainSR.sprite = innerCorner;
                    mainSR.transform.SetLocalRotationZ(-90);
                }
                else if (right && up)
                {
                    mainSR.sprite = innerCorner;
                    mainSR.transform.SetLocalRotationZ(0);
                }
                else if (up)
                {
                    mainSR.sprite = side1;
                    mainSR.transform.SetLocalRotationZ(90);
                }
                else if (down)
                {
                    mainSR.sprite = side1;
                    mainSR.transform.SetLocalRotationZ(270);
                }
                else if (left)
                {
                    mainSR.sprite = side1;
                    mainSR.transform.SetLocalRotationZ(180);
                }
                else if (right)
                {
                    mainSR.sprite = side1;
                    mainSR.transform.SetLocalRotationZ(0);
                }
                else
                {
                    mainSR.gameObject.SetActive(false);
                }

                // A corner piece shows when both sides next to that corner connect but the
                // diagonal tile does not. For example, left and up are cave but the tile up-left
                // is a wall.
                topLeftSR.gameObject.SetActive(!left && !up && upLeft);
                topRightSR.gameObject.SetActive(!right && !up && upRight);
                bottomLeftSR.gameObject.SetActive(!left && !down && downLeft);
                bottomRightSR.gameObject.SetActive(!right && !down && downRight);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A null from GetTile counts as connected, so no edge is drawn against it.
        /// </summary>
        private bool CanConnectToTile(int offsetX, int offsetY)
        {
            Tile tileToCheck = tile.data.cave.tileMap.GetTile(tile.data.pos.x + offsetX, tile.data.pos.y + offsetY);
            return tileToCheck == null || tileToCheck.data.type == TileType.cave;
        }
    }
}
