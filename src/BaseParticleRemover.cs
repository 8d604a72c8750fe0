using UnityEngine;

namespace Game
{
    public class BaseParticleRemover : MonoBehaviour
    {
        #region Events

        private GlobalHub GHub => GlobalHub.Instance;

        /// <summary>
        /// On mobile the object is destroyed in Awake, so its effects never appear there.
        /// </summary>
        protected virtual void Awake()
        {
            if (GHub.IsMobile)
            {
                Destroy(gameObject);
            }
        }

        #endregion
    }
}
