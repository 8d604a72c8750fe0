/*
 * Groups a set of cave tiles under one shared task, keeps a marker object and a world center
 * position for them, and writes a priority level into every tile's container. Init stores the cave
 * and tiles with an empty task. VerifyArea then assigns tile ownership, computes the center,
 * creates or refreshes the marker and recomputes priority, or tears the area down once it is
 * inactive. ChangeTask, Boost and the per-frame UpdateArea countdown each end in UpdateImportance,
 * so tile priorities follow the task, the boost timer and any resource-wide boost or watch state.
 * The LevelHub singleton supplies configuration, specs and frame time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class Area
    {
        //Private
        private LevelHub Hub
        {
            get
            {
                return BaseSingleton<LevelHub>.Instance;
            }
        }

        //Public
        public List<Tile> tiles;
        public AreaTaskSpec task;
        public Vector2 centerPos = Vector2.zero;
        /// <summary>
        /// Remaining boost time, counted down by UpdateArea in Hub.DeltaTime steps; any value above
        /// zero raises tile priority to the boost level.
        /// </summary>
        public float boostedTime;
        /// <summary>
        /// Cleared by RemoveArea; UpdateArea skips its countdown and VerifyArea removes the area
        /// while this is false.
        /// </summary>
        public bool active;
        /// <summary>
        /// Read only by IsProducing, together with the cave's build state.
        /// </summary>
        public bool producing;
        public Cave cave;
        public AreaMarker marker;

        //Main Methods
        public void Init(Cave cave, List<Tile> tiles)
        {
            // Center, marker and tile ownership are not set here; they wait for VerifyArea. With
            // the empty task, the UpdateImportance call writes level 0 to every tile.
            this.cave = cave;
            this.tiles = tiles;
            task = Hub.areaTaskSpecs.empty;
            active = true;
            UpdateImportance();
        }

        public void UpdateSavedTask()
        {
            // Defaults to the empty task, so an area with no saved spec on any tile ends up with
            // its task cleared.
            AreaTaskSpec savedTask = Hub.areaTaskSpecs.empty;
            foreach (Tile tile in tiles)
            {
                // If several tiles hold a saved spec, the last one in list order wins; every spec
                // found is cleared, so it is applied only once.
                if (tile.data.savedTaskSpec != null)
                {
                    savedTask = tile.data.savedTaskSpec;
                    tile.data.savedTaskSpec = null;
                }
            }
            ChangeTask(savedTask);
            // UpdateMarker needs cave to be set, because the marker is created under the cave's
            // tile map layer.
            UpdateMarker();
        }

        public void UpdateArea()
        {
            if (active)
            {
                if (boostedTime > 0)
                {
                    boostedTime -= Hub.DeltaTime;
                    // Runs once when the timer crosses zero: for example, 0.01 left with a 0.02
                    // frame step gives -0.01, which is clamped to 0 before priority drops from the
                    // boost level.
                    if (boostedTime <= 0)
                    {
                        boostedTime = 0;
                        UpdateImportance();
                    }
                }
            }
        }

        public void VerifyArea()
        {
            if (active)
            {
                // UpdateCenterPos reads tiles[0], so an empty or null list skips all three
                // refreshes.
                if (tiles != null && tiles.Count > 0)
                {
                    // Runs before the marker step, so a marker created here is set up after
                    // centerPos and tile ownership are current.
                    UpdateCenterPos();
                    UpdateMarker();
                    UpdateImportance();
                }
            }
            else
            {
                RemoveArea();
            }
        }

        public void ChangeTask(AreaTaskSpec task)
        {
            this.task = task;
            // A new task always drops any running boost.
            boostedTime = 0;
            UpdateImportance();
            // Flags all workers and caves for a refresh in the hub's update queue, so they pick up
            // the new task.
            Hub.UpdateQueue.allWorkers = true;
            Hub.UpdateQueue.caves = true;
        }

        //Auxiliars
        private void UpdateCenterPos()
        {
            // Starts the bounding box at the first tile, so the list must not be empty.
            Vector2Int maxPos = new Vector2Int(tiles[0].data.pos.x, tiles[0].data.pos.y);
            Vector2Int minPos = new Vector2Int(tiles[0].data.pos.x, tiles[0].data.pos.y);
            foreach (Tile tile in tiles)
            {
                // The same pass also claims each tile for this area and refreshes it.
                tile.data.belongsToArea = this;
                tile.UpdateTile();
                if (tile.data.pos.x < minPos.x)
                {
                    minPos.x = tile.data.pos.x;
                }
                if (tile.data.pos.x > maxPos.x)
                {
                    maxPos.x = tile.data.pos.x;
                }
                if (tile.data.pos.y < minPos.y)
                {
                    minPos.y = tile.data.pos.y;
                }
                if (tile.data.pos.y > maxPos.y)
                {
                    maxPos.y = tile.data.pos.y;
                }
            }
            Tile centerTile = null;
            int totalDistance = 0;
            // Midpoint of the bounding box, rounded with Mathf.RoundToInt. For example, x from 2
            // to 5 gives 3.5, which rounds to 4, and y from 1 to 3 gives 2.
            Vector2Int areaCenterPos = new Vector2Int(Mathf.RoundToInt((maxPos.x + minPos.x) / 2f), Mathf.RoundToInt((maxPos.y + minPos.y) / 2f));
            foreach (Tile tile in tiles)
            {
                // Manhattan distance to the midpoint. The first tile with the smallest distance
                // wins ties, so the chosen center is always a real tile of the area.
                int tileDistance = Mathf.Abs(areaCenterPos.x - tile.data.pos.x) + Mathf.Abs(areaCenterPos.y - tile.data.pos.y);
                if (centerTile == null || tileDistance < totalDistance)
                {
                    centerTile = tile;
                    totalDistance = tileDistance;
                }
            }
            // Neighbors are scanned column by column from x = -1, and the first existing neighbor
            // that CanBeOnArea decides the offset. centerPos takes the tile's x and is shifted by
            // half a tile height times that neighbor's y step: up for +1, down for -1 and not at
            // all for 0.
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    if (x != 0 || y != 0)
                    {
                        Tile closestTile = cave.tileMap.GetTile(centerTile.data.pos.x + x, centerTile.data.pos.y + y);
                        if (closestTile != null && closestTile.CanBeOnArea())
                        {
                            centerPos.x = centerTile.transform.position.x;
                            centerPos.y = centerTile.transform.position.y + (y * Hub.configLevel.distanceParams.tileSize.y / 2f);
                            return;
                        }
                    }
                }
            }
            // No qualifying neighbor: centerPos sits half a tile height above the center tile.
            centerPos.x = centerTile.transform.position.x;
            centerPos.y = centerTile.transform.position.y + (Hub.configLevel.distanceParams.tileSize.y / 2f);
        }

        private void UpdateMarker()
        {
            // Created once per area and reused; later calls only refresh it.
            if (marker == null)
            {
                marker = GameObject.Instantiate(Hub.configLevel.tileParams.markerPrefab, cave.tileMap.layout.tileMapLayer.transform).GetComponent<AreaMarker>();
                marker.Init(this);
                marker.transform.SetLocalPosXY(Vector2.one, false);
            }
            marker.UpdateMarker();
        }

        public void RemoveArea()
        {
            RemoveMarker();
            active = false;
        }
        private void RemoveMarker()
        {
            if (marker != null)
            {
                // Destroys the marker's whole GameObject, not just the component.
                GameObject.Destroy(marker.gameObject);
            }
        }

        public bool IsSameArea(Area otherArea)
        {
            // Equal sizes plus every tile of this area found in the other counts as the same area;
            // a null area or list, or differing counts, gives false. Contains is a linear search,
            // so this is quadratic in area size.
            if (tiles != null && otherArea != null && otherArea.tiles != null && tiles.Count == otherArea.tiles.Count)
            {
                foreach (Tile tile in tiles)
                {
                    if (!otherArea.tiles.Contains(tile))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public int CompareWith(Area otherArea)
        {
            int result = 0;
            // Returns how many of this area's tiles also belong to the other, for example 5 tiles
            // with 3 shared gives 3; an empty or null side gives 0.
            if (tiles != null && tiles.Count > 0 && otherArea != null && otherArea.tiles != null && otherArea.tiles.Count > 0)
            {
                foreach (Tile tile in tiles)
                {
                    if (otherArea.tiles.Contains(tile))
                    {
                        result++;
                    }
                }
            }
            return result;
        }

        public void MoveValuesTo(Area otherArea)
        {
            // Only the task carries over; boost time, marker and flags stay with this area.
            otherArea.task = task;
        }

        public void Boost(bool toggle, bool forceState)
        {
            // With toggle set, forceState is overwritten: an idle timer turns the boost on and a
            // running one cancels it.
            if (toggle)
            {
                forceState = boostedTime <= 0;
            }
            if (forceState)
            {
                Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_boost);
                Hub.State.CompleteNotification(Hub.notificationSpecs.forest_boost);
                // Each activation restarts the timer at the configured full duration rather than
                // adding to it.
                this.boostedTime = Hub.configLevel.caveParams.resource_boostTime;
            }
            else
            {
                Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_cancelBoost);
                this.boostedTime = 0;
            }
            UpdateImportance();
        }

        public void UpdateImportance()
        {
            int importance = 0;//0-NONE, 1-MIN, 2-LOW, 3-MID, 4-MAX, 5-WATCH, 6-BOOST

            // A null or empty task leaves every tile at 0.
            if (task != null && task != Hub.areaTaskSpecs.empty)
            {
                // A boost on this area or on the resource itself outranks watch state.
                if (boostedTime > 0 || Hub.resourceLogic.IsBoosted(task.resourceSpec))
                {
                    importance = 6;
                }
                else if (Hub.resourceLogic.IsOnWatch(task.resourceSpec))
                {
                    importance = 5;
                }
                else
                {
                    float amount = 0;
                    foreach (Tile tile in tiles)
                    {
                        // Claimed containers count as covered even without the resource.
                        if (tile.container.HasResource(task.resourceSpec) || tile.container.claimed)
                        {
                            amount++;
                        }
                    }
                    // Fraction of covered tiles, then mapped through the resource's lowThreshold.
                    // For example, 10 tiles with 3 covered and lowThreshold 0.5 gives 0.3, which
                    // is above 0.25 but at most 0.5, so 2. None covered gives 4, 0.1 gives 3, and
                    // anything above 0.5 gives 1.
                    amount /= (float)tiles.Count;
                    importance = amount == 0 ? 4 : amount <= task.resourceSpec.lowThreshold / 2f ? 3 : amount <= task.resourceSpec.lowThreshold ? 2 : 1;
                }
            }

            // Every tile in the area gets the same level.
            foreach (Tile tile in tiles)
            {
                tile.container.importance = importance;
            }
        }

        public int GetFilledCount()
        {
            int result = 0;
            foreach (Tile item in tiles)
            {
                // Unlike UpdateImportance, claimed containers without the resource are not
                // counted.
                if (item.container.HasResource(task.resourceSpec))
                {
                    result++;
                }
            }
            return result;
        }

        public bool IsProducing()
        {
            // True only when the producing flag is set and either the cave can build or the task's
            // resource is among the reactor's build-cost resources.
            return producing && (cave.CanBuild() || Hub.structureSpecs.reactor.buildCost.GetResourceSpecs().Contains(task.resourceSpec));
        }
    }
}
