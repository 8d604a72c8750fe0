/*
 * Holds the level map's fog, outer and inner map objects and its shake component; Init only hides
 * the fog.
 */
using UnityEngine;

namespace Game
{
    public class MapLogic : MonoBehaviour
    {
        public GameObject mapFog;
        public GameObject outerMap;
        public GameObject innerMap;
        public MapShake shake;

        public void Init()
        {
            mapFog.SetActive(false);
        }
    }
}
