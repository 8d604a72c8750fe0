/*
 * A homing turret projectile. Turret.Shoot creates it, registers it in cave.data.bullets and calls
 * Init with the target and power. Each Move turns it toward the target's hit point and steps
 * toward it. On arrival it hits the target and, if splash is set, nearby units, and then
 * KillBullet stops the trail, unregisters the bullet and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class TurretBullet : StructureBullet
    {
        [SerializeField]
        private TurretSpec turretSpec = default;

        [SerializeField]
        private ParticleElement shootEffectPrefab = default;
        [SerializeField]
        private ParticleElement hitEffectPrefab = default;
        [SerializeField]
        private ParticleElement trailEffectPrefab = default;

        //Properties
        private LevelHub Hub => LevelHub.Instance;

        private Cave cave;
        private Unit target;
        /// <summary>
        /// A multiplier from the firing turret, applied to bullet_damage for both hits and burn.
        /// </summary>
        private float power;
        private Vector2 scale = Vector2.one;
        private ParticleElement trailEffect = default;

        /// <summary>
        /// Scales the bullet to the tile size, plays the muzzle effect and shot sound, and attaches
        /// a trail that follows this transform until KillBullet stops it.
        /// </summary>
        public void Init(Unit target, Cave cave, float power)
        {
            this.target = target;
            this.cave = cave;
            this.power = power;

            scale = Hub.configLevel.distanceParams.TileScale;
            transform.SetLocalScaleXY(scale);

            Hub.particlesLogic.SpawnStaticParticle(null, shootEffectPrefab, true, transform.position);
            Hub.audioLogic.PlaySoundOnCave(turretSpec.shootAudio, cave, transform.position);
            trailEffect = Hub.particlesLogic.SpawnFollowParticle(null, trailEffectPrefab, true, transform, Vector2.zero);
        }

        /// <summary>
        /// A null target ends the bullet at once without a hit.
        /// </summary>
        public override void Move()
        {
            if (target != null)
            {
                Vector2 targetPos = target.hitPosition.position - transform.position;
                // The -90 offset points the bullet's art toward the target, the opposite of the
                // turret pivot's +90.
                float angle = Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg - 90;
                transform.SetLocalRotationZ(angle);

                // MoveTowards does not overshoot, so the bullet closes in until it is within 0.1
                // of the hit point.
                transform.position = Vector3.MoveTowards(transform.position, target.hitPosition.position,
                    Hub.DeltaTime * turretSpec.bullet_speed);

                if (Vector2.Distance(transform.position, target.hitPosition.position) < 0.1f)
                {
                    Hub.particlesLogic.SpawnFollowParticle(null, hitEffectPrefab, true, target.hitPosition, Vector2.zero);
                    Hub.audioLogic.PlaySoundOnCave(turretSpec.hitAudio, cave, transform.position);

                    // Direct hit
                    HitTarget(true, target);

                    // Splash hit
                    if (turretSpec.bullet_splashRange > 0)
                    {
                        // Measures from the target's transform, not its hit point. The radius is
                        // splash range in tiles times tile width. Iterating backwards lets the
                        // loop tolerate units leaving the list while being hit.
                        for (int i = cave.data.units.Count - 1; i >= 0; i--)
                        {
                            Unit u = cave.data.units[i];
                            if (u != target)
                            {
                                if (Vector2.Distance(target.transform.position, u.transform.position) < turretSpec.bullet_splashRange * Hub.configLevel.distanceParams.tileSize.x)
                                {
                                    HitTarget(false, u);
                                }
                            }
                        }
                    }

                    KillBullet();
                }
            }
            else
            {
                KillBullet();
            }
        }

        /// <summary>
        /// Direct and splash hits deal the same damage and differ only in the flag passed to
        /// TakeDamage. Every unit hit also gets burn, freeze, knockback and dark from the spec.
        /// </summary>
        private void HitTarget(bool directHit, Unit unit)
        {
            if (directHit)
            {
                unit.TakeDamage(power * turretSpec.bullet_damage, turretSpec.bullet_elementalTypeSpec, true);
            }
            else
            {
                unit.TakeDamage(power * turretSpec.bullet_damage, turretSpec.bullet_elementalTypeSpec, false);
            }

            unit.Burn(turretSpec.bullet_damage * power, turretSpec.bullet_burnTime);
            unit.Freeze(turretSpec.bullet_frostTime);
            unit.Knockback(turretSpec.bullet_knockback);
            unit.ApplyDark(turretSpec.bullet_darkTime);
        }

        private void KillBullet()
        {
            if (trailEffect != null)
            {
                trailEffect.Stop();
            }

            cave.data.bullets.Remove(this);
            Destroy(gameObject);
        }
    }
}
