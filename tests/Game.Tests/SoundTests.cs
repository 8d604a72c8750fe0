/*
 * Checks the sound manager: the menu music's AudioSource follows the music volume setting, a
 * button click plays the click effect, and a sixth effect beyond five sources fades out the oldest
 * lowest-priority one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SoundTests : Scene
    {
        [Fact]
        public void TheMenuMusicPlaysAtTheMusicVolumeAndAClickPlaysAnEffect()
        {
            var music = SoundManager.Instance.GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Equal(0.5f, music.volume, 3);
            // A click of the test before is past the click's half a second between plays.
            Wait(0.6f);
            Press("Options");
            Press("MusicDown");
            // One MusicDown lowers the volume from 0.5 to 0.4.
            Assert.Equal(0.4f, music.volume, 3);
            Assert.Contains(SoundManager.Instance.GetComponentsInChildren<BaseEffectAudioSource>(), e => e.audioSource.isPlaying && e.audioElement == MainMenuHub.Instance.configMainMenu.ui_click);
        }

        [Fact]
        public void ASixthEffectPastTheFiveSourceLimitFadesOutTheOldestOfTheLowestPriority()
        {
            var sounds = Enumerable.Range(0, 6).Select(i =>
            {
                var e = ScriptableObject.CreateInstance<BaseAudioElement>();
                // Each clip is 441000 samples at 44100 Hz, 10 s long, so no sound ends during the
                // test.
                e.audioClip = AudioClip.Create("blank", 441000, 1, 44100, false);
                e.group = i;
                // Only sounds[1] has priority 0, and every sound has its own group with no minimum
                // gap.
                e.priority = i == 1 ? 0 : 1;
                e.minTimeBetween = 0f;
                return e;
            }).ToList();
            foreach (var e in sounds)
            {
                SoundManager.Instance.PlaySound(e);
                EngineLoop.Step(0.1f);
            }
            var sources = SoundManager.Instance.GetComponentsInChildren<BaseEffectAudioSource>();
            var faded = sources.Single(s => s.audioElement == sounds[1]);
            Assert.True(faded.fadingOut);
            Wait(0.5f);
            Assert.False(faded.audioSource.isPlaying);
            // Half a second later the faded source has stopped, and the other five are still
            // playing.
            Assert.Equal(5, sources.Count(s => s.audioSource.isPlaying));
        }
    }
}
