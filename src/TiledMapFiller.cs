/*
 * Holds a Tiled map JSON asset and cave layout specs set in the inspector, plus private tileset
 * and layer fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class TiledMapFiller : MonoBehaviour
    {
        public TextAsset mapJson;
    
        public List<CaveLayoutSpec> caveLayoutSpecs;
    
        private Dictionary<int, TiledTileType> tileset;
        private List<TiledMapDataLayer> layers;
    }
}
