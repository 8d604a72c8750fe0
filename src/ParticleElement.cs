/*
 * Level particle that passes its own removal to the level's ParticlesLogic.
 */
using UnityEngine;

namespace Game
{
    public class ParticleElement : BaseParticleElement
    {
        private LevelHub Hub { get { return LevelHub.Instance; } }

        protected override void RemoveParticle()
        {
            Hub.particlesLogic.RemoveParticle(this);
        }
    }
}
