/*
 * Asset describing one duel action: icon and label for display, timing, type and damage factor,
 * plus the projectile prefab that ExpeditionDuelUnit spawns when it attacks.
 */
using System;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ExpeditionDuelActionSpec", menuName = "Spec/Level/Expeditions/DuelActions/Single")]
    public class ExpeditionDuelActionSpec : BaseSpec
    {
        [Header("Misc")]
        public Sprite icon;
        public Translation labelTran;

        [Header("Values")]
        public float timePosition;
        public ExpeditionDuelActionType actionType;
        public float damageFactor;

        [Header("Projectile")]
        public ExpeditionDuelProjectile projectilePrefab;
    }
}
