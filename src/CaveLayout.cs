/*
 * Holds scene references to a cave layout's guide, mask, tilemap and structure layer objects.
 */
using UnityEngine;

namespace Game
{
    public class CaveLayout : MonoBehaviour
    {
        [Header("Cave Guide")]
        public GameObject caveGuide;
        public GameObject maskLayer;

        [Header("Tilemap")]
        public GameObject tileMapLayer;
        public GameObject structuresLayer;
    }
}
