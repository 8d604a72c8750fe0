/*
 * Holds the particle effect references for cave debris and three worker actions in one asset made
 * from the Config/Level/Particles menu.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ConfigParticles", menuName = "Config/Level/Particles")]
    public class ConfigParticles : ScriptableObject
    {
        [Header("Cave")]
        public ParticleElement cave_debrisEffect;

        [Header("Worker")]
        public ParticleElement worker_useBomb;

        public ParticleElement worker_useIceBomb;
        public ParticleElement worker_useEnergy;
    }
}
