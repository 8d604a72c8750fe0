using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SoundTests : Scene
    {
        [Fact]
        public void ASixthEffectPastTheFiveSourceLimitFadesOutTheOldestOfTheLowestPriority()
        {
            var sounds = Enumerable.Range(0, 6).Select(i =>
            {
                var e = ScriptableObject.CreateInstance<BaseAudioElement>();
                e.audioClip = new AudioClip();
                e.group = i;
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
            Assert.Equal(5, sources.Count(s => s.audioSource.isPlaying));
        }
    }
}
