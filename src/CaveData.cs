/*
 * Serializable state of one cave: status flags, its areas, structures, doors and mines, tile grid,
 * zoom anchors, key objects, units, environment lists and timers. Two private indexes map a
 * resource spec to containers, and a private list holds the resources the cave produces; all three
 * are reached only through the methods below. Container adds skip null arguments, duplicates and
 * containers that cannot be grabbed. Getters return the stored list for a known key, so a caller
 * that removes from it edits the index; an unknown key gets a new empty list that is not stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class CaveData
    {
        //Status
        public bool caveEntered = false;
        public bool hasBuilt = false;
        /// <summary>
        /// CavesLogic unlocks connected caves only when this is set on an EXPLORED cave, and counts
        /// it toward progress.
        /// </summary>
        public bool hasBeaconFilled = false;
        public bool hasDoorOpened = false;
        /// <summary>
        /// CavesLogic compares this with LOCKED when unlocking and with EXPLORED for its cross-cave
        /// queries.
        /// </summary>
        public CaveStatus status;
        public bool addedWorkers = false;
        //Start
        public List<Area> areas;
        public List<Structure> structures = new List<Structure>();
        public List<ForgeMarker> forgeMarkers = new List<ForgeMarker>();
        public List<Door> doors = new List<Door>();
        public List<Mine> mines = new List<Mine>();
        //Tiles
        public Vector2Int tileMapSize = Vector2Int.zero;
        public Tile[,] caveTiles;
        //Zooms
        public Vector2 centerZoomPos = Vector2.zero;
        public Vector2 centerHighZoomPos = Vector2.zero;
        public Vector2 centerLowZoomPos = Vector2.zero;
        public Vector2 siegeZoomPos = Vector2.zero;
        //Important
        public Portal portal;
        public Tile portalTile;
        public Beacon beacon;
        public Tile beaconTile;
        public Reactor reactor;
        public Reactor darkReactor;
        public SiegeSpawn siegeSpawn;
        public AssaultMarker assaultMarker;
        //Order
        public int currentOrderCount;
        //Units
        public List<Unit> units;
        //Grid
        private Dictionary<ResourceSpec, List<ResourceContainer>> containersWithResource = new Dictionary<ResourceSpec, List<ResourceContainer>>();
        /// <summary>
        /// Second container index keyed by resource. Unlike the first, it can be emptied all at
        /// once with ClearContainersForResource.
        /// </summary>
        private Dictionary<ResourceSpec, List<ResourceContainer>> containersForResource = new Dictionary<ResourceSpec, List<ResourceContainer>>();
        /// <summary>
        /// CavesLogic.UpdateProducingResources clears this for explored friendly caves, then adds
        /// to it until no cave reports a change.
        /// </summary>
        private List<ResourceSpec> producingResource = new List<ResourceSpec>();
        //Environment
        public List<Tile> tilesWithDebris = new List<Tile>();
        public List<StructureBullet> bullets = new List<StructureBullet>();
        public List<TileLava> lavaTiles = new List<TileLava>();
        //Timers
        public float discoveredTime;
        public float nextHeistTime;
        public float nextSiegeTime;
        public float nextLavaTime;
        public float nextMiniHeistTime;
        public float nextMiniSiegeTime;

        //Resource Containers
        public void AddToContainersWithResource(ResourceSpec resourceSpec, ResourceContainer container)
        {
            // The duplicate check reads through the getter, so a missing key costs a throwaway
            // list, and Contains makes each add linear in the list length.
            if (resourceSpec != null && container != null && container.canBeGrabbed && !GetContainersWithResource(resourceSpec).Contains(container))
            {
                if (!containersWithResource.ContainsKey(resourceSpec))
                {
                    containersWithResource.Add(resourceSpec, new List<ResourceContainer>());
                }
                containersWithResource[resourceSpec].Add(container);
            }
        }

        public List<ResourceContainer> GetContainersWithResource(ResourceSpec resourceSpec)
        {
            if (!containersWithResource.ContainsKey(resourceSpec))
            {
                return new List<ResourceContainer>();
            }
            return containersWithResource[resourceSpec];
        }

        public void ClearContainersForResource()
        {
            containersForResource.Clear();
        }

        //Resource Containers
        public void AddToContainersForResource(ResourceSpec resourceSpec, ResourceContainer container)
        {
            if (resourceSpec != null && container != null && container.canBeGrabbed && !GetContainersForResource(resourceSpec).Contains(container))
            {
                if (!containersForResource.ContainsKey(resourceSpec))
                {
                    containersForResource.Add(resourceSpec, new List<ResourceContainer>());
                }
                containersForResource[resourceSpec].Add(container);
            }
        }

        public List<ResourceContainer> GetContainersForResource(ResourceSpec resourceSpec)
        {
            if (!containersForResource.ContainsKey(resourceSpec))
            {
                return new List<ResourceContainer>();
            }
            return containersForResource[resourceSpec];
        }

        /// <summary>
        /// Returns the dictionary field itself, so changes made through it alter this cave's index.
        /// </summary>
        public Dictionary<ResourceSpec, List<ResourceContainer>> GetAllTilesWithResource()
        {
            return containersWithResource;
        }

        //Producing
        public void ClearProducingResource()
        {
            producingResource.Clear();
        }

        public bool IsProducingResource(ResourceSpec resourceSpec)
        {
            return producingResource.Contains(resourceSpec);
        }

        public bool AddProducingResource(ResourceSpec resourceSpec)
        {
            if (!producingResource.Contains(resourceSpec))
            {
                producingResource.Add(resourceSpec);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if at least one spec was new. With {A} already present, [A, B] adds B and
        /// returns true, and [B, B] adds B only once because Contains sees the first add.
        /// </summary>
        public bool AddProducingResource(List<ResourceSpec> resourceSpecs)
        {
            bool hasChange = false;
            foreach (ResourceSpec resourceSpec in resourceSpecs)
            {
                if (!producingResource.Contains(resourceSpec))
                {
                    producingResource.Add(resourceSpec);
                    hasChange = true;
                }
            }
            return hasChange;
        }
    }
}
