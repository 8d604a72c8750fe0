/*
 * Holds the battle tiles and the bench and gives each tile a grid coordinate from its list index.
 * It also answers tile lookups and pathfinding. GetClosestRangePath collects the free tiles within
 * range of a target and runs FindPath from the start to each one, keeping the shortest path.
 * FindPath is an A* search over the tiles list that stores its working data in each tile's aSearch
 * record. Because of that, only one search can run at a time, and each result reflects tile
 * occupancy at the moment of the call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class ExpeditionBattleGrid : MonoBehaviour {
        [SerializeField] ExpeditionBattle expeditionBattle;

        public List<ExpeditionBattleTile> bench;

        [Header("Start Tiles")]
        [SerializeField] Vector2Int benchSize = Vector2Int.zero;
        public List<ExpeditionBattleTile> workerStartTiles;
        public List<ExpeditionBattleTile> enemyStartTiles;

        [Header("Auto Place Tiles")]
        public List<ExpeditionBattleTile> autoPlaceSwordTiles;
        public List<ExpeditionBattleTile> autoPlaceBowTiles;
        public List<ExpeditionBattleTile> autoPlaceStaffTiles;

        [Header("Misc")]
        [SerializeField] Vector2Int gridSize = Vector2Int.zero;
        [SerializeField] List<ExpeditionBattleTile> tiles;
        [HideInInspector] public ExpeditionBattleTile selectedTile;

        public void Init(RenderTextureImage renderTextureImage) {
            // Tiles are stored row by row. With gridSize.x = 5, index 7 becomes (2,1), which
            // matches the index formula in GetTile.
            for (int i = 0; i < tiles.Count; i++) {
                tiles[i].pos.x = i % gridSize.x;
                tiles[i].pos.y = i / gridSize.x;
            }

            // The bench is laid out column by column against benchSize.y. With benchSize.y = 2,
            // index 3 becomes (1,1).
            for (int i = 0; i < bench.Count; i++) {
                bench[i].pos.x = i / benchSize.y;
                bench[i].pos.y = i % benchSize.y;

            }

            // Coordinates are assigned to every tile before any tile Init runs, because tile Init
            // picks its checkerboard back sprite from pos.
            for (int i = 0; i < tiles.Count; i++) {
                tiles[i].Init(expeditionBattle, renderTextureImage);
            }

            for (int i = 0; i < bench.Count; i++) {
                bench[i].Init(expeditionBattle, renderTextureImage);
            }
        }

        /// <summary>
        /// The unit goes to the first empty bench tile. If the unit is already benched, or every
        /// bench tile is taken, nothing changes.
        /// </summary>
        public void PlaceOnBench(ExpeditionBattleUnit unit) {
            foreach (ExpeditionBattleTile tile in bench) {
                if (!unit.IsBenched() && tile.currentUnit == null) {
                    unit.SetCurrentTile(tile);
                    return;
                }
            }
        }

        public ExpeditionBattleTile GetTile(int x, int y) {
            // Out-of-range coordinates return null. Callers skip null, and IsTileFree treats it as
            // not free.
            if (x < 0 || x >= gridSize.x || y < 0 || y >= gridSize.y) {
                return null;
            }

            return tiles[y * gridSize.x + x];
        }

        bool IsTileFree(ExpeditionBattleTile t) {
            // A tile is free if it exists, is not an obstacle and has no unit. Because null counts
            // as not free, this check also covers out-of-bounds tiles.
            return t != null && t.type != ExpeditionBattleTileType.obstacle && t.currentUnit == null;
        }

        public List<ExpeditionBattleTile> GetClosestRangePath(ExpeditionBattleTile from, ExpeditionBattleTile target, int range) {
            List<ExpeditionBattleTile> closeTiles = new List<ExpeditionBattleTile>();

            // With diagonals, range 1 scans the 3x3 block around the target. Without diagonals,
            // only the row and column through the target are scanned. Occupied tiles are left out,
            // including the target's own tile.
            for (int i = -range; i <= range; i++) {
                for (int j = -range; j <= range; j++) {
                    if (expeditionBattle.allowDiagonals || i == 0 || j == 0) {
                        ExpeditionBattleTile tile = GetTile(target.pos.x + i, target.pos.y + j);
                        if (IsTileFree(tile)) {
                            closeTiles.AddUnique(tile);
                        }
                    }
                }
            }

            List<ExpeditionBattleTile> minPath = null;
            int min = 0;
            float minDistance = 0;
            // The path with the fewest steps wins. Ties go to the tile closest in a straight line
            // to the start. Empty or unreachable paths are skipped, and the result is null if none
            // remain.
            foreach (ExpeditionBattleTile tile in closeTiles) {
                List<ExpeditionBattleTile> path = FindPath(from, tile);
                if (path != null && path.Count > 0) {
                    float distance = Vector2Int.Distance(from.pos, tile.pos);
                    // min and minDistance only mean something once minPath is set, so the first
                    // reachable tile is always taken.
                    if (minPath == null || (path.Count < min) || (path.Count == min && distance < minDistance)) {
                        minPath = path;
                        minDistance = distance;
                        min = path.Count;
                    }
                }
            }

            return minPath;
        }

        List<ExpeditionBattleTile> FindPath(ExpeditionBattleTile from, ExpeditionBattleTile to) {
            // Both costs are 10, so a diagonal step costs the same as a straight one. With
            // diagonals allowed, the heuristic below comes out as 10 times the larger axis
            // distance: for dx 2, dy 5 that is 2*10 + 3*10 = 50.
            int straightCost = 10;
            int diagonalCost = 10;
            if (from != null && to != null) {
                // Each search resets the shared per-tile state and rebuilds walls from current
                // occupancy and obstacles. Only grid tiles are reset; bench tiles are not.
                foreach (ExpeditionBattleTile tile in tiles) {
                    tile.aSearch.Init();
                    tile.aSearch.wall = !IsTileFree(tile);
                }

                List<ExpeditionBattleTile> toSearch = new List<ExpeditionBattleTile>();
                HashSet<ExpeditionBattleTile> onProgress = new HashSet<ExpeditionBattleTile>();
                toSearch.Add(from);

                while (toSearch.Count > 0) {
                    // Linear scan of the open list for the lowest F cost, with ties going to the
                    // lower H cost. On a full tie the earlier entry is kept, so the order in which
                    // tiles were queued decides the result.
                    ExpeditionBattleTile current = toSearch[0];
                    for (int i = 1; i < toSearch.Count; i++) {
                        if (toSearch[i].aSearch.FCost < current.aSearch.FCost || (toSearch[i].aSearch.FCost == current.aSearch.FCost && toSearch[i].aSearch.hCost < current.aSearch.hCost))
                            current = toSearch[i];
                    }

                    onProgress.Add(current);
                    toSearch.Remove(current);

                    // Walks parent links back to the start. The destination is included and the
                    // start is not, so a search from a tile to itself returns an empty path.
                    if (current == to) {
                        List<ExpeditionBattleTile> path = new List<ExpeditionBattleTile>();
                        while (current != null && current != from) {
                            path.Add(current);
                            current = current.aSearch.parent;
                        }
                        path.Reverse();

                        return path;
                    }

                    List<ExpeditionBattleTile> neighbours = new List<ExpeditionBattleTile>();

                    // Neighbours are queued with a step along the axis toward the target first.
                    // Because the open list keeps earlier entries on ties, this ordering favours
                    // paths that head straight toward the target.
                    int offsetX = to.pos.x - current.pos.x;
                    int offsetY = to.pos.y - current.pos.y;
                    int absX = Mathf.Abs(offsetX);
                    int absY = Mathf.Abs(offsetY);
                    int incX = offsetX > 0 ? 1 : -1;
                    int incY = offsetY > 0 ? 1 : -1;

                    if (absX > absY) {
                        neighbours.Add(GetTile(current.pos.x + incX, current.pos.y));
                        neighbours.Add(GetTile(current.pos.x, current.pos.y + incY));
                        neighbours.Add(GetTile(current.pos.x, current.pos.y - incY));
                        neighbours.Add(GetTile(current.pos.x - incX, current.pos.y));
                        if (expeditionBattle.allowDiagonals) {
                            neighbours.Add(GetTile(current.pos.x + incX, current.pos.y + incY));
                            neighbours.Add(GetTile(current.pos.x + incX, current.pos.y - incY));
                            neighbours.Add(GetTile(current.pos.x - incX, current.pos.y + incY));
                            neighbours.Add(GetTile(current.pos.x - incX, current.pos.y - incY));
                        }
                    } else {
                        neighbours.Add(GetTile(current.pos.x, current.pos.y + incY));
                        neighbours.Add(GetTile(current.pos.x + incX, current.pos.y));
                        neighbours.Add(GetTile(current.pos.x - incX, current.pos.y));
                        neighbours.Add(GetTile(current.pos.x, current.pos.y - incY));
                        if (expeditionBattle.allowDiagonals) {
                            neighbours.Add(GetTile(current.pos.x + incX, current.pos.y + incY));
                            neighbours.Add(GetTile(current.pos.x - incX, current.pos.y + incY));
                            neighbours.Add(GetTile(current.pos.x + incX, current.pos.y - incY));
                            neighbours.Add(GetTile(current.pos.x - incX, current.pos.y - incY));
                        }
                    }

                    foreach (ExpeditionBattleTile neighbour in neighbours) {
                        // The start and destination are exempt from the wall test, so the occupied
                        // start tile can still be expanded and an occupied destination can still
                        // be reached.
                        if (neighbour == null || ((neighbour.aSearch.wall && neighbour != from && neighbour != to)) || onProgress.Contains(neighbour))
                            continue;

                        int moveCost = current.aSearch.gCost + ((current.pos.x != neighbour.pos.x && current.pos.y != neighbour.pos.y) ? diagonalCost : straightCost);

                        // A neighbour not yet in the open list always takes this cost and parent.
                        // One already queued is updated only when this route is cheaper.
                        if (moveCost < neighbour.aSearch.gCost || !toSearch.Contains(neighbour)) {
                            neighbour.aSearch.gCost = moveCost;
                            int distanceX = Mathf.Abs(to.pos.x - neighbour.pos.x);
                            int distanceY = Mathf.Abs(to.pos.y - neighbour.pos.y);
                            neighbour.aSearch.hCost = expeditionBattle.allowDiagonals ?
                                                        (distanceX <= distanceY ? distanceX * diagonalCost + (distanceY - distanceX) * straightCost : distanceY * diagonalCost + (distanceX - distanceY) * straightCost) :
                                                        (distanceX + distanceY) * straightCost;
                            neighbour.aSearch.parent = current;

                            if (!toSearch.Contains(neighbour)) {
                                toSearch.Add(neighbour);
                            }
                        }
                    }

                }
            }
            // Returned when either end is null or the open list runs out before reaching the
            // destination.
            return null;
        }
    }
}
