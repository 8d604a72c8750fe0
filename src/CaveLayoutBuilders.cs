/*
 * Shares level config, prefabs for tiles, masks, portals and beacons, and per-cave spacing offsets
 * among layout builders.
 */
using UnityEngine;

namespace Game
{
    public class CaveLayoutBuilders : MonoBehaviour
    {
        public ConfigLevel configLevel;

        public GameObject tilePrefab;
        public GameObject maskPrefab;
        public GameObject portalPrefab;
        public GameObject beaconPrefab;

        public float caveSpaceX = 40.0f;
        public float caveSpaceY = -40.0f;
    }
}
