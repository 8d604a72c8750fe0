/*
 * An egg unit that stays in place on a tile. Its sprite follows its health fraction. An egg
 * created with spawnRobber counts up to the configured egg time, spawns robber units at its
 * position, then kills itself. Kill clears the tile's egg reference, and when no other egg remains
 * in the cave, a notification is completed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game
{
    public class UnitEgg : Unit
    {
        [SerializeField]
        private SpriteRenderer spriteRenderer = default;
        [SerializeField]
        private Sprite healthySprite = default;
        [SerializeField]
        private Sprite damagedSprite = default;
        [SerializeField]
        private Sprite veryDamageSprite = default;

        /// <summary>
        /// The tile this egg sits on. Kill writes back to it, so Init must run first.
        /// </summary>
        private Tile tile;
        private float spawnTime = 0;
        private bool spawnRobber = false;

        //Properties
        private LevelHub Hub => LevelHub.Instance;

        public void Init(Tile tile, bool spawnRobber = false)
        {
            this.tile = tile;
            this.spawnRobber = spawnRobber;
        }

        public override void UpdateUnit()
        {
            base.UpdateUnit();

            // Only robber-spawning eggs advance this timer, which runs once. spawnRobber is
            // cleared before Kill so it cannot fire again.
            if (spawnRobber)
            {
                spawnTime += Hub.DeltaTime;
                if (spawnTime > Hub.configLevel.enemyParams.robber_eggTime)
                {
                    List<UnitSpec> robberSpecs = new List<UnitSpec>();
                    foreach (UnitSpec unitSpec in Hub.configRegionPack.robber_specs)
                    {
                        // Only robber specs that neither spawn eggs nor destroy walls are
                        // candidates. If none qualify, nothing spawns, but the egg still dies.
                        if (!unitSpec.spawnEggs && !unitSpec.destroyWalls)
                        {
                            robberSpecs.Add(unitSpec);
                        }
                    }

                    if (robberSpecs.Count > 0)
                    {
                        for (int i = 0; i < Hub.configLevel.enemyParams.robber_eggCount; i++)
                        {
                            Unit robber = Hub.unitsLogic.SpawnUnit(tile.data.cave, robberSpecs.GetRandomElement(),
                                Hub.elementalTypeSpecs.forest, transform.position);
                            // Each robber is given a random heist spawn position of the egg's cave
                            // as its spawnPos.
                            robber.data.spawnPos = data.cave.heistSpawnPos.GetRandomElement().GetPosXY();
                        }
                    }

                    spawnRobber = false;
                    Kill(true);
                }
            }

            // The sprite is chosen from health over max health. For example, 80 of 100 gives 0.8,
            // which shows the damaged sprite, and 50 of 100 shows the very damaged sprite.
            float percent = data.health / data.currentStats.health;
            spriteRenderer.sprite =  percent >= 1
                ? healthySprite
                : percent >= 2f / 3 ? damagedSprite : veryDamageSprite;
            
        }

        /// <summary>
        /// Left empty so the egg never picks a movement target.
        /// </summary>
        public override void UpdateTarget()
        {
            // Egg doesn't need to update its movement
        }

        /// <summary>
        /// Clears the tile's egg before the base kill and marks the cave for an update.
        /// </summary>
        public override void Kill(bool playSound = false)
        {
            tile.data.egg = null;
            tile.UpdateTile();

            data.cave.shouldUpdateCave = true;

            base.Kill(playSound);
        }


        /// <summary>
        /// Counts the UnitEgg entries still in the cave's unit list. One or none completes the
        /// notification before the base kill step runs.
        /// </summary>
        protected override void KillInvoke()
        {
            int heartTumorCount = 0;
            foreach (Unit unit in data.cave.data.units)
            {
                if (unit is UnitEgg)
                {
                    heartTumorCount++;
                }
            }
            if (heartTumorCount <= 1)
            {
                Hub.State.CompleteNotification(Hub.notificationSpecs.forest_egg);
            }

            base.KillInvoke();
        }
    }
}
