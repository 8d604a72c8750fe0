/*
 * Switches a tile's beacon between an off look and an on look. Init caches the transition
 * components under both visual roots and then calls TurnOff, so TurnOn and TurnOff need Init to
 * have run first or the part arrays are null. TurnOn also enables the particle objects and plays a
 * sound on the tile's cave through the level hub.
 */
using UnityEngine;


namespace Game
{
    public class Beacon : MonoBehaviour
    {
        private Tile tile;

        [SerializeField] private GameObject beaconOff;
        [SerializeField] private GameObject beaconOn;
        [SerializeField] private GameObject particlesOnSingle;
        [SerializeField] private GameObject particlesOnLoop;

        private BaseTransition2D[] beaconOnParts;
        private BaseTransition2D[] beaconOffParts;


        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;


        public void Init(Tile tile)
        {
            this.tile = tile;

            // Passing true includes inactive children, so parts that start hidden are still found.
            beaconOnParts = beaconOn.transform.GetComponentsInChildren<BaseTransition2D>(true);
            beaconOffParts = beaconOff.transform.GetComponentsInChildren<BaseTransition2D>(true);
            TurnOff();
        }

        public void TurnOn()
        {
            foreach (BaseTransition2D beaconPart in beaconOnParts)
                beaconPart.StartTransitionIn(false, true);
            foreach (BaseTransition2D beaconPart in beaconOffParts)
                beaconPart.StartTransitionOut(false);

            // The one-shot particles are enabled only while the beacon is active in the hierarchy.
            // The looping particles are enabled either way.
            if (gameObject.activeInHierarchy)
                particlesOnSingle.SetActive(true);

            particlesOnLoop.SetActive(true);
            Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.cave_beacon, tile.data.cave);
        }

        public void TurnOff()
        {
            foreach (BaseTransition2D beaconPart in beaconOnParts)
                beaconPart.StartTransitionOut(false);
            foreach (BaseTransition2D beaconPart in beaconOffParts)
                beaconPart.StartTransitionIn(false, true);

            particlesOnSingle.SetActive(false);
            particlesOnLoop.SetActive(false);
        }
    }
}
