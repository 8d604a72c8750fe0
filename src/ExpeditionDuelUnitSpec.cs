/*
 * Asset describing a duel unit's look and behaviour: which side it fights on, alive and dead
 * sprites, hit and death audio, and its list of duel actions. ExpeditionDuelUnit reaches it
 * through the weapon spec.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ExpeditionDuelUnitSpec", menuName = "Spec/Level/Expeditions/DuelUnits/Single")]
    public class ExpeditionDuelUnitSpec : BaseSpec
    {
        [Header("Misc")]
        public bool friendly;

        [Header("Sprites")]
        public Sprite aliveSprite;
        public Sprite deadSprite;

        [Header("Audio")]
        public List<BaseAudioElement> hitAudio;
        public List<BaseAudioElement> dieAudio;

        [Header("Actions")]
        public List<ExpeditionDuelActionSpec> actions;
    }
}
