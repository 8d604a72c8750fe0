/*
 * Resource container bound to one tile. Every UpdateContainer call is forwarded to the tile's
 * UpdateResource.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class TileResourceContainer : ResourceContainer
    {
        public Tile tile;
        
        public override void UpdateContainer()
        {
            tile.UpdateResource();
        }
    }
}
