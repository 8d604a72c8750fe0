/*
 * Asset that describes one kind of battle unit: the side it fights on, the prefab spawned for it,
 * the projectile it fires, its hit and death audio lists, and nine sprites.
 * ExpeditionBattleUnit.LookAt chooses among these sprites for eight facings plus death.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ExpeditionBattleUnitSpec", menuName = "Spec/Level/Expeditions/BattleUnits/Single")]
    public class ExpeditionBattleUnitSpec : BaseSpec
    {
        [Header("Misc")]
        public bool friendly;
        public ExpeditionBattleUnit unitPrefab;

        [Header("Sprites")]
        public Sprite downSprite;
        public Sprite downRightSprite;
        public Sprite rightSprite;
        public Sprite upRightSprite;
        public Sprite upSprite;
        public Sprite upLeftSprite;
        public Sprite leftSprite;
        public Sprite downLeftSprite;
        public Sprite deadSprite;

        [Header("Audio")]
        public List<BaseAudioElement> hitAudio;
        public List<BaseAudioElement> dieAudio;

        [Header("Projectile")]
        public ExpeditionBattleProjectile projectilePrefab;
    }
}
