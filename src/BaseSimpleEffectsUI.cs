/*
 * Runs one UI effect at a time on this object's RectTransform and CanvasGroup: fade in, fade out,
 * flash, pulse, spin or shake. StartEffect, called directly, from the static helper or from Start,
 * caches the references, stops and restores any running effect, snapshots the original values,
 * then sets the change flags and the first countdown for the chosen type. Each frame Update
 * subtracts the frame time from remainingTime and advances only the active type. When an effect
 * finishes, Stop writes back the flagged properties and then endFunc is invoked.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Clase padre para otros efectos visuales UI
    /// </summary>
    public class BaseSimpleEffectsUI : MonoBehaviour
    {
        //Enum de tipos de efecto
        public enum EffectUIType
        {
            fadeout,    //Difuminar
            fadein,     //Aparecer
            flash,      //Parpadeo
            pulse,      //Latido
            spin,       //Girar
            shake,      //Temblar
        }

        //Tiempo escalado o no
        public bool useScaledTime = false;

        //Si el efecto inicia automáticamente
        public bool autoStart = false;
        /// <summary>
        /// These three values are handed unchanged to StartEffect from Start when autoStart is set.
        /// </summary>
        public int autoStartCount = 1;
        public float autoStartTime = 1;
        public EffectUIType autoStartEffect = EffectUIType.fadeout;
        
        //Valores originales antes del efecto
        protected float originalAngle = 0;
        protected Vector2 originalPos = Vector2.zero;
        protected Vector2 originalScale = Vector2.one;
        /// <summary>
        /// SaveOriginal always sets this to 1, not to the current alpha; the fade branches
        /// overwrite it with the final alpha just before Stop, so the restore leaves that value in
        /// place.
        /// </summary>
        protected float originalAlpha = 0;

        //Propiedades del efecto
        protected int count = 0;
        protected bool infinite = false;
        /// <summary>
        /// In flash and pulse this marks the first half of a cycle (dimming or growing); the second
        /// half moves back toward the original.
        /// </summary>
        protected bool first = false;
        /// <summary>
        /// Counts down the current half cycle for flash and pulse, one full turn for spin, or the
        /// whole effect for the fades and shake.
        /// </summary>
        protected float remainingTime = 0;
        protected float time = 0;
        protected System.Action endFunc = null;
        protected bool onEffect = false;
        protected EffectUIType effectType = EffectUIType.fadeout;

        //Referencias
        protected RectTransform rectTransform;
        protected CanvasGroup canvasGroup;

        //Control de efecto
        protected bool posChange = false;
        protected bool alphaChange = false;
        protected bool angleChange = false;
        protected bool scaleChange = false;

        /// <summary>
        /// Inicialización del efecto
        /// </summary>
        protected void Init()
        {
            // References are looked up once and reused. Only a missing CanvasGroup is added, so
            // the alpha effects always have a target.
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
            if (canvasGroup == null)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }

        /// <summary>
        /// Inicia el efecto automáticamente
        /// </summary>
        protected void Start()
        {
            // With autoStart, the effect begins once when the component starts, using the
            // inspector values.
            if (autoStart)
            {
                StartEffect(autoStartEffect, autoStartCount, autoStartTime);
            }
        }

        /// <summary>
        /// Inicia un efecto, si el objeto no tiene el script asociado se le añade automáticamente
        /// </summary>
        /// <param name="g">Game objeto</param>
        /// <param name="type">Tipo de efecto</param>
        /// <param name="count">Cantidad de veces que se repite el efecto(si es 0 se repite para siempre)</param>
        /// <param name="time">Tiempo que dura el efecto(divide el tiempo automáticamente para repetir este en varias ocasiones </param>
        /// <param name="endFunction">Función a llamar al terminar el efecto</param>
        public static BaseSimpleEffectsUI StartEffect(GameObject g, EffectUIType type, int count, float time, System.Action endFunction = null)
        {
            BaseSimpleEffectsUI effect;
            // An existing component is reused, so starting a second effect on the same object
            // replaces the first.
            if (!g.TryGetComponent<BaseSimpleEffectsUI>(out effect))
            {
                effect = g.AddComponent<BaseSimpleEffectsUI>();
            }

            effect.StartEffect(type, count, time, endFunction);

            return effect;
        }

        /// <summary>
        /// Inicia un efecto, si el objeto no tiene el script asociado se le añade automáticamente
        /// </summary>
        /// <param name="g">Game objeto</param>
        /// <param name="type">Tipo de efecto</param>
        /// <param name="count">Cantidad de veces que se repite el efecto(si es 0 se repite para siempre)</param>
        /// <param name="time">Tiempo que dura el efecto(divide el tiempo automáticamente para repetir este en varias ocasiones </param>
        /// <param name="endFunction">Función a llamar al terminar el efecto</param>
        public virtual void StartEffect(EffectUIType type, int count, float time, System.Action endFunction = null)
        {
            // Order matters: Init must run before Stop because the restore uses the references,
            // and Stop must run before SaveOriginal so the snapshot holds restored values rather
            // than mid-effect ones. Stop still sees the previous effect's flags because they are
            // cleared only afterwards.
            Init();

            Stop();

            SaveOriginal();

            onEffect = true;
            effectType = type;
            this.count = count;
            this.time = time;
            // A count of 0 means the effect repeats until Stop is called.
            this.infinite = count == 0;
            first = true;
            endFunc = endFunction;

            alphaChange = posChange = scaleChange = angleChange = false;

            switch (effectType)
            {
                case EffectUIType.fadein:
                    alphaChange = true;
                    remainingTime = time;
                    // Fade in starts from fully transparent whatever the current alpha is.
                    canvasGroup.alpha = 0;
                    break;
                case EffectUIType.fadeout:
                    alphaChange = true;
                    remainingTime = time;
                    break;
                case EffectUIType.flash:
                    alphaChange = true;
                    // Each flash cycle is two halves of time / 2: dim to half alpha, then return.
                    // With time 1 and count 2 that is four halves of 0.5 s.
                    remainingTime = time / 2;
                    break;
                case EffectUIType.pulse:
                    scaleChange = true;
                    remainingTime = time / 2;
                    break;
                case EffectUIType.shake:
                    posChange = true;
                    // For shake, time is per repetition: time 0.5 with count 3 shakes for 1.5 s.
                    // With count 0 this is 0, and infinite alone keeps it running.
                    remainingTime = time * count;
                    break;
                case EffectUIType.spin:
                    angleChange = true;
                    // Spin makes one full turn per time, repeated count times.
                    remainingTime = time;
                    break;
            }
        }

        /// <summary>
        /// Actualización del efecto
        /// </summary>
        protected virtual void Update()
        {
            if (onEffect)
            {
                // With useScaledTime false (the default), effects keep running while the game's
                // time scale is 0.
                float tp = useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
                remainingTime -= tp;
                switch (effectType)
                {
                    case EffectUIType.fadein:
                        if (remainingTime > 0)
                        {
                            // Since originalAlpha is 1, alpha rises by 1/time per second. With
                            // time 2 it gains 0.5 each second.
                            canvasGroup.alpha += tp * (originalAlpha / time);
                        }
                        else
                        {
                            // Setting 1 here makes Stop's restore end exactly at full alpha
                            // instead of at the accumulated sum.
                            originalAlpha = 1;
                            Stop();
                            endFunc?.Invoke();
                        }
                        break;
                    case EffectUIType.fadeout:
                        if (remainingTime > 0)
                        {
                            // Falls at 1/time per second from whatever alpha the object had when
                            // the effect began.
                            canvasGroup.alpha -= (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * (originalAlpha / time);
                        }
                        else
                        {
                            // Setting 0 makes the restore leave the object fully transparent.
                            originalAlpha = 0;
                            Stop();
                            endFunc?.Invoke();
                        }
                        break;
                    case EffectUIType.flash:
                        // At each half-cycle boundary the alpha snaps to its exact target. The
                        // count drops only after the return half, so count counts full
                        // dim-and-return cycles.
                        if (remainingTime <= 0)
                        {
                            if (first)
                            {
                                canvasGroup.alpha = originalAlpha / 2;
                            }
                            else
                            {
                                canvasGroup.alpha = originalAlpha;
                                count--;
                            }

                            // When infinite, the cycles continue whatever value count reaches.
                            if (count > 0 || infinite)
                            {
                                first = !first;
                                remainingTime = time / 2;
                            }
                            else
                            {
                                Stop();
                                endFunc?.Invoke();
                            }
                        }
                        else
                        {
                            // The rate (originalAlpha/2)/(time/2) equals originalAlpha/time. With
                            // time 1, alpha changes at 1 per second, or 0.5 over each 0.5 s half.
                            float add = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * ((originalAlpha / 2) / (time / 2));
                            canvasGroup.alpha += first ? -add : add;
                        }
                        break;
                    case EffectUIType.pulse:
                        if (remainingTime <= 0)
                        {
                            if (first)
                            {
                                // The peak scale is 9/8 of the original on x and y, so 1 becomes
                                // 1.125. z is left untouched.
                                rectTransform.localScale = new Vector3(originalScale.x * (9f / 8f), originalScale.y * (9f / 8f), rectTransform.localScale.z);
                            }
                            else
                            {
                                rectTransform.localScale = new Vector3(originalScale.x, originalScale.y, rectTransform.localScale.z);
                                count--;
                            }

                            if (count > 0 || infinite)
                            {
                                first = !first;
                                remainingTime = time / 2;
                            }
                            else
                            {
                                Stop();
                                endFunc?.Invoke();
                            }
                        }
                        else
                        {
                            // Over time / 2 seconds the scale grows by originalScale/8, reaching
                            // the 9/8 peak; the second half shrinks it back.
                            Vector2 add = (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * ((originalScale / 8) / (time / 2));
                            rectTransform.localScale = new Vector3(rectTransform.localScale.x + (first ? add.x : -add.x), rectTransform.localScale.y + (first ? add.y : -add.y), rectTransform.localScale.z);
                        }
                        break;
                    case EffectUIType.shake:

                        // Each frame places the object at a fresh random offset of up to one unit
                        // on each axis from originalPos, so the jitter never drifts.
                        if (remainingTime > 0 || infinite)
                        {
                            rectTransform.anchoredPosition = new Vector3(originalPos.x + Random.value * 2 - 1, originalPos.y + Random.value * 2 - 1);
                        }
                        else
                        {
                            Stop();
                            endFunc?.Invoke();
                        }
                        break;
                    case EffectUIType.spin:
                        if (remainingTime <= 0)
                        {
                            // After each full turn the angle snaps back to the original, removing
                            // the rounding error accumulated over the turn.
                            rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, originalAngle);
                            count--;
                            if (count > 0 || infinite)
                            {
                                remainingTime = time;
                            }
                            else
                            {
                                Stop();
                                endFunc?.Invoke();
                            }
                        }
                        else
                        {
                            // Adds 360/time degrees per second to the current z angle. With time 2
                            // that is 180 degrees per second.
                            rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, this.transform.localEulerAngles.z + ((useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * 360 / time));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Guarda los valores originales
        /// </summary>
        protected virtual void SaveOriginal()
        {
            // Snapshot taken at the start of each effect. The alpha is stored as 1 whatever the
            // current alpha is.
            originalAngle = rectTransform.localEulerAngles.z;
            originalPos = 1 * rectTransform.anchoredPosition;
            originalScale = 1 * rectTransform.localScale;
            originalAlpha = 1;
        }

        /// <summary>
        /// Restaura los valores originales
        /// </summary>
        protected virtual void RestoreOriginal()
        {
            // Only the properties flagged by the current effect are written, so other changes made
            // to the object elsewhere stay.
            if (angleChange)
            {
                rectTransform.localEulerAngles = new Vector3(rectTransform.localEulerAngles.x, rectTransform.localEulerAngles.y, originalAngle);
            }
            if (posChange)
            {
                rectTransform.anchoredPosition = new Vector3(originalPos.x, originalPos.y);
            }
            if (scaleChange)
            {
                rectTransform.localScale = new Vector3(originalScale.x, originalScale.y, rectTransform.localScale.z);
            }
            if (alphaChange)
            {
                canvasGroup.alpha = originalAlpha;
            }
        }

        /// <summary>
        /// Detener efecto
        /// </summary>
        public virtual void Stop()
        {
            // Stop does nothing if no effect is running and never invokes endFunc; only the
            // finishing branches in Update call it.
            if (onEffect)
            {
                RestoreOriginal();

                onEffect = false;
            }
        }
    }
}
