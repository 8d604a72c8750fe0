/*
 * Timed lava on one tile. Init registers the component in the cave's lava list and draws random
 * spread and stop timers. UpdateLava counts both timers down by the hub's frame delta. Each spread
 * may ignite side tiles. Stopping unregisters and destroys the component, then flags the cave and
 * all workers for an update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Game
{
    public class TileLava : MonoBehaviour
    {
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        
        [HideInInspector] public Tile tile;
        
        private float stopTime;
        private float spreadTime;
        
        /// <summary>
        /// The number of spreads this tile has done, capped by maxExpands. Neighbours are started
        /// with maxExpands - 1, so the budget passed on shrinks with each step away from the
        /// source.
        /// </summary>
        private int expanded;
        private int maxExpands;

        public void Init(Tile tile, int maxExpands)
        {
            this.tile = tile;
            this.maxExpands = maxExpands;
            spreadTime = Hub.configLevel.lavaParams.spreadTime.GetRandom();
            stopTime = Hub.configLevel.lavaParams.stopTime.GetRandom();
            
            tile.data.cave.data.lavaTiles.Add(this);
        }
        
        public void UpdateLava()
        {
            spreadTime -= Hub.DeltaTime;
            if (spreadTime <= 0)
            {
                // The spread timer restarts with a fresh random interval, so spreading repeats
                // until the expansion cap is reached.
                spreadTime = Hub.configLevel.lavaParams.spreadTime.GetRandom();
                SpreadLava();
            }

            stopTime -= Hub.DeltaTime;
            if (stopTime <= 0)
            {
                StopLava();
            }
        }

        public void SpreadLava()
        {
            if (expanded < maxExpands)
            {
                expanded++;
                foreach (var side in tile.GetSideTiles())
                {
                    // Each side tile rolls on its own. For example, with a spreadProbability of
                    // 0.5 and four sides, two neighbours ignite per spread on average.
                    if (Random.value < Hub.configLevel.lavaParams.spreadProbability)
                    {
                        side.StartLava(maxExpands - 1);
                    }
                }
            }
        }

        public void StopLava()
        {
            // Unregistering comes before Destroy, so the cave's lava list no longer holds the
            // component being destroyed.
            tile.data.cave.data.lavaTiles.Remove(this);
            tile.data.lava = null;
            Destroy(gameObject);
            tile.data.cave.shouldUpdateCave = true;
            Hub.UpdateQueue.allWorkers = true;
        }
    }
}
