/*
 * Projectile that flies from a source unit to a target unit in half a turn of battle time, then
 * damages enemies around the target's tile and destroys itself. Init works out the speed from the
 * distance, plays the start sound and attaches particle effects scaled to battle speed. Update
 * moves it each frame. If the source, target or battle is null in Init or in any later frame, the
 * projectile is destroyed without dealing damage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class ExpeditionBattleProjectile : MonoBehaviour {
        [Header("Effects")]
        [SerializeField] ParticleElement startEffectPrefab;
        [SerializeField] ParticleElement endEffectPrefab;
        [SerializeField] ParticleElement travelEffectPrefab;

        [Header("Audio")]
        [SerializeField] List<BaseAudioElement> startAudio;
        [SerializeField] List<BaseAudioElement> endAudio;

        ExpeditionBattle battle;
        ExpeditionBattleUnit source;
        ExpeditionBattleUnit target;
        float speed;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        public void Init(ExpeditionBattle battle, ExpeditionBattleUnit source, ExpeditionBattleUnit target) {
            this.source = source;
            this.battle = battle;
            this.target = target;

            if (target != null && source != null && battle != null) {
                // For example, a distance of 3 with turnTotalTime 0.3 gives 3 / 0.15 = 20 units
                // per second. The projectile then arrives after 0.15 seconds of battle time, well
                // before the 0.4 gap between turns.
                speed = Vector2.Distance(source.transform.position, target.transform.position) / (battle.turnTotalTime * 0.5f);
                Hub.audioLogic.PlaySoundOnUI(startAudio.GetRandomElement());

                transform.SetPosXY(source.transform.GetPosXY());

                if (travelEffectPrefab != null) {
                    // The travel effect follows this projectile. The start effect follows the
                    // source and the end effect follows the target.
                    GameObject effect = Hub.particlesLogic.SpawnFollowParticle(battle.battleParticles.transform, travelEffectPrefab, false,   transform).gameObject;
                    Hub.particlesLogic.SetParticleSpeed(effect, true, Hub.BattleSpeedFactor);
                }

                if (startEffectPrefab != null) {
                    GameObject effect = Hub.particlesLogic.SpawnFollowParticle(battle.battleParticles.transform, startEffectPrefab, false, source.transform).gameObject;
                    Hub.particlesLogic.SetParticleSpeed(effect, true, Hub.BattleSpeedFactor);
                }
            } else {
                Destroy(gameObject);
            }
        }

        private void Update() {
            if (target != null && source != null && battle != null) {
                transform.SetPosXY(Vector2.MoveTowards(transform.position, target.transform.position, speed * Hub.BattleDeltaTime));

                // MoveTowards never overshoots, so this 0.01 threshold is always reached while the
                // target stays put.
                if (Vector2.Distance(transform.position, target.transform.position) < 0.01f) {
                    if (endEffectPrefab != null) {
                        GameObject effect = Hub.particlesLogic.SpawnFollowParticle(battle.battleParticles.transform, endEffectPrefab, false, target.transform).gameObject;
                        Hub.particlesLogic.SetParticleSpeed(effect, true, Hub.BattleSpeedFactor);
                    }

                    ExpeditionBattleTile currentTile = target.currentTile;
                    int splash = source.unitData.currentStats.splash;
                    // Splash is a square radius in tiles: 1 hits the 3x3 block around the target
                    // and 0 hits only the target's tile. Each unit whose friendly flag differs
                    // from the source's takes the full power, with no falloff.
                    for (int x = -splash; x <= splash; x++) {
                        for (int y = -splash; y <= splash; y++) {
                            ExpeditionBattleTile tile = battle.battleGrid.GetTile(currentTile.pos.x + x, currentTile.pos.y + y);
                            if (tile != null && tile.currentUnit != null && tile.currentUnit.battleUnitSpec.friendly != source.battleUnitSpec.friendly) {
                                tile.currentUnit.TakeDamage(source.unitData.currentStats.power);
                            }

                        }
                    }

                    Hub.audioLogic.PlaySoundOnUI(endAudio.GetRandomElement());

                    // The projectile is destroyed right after the hit, so its damage is applied
                    // only once.
                    Destroy(gameObject);
                }
            } else {
                Destroy(gameObject);
            }
        }
    }
}
