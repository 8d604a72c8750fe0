using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Grid cell used while merging open tiles into rectangular masks. visited marks cells already
    /// covered.
    /// </summary>
    public class TileGraphNode
    {
        public TileType type;
        public int i;
        public int j;
        public bool visited;

        public TileGraphNode(TileType t, int i, int j)
        {
            this.type = t;
            this.i = i;
            this.j = j;

            this.visited = false;
        }
    }

    public class CaveLayoutBuilder : MonoBehaviour
    {
        public CaveLayoutBuilders caveLayoutBuilders;
        public CaveLayoutSpec caveLayoutSpec;
        public GameObject tileMapGuide;
        private GameObject maskContainer;

        /// <summary>
        /// Tiles of these types stop a mask from extending.
        /// </summary>
        private List<TileType> wallTypes = new List<TileType>() { TileType.cave };
        private List<TileType> maskTypes = new List<TileType>() { TileType.empty, TileType.wall, TileType.hole };
        private List<StructureTile> structureTiles;
        private List<TiledTileType> structureTypes = new List<TiledTileType>() { TiledTileType.beacon, TiledTileType.light };

        private Vector2Int tileMapSize;
        private TileGraphNode[,] tileGraph;

        public void LoadTiles()
        {
        }

        private Vector2 GetTileLocalPosition(int x, int y)
        {
            float tileSpriteSizeX = caveLayoutBuilders.configLevel.distanceParams.tileSpriteSize.x;
            float tileSpriteSizeY = caveLayoutBuilders.configLevel.distanceParams.tileSpriteSize.y;

            // Centres the grid on x only. Example: width 10 and sprite width 2 give an offset of
            // 10, so column 0 sits at -10. Rows start at y 0.
            float startX = (tileMapSize.x / 2.0f) * tileSpriteSizeX;

            return new Vector2(x * tileSpriteSizeX - startX, y * tileSpriteSizeY);
        }

        public void ClearChildren(Transform parent)
        {
            // Backwards, because DestroyImmediate detaches the child at once and shifts later
            // indexes.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }

        //Positions

        private void SetStructurePositions()
        {
        }

        //Masks

        private void CalculateMasks()
        {
        }

        /// <summary>
        /// Greedily grows one rectangle from nodeEval rightwards and upwards. Both axes are shrunk
        /// to the narrowest row and column, so the rectangle contains only open, unvisited cells.
        /// </summary>
        private void GenerateMask(TileGraphNode nodeEval)
        {
            int startX = nodeEval.i;
            int startY = nodeEval.j;

            //Find how far x can go
            int stopX = FindMaskStopOnX(startX, startY);
            //Find how far y can go from start
            int stopY = FindMaskStopOnY(startX, startY);
            //For every level between y starterY and stopY, find how far x can go
            for (int y = startY; y <= stopY; y++)
            {
                int newX = FindMaskStopOnX(startX, y);

                //If you can go less far than the line above, update this to be your stopping point
                if (newX < stopX)
                {
                    stopX = newX;
                }
            }
            //For every level between x starterX and stopX, find how far y can go from start
            for (int x = startX; x <= stopX; x++)
            {
                int newY = FindMaskStopOnY(x, startY);

                //If you can go less far than the line over, update this to be your stopping point
                if (newY < stopY)
                {
                    stopY = newY;
                }
            }

            //Instantiate the mask covering this rectangle
            InstantiateMask(startX, stopX, startY, stopY);

            //All the tiles have now been visited
            for (int i = startX; i <= stopX; i++)
            {
                for (int j = startY; j <= stopY; j++)
                {
                    tileGraph[i, j].visited = true;
                }
            }
        }

        private int FindMaskStopOnX(int startx, int y)
        {
            int x = startx;
            // Stops one short of the last column, so the final column is never included in a mask.
            while (x + 1 < tileMapSize.x - 1 && tileGraph[x + 1, y]?.type != null && !wallTypes.Contains(tileGraph[x+1, y].type) && !tileGraph[x + 1, y].visited)
            {
                x++;
            }
            return x;
        }

        private int FindMaskStopOnY(int x, int starty)
        {
            int y = starty;
            // Likewise, the last row is never included.
            while (y + 1 < tileMapSize.y - 1 && tileGraph[x, y + 1]?.type != null && !wallTypes.Contains(tileGraph[x, y + 1].type) && !tileGraph[x, y + 1].visited)
            {
                y++;
            }
            return y;
        }

        private void InstantiateMask(int xmin, int xmax, int ymin, int ymax)
        {
        }
    }
}
