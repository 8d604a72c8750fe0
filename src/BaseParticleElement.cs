/*
 * Wraps a spawned effect made of child particle systems and decides what happens when it finishes
 * or is disabled. Init can make it track a transform with an offset; Update keeps it there, stops
 * emission once that target is destroyed, and runs endAction on every frame in which no child
 * system is still alive. Subclasses decide how removal is done.
 */
using UnityEngine;

namespace Game
{
    public abstract class BaseParticleElement : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// With forceWatch set, disabling runs disableAction only after Start has run, so a disable
        /// before the first frame does nothing.
        /// </summary>
        [SerializeField] protected bool forceWatch;
        [SerializeField] protected ParticleAction disableAction = ParticleAction.none;
        [SerializeField] protected ParticleAction endAction = ParticleAction.remove;

        protected bool watched = false;

        /// <summary>
        /// Filled on first use with all child systems, inactive ones included, and then reused;
        /// systems added later are not picked up.
        /// </summary>
        protected ParticleSystem[] particleSystems;

        protected bool follow = false;
        protected Transform followTransform;
        protected Vector2 offset = Vector2.zero;


        #endregion

        #region Start/Stop

        /// <summary>
        /// A null followTransform leaves follow off, so the effect stays where the caller placed
        /// it.
        /// </summary>
        public virtual void Init(Transform followTransform, Vector2 offset)
        {
            if (followTransform != null)
            {
                this.follow = true;
                this.followTransform = followTransform;
                this.offset = offset;
                this.transform.SetPosXY(followTransform.transform.GetPosXY() + offset);
            }
        }

        protected virtual void Start()
        {
            this.watched = true;
        }

        protected abstract void RemoveParticle();

        protected virtual ParticleSystem[] GetParticlesSystems()
        {
            if (particleSystems == null)
            {
                this.particleSystems = this.transform.GetComponentsInChildren<ParticleSystem>(true);
            }

            return particleSystems;
        }

        #endregion

        #region Enable/Disable

        protected virtual void OnDisable()
        {
            if (!forceWatch || watched)
            {
                this.ExecuteAction(disableAction);
            }
        }

        protected virtual void ExecuteAction(ParticleAction action)
        {
            switch (action)
            {
                case ParticleAction.none: break;
                // Deactivating triggers OnDisable, which then runs disableAction as well.
                case ParticleAction.disable: gameObject.SetActive(false); break;
                case ParticleAction.remove: RemoveParticle(); break;
                case ParticleAction.stop: this.Stop(); break;
            }
        }

        #endregion

        #region Update

        protected virtual void Update()
        {
            if (follow)
            {
                if (followTransform != null)
                {
                    this.transform.SetPosXY(followTransform.transform.GetPosXY() + offset);
                }
                else
                {
                    // The followed transform has been destroyed: stopping emission lets the live
                    // particles fade, after which IsAlive turns false and endAction runs.
                    Stop();
                }
            }

            if (!IsAlive())
            {
                ExecuteAction(endAction);
            }
        }

        public virtual void Stop()
        {
            foreach (var ps in GetParticlesSystems())
            {
                if (ps != null)
                {
                    ps.Stop();
                }
            }
        }

        protected virtual bool IsAlive()
        {
            // With no child systems this returns false, so endAction runs on the first Update.
            foreach (var ps in GetParticlesSystems())
            {
                if (ps != null && ps.IsAlive())
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Enums
        
        public enum ParticleAction
        {
            none,
            disable,
            remove,
            stop
        }

        #endregion
    }
}
