/*
 * Moves a reactor cannon shot along x, damages each siege unit it passes once, and removes itself
 * beyond its range. Reactor.Shoot instantiates it, adds it to the cave's bullet list and calls
 * Init with the direction and power. Move then steps it forward. KillBullet fades the trail and
 * unregisters the bullet before destroying it.
 */
namespace Game {

    using System.Collections.Generic;

    using UnityEngine;
    
    public class ReactorBullet : StructureBullet {
        
        /// <summary>
        /// The bullet's own spec, set on the prefab, supplies its speed, range, damage, element and
        /// sounds.
        /// </summary>
        [SerializeField] private ReactorSpec reactorSpec = null;
        [SerializeField] private ParticleElement shootEffectPrefab = null;
        [SerializeField] private ParticleElement hitEffectPrefab = null;
        [SerializeField] private ParticleElement trailEffectPrefab = null;
        
        private Cave cave;
        
        private Vector2 startPos = Vector2.zero;
        private Vector2 scale = Vector2.one;
        /// <summary>
        /// Units already struck, so each unit takes damage from this bullet only once, even while
        /// the bullet stays past it.
        /// </summary>
        private List<Unit> damagedUnits = new();
        private float power = 0f;
        private int direction = 0;
        
        /// <summary>
        /// Trail that follows the bullet; KillBullet fades it if it has a fade component and stops
        /// it otherwise.
        /// </summary>
        private ParticleElement trailEffect;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        
        public void Init(int direction, Cave cave, float power) {
            this.cave = cave;
            this.direction = direction;
            this.power = power;

            scale = Hub.configLevel.distanceParams.TileScale;
            transform.SetLocalScaleXY(scale);

            startPos = transform.position;
            Hub.particlesLogic.SpawnStaticParticle(null, shootEffectPrefab, true, transform.position);
            Hub.audioLogic.PlaySoundOnCave(reactorSpec.shootAudio, cave, transform.position);
            trailEffect = Hub.particlesLogic.SpawnFollowParticle(null, trailEffectPrefab, true, transform, Vector2.zero);
        }

        public override void Move() {
            // Range is measured from the start position, in tiles times the tile width.
            if (Vector2.Distance(transform.position, startPos) <= reactorSpec.bullet_range * Hub.configLevel.distanceParams.tileSize.x) {
                transform.SetPosX(direction * Hub.DeltaTime * reactorSpec.bullet_speed, true);

                // A copy, because a unit killed by the hit leaves the list at once.
                foreach (var unit in cave.data.units.ToArray()) {
                    if (unit.data.cave == cave && !unit.data.dead && unit.data.unitSpec.siege && !damagedUnits.Contains(unit)) {
                        // A hit happens when the unit's hit position lies between the start x and
                        // the current x in the travel direction. With direction -1, a start of 10
                        // and a unit at 7, the hit lands on the first step that takes the bullet
                        // below 7. Only x is compared.
                        if ((direction > 0 && startPos.x <= unit.hitPosition.transform.position.x && transform.position.x > unit.hitPosition.transform.position.x) || 
                            (direction < 0 && startPos.x >= unit.hitPosition.transform.position.x && transform.position.x < unit.hitPosition.transform.position.x)) {
                            
                            damagedUnits.Add(unit);
                            Hub.particlesLogic.SpawnStaticParticle(null, hitEffectPrefab, true, transform.GetPosXY());
                            Hub.audioLogic.PlaySoundOnCave(reactorSpec.hitAudio, cave, transform.position);
                            HitTarget(unit);
                        }
                    }
                }
            } else {
                KillBullet();
            }
        }

        private void HitTarget(Unit unit) {
            // Damage is power times bullet_damage, so 1.2 × 50 gives 60.
            unit.TakeDamage(power * reactorSpec.bullet_damage, reactorSpec.bullet_elementalTypeSpec, true);
        }

        private void KillBullet() {
            if (trailEffect != null) {
                if (trailEffect.TryGetComponent(out BaseParticleFade particleFade)) {
                    particleFade.FadeOut();
                } else {
                    trailEffect.Stop();
                }
            }

            // The bullet leaves the cave list before its object is destroyed.
            cave.data.bullets.Remove(this);
            Destroy(gameObject);
        }
    }
}
