/*
 * Plays a portal's active effect. Init caches every particle system under the effect root,
 * including inactive ones, so it must run before Activate. Activate does nothing while the portal
 * is inactive in the hierarchy.
 */
using UnityEngine;


namespace Game
{
    public class Portal : MonoBehaviour
    {
        [SerializeField] private GameObject activePortalEffect;

        private ParticleSystem[] particles;


        public void Init()
        {
            particles = activePortalEffect.transform.GetComponentsInChildren<ParticleSystem>(true);
        }

        public void Activate()
        {
            if (gameObject.activeInHierarchy)
            {
                activePortalEffect.SetActive(true);
                foreach (ParticleSystem particle in particles)
                {
                    particle.Play();
                }
            }
        }
    }
}
