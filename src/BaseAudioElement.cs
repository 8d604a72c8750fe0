/*
 * Describes one sound as an asset: its clip, loop and volume, priority and group values, and a
 * cooldown that CanPlay checks against the unscaled time SaveTime last stored.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "BaseAudioElement", menuName = "Audio/BaseSingle")]
    public class BaseAudioElement : ScriptableObject
    {
        [Header("AudioClip")]
        public AudioClip audioClip;
        public bool loop;
        public float volume = 1f;

        [Header("Settings")]
        public int priority;
        public int group;
        public float minTimeBetween = 0.5f;
        protected float playedLast;

        /// <summary>
        /// Play is allowed once more than minTimeBetween has passed since playedLast; e.g. saved at
        /// 10.0 with 0.5, it opens after 10.5. A stored time later than the clock also allows it,
        /// and with playedLast at 0 it stays false until the clock passes minTimeBetween.
        /// </summary>
        public virtual bool CanPlay()
        {
            return (playedLast > Time.unscaledTime) || (playedLast + minTimeBetween < Time.unscaledTime);
        }

        public virtual void SaveTime()
        {
            playedLast = Time.unscaledTime;
        }
    }
}
