/*
 * Serializable stat block for a battle unit. Projectiles read splash as a radius in tiles.
 */
using UnityEngine;

namespace Game {
    [System.Serializable]
    public class ExpeditionBattleStats {
        public float health;
        public float power;
        public float defense;
        public float speed;
        public int range;
        public int splash;
    }
}
