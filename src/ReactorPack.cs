/*
 * Holds scene references for the friendly and dark sides of one cave's siege area: turrets,
 * reactors, marker and spawn. It has no logic of its own.
 */
namespace Game {
    
    using System.Collections.Generic;

    using UnityEngine;

    public class ReactorPack : MonoBehaviour {
        
        [Header("Misc")]
        public Transform siegeZoomPos = null;
        
        [Header("Friendly")]
        public List<Turret> friendlyTurrets = null;
        public Reactor frienldyReactor = null;
        public AssaultMarker assaultMarker = null;
        
        [Header("Dark")]
        public List<Turret> darkTurrets = null;
        public Reactor darkReactor = null;
        public SiegeSpawn siegeSpawn = null;
    }
}
