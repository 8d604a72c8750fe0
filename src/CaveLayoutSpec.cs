/*
 * Asset linking a cave's Tiled map data layer, its layout prefab and the Tiled layer name.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "CaveLayout", menuName = "Spec/Level/Caves/Layout")]
    public class CaveLayoutSpec : BaseSpec
    {
        public TiledMapDataLayer dataLayer;
        public CaveLayout layoutPrefab;
        public string tiledLayerName = "";
    }
}
