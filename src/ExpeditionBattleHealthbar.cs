/*
 * Shows a unit's health bar only while health is a fraction strictly between 0 and 1, with the
 * bar's width scaled by that fraction. It also spawns floating damage numbers under the particles
 * root, at the bar's position.
 */
using UnityEngine;

namespace Game {
    public class ExpeditionBattleHealthbar : MonoBehaviour {
        [SerializeField] GameObject frontPivot;
        [SerializeField] SpriteRenderer frontSpriteRenderer;
        [SerializeField] ExpeditionBattleDamageText damageTextPrefab;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        public void Init(Color color) {
            frontSpriteRenderer.color = color;
        }

        public void Show(bool show, float health) {
            // Full (1) and empty (0) health both hide the bar. A value of 0.25 scales the front
            // pivot to a quarter width.
            if (show && health > 0 && health < 1) {
                gameObject.SetActive(true);
                frontPivot.transform.SetLocalScaleX(health);
            } else {
                gameObject.SetActive(false);
            }
        }

        public void SpawnDamageText(Color color, float damage) {
            ExpeditionBattleDamageText text = Instantiate(damageTextPrefab, Hub.particlesLogic.transform);
            text.transform.SetPosXY(transform.GetPosXY());
            text.Init(color, damage);
        }
    }
}
