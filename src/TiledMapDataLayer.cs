/*
 * Serializable map layer holding tile ids in a flat int array. FromArray and ToArray convert
 * between that array and a 2D grid of TiledTileType.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class TiledMapDataLayer
    {
        public string name = "";
        public Vector2Int size = Vector2Int.zero;
        public int[] layer;

        private TiledTileType[,] layerArray;

        public void FromArray(TiledTileType[,] values)
        {
            size.x = values.GetLength(0);
            size.y = values.GetLength(1);
        
            // Flat index is y × width + x. Example: with a width of 4, cell (1, 2) is stored at
            // index 9.
            layer = new int[size.x * size.y];
            for (int x = 0; x < size.x; x++)
            {
                for (int y = 0; y < size.y; y++)
                {
                    layer[y * size.x + x] = values[x, y].id;
                }
            }
        }
    
        public TiledTileType[,] ToArray()
        {
            // The decoded grid is built on the first call and cached. Later changes to layer or
            // size are not reflected, and every caller shares the same array. Ids with no known
            // type decode to null.
            if (layerArray == null)
            {
                layerArray = new TiledTileType[size.x, size.y];
                for (int x = 0; x < size.x; x++)
                {
                    for (int y = 0; y < size.y; y++)
                    {
                        layerArray[x, y] = TiledTileType.Get(layer[y * size.x + x]);
                    }
                }
            }
            return layerArray;
        }
    }
}
