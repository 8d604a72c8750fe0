/*
 * Coordinates all caves of a level. It unlocks neighbours of finished caves, refreshes caves and
 * visibility, and gathers resource containers, construction tiles, debris and lava across caves.
 * Most queries start from GetExploredCaves(true), so a cave takes part only once its status is
 * EXPLORED and its spec is friendly. Several getters first remove stale entries from per-cave
 * lists, which edits those lists in place. It also turns random open tiles into debris or lava,
 * recomputes producing-resource sets until they stop changing, and writes progress flags to the
 * save data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CavesLogic : MonoBehaviour
    {
        //Props
        private LevelHub Hub { get { return LevelHub.Instance; } }
        public Cave firstCave;

        public List<Cave> caves = new List<Cave>();
        /// <summary>
        /// AssaultMarker makes its button interactable, and opens its panel, only when its own cave
        /// is this one. Init resets it to null.
        /// </summary>
        [HideInInspector]
        public Cave selectedCave;
        //Timer
        [HideInInspector]
        public int activeCavesCount;

        /// <summary>
        /// Tiles marked to build or demolish a wall. GetTilesWithConstruction drops a tile once
        /// neither flag is set.
        /// </summary>
        [HideInInspector]
        public List<Tile> tilesWithConstruction = new List<Tile>();

        //Logic

        public void Init()
        {
            // Raises three flags on the hub's update queue. Nothing is updated directly here.
            Hub.UpdateQueue.unlock = true;
            Hub.UpdateQueue.caves = true;
            Hub.UpdateQueue.visibility = true;
            selectedCave = null;

            foreach (Cave cave in caves)
            {
                cave.caveSpec.caveLayoutSpec.dataLayer.ToArray();
            }
        }

        public void UpdateCaves(bool allCaves)
        {
            // Makes producing resources recompute at most once per call, just before the first
            // cave that actually updates. With five caves where only the third is flagged, the
            // recompute runs once, right before that cave; with none flagged it never runs.
            bool updateResources = false;
            foreach (Cave cave in caves)
            {
                if (cave != null)
                {
                    // allCaves forces every non-null cave to update; otherwise only caves with
                    // shouldUpdateCave set are updated.
                    if (allCaves || cave.shouldUpdateCave)
                    {
                        if (!updateResources)
                        {
                            UpdateProducingResources();
                            updateResources = true;
                        }
                        cave.UpdateCave();
                    }
                }
            }
        }

        /// <summary>
        /// Each cave decides for its connected caves and expeditions that are still LOCKED. With
        /// forceAll, or when the deciding cave is EXPLORED and its beacon is filled, they unlock,
        /// and immediate is passed through; otherwise they are disabled. Entries no longer LOCKED
        /// are left alone. The method ends by recounting active caves.
        /// </summary>
        public void UnlockCaves(bool forceAll, bool immediate)
        {
            //Conquest
            foreach (Cave cave in caves)
            {
                foreach (Cave connectedCave in cave.entrance.connectedCaves)
                {
                    if (connectedCave.data.status== CaveStatus.LOCKED)
                    {
                        if (forceAll || (cave.data.status == CaveStatus.EXPLORED && cave.data.hasBeaconFilled))
                        {
                            connectedCave.UnlockCave(immediate);
                        }
                        else
                        {
                            connectedCave.DisableCave();
                        }
                    }
                }
                foreach (Expedition connectedExpedition in cave.entrance.connectedExpeditions)
                {
                    if (connectedExpedition.status == ExpeditionStatus.LOCKED)
                    {
                        if (forceAll || (cave.data.status == CaveStatus.EXPLORED && cave.data.hasBeaconFilled))
                        {
                            connectedExpedition.UnlockExpedition(immediate);
                        }
                        else
                        {
                            connectedExpedition.DisableExpedition();
                        }
                    }
                }
            }

            //Active caves count
            UpdateActiveCavesCount();
        }

        public void CompleteCaves()
        {
            foreach (Cave cave in caves)
            {
                cave.LightBeacon(true);
            }
        }

        public void UpdateVisibility()
        {
            foreach (Cave cave in caves)
            {
                if (cave != null)
                {
                    cave.UpdateVisibility();
                }
            }

            //Active caves count
            UpdateActiveCavesCount();
        }

        /// <summary>
        /// Counts explored friendly caves. For example, three explored caves of which one is not
        /// friendly give 2.
        /// </summary>
        private void UpdateActiveCavesCount()
        {
            activeCavesCount = GetExploredCaves(true).Count;
        }

        //Getters

        public Cave GetCave(CaveSpec caveSpec)
        {
            // Linear search that returns the first cave whose spec matches. A null spec or no
            // match yields null.
            if (caveSpec != null)
            {
                foreach (Cave cave in caves)
                {
                    if (cave != null && cave.caveSpec == caveSpec)
                    {
                        return cave;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new list on each call and skips null entries. With onlyFriendly false,
        /// non-friendly caves count too as long as they are EXPLORED.
        /// </summary>
        public List<Cave> GetExploredCaves(bool onlyFriendly)
        {
            List<Cave> exploredCaves = new List<Cave>();
            foreach (Cave cave in caves)
            {
                if (cave != null)
                {
                    if (!onlyFriendly || cave.caveSpec.friendly)
                    {
                        if (cave.data.status == CaveStatus.EXPLORED)
                        {
                            exploredCaves.Add(cave);
                        }
                    }
                }
            }
            return exploredCaves;
        }

        //Construction
        public List<Tile> GetTilesWithConstruction()
        {
            List<Tile> tiles = new List<Tile>();
            // Pruning edits the shared tilesWithConstruction list. Claimed tiles stay in that list
            // but are left out of the result. Unlike the container queries, this one is not
            // limited to explored caves.
            CleanTilesWithConstrucion(tilesWithConstruction);
            foreach (Tile tile in tilesWithConstruction)
            {
                if (!tile.data.claimed)
                {
                    tiles.Add(tile);
                }
            }
            return tiles;
        }

        private void CleanTilesWithConstrucion(List<Tile> tiles)
        {
            if (tiles != null && tiles.Count > 0)
            {
                // Walks backwards so RemoveAt does not shift entries that are still to be visited.
                // Removing index 2 of 5 moves entries 3 and 4 down, and a forward loop would skip
                // one of them.
                for (int i = tiles.Count - 1; i >= 0; i--)
                {
                    if (!tiles[i].data.buildWall && !tiles[i].data.demolishWall)//Something changed, but this node was not cleared
                    {
                        tiles.RemoveAt(i);
                    }
                }
            }
        }

        //Containers

        public List<ResourceContainer> GetContainersWithResource(ResourceSpec resourceSpec, bool allowClaimed)
        {
            List<ResourceContainer> resourceContainers = new List<ResourceContainer>();
            if (resourceSpec != null)
            {
                foreach (Cave cave in GetExploredCaves(true))
                {
                    // CaveData returns its stored list, so this prunes the cave's index itself
                    // before the second call reads the same list. Claimed containers are dropped
                    // unless allowClaimed is set.
                    CleanContainersWithResource(cave.data.GetContainersWithResource(resourceSpec), resourceSpec);
                    foreach (ResourceContainer resourceContainer in cave.data.GetContainersWithResource(resourceSpec))
                    {
                        if (resourceContainer.HasResource(resourceSpec))
                        {
                            if (allowClaimed || !resourceContainer.claimed)
                            {
                                resourceContainers.Add(resourceContainer);
                            }
                        }
                    }
                }
            }
            return resourceContainers;
        }

        /// <summary>
        /// Removes null containers and containers that no longer hold the resource. For a spec with
        /// no index entry the list is a discarded empty one, so nothing happens.
        /// </summary>
        private void CleanContainersWithResource(List<ResourceContainer> resourceContainer, ResourceSpec resourceSpec)
        {
            if(resourceContainer != null && resourceContainer.Count > 0)
            {
                for (int i = resourceContainer.Count - 1; i >= 0; i--)
                {
                    if (resourceContainer[i] == null || !resourceContainer[i].HasResource(resourceSpec))//Resource filled was not cleared
                    {
                        resourceContainer.RemoveAt(i);
                    }
                }
            }
        }


        public List<ResourceContainer> GetContainersOnTask(AreaTaskSpec task, bool onlyEmpty)
        {
            List<ResourceContainer> resourceContainers = new List<ResourceContainer>();
            // A null task or the hub's empty task yields an empty list. Otherwise containers come
            // from active, producing areas running this task, skipping blocked tiles and claimed
            // containers. onlyEmpty further keeps only containers that lack the task's resource.
            if (task != null && task != Hub.areaTaskSpecs.empty)
            {
                foreach (Cave cave in GetExploredCaves(true))
                {
                    foreach (Area area in cave.data.areas)
                    {
                        if (area.active)
                        {
                            if (area.task == task && area.IsProducing())
                            {
                                foreach (Tile tile in area.tiles)
                                {
                                    if (!tile.IsBlocked())
                                    {
                                        if (!onlyEmpty || !tile.container.HasResource(area.task.resourceSpec))
                                        {
                                            if (!tile.container.claimed)
                                            {
                                                resourceContainers.Add(tile.container);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return resourceContainers;
        }

        public List<ResourceContainer> GetInputContainers(ResourceSpec resourceSpec, bool onlyEmpty)
        {
            List<ResourceContainer> resourceContainers = new List<ResourceContainer>();
            foreach (Cave cave in GetExploredCaves(true))
            {
                foreach (Structure structure in cave.data.structures)
                {
                    // Only structures that report needing input are searched, and only refillable
                    // containers are returned. onlyEmpty keeps those that do not yet hold the
                    // resource.
                    if (structure.NeedsInput())
                    {
                        foreach (ResourceContainer resourceContainer in structure.GetInputContainers(resourceSpec))
                        {
                            if (resourceContainer.canBeRefilled)
                            {
                                if (!onlyEmpty || !resourceContainer.HasResource(resourceSpec))
                                {
                                    resourceContainers.Add(resourceContainer);
                                }
                            }
                        }
                    }
                }
            }
            return resourceContainers;
        }

        public List<ResourceContainer> GetOutputResources(ResourceSpec resourceSpec)
        {
            List<ResourceContainer> resourceContainers = new List<ResourceContainer>();
            foreach (Cave cave in GetExploredCaves(true))
            {
                foreach (Structure structure in cave.data.structures)
                {
                    // Output is taken only from friendly, built structures, and only from
                    // containers currently holding the resource.
                    if (structure.friendly && structure.built)
                    {
                        foreach (ResourceContainer resourceContainer in structure.GetOutputContainers(resourceSpec))
                        {
                            if (resourceContainer.HasResource(resourceSpec))
                            {
                                resourceContainers.Add(resourceContainer);
                            }
                        }
                    }
                }
            }
            return resourceContainers;
        }


        //Grid
        public List<ResourceContainer> GetContainersForResource(ResourceSpec resourceSpec)
        {
            // Copies each explored friendly cave's index into a new list, so removing from the
            // result leaves the caves' indexes untouched.
            List<ResourceContainer> containerGrids = new List<ResourceContainer>();
            if (resourceSpec != null)
            {
                foreach (Cave cave in GetExploredCaves(true))
                {
                    foreach (ResourceContainer containerGrid in cave.data.GetContainersForResource(resourceSpec))
                    {
                        containerGrids.Add(containerGrid);
                    }
                }
            }
            return containerGrids;
        }

        /// <summary>
        /// Producing sets are cleared first, then rebuilt in passes over the explored friendly
        /// caves. Passes repeat until one ends with no cave reporting a change, so a resource added
        /// late in a pass is seen on the next pass by caves visited earlier.
        /// </summary>
        public void UpdateProducingResources() //Iterative
        {
            //Clear
            foreach (Cave cave in GetExploredCaves(true))
            {
                cave.data.ClearProducingResource();
            }
            //Recursively calculate producing resources
            bool cyclicHasChanges;
            do
            {
                cyclicHasChanges = false;
                foreach (Cave cave in GetExploredCaves(true))
                {
                    if (cave.UpdateProducingResources())
                    {
                        cyclicHasChanges = true;
                    }
                }
            }
            while (cyclicHasChanges);
        }

        public int IsProducingResource(ResourceSpec resourceSpec, Cave checkCave = null)
        {
            if (resourceSpec != null)
            {
                // Returns 2 when checkCave itself produces the resource, whether or not it is
                // explored or friendly. Returns 1 when any explored friendly cave produces it, and
                // 0 otherwise or for a null spec.
                if (checkCave != null && checkCave.data.IsProducingResource(resourceSpec))
                {
                    return 2;
                }
                else
                {
                    foreach (Cave cave in GetExploredCaves(true))
                    {
                        if (cave.data.IsProducingResource(resourceSpec))
                        {
                            return 1;
                        }
                    }
                }
            }
            return 0;
        }

        //Tremor
        public void GlobalTremor(float power)
        {
            // Shakes the map and plays the earthquake sound once, then damages each explored
            // friendly cave and raises queue flags for caves, resources and all workers.
            Hub.mapLogic.shake.StartShake(3.0f);
            Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.world_earthquake);

            foreach (Cave cave in GetExploredCaves(true))
            {
                DamageWalls(cave, power);
            }

            Hub.UpdateQueue.caves = true;
            Hub.UpdateQueue.resources = true;
            Hub.UpdateQueue.allWorkers = true;
        }

        public void DamageWalls(Cave cave, float power)
        {
            // Only caves whose spec enables damageWalls and whose reactor is not shown are hit.
            // Candidates are the non-null, unblocked tiles of the whole grid.
            if (cave.caveSpec.damageWalls && !cave.ShowReactor(false))
            {
                List<Tile> tiles = new List<Tile>();
                for (int i = 0; i < cave.data.tileMapSize.x; i++)
                {
                    for (int j = 0; j < cave.data.tileMapSize.y; j++)
                    {
                        Tile tile = cave.tileMap.GetTile(i, j);
                        if (tile != null && !tile.IsBlocked())
                        {
                            tiles.Add(tile);
                        }
                    }
                }

                // Number of tiles to turn into debris. For example, power 2, wall strength 1.5 and
                // tremor factor 1 give 3; Mathf.RoundToInt rounds a .5 result to the even integer,
                // so 2.5 gives 2.
                int tileCount = Mathf.RoundToInt(power * Hub.configLevel.tileParams.wallStrength.Get() * Hub.configLevel.difficultyParams.situation_tremorFactor.Get());
                for (int i = 0; i < tileCount && tiles.Count > 0; i++)
                {
                    // An empty candidate list never reaches this call.
                    Tile tile = tiles.GetRandomElement();
                    // Candidates are never removed from the list, so a tile can be picked again
                    // and added to tilesWithDebris twice. Each pick also clears the tile's
                    // resource.
                    tile.data.isDebris = true;
                    Hub.particlesLogic.SpawnStaticParticle(null, Hub.configParticles.cave_debrisEffect, true, tile.transform.position);
                    Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.cave_debris, cave, tile.transform.position);
                    cave.data.tilesWithDebris.Add(tile);
                    tile.container.ClearResource();
                }

                Hub.UpdateQueue.caves = true;
                Hub.UpdateQueue.allWorkers = true;
            }
        }

        public void StartLava(Cave cave, float power)
        {
            // Uses the same candidate selection as DamageWalls, but with the fire factor and
            // without the damageWalls or reactor check. Each pick starts lava with the configured
            // maximum expand count, and the same tile can be picked again.
            List<Tile> tiles = new List<Tile>();
            for (int i = 0; i < cave.data.tileMapSize.x; i++)
            {
                for (int j = 0; j < cave.data.tileMapSize.y; j++)
                {
                    Tile tile = cave.tileMap.GetTile(i, j);
                    if (tile != null && !tile.IsBlocked())
                    {
                        tiles.Add(tile);
                    }
                }
            }

            int tileCount = Mathf.RoundToInt(power * Hub.configLevel.tileParams.wallStrength.Get() * Hub.configLevel.difficultyParams.situation_fireFactor.Get());
            for (int i = 0; i < tileCount && tiles.Count > 0; i++)
            {
                Tile tile = tiles.GetRandomElement();
                tile.StartLava(Hub.configLevel.lavaParams.maxExpandTimes);
                Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.cave_fire, cave, tile.transform.position);
            }
        }

        public List<Tile> GetDebrisTiles()
        {
            List<Tile> resultTiles = new List<Tile>();
            foreach (Cave cave in GetExploredCaves(true))
            {
                // Pruning edits each cave's tilesWithDebris in place, dropping tiles whose
                // isDebris flag was cleared.
                CleanDebrisTiles(cave.data.tilesWithDebris);
                foreach (Tile tile in cave.data.tilesWithDebris)
                {
                    if (tile != null && tile.data.isDebris)
                    {
                        resultTiles.Add(tile);
                    }
                }
            }
            return resultTiles;
        }

        private void CleanDebrisTiles(List<Tile> tiles)
        {
            if (tiles != null && tiles.Count > 0)
            {
                for (int i = tiles.Count - 1; i >= 0; i--)
                {
                    if (!tiles[i].data.isDebris)
                    {
                        tiles.RemoveAt(i);
                    }
                }
            }
        }

        public List<Tile> GetLavaTiles()
        {
            List<Tile> resultTiles = new List<Tile>();
            foreach (Cave cave in GetExploredCaves(true))
            {
                // Drops null lava entries from the cave's list in place, then returns the tile of
                // each remaining entry.
                CleanLavaTiles(cave.data.lavaTiles);
                foreach (TileLava lavaTile in cave.data.lavaTiles)
                {
                    if (lavaTile != null)
                    {
                        resultTiles.Add(lavaTile.tile);
                    }
                }
            }
            return resultTiles;
        }

        private void CleanLavaTiles(List<TileLava> tiles)
        {
            if (tiles != null && tiles.Count > 0)
            {
                for (int i = tiles.Count - 1; i >= 0; i--)//Reverse order because we will be removing elements
                {
                    if (tiles[i] == null)
                    {
                        tiles.RemoveAt(i);
                    }
                }
            }
        }

        //Importance
        public void UpdateImportance(ResourceSpec resourceSpec)
        {
            foreach (Cave cave in GetExploredCaves(true))
            {
                foreach (Area area in cave.data.areas)
                {
                    // Areas are refreshed only when their task yields this resource, while every
                    // structure in the cave is refreshed regardless of resource.
                    if (area.task != null && area.task.resourceSpec == resourceSpec)
                    {
                        area.UpdateImportance();
                    }
                }
                foreach (Structure structure in cave.data.structures)
                {
                    structure.UpdateImportance();
                }
            }
        }

        //Progress
        public void UpdateProgress()
        {
            // completeEasy starts true and turns false at any cave without a filled beacon, so it
            // needs every listed cave filled. completeClear needs only the boss cave filled.
            bool completeEasy = true;
            bool completeClear = false;
            foreach (Cave cave in caves)
            {
                if (cave.data.hasBeaconFilled)
                {
                    if (cave.caveSpec == Hub.caveSpecs.cave_boss)
                    {
                        completeClear = true;
                    }
                }
                else
                {
                    completeEasy = false;
                }
            }

            if (completeEasy)
            {
                // Flags add up by difficulty: the easy flag is set on any difficulty, NORMAL also
                // sets medium, and HARD sets medium and hard too. This method only ever sets flags
                // to true.
                BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_caves_easy, true);
                RegionDifficulty difficulty = BasePersistentSingleton<StateManager>.Instance.difficulty;
                if (difficulty == RegionDifficulty.NORMAL || difficulty == RegionDifficulty.HARD)
                {
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_caves_medium, true);
                }
                if (BasePersistentSingleton<StateManager>.Instance.difficulty == RegionDifficulty.HARD)
                {
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_caves_hard, true);
                }
            }
            if (completeClear)
            {
                BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_clear_easy, true);
                RegionDifficulty difficulty = BasePersistentSingleton<StateManager>.Instance.difficulty;
                if (difficulty == RegionDifficulty.NORMAL || difficulty == RegionDifficulty.HARD)
                {
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_clear_medium, true);
                }
                if (BasePersistentSingleton<StateManager>.Instance.difficulty == RegionDifficulty.HARD)
                {
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_clear_hard, true);
                }
            }
            // Achievements are checked on every call, whether or not a flag changed.
            BasePersistentSingleton<SocialManager>.Instance.CheckAchievements();
        }

        public float GetOldestDiscoveryTime(bool withLava, bool withHeist, bool withSiege)
        {
            // Returns the greatest discoveredTime among explored caves of any friendliness whose
            // spec has one of the requested situations; siege also needs a friendly reactor. For
            // example, lava caves found at 30 and 90 with withLava true give 90, and no match
            // gives 0.
            float oldestTime = 0.0f;
            foreach (Cave cave in GetExploredCaves(false))
            {
                if (cave.data.discoveredTime > oldestTime)
                {
                    if ((withLava && cave.caveSpec.hasLava) || (withHeist && cave.caveSpec.hasHeist) || (withSiege && cave.caveSpec.hasSiege && cave.caveSpec.hasFriendlyReactor))
                    {
                        oldestTime = cave.data.discoveredTime;
                    }
                }
            }
            return oldestTime;
        }
    }
}
