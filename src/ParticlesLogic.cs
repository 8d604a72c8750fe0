/*
 * Level-specific front end to the base particle spawner. Each spawn method forwards to the base
 * overload with a scale chosen by whether the particle sits inside a cave, then casts the result
 * back to ParticleElement.
 */
using UnityEngine;

namespace Game
{
    public class ParticlesLogic : BaseParticlesLogic
    {
        private LevelHub Hub { get { return LevelHub.Instance; } }

        public ParticleElement SpawnFollowParticle(Transform parent, ParticleElement particlePrefab, bool insideCave, Transform follow, Vector2 offset = default)
        {
            return (ParticleElement)SpawnFollowParticle(parent, particlePrefab, GetScale(insideCave), follow, offset);
        }
        public ParticleElement SpawnStaticParticle(Transform parent, ParticleElement particlePrefab, bool insideCave, Vector2 pos)
        {
            return (ParticleElement)SpawnStaticParticle(parent, particlePrefab, GetScale(insideCave), pos);
        }
        public ParticleElement SpawnChildParticle(Transform parent, ParticleElement particlePrefab, bool insideCave, Vector2 offset)
        {
            return (ParticleElement)SpawnChildParticle(parent, particlePrefab, GetScale(insideCave), offset);
        }

        /// <summary>
        /// Inside a cave, the configured tile scale is passed; elsewhere, Vector2.zero is passed to
        /// the base spawner.
        /// </summary>
        private Vector2 GetScale(bool insideCave)
        {
            if (insideCave)
            {
                return Hub.configLevel.distanceParams.TileScale;
            }
            else
            {
                return Vector2.zero;
            }
        }
    }
}
