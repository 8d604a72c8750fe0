/*
 * Instantiates particle prefabs under a parent and sets them up in three ways: following a
 * transform, placed at a world position, or offset locally from the parent. Each spawn falls back
 * to this object's transform when no parent is given, keeps the prefab's scale when scale is zero,
 * and returns null for a null prefab. It also destroys effects and sets simulation speed and time
 * mode on every child system.
 */
using UnityEngine;

namespace Game
{
    public class BaseParticlesLogic : MonoBehaviour
    {
        #region Methods

        public virtual BaseParticleElement SpawnFollowParticle(Transform parent, BaseParticleElement particlePrefab, Vector2 scale, Transform follow, Vector2 offset)
        {
            if (particlePrefab != null)
            {
                if (parent == null)
                {
                    parent = this.transform;
                }

                GameObject go = GameObject.Instantiate(particlePrefab.gameObject, parent);
                if (go.TryGetComponent(out BaseParticleElement element))
                {
                    if (scale != Vector2.zero)
                    {
                        element.transform.SetLocalScaleXY(scale);
                    }

                    // This local offset is replaced in Init by the follow target's position plus
                    // offset when follow is not null; with a null follow it stays relative to the
                    // parent.
                    element.transform.SetLocalPosXY(offset);
                    element.Init(follow, offset);
                    return element;
                }
            }

            return null;
        }

        public virtual BaseParticleElement SpawnStaticParticle(Transform parent, BaseParticleElement particlePrefab, Vector2 scale, Vector2 pos)
        {
            if (particlePrefab != null)
            {
                if (parent == null)
                {
                    parent = this.transform;
                }

                GameObject go = GameObject.Instantiate(particlePrefab.gameObject, parent);
                if (go.TryGetComponent(out BaseParticleElement element))
                {
                    if (scale != Vector2.zero)
                    {
                        element.transform.SetLocalScaleXY(scale);
                    }

                    // A world position, so the parent decides only the hierarchy and not the
                    // starting point.
                    element.transform.SetPosXY(pos);
                    element.Init(null, Vector2.zero);
                    return element;
                }
            }

            return null;
        }

        public virtual BaseParticleElement SpawnChildParticle(Transform parent, BaseParticleElement particlePrefab, Vector2 scale, Vector2 offset)
        {
            if (particlePrefab != null)
            {
                if (parent == null)
                {
                    parent = this.transform;
                }

                GameObject go = GameObject.Instantiate(particlePrefab.gameObject, parent);
                if (go.TryGetComponent(out BaseParticleElement element))
                {
                    if (scale != Vector2.zero)
                    {
                        element.transform.SetLocalScaleXY(scale);
                    }

                    // Local position: the effect sits at offset from the parent and moves with it,
                    // since Init gets no follow target.
                    element.transform.SetLocalPosXY(offset);
                    element.Init(null, Vector2.zero);
                    return element;
                }
            }

            return null;
        }

        public virtual void RemoveParticle(BaseParticleElement particleElement)
        {
            if (particleElement != null)
            {
                Destroy(particleElement.gameObject);
            }
        }

        public virtual void SetParticleSpeed(GameObject g, bool useUnscaledTime, float speed)
        {
            if (g != null)
            {
                foreach (var ps in g.GetComponentsInChildren<ParticleSystem>(true))
                {
                    // main returns a module struct whose setters write through to the system, so
                    // changing this local copy updates the system.
                    var main = ps.main;
                    // Unscaled time keeps the particles moving while the time scale is zero.
                    main.useUnscaledTime = useUnscaledTime;
                    main.simulationSpeed = speed;
                }
            }
        }

        #endregion
    }
}
