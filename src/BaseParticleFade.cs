using UnityEngine;

namespace Game
{
    /// <summary>
    /// Lets a particle effect end softly: emission stops and the live particles run out.
    /// </summary>
    public class BaseParticleFade : MonoBehaviour
    {
        #region Methods

        public void FadeOut()
        {
            foreach (ParticleSystem ps in this.GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.Stop(false);
            }
        }

        #endregion
    }
}
