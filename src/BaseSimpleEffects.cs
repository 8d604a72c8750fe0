using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Runs one effect at a time on a 3D object. A count of 0 means it repeats forever. When an
    /// effect ends, the touched property is restored and the optional callback runs.
    /// </summary>
    public class BaseSimpleEffects : MonoBehaviour
    {
        public bool useScaledTime = true;


        public enum EffectType
        {
            fadeout, fadein, flash, pulse, spinX, spinY, spinZ, shake
        }

        public bool autoStart = false;
        public EffectType autoStartEffect;
        public int autoStartCount = 1;
        public float autoStartTime = 1;

        protected Vector3 originalAngle = Vector3.zero;
        protected Vector3 originalPos = Vector3.zero;
        protected Vector3 originalScale = Vector3.one;
        protected float originalAlpha = 1;

        protected int count = 0;
        protected bool infinite = false;
        protected bool first = false;
        protected float remainingTime = 0;
        protected float time = 0;
        protected Action endFunc = null;

        protected bool onEffect = false;
        protected EffectType effectType;

        protected bool posChange = false;
        protected bool alphaChange = false;
        protected bool angleChange = false;
        protected bool scaleChange = false;


        protected virtual void Start()
        {
            if (this.autoStart)
            {
                StartEffect(this.autoStartEffect, this.autoStartCount, this.autoStartTime);
            }
        }

        /// <summary>
        /// Reuses an existing component so that a second effect on the same object stops the first
        /// one and restores its state instead of stacking.
        /// </summary>
        public static BaseSimpleEffects StartEffect(GameObject g, EffectType type, int count, float time, Action endFunction= null)
        {
            if (!g.TryGetComponent<BaseSimpleEffects>(out BaseSimpleEffects sE))
            {
                sE = g.AddComponent<BaseSimpleEffects>();
            }
            sE.StartEffect(type, count, time, endFunction);
            return sE;
        }
        public virtual void StartEffect(EffectType type, int count, float time, Action endFunction = null)
        {
            // Stop has to run before SaveOriginal. Otherwise the snapshot would capture a
            // half-finished effect, such as a mid-spin angle, as the new baseline.
            this.Stop();
            this.SaveOriginal();
            this.onEffect = true;

            this.effectType = type;
            this.count = count;
            this.time = time;
            // A count of 0 turns on infinite mode. A negative count is not infinite and behaves
            // like a single run.
            this.infinite = count == 0;
            this.first = true;
            this.endFunc = endFunction;

            // Only the property an effect changes is restored on Stop; the flags are cleared first
            // so leftovers from the previous effect do not apply.
            alphaChange=posChange = scaleChange = angleChange = false;

            switch (this.effectType)
            {
                case EffectType.fadein:
                    alphaChange = true;
                    remainingTime = time;
                    // A fade-in starts from fully transparent. The original alpha saved just
                    // before this is restored if the fade is stopped early.
                    gameObject.SetMeshColorAlpha(0);
                    break;
                case EffectType.fadeout:
                    alphaChange = true;
                    remainingTime = time;

                    break;
                case EffectType.flash:
                    alphaChange = true;
                    // Flash and pulse split each cycle into two half-phases. With time 1, the
                    // object dims for 0.5 seconds, then recovers for 0.5 seconds.
                    remainingTime = time / 2;

                    break;
                case EffectType.pulse:
                    scaleChange = true;
                    remainingTime = time / 2;

                    break;
                case EffectType.shake:
                    posChange = true;

                    // Shake lasts count times time in total, so count 3 with time 0.2 shakes for
                    // 0.6 seconds. With count 0 it is infinite, and the remaining time starts at 0
                    // and never matters.
                    remainingTime = time * count;

                    break;
                case EffectType.spinX:
                    angleChange = true;
                    remainingTime = time;

                    break;
                case EffectType.spinY:
                    angleChange = true;
                    remainingTime = time;

                    break;
                case EffectType.spinZ:
                    angleChange = true;
                    remainingTime = time;

                    break;

                default:
                    break;
            }
        }

        protected virtual void Update()
        {
            if (onEffect)
            {
                float dt = useScaledTime?Time.deltaTime:Time.unscaledDeltaTime;

                this.remainingTime -= dt;
                switch (this.effectType)
                {
                    case EffectType.fadein:
                        if (this.remainingTime > 0)
                        {
                            // Alpha rises linearly, 1 / time per second, so it reaches full
                            // opacity when the timer runs out.
                            this.gameObject.SetMeshColorAlpha(this.gameObject.GetMeshColor().a + (dt * (1f / this.time)));
                        }
                        else 
                        {
                            // Overwriting the saved alpha before Stop makes the restore land on
                            // fully opaque, which ends the fade exactly visible.
                            this.originalAlpha = 1;
                            this.Stop();
                            this.endFunc?.Invoke();
                        }
                        break;
                    case EffectType.fadeout:
                        if (this.remainingTime > 0)
                        {
                            this.gameObject.SetMeshColorAlpha(this.gameObject.GetMeshColor().a - (dt * (this.originalAlpha / this.time)));
                        }
                        else
                        {
                            // A saved alpha of 0 makes the restore in Stop leave the object fully
                            // transparent, instead of snapping it back to where it started.
                            this.originalAlpha = 0;
                            this.Stop();
                            this.endFunc?.Invoke();
                        }
                        break;
                    case EffectType.flash:
                        
                        if (this.remainingTime <= 0)
                        {
                            if (this.first)
                            {
                                // The snap at each phase boundary absorbs the rounding drift from
                                // the per-frame steps. Only the recovery half-phase counts as a
                                // finished flash.
                                this.gameObject.SetMeshColorAlpha(this.originalAlpha / 2);
                            }
                            else
                            {
                                this.gameObject.SetMeshColorAlpha(this.originalAlpha);
                                this.count--;
                            }
                            if (this.count > 0 || this.infinite)
                            {
                                this.first = !this.first;
                                this.remainingTime = this.time / 2;
                            }
                            else
                            {
                                this.Stop();
                                this.endFunc?.Invoke();
                            }
                        } else 
                        {
                            // Moves half the original alpha per half-phase. With alpha 1 and time
                            // 1, that is 1 unit per second, down while first is true and up
                            // otherwise.
                            float t = dt * (this.originalAlpha / 2 / (this.time / 2));
                            this.gameObject.SetMeshColorAlpha(this.gameObject.GetMeshColor().a + (first ? -t : t));
                        
                        }
                        break;
                    case EffectType.pulse:
                        if (this.remainingTime <= 0)
                        {
                            if (this.first)
                            {
                                // A pulse grows to 9/8 of the original scale, then returns. The
                                // per-frame step in the else branch adds one eighth over each
                                // half-phase.
                                this.transform.SetLocalScale(this.originalScale * 9 / 8);
                            }
                            else
                            {
                                this.transform.SetLocalScale(this.originalScale);
                                this.count--;
                            }
                            if (this.count > 0 || this.infinite)
                            {
                                this.first = !this.first;
                                this.remainingTime = this.time / 2;
                            }
                            else
                            {
                                this.Stop();
                                this.endFunc?.Invoke();
                            }
                        }
                        else
                        {
                            Vector3 t = dt * (this.originalScale/8f / (this.time / 2));
                            this.transform.SetLocalScale(this.first ? t : -t, true);
                        }
                        break;
                    case EffectType.shake:
                        if (this.remainingTime > 0 || this.infinite) 
                        {
                            // Jitters all three axes by the same random amount within ±0.01 units
                            // around the world position saved at the start.
                            this.transform.SetPos(this.originalPos + Vector3.one * ((UnityEngine.Random.value * 0.02f) - 0.01f));
                        }
                        else
                        {
                            this.Stop();
                            this.endFunc?.Invoke();
                        }
                        break;
                    case EffectType.spinX:
                        if (this.remainingTime <= 0)
                        {
                            // At the end of each cycle the rotation resets to the saved angles, so
                            // each new cycle starts clean.
                            this.transform.SetLocalRotation(this.originalAngle);
                            this.count--;
                            if (this.count > 0 || this.infinite)
                            {
                                this.remainingTime = this.time;
                            }
                            else
                            {
                                this.Stop();
                                this.endFunc?.Invoke();
                            }
                        }
                        else
                        {
                            // The angle grows from 0 to 360 degrees over one cycle. It starts at
                            // 0, not at the saved X angle, while the other two axes stay fixed.
                            this.transform.SetLocalRotation((this.time - this.remainingTime) * 360 / this.time, this.originalAngle.y, this.originalAngle.z );
                        }
                        break;
                    case EffectType.spinY:
                        if (this.remainingTime <= 0)
                        {
                            this.transform.SetLocalRotation(this.originalAngle);
                            this.count--;
                            if (this.count > 0 || this.infinite)
                            {
                                this.remainingTime = this.time;
                            }
                            else
                            {
                                this.Stop();
                                this.endFunc?.Invoke();
                            }
                        }
                        else
                        {
                            this.transform.SetLocalRotation(this.originalAngle.x, (this.time - this.remainingTime) * 360 / this.time, this.originalAngle.z);
                        }
                        break;
                    case EffectType.spinZ:
                        if (this.remainingTime <= 0)
                        {
                            this.transform.SetLocalRotation(this.originalAngle);
                            this.count--;
                            if (this.count > 0 || this.infinite)
                            {
                                this.remainingTime = this.time;
                            }
                            else
                            {
                                this.Stop();
                                this.endFunc?.Invoke();
                            }
                        }
                        else
                        {
                            this.transform.SetLocalRotation(this.originalAngle.x, this.originalAngle.y, (this.time - this.remainingTime) * 360 / this.time);
                        }
                        break;


                    default:
                        break;
                }
            }

        }

        protected virtual void SaveOriginal()
        {
            // Multiplying by 1f only rebuilds the same vector; a Vector3 is a value type and is
            // already copied.
            this.originalAngle = 1f*this.transform.localEulerAngles;
            // The world position is captured, so the shake and its restore work in world space.
            this.originalPos = 1f*this.transform.position;
            this.originalScale = 1f * this.transform.localScale;
            this.originalAlpha = this.gameObject.GetMeshColor().a;

        }
        protected virtual void RestoreOriginal()
        {
            if (angleChange) this.transform.SetLocalRotation(this.originalAngle);
            if (posChange) this.transform.SetPos(this.originalPos);
            if (scaleChange) this.transform.SetLocalScale(this.originalScale);
            if (alphaChange) this.gameObject.SetMeshColorAlpha(this.originalAlpha);

        }

        /// <summary>
        /// Safe to call repeatedly; the restore runs only while an effect is active. Stop never
        /// invokes the callback.
        /// </summary>
        public virtual void Stop()
        {
            if (onEffect)
            {
                this.RestoreOriginal();
                this.onEffect = false;
            }
        }

    }
}
