/*
 * Plays one music track and a pool of sound effects, and drives the global listener volume. Music
 * uses a single AudioSource, reused from this GameObject or added in Awake, and changes clips
 * through coroutines that fade out and in over about 0.2 seconds each. Effects play on pooled
 * BaseEffectAudioSource children that are created on demand. PlaySound caps how many effects play
 * at once, overall and per group, and makes room by fading out the lowest-priority one. Update
 * eases AudioListener.volume toward the master volume using unscaled time, so the ramp continues
 * while Time.timeScale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public abstract class BaseSoundManager : BasePersistentSingleton<SoundManager>
    {
        /// <summary>
        /// Cap on effects that count as playing. Once it is reached, a new sound is refused unless
        /// some playing sound has a priority at or below its own.
        /// </summary>
        protected int maxConcurrentEffects = 5;
        /// <summary>
        /// Cap on simultaneously playing effects that share one group value.
        /// </summary>
        protected int maxGroupEffects = 2;
        protected bool masterEnabled = true;
        protected float masterVolume = 1f;
        protected float soundVolume = 1f;
        protected float musicVolume = 1f;
        /// <summary>
        /// Volume actually applied to the AudioListener. Update moves it toward masterVolume, or
        /// toward zero while master is disabled, by the frame's unscaled delta.
        /// </summary>
        protected float realMasterVolume = 0f;
        protected AudioSource musicAudioSource;
        protected BaseAudioElement musicAudioElement;
        protected List<BaseEffectAudioSource> effectsAudioSources;

        protected override void Awake()
        {
            base.Awake();
            musicAudioSource = GetComponent<AudioSource>();
            effectsAudioSources = new List<BaseEffectAudioSource>();
            if (musicAudioSource == null)
            {
                musicAudioSource = gameObject.AddComponent<AudioSource>();
            }
        }

        protected virtual void Update()
        {
            if (masterEnabled)
            {
                // Moves about 1.0 per real second, so going from silent to full volume takes
                // roughly one second.
                if (realMasterVolume < masterVolume)
                    realMasterVolume += Time.unscaledDeltaTime;
                else if (realMasterVolume > masterVolume)
                    realMasterVolume -= Time.unscaledDeltaTime;
            }
            else
            {
                if (realMasterVolume > 0f)
                    realMasterVolume -= Time.unscaledDeltaTime;
            }
            // The clamp keeps any overshoot from the step within the listener's 0 to 1 range.
            realMasterVolume = Mathf.Clamp(realMasterVolume, 0f, 1f);
            AudioListener.volume = realMasterVolume;
        }

        /// <summary>
        /// Without immediate, only the flag changes and Update ramps the volume. With immediate,
        /// the listener jumps to the target within this call.
        /// </summary>
        public virtual void EnableMaster(bool enable, bool immediate = false)
        {
            masterEnabled = enable;
            if (immediate)
            {
                if (enable)
                {
                    realMasterVolume = masterVolume;
                    AudioListener.volume = masterVolume;
                }
                else
                {
                    realMasterVolume = 0f;
                    AudioListener.volume = 0f;
                }
            }
        }

        public virtual bool IsMasterEnabled()
        {
            return masterEnabled;
        }

        public virtual void SetMusicVolume(float volume)
        {
            musicVolume = Mathf.Clamp01(volume);
            if (musicAudioSource != null)
            {
                // Effective music volume is the element's own volume times the music setting, for
                // example 0.8 × 0.5 = 0.4. With no current element the source is silenced.
                musicAudioSource.volume = musicAudioElement != null ? musicAudioElement.volume * musicVolume : 0f;
            }
        }

        public virtual float GetMusicVolume()
        {
            return musicVolume;
        }

        public virtual void SetSoundVolume(float volume)
        {
            soundVolume = Mathf.Clamp01(volume);

            // Updates effects that are already playing, so the change is heard at once; new
            // effects read soundVolume when they start.
            foreach (BaseEffectAudioSource a in effectsAudioSources)
            {
                if (a != null && a.audioSource != null)
                {
                    a.audioSource.volume = a.audioElement != null ? a.audioElement.volume * soundVolume : 0f;
                }
            }
        }

        public virtual float GetSoundVolume()
        {
            return soundVolume;
        }

        public virtual void PlayMusic(BaseAudioElement audioElement, bool immediate = false)
        {
            if (audioElement != null && audioElement.audioClip != null)
            {
                // Requesting the track that is already playing does nothing, so repeated calls do
                // not restart it.
                if (musicAudioSource.clip != audioElement.audioClip || !musicAudioSource.isPlaying)
                {
                    // Cancels any fade in progress so that two fades never drive the source
                    // together. This also stops every other coroutine on this component.
                    StopAllCoroutines();
                    musicAudioElement = audioElement;
                    if (immediate)
                    {
                        musicAudioSource.clip = audioElement.audioClip;
                        musicAudioSource.loop = audioElement.loop;
                        musicAudioSource.volume = audioElement.volume * musicVolume;
                        musicAudioSource.Play();
                    }
                    else
                    {
                        // A playing track fades out before the new one fades in; if nothing is
                        // playing, the new track just fades in.
                        if (musicAudioSource.isPlaying)
                            StartCoroutine("ChangeMusic", audioElement);
                        else
                            StartCoroutine("FadeInMusic", audioElement);
                    }
                }
            }
        }

        protected virtual IEnumerator FadeOutMusic()
        {
            float factor = 1f;
            while (musicAudioSource.isPlaying && factor > 0f)
            {
                // The factor falls by 5 per real second, so the fade lasts about 0.2 seconds. The
                // loop ends early if the source stops.
                factor -= Time.unscaledDeltaTime * 5f;
                float currentVolume = musicAudioElement != null ? musicAudioElement.volume : 0f;
                musicAudioSource.volume = Mathf.Clamp01(factor * currentVolume * musicVolume);
                yield return null;
            }
            musicAudioSource.volume = 0f;
            musicAudioSource.Stop();
            // Clearing the element makes SetMusicVolume keep the source silent until new music
            // starts.
            musicAudioElement = null;
        }

        protected virtual IEnumerator ChangeMusic(BaseAudioElement newMusic)
        {
            // Yielding the started coroutine waits for the whole fade-out before the fade-in
            // begins.
            yield return StartCoroutine("FadeOutMusic");
            yield return StartCoroutine("FadeInMusic", newMusic);
        }

        protected virtual IEnumerator FadeInMusic(BaseAudioElement newMusic)
        {
            musicAudioElement = newMusic;
            musicAudioSource.clip = newMusic.audioClip;
            musicAudioSource.loop = newMusic.loop;
            musicAudioSource.Play();
            // Playback starts at zero volume and the loop below raises it over about 0.2 seconds.
            musicAudioSource.volume = 0f;
            float factor = 0f;
            while (musicAudioSource.isPlaying && factor < 1f)
            {
                factor += Time.unscaledDeltaTime * 5f;
                float currentVolume = musicAudioElement != null ? musicAudioElement.volume : 0f;
                musicAudioSource.volume = Mathf.Clamp01(factor * currentVolume * musicVolume);
                yield return null;
            }
            // Sets the exact target at the end, since the last loop step may stop short of it or
            // be clamped.
            musicAudioSource.volume = newMusic.volume * musicVolume;
        }

        public virtual void StopMusic(bool immediate = false)
        {
            // Also cancels a fade-in that is still running, so it cannot raise the volume again
            // after the stop.
            StopAllCoroutines();
            if (immediate)
            {
                musicAudioSource.Stop();
                musicAudioElement = null;
            }
            else
            {
                StartCoroutine("FadeOutMusic");
            }
        }

        public virtual void PlaySound(BaseAudioElement audioElement)
        {
            // Silent or clipless elements are ignored, as is any element whose CanPlay returns
            // false. SaveTime is called on the element after every successful start.
            if (audioElement != null && audioElement.audioClip != null && audioElement.volume > 0 && audioElement.CanPlay())
            {
                BaseEffectAudioSource es = null;
                int minPlayingPriority = int.MaxValue;
                int minPlayingGroupPriority = int.MaxValue;
                int numPlaying = 0;
                int numGroupPlaying = 0;
                // Only sources that are playing and not fading out are counted. Minimum priorities
                // are taken over all such sources and over those in the new sound's group.
                foreach (BaseEffectAudioSource a in effectsAudioSources)
                {
                    if (a.audioSource.isPlaying && !a.fadingOut)
                    {
                        numPlaying++;
                        minPlayingPriority = Mathf.Min(minPlayingPriority, a.audioElement.priority);
                        if (a.audioElement.group == audioElement.group)
                        {
                            numGroupPlaying++;
                            minPlayingGroupPriority = Mathf.Min(minPlayingGroupPriority, a.audioElement.priority);
                        }
                    }
                }

                // Higher priority numbers win: a full group makes room only when its lowest
                // priority is at or below the new sound's. For example, if the group holds
                // priorities 1 and 3 and a priority-2 sound arrives, the priority-1 sound fades
                // out. If this check fails, the overall limit is still tried below.
                if (numGroupPlaying >= maxGroupEffects && minPlayingGroupPriority <= audioElement.priority)
                {
                    // When several sounds share that lowest priority, the one furthest along in
                    // playback fades first.
                    List<BaseEffectAudioSource> orderedGroupEffectsAudioSources = GetGroupAudioSources(audioElement.group);
                    foreach (BaseEffectAudioSource a in orderedGroupEffectsAudioSources)
                    {
                        if (a.audioSource.isPlaying && !a.fadingOut && a.audioElement.priority == minPlayingGroupPriority)
                        {
                            a.FadeOut();
                            // The fading source no longer counts toward the total, so the new
                            // sound may start below while the old one is still fading.
                            numPlaying--;
                            break;
                        }
                    }
                }
                else if (numPlaying >= maxConcurrentEffects && minPlayingPriority <= audioElement.priority)
                {
                    List<BaseEffectAudioSource> orderedEffectsAudioSources = GetOrderedAudioSources();
                    foreach (BaseEffectAudioSource a in orderedEffectsAudioSources)
                    {
                        if (a.audioSource.isPlaying && !a.fadingOut && a.audioElement.priority == minPlayingPriority)
                        {
                            a.FadeOut();
                            numPlaying--;
                            break;
                        }
                    }
                }
                
                // numPlaying is still at the limit here only when nothing could be faded, and in
                // that case the sound is skipped.
                if (numPlaying < maxConcurrentEffects)
                {
                    // Reuses the first pooled source that is not playing. A new child source is
                    // created only when every pooled source is busy, so the pool never shrinks.
                    foreach (BaseEffectAudioSource a in effectsAudioSources)
                    {
                        if (!a.audioSource.isPlaying)
                        {
                            es = a;
                            break;
                        }
                    }
                    if (es == null)
                    {
                        GameObject go = new GameObject("EffectAudioSource");
                        go.transform.SetParent(transform);
                        es = go.AddComponent<BaseEffectAudioSource>();
                        AudioSource audio = go.AddComponent<AudioSource>();
                        es.audioSource = audio;
                        effectsAudioSources.Add(es);
                    }
                    if (es != null)
                    {
                        // Stopping first resets a reused source before its clip is swapped.
                        es.audioSource.Stop();
                        es.audioElement = audioElement;
                        es.audioSource.volume = audioElement.volume * soundVolume;
                        es.audioSource.loop = audioElement.loop;
                        es.audioSource.clip = audioElement.audioClip;
                        es.audioSource.Play();
                        audioElement.SaveTime();
                    }
                }
            }
        }

        /// <summary>
        /// Each pass picks the remaining source with the greatest playback time, so the list runs
        /// from furthest along to least far along. The list is rebuilt on every call, with work
        /// quadratic in the pool size.
        /// </summary>
        protected virtual List<BaseEffectAudioSource> GetOrderedAudioSources()
        {
            List<BaseEffectAudioSource> ret = new List<BaseEffectAudioSource>();
            for (int i = 0; i < effectsAudioSources.Count; i++)
            {
                BaseEffectAudioSource smallestTime = null;
                foreach (BaseEffectAudioSource a in effectsAudioSources)
                {
                    if (!ret.Contains(a))
                    {
                        if (smallestTime == null || a.audioSource.time > smallestTime.audioSource.time)
                        {
                            smallestTime = a;
                        }
                    }
                }
                ret.Add(smallestTime);
            }
            return ret;
        }

        /// <summary>
        /// Uses the same ordering as GetOrderedAudioSources, but only picks sources whose current
        /// element has the given group.
        /// </summary>
        protected virtual List<BaseEffectAudioSource> GetGroupAudioSources(int group)
        {
            List<BaseEffectAudioSource> ret = new List<BaseEffectAudioSource>();
            for (int i = 0; i < effectsAudioSources.Count; i++)
            {
                BaseEffectAudioSource smallestTime = null;
                foreach (BaseEffectAudioSource a in effectsAudioSources)
                {
                    if (a.audioElement.group == group && !ret.Contains(a))
                    {
                        if (smallestTime == null || a.audioSource.time > smallestTime.audioSource.time)
                        {
                            smallestTime = a;
                        }
                    }
                }
                ret.Add(smallestTime);
            }
            return ret;
        }

        /// <summary>
        /// Stops every effect source whose clip matches, so all instances of the clip end, not only
        /// the latest.
        /// </summary>
        public virtual void StopSound(BaseAudioElement audioElement)
        {
            if (audioElement != null && audioElement.audioClip != null)
            {
                foreach (BaseEffectAudioSource a in effectsAudioSources)
                {
                    if (a.audioSource.clip == audioElement.audioClip && a.audioSource.isPlaying)
                    {
                        a.audioSource.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Stops effects only; music is left to StopMusic.
        /// </summary>
        public virtual void StopAllSounds()
        {
            foreach (BaseEffectAudioSource a in effectsAudioSources)
            {
                if (a.audioSource.isPlaying)
                {
                    a.audioSource.Stop();
                }
            }
        }

        /// <summary>
        /// Matches by clip, so it is true if any source plays the same clip, even when that clip
        /// came from a different element.
        /// </summary>
        public virtual bool IsPlayingSound(BaseAudioElement audioElement)
        {
            if (audioElement != null && audioElement.audioClip != null)
            {
                foreach (BaseEffectAudioSource a in effectsAudioSources)
                {
                    if (a.audioSource.clip == audioElement.audioClip && a.audioSource.isPlaying)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
