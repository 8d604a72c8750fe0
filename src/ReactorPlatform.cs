/*
 * Base under a reactor that mirrors its health with three sprites and plays the cannon animation
 * when Reactor.Shoot fires.
 */
namespace Game {
    
    using UnityEngine;

    public class ReactorPlatform : MonoBehaviour {
        [Header("Sprites")]
        [SerializeField] private GameObject healthyPlatform = null;
        [SerializeField] private GameObject damagedPlatform = null;
        [SerializeField] private GameObject destroyedPlatform = null;
        
        [Header("Effects")]
        public Animator cannonAnimator = null;

        private GameObject activeGroup = null;
        
        public void ShowPlatform(float healthPercent) {
            // Uses the same thresholds as ReactorGroup: above 0.5 healthy, above 0 damaged,
            // otherwise destroyed. The chosen object is kept so that Shoot can check that one is
            // assigned.
            activeGroup = healthPercent > 0.5f ? healthyPlatform : healthPercent > 0f ? damagedPlatform : destroyedPlatform;
            
            if (healthyPlatform != null) {
                healthyPlatform.SetActive(healthyPlatform == activeGroup);
            }
            if (damagedPlatform != null) {
                damagedPlatform.SetActive(damagedPlatform == activeGroup);
            }
            if (destroyedPlatform != null) {
                destroyedPlatform.SetActive(destroyedPlatform == activeGroup);
            }
        }

        public void Shoot() {
            // No animation plays before ShowPlatform has run, or when the chosen platform is
            // unassigned.
            if (activeGroup != null && cannonAnimator != null) {
                cannonAnimator.SetTrigger("Shoot");
            }
        }
    }
}
