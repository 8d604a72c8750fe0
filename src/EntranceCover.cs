/*
 * References to an entrance cover's parts, effect objects, particle groups and path generators,
 * which Entrance toggles to move the cover between its dark and cleared looks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class EntranceCover : MonoBehaviour
    {
        [Header("Parts")]
        public GameObject glow;
        public GameObject door;

        [Header("Effects")]
        public GameObject activateEffect;
        public GameObject cleanEffect;
        public GameObject iluminateObjects;
        public GameObject cleanParticles;
        public GameObject darkParticles;
        public List<PathGenerator> paths;

    }
}
