/*
 * Projectile flying from one duel unit to another. Init places it at the source and sets a speed
 * so that it arrives in a quarter of the duel's attackTime, then plays start audio and spawns the
 * travel and start particles. Update steps it toward the target using duel time; on arrival it
 * spawns the end effect, deals the source's power as damage, plays the end audio and destroys
 * itself. If the duel or either unit is missing, it is destroyed without dealing damage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ExpeditionDuelProjectile : MonoBehaviour
    {
        private LevelHub Hub => LevelHub.Instance;

        [Header("Effects")]
        [SerializeField]
        private ParticleElement startEffectPrefab;
        [SerializeField]
        private ParticleElement endEffectPrefab;
        [SerializeField]
        private ParticleElement travelEffectPrefab;

        [Header("Audio")]
        [SerializeField]
        private List<BaseAudioElement> startAudio;
        [SerializeField]
        private List<BaseAudioElement> endAudio;

        private ExpeditionDuel duel;
        private  ExpeditionDuelUnit source;
        private ExpeditionDuelUnit target;
        private float speed;

        /// <summary>
        /// Speed is distance divided by a quarter of attackTime: units 2 apart with attackTime 1
        /// give 2 / 0.25 = 8 units per second, so the flight takes 0.25 duel seconds.
        /// </summary>
        public void Init(ExpeditionDuel duel, ExpeditionDuelUnit source, ExpeditionDuelUnit target)
        {
            this.source = source;
            this.duel = duel;
            this.target = target;

            if (target != null && source != null && duel != null)
            {
                speed = Vector2.Distance(source.transform.position, target.transform.position) / (duel.attackTime * 0.25f);

                // Audio
                Hub.audioLogic.PlaySoundOnUI(startAudio.GetRandomElement());

                // Effect travel
                transform.SetPosXY(source.transform.GetPosXY(), false);
                // The travel effect follows this projectile's transform, so it must be spawned
                // after the position has been set to the source.
                if (travelEffectPrefab != null)
                {
                    GameObject travelEffect = Hub.particlesLogic.SpawnFollowParticle(duel.duelParticles.transform, travelEffectPrefab, false, transform, Vector2.zero).gameObject;
                    Hub.particlesLogic.SetParticleSpeed(travelEffect, true, Hub.DuelSpeedFactor);
                }

                // Effect start
                if (startEffectPrefab != null)
                {
                    GameObject startEffect = Hub.particlesLogic.SpawnFollowParticle(duel.duelParticles.transform, startEffectPrefab, false, source.transform, Vector2.zero).gameObject;
                    Hub.particlesLogic.SetParticleSpeed(startEffect, true, Hub.DuelSpeedFactor);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Movement uses Hub.DuelDeltaTime rather than frame time, so flight speed follows the
        /// duel's speed factor. If the target or source disappears mid-flight, the projectile is
        /// removed and no damage is dealt.
        /// </summary>
        private void Update()
        {
            if (target != null && source != null && duel != null)
            {
                transform.SetPosXY(Vector2.MoveTowards(transform.position, target.transform.position, speed * Hub.DuelDeltaTime), false);
                // Arrival is a 0.01-unit proximity check; MoveTowards never overshoots, so the
                // projectile ends exactly on the target once it is within a step.
                if (Vector2.Distance(transform.position, target.transform.position) < 0.01)
                {
                    // Effect end
                    if (endEffectPrefab != null)
                    {
                        GameObject endEffect = Hub.particlesLogic.SpawnFollowParticle(duel.duelParticles.transform, endEffectPrefab, false, target.transform, Vector2.zero).gameObject;
                        Hub.particlesLogic.SetParticleSpeed(endEffect, true, Hub.DuelSpeedFactor);
                    }

                    // Effect damage
                    target.TakeDamage(source.unitData.currentStats.power);

                    // Audio
                    Hub.audioLogic.PlaySoundOnUI(endAudio.GetRandomElement());

                    // Destroy projectile
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
