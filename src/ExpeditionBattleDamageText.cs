/*
 * Floating damage number. Its size grows with the hit, it rises each frame by battle delta time,
 * and it destroys itself after 0.6 seconds of battle time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
    public class ExpeditionBattleDamageText : MonoBehaviour {
        [SerializeField] Vector2 scale = Vector2.one;
        [SerializeField] TextMeshPro textMesh;

        float time = 0;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        public void Init(Color color, float damage) {
            textMesh.sortingOrder = Hub.configLevel.enemyParams.orderEnd + 1;
            // Scale grows with damage, so 50 damage gives 1.5 times the base scale.
            transform.SetLocalScale(scale * (1 + (damage / 100f)));
            textMesh.color = color;
            // Damage is rounded down for display, so 12.9 shows as 12.
            textMesh.SetText(Mathf.FloorToInt(damage).ToString());
            time = 0.6f;
        }

        private void Update() {
            if (time >= 0) {
                time -= Hub.BattleDeltaTime;
                transform.SetLocalPosY(Hub.BattleDeltaTime * scale.y, true);
            } else {
                Destroy(gameObject);
            }
        }
    }
}
