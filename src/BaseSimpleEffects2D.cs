/*
 * Plays one timed visual effect at a time on its own GameObject: fades, flashes and pulses of
 * alpha or scale, a spin and a shake. StartEffect first stops and restores any running effect,
 * then records the transform and alpha, marks which properties the new effect touches and primes
 * the timer. Update advances the effect each frame on scaled or unscaled time. At the natural end
 * it calls Stop, which writes back only the touched properties, and then invokes the end callback.
 * A count of 0 repeats flash, pulse, spin or shake until Stop is called.
 */
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 2D variant that works on the SpriteRenderer's alpha and on the XY plane of position and
    /// scale. Spin rotates only about Z.
    /// </summary>
    public class BaseSimpleEffects2D : MonoBehaviour
    {
        /// <summary>
        /// When false, effects run on unscaled time and keep going while the time scale is 0.
        /// </summary>
        public bool useScaledTime = true;




        public enum EffectType
        {
            fadeout, fadein, flash, pulse, spin, shake
        }
        /// <summary>
        /// These are read only in Start, to begin autoStartEffect with this count and time.
        /// </summary>
        public bool autoStart = false;
        public EffectType autoStartEffect;
        public int autoStartCount = 1;
        public float autoStartTime = 1;

        private SpriteRenderer spriteRenderer;
        /// <summary>
        /// SaveOriginal takes this snapshot. Fadein and fadeout overwrite originalAlpha at their
        /// end, so the restore writes 1 or 0.
        /// </summary>
        protected float originalAngle = 0;
        protected Vector2 originalPos = Vector2.zero;
        protected Vector2 originalScale = Vector2.one;
        protected float originalAlpha = 1;


        /// <summary>
        /// Cycles left for flash, pulse and spin, and the multiplier of the shake's length.
        /// </summary>
        protected int count = 0;
        /// <summary>
        /// Set when count is 0. It keeps repeating effects going past their count.
        /// </summary>
        protected bool infinite = false;
        /// <summary>
        /// For flash and pulse, true during the first half of a cycle (dimming or growing) and
        /// false in the second.
        /// </summary>
        protected bool first = false;
        /// <summary>
        /// Seconds left in the current half, cycle or whole effect, lowered by each Update.
        /// </summary>
        protected float remainingTime = 0;
        /// <summary>
        /// Length of one cycle in seconds.
        /// </summary>
        protected float time = 0;
        /// <summary>
        /// Invoked once at the natural end, after Stop has restored the object. Calling Stop
        /// directly skips it.
        /// </summary>
        protected Action endFunc = null;

        /// <summary>
        /// Update and Stop do nothing while this is false.
        /// </summary>
        protected bool onEffect = false;
        protected EffectType effectType;

        /// <summary>
        /// Which properties the current effect changes. RestoreOriginal writes back only these.
        /// </summary>
        protected bool posChange = false;
        protected bool alphaChange = false;
        protected bool angleChange = false;
        protected bool scaleChange = false;



        /// <summary>
        /// Finds the renderer lazily, on the first StartEffect, so effects can be started before
        /// Awake or Start has run. Without a SpriteRenderer, all alpha effects do nothing, but
        /// their timing still runs.
        /// </summary>
        protected void Init()
        {
            if (this.spriteRenderer == null)
            {
                this.spriteRenderer = this.GetComponent<SpriteRenderer>();
            }
        }

        /// <summary>
        /// autoStart begins its effect once, on Start.
        /// </summary>
        protected virtual void Start()
        {
            if (this.autoStart)
            {
                StartEffect(this.autoStartEffect, this.autoStartCount, this.autoStartTime);
            }
        }

        /// <summary>
        /// Reuses a BaseSimpleEffects2D already on g or adds one, then starts the effect and
        /// returns the component. Starting again on the same object replaces the running effect.
        /// </summary>
        public static BaseSimpleEffects2D StartEffect(GameObject g, EffectType type, int count, float time, Action endFunction = null)
        {
            if (!g.TryGetComponent<BaseSimpleEffects2D>(out BaseSimpleEffects2D sE))
            {
                sE = g.AddComponent<BaseSimpleEffects2D>();
            }
            sE.StartEffect(type, count, time, endFunction);
            return sE;
        }
        public virtual void StartEffect(EffectType type, int count, float time, Action endFunction = null)
        {
            // Init has to run before SaveOriginal. Otherwise the first snapshot would see no
            // renderer and record an alpha of 1.
            Init();
            // Stop runs before the snapshot and before the flags are cleared. A running effect is
            // therefore undone with its own flags, and the new snapshot sees the restored object,
            // not a mid-effect one.
            this.Stop();
            this.SaveOriginal();
            this.onEffect = true;

            this.effectType = type;
            this.count = count;
            this.time = time;
            // A count of 0 makes repeating effects infinite; fadein and fadeout ignore count.
            this.infinite = count == 0;
            this.first = true;
            this.endFunc = endFunction;

            alphaChange=posChange = scaleChange = angleChange = false;

            switch (this.effectType)
            {
                case EffectType.fadein:
                    alphaChange = true;
                    remainingTime = time;
                    // Fade in always starts from alpha 0, whatever alpha the sprite had.
                    if (this.spriteRenderer != null) this.spriteRenderer.color = this.spriteRenderer.color.ColorSwapA(0);
                    break;
                case EffectType.fadeout:
                    alphaChange = true;
                    remainingTime = time;

                    break;
                case EffectType.flash:
                    alphaChange = true;
                    // Flash and pulse run in halves of time / 2, so one full cycle lasts time.
                    remainingTime = time / 2;

                    break;
                case EffectType.pulse:
                    scaleChange = true;
                    remainingTime = time / 2;

                    break;
                case EffectType.shake:
                    posChange = true;

                    // Shake lasts time × count: time 0.5 and count 3 give 1.5 seconds. With count
                    // 0 this is 0, but the infinite flag keeps it shaking.
                    remainingTime = time * count;

                    break;
                case EffectType.spin:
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
                float dt = useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

                // The timer drops before the switch, so the frame that crosses zero goes straight
                // to the end branch without applying its step.
                this.remainingTime -= dt;
                switch (this.effectType)
                {
                    case EffectType.fadein:
                        if (this.remainingTime > 0)
                        {
                            // Alpha rises by dt / time per frame: with time 2 and a 0.02 s frame,
                            // it rises by 0.01.
                            if (spriteRenderer != null) this.spriteRenderer.color = this.spriteRenderer.color.ColorSwapA(this.spriteRenderer.color.a + (dt * (1f / this.time)));
                        }
                        else
                        {
                            // originalAlpha is set to 1 so the restore in Stop leaves the sprite
                            // fully opaque, wherever the stepping stopped.
                            this.originalAlpha = 1;
                            this.Stop();
                            this.endFunc?.Invoke();
                        }
                        break;
                    case EffectType.fadeout:
                        if (this.remainingTime > 0)
                        {
                            // The rate is originalAlpha / time, so the fade nears 0 after time
                            // seconds: alpha 0.8 over 2 seconds drops 0.4 per second.
                            if (spriteRenderer != null) this.spriteRenderer.color = this.spriteRenderer.color.ColorSwapA(this.spriteRenderer.color.a - (dt * (this.originalAlpha / this.time)));
                        }
                        else
                        {
                            // With originalAlpha at 0, the restore leaves the sprite fully
                            // transparent.
                            this.originalAlpha = 0;
                            this.Stop();
                            this.endFunc?.Invoke();
                        }
                        break;
                    case EffectType.flash:

                        if (this.remainingTime <= 0)
                        {
                            // The end of the first half snaps to half the saved alpha. The end of
                            // the second half snaps back and uses up one cycle.
                            if (this.first)
                            {

                                if (spriteRenderer != null) this.spriteRenderer.color = this.spriteRenderer.color.ColorSwapA(this.originalAlpha / 2);
                            }
                            else
                            {

                                if (spriteRenderer != null) this.spriteRenderer.color = this.spriteRenderer.color.ColorSwapA(this.originalAlpha);
                                this.count--;
                            }
                            if (this.count > 0 || this.infinite)
                            {
                                // Another half starts while cycles remain or the effect is
                                // infinite.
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
                            // The alpha moves by half the saved alpha over one half: a saved alpha
                            // of 1 and a time of 1 give 1 per second, down in the first half and
                            // up in the second.
                            float t = dt * (this.originalAlpha / 2 / (this.time / 2));
                            if (spriteRenderer != null) this.spriteRenderer.color = this.spriteRenderer.color.ColorSwapA(this.spriteRenderer.color.a + (first ? -t : t));

                        }
                        break;
                    case EffectType.pulse:
                        if (this.remainingTime <= 0)
                        {
                            if (this.first)
                            {
                                // Pulse peaks at 9/8 of the saved scale at the end of the first
                                // half, then returns to the saved scale and uses up one cycle.
                                this.transform.SetLocalScaleXY(this.originalScale * 9 / 8);
                            }
                            else
                            {
                                this.transform.SetLocalScaleXY(this.originalScale);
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
                            // The step covers an eighth of the saved scale over time / 2. Scale 1
                            // and time 0.5 give 0.5 per second, reaching 1.125 after 0.25 s. The
                            // scale grows in the first half and shrinks in the second.
                            Vector2 t = dt * (this.originalScale / 8f / (this.time / 2));
                            this.transform.SetLocalScaleXY(this.first ? t : -t, true);
                        }
                        break;
                    case EffectType.shake:
                        if (this.remainingTime > 0 || this.infinite)
                        {
                            // Each frame takes a fresh offset between -0.01 and 0.01 from the
                            // saved position, the same on X and Y. Because the offset is never
                            // added to the last one, the shake does not drift.
                            this.transform.SetPosXY(this.originalPos + Vector2.one * ((UnityEngine.Random.value * 0.02f) - 0.01f));
                        }
                        else
                        {
                            this.Stop();
                            this.endFunc?.Invoke();
                        }
                        break;
                    case EffectType.spin:
                        if (this.remainingTime <= 0)
                        {
                            // Each turn ends by snapping to the saved angle and using up one
                            // cycle.
                            this.transform.SetLocalRotationZ(this.originalAngle);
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
                            // Spin advances from the current Z angle by 360 / time degrees per
                            // second, relative and not absolute. Each cycle still resets to the
                            // saved angle when it ends.
                            this.transform.SetLocalRotationZ(this.transform.localEulerAngles.z + (dt * 360 / this.time));
                        }
                        break;


                    default:
                        break;
                }
            }

        }

        protected virtual void SaveOriginal()
        {
            // Angle and scale are read in local terms, but position is read in world terms.
            this.originalAngle = this.transform.localEulerAngles.z;
            // Only X and Y are stored. The restore and the shake keep the object's current Z.
            this.originalPos = 1f * this.transform.position;
            this.originalScale = 1f * this.transform.localScale;
            // With no renderer, 1 is used as the saved alpha.
            this.originalAlpha = spriteRenderer != null ? this.spriteRenderer.color.a : 1;

        }
        /// <summary>
        /// Each property is written back only if the current effect's flag for it is set.
        /// </summary>
        protected virtual void RestoreOriginal()
        {
            // The restore writes the saved Z angle and zeroes the X and Y angles.
            if (angleChange) this.transform.localEulerAngles = new Vector3(0, 0, this.originalAngle);
            if (posChange) this.transform.SetPosXY(this.originalPos);
            if (scaleChange) this.transform.SetLocalScaleXY(this.originalScale);
            if (alphaChange && spriteRenderer != null) this.spriteRenderer.color = this.spriteRenderer.color.ColorSwapA(this.originalAlpha);

        }

        public virtual void Stop()
        {
            // Does nothing when no effect is running, and it never invokes endFunc.
            if (onEffect)
            {
                this.RestoreOriginal();
                this.onEffect = false;
            }
        }

    }
}
