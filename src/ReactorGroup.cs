/*
 * One visual tier of a reactor. Reactor.UpdateSprite chooses which groups show by level and passes
 * in the health fraction, and Reactor.Shoot spawns bullets at this group's cannon spawn point.
 */
namespace Game {
    
    using UnityEngine;

    public class ReactorGroup : MonoBehaviour {
        
        [Header("Sprites")]
        public GameObject destroyedSprite = null;
        public GameObject healthySprite = null;
        public GameObject damagedSprite = null;
        
        [Header("Cannon")]
        public Transform cannonSpawnPoint = null;

        /// <summary>
        /// Exactly one of the assigned sprites is turned on: above 0.5 the healthy one, above 0 up
        /// to 0.5 the damaged one (0.5 itself counts as damaged), and 0 or less the destroyed one.
        /// Unassigned sprites are skipped.
        /// </summary>
        public void ShowReactor(bool show, float healthPercent) {
            gameObject.SetActive(show);
            if (healthPercent > 0.5f) {
                if (healthySprite != null) {
                    healthySprite.SetActive(true);    
                }
                if (damagedSprite != null) {
                    damagedSprite.SetActive(false);
                }
                if (destroyedSprite != null) {
                    destroyedSprite.SetActive(false);
                }
            } else if (healthPercent > 0f) {
                if (healthySprite != null) {
                    healthySprite.SetActive(false);
                }
                if (damagedSprite != null) {
                    damagedSprite.SetActive(true);
                }
                if (destroyedSprite != null) {
                    destroyedSprite.SetActive(false);
                }
            } else {
                if (healthySprite != null) {
                    healthySprite.SetActive(false);
                }
                if (damagedSprite != null) {
                    damagedSprite.SetActive(false);
                }
                if (destroyedSprite != null) {
                    destroyedSprite.SetActive(true);
                }
            }
        }
    }
}
