using System.Collections;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// One pooled effect source of the sound manager and the element it is playing.
    /// </summary>
    public class BaseEffectAudioSource : MonoBehaviour
    {
        public AudioSource audioSource;
        public BaseAudioElement audioElement;
        public bool fadingOut;

        public virtual void FadeOut()
        {
            StartCoroutine(FadeOutSound());
        }

        /// <summary>
        /// Ramps the volume to 0 in unscaled time (0.2 s, as the music fades), then stops; the
        /// manager skips the source while fadingOut holds.
        /// </summary>
        protected virtual IEnumerator FadeOutSound()
        {
            fadingOut = true;
            float startVolume = audioSource.volume;
            float factor = 1f;
            while (audioSource.isPlaying && factor > 0f)
            {
                factor -= Time.unscaledDeltaTime * 5f;
                audioSource.volume = Mathf.Clamp01(factor * startVolume);
                yield return null;
            }
            audioSource.volume = 0f;
            audioSource.Stop();
            fadingOut = false;
        }
    }
}
