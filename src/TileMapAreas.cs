/*
 * Groups tiles into enclosed areas on each refresh. UpdateAreas clears the old membership, then
 * flood-fills in eight directions from each unvisited tile that can be on an area. A fill is kept
 * only if every border it reaches is a wall. The new areas are then matched against the cave's
 * current list, so existing Area objects and their values survive a refresh. Old areas left
 * unmatched are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Game
{
    public class TileMapAreas
    {
        private Cave cave;
        private TileMap tileMap;
        /// <summary>
        /// Shared with the recursive fill. It is reset before each fill and cleared when the fill
        /// meets a wall still marked buildWall.
        /// </summary>
        private bool areaProducing;
        
        public void Init(Cave cave, TileMap tileMap)
        {
            this.cave = cave;
            this.tileMap = tileMap;
        }
        
        public void UpdateAreas()
        {
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    Tile tile = tileMap.GetTile(x, y);
                    
                    if (tile != null)
                    {
                        // Both marks must be reset first. Otherwise tiles from the previous pass
                        // would look already visited and never start or join a fill.
                        tile.data.belongsToArea = null;
                        tile.data.visited = false;
                    }
                }
            }

            var areas = new List<Area>();
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    Tile tile = tileMap.GetTile(x, y);
                    if (tile != null && tile.CanBeOnArea() && !tile.data.visited)
                    {
                        var areaTiles = new List<Tile>();
                        areaProducing = true;
                        // The fill fails, and the collected tiles are dropped, when the region
                        // leaks. Those tiles stay marked visited, so they do not seed another fill
                        // in this pass.
                        if (IsPartOfAnArea(areaTiles, tile) && areaTiles.Count > 0)
                        {
                            var area = new Area();
                            area.Init(cave,areaTiles);
                            area.producing = areaProducing;
                            areas.Add(area);
                        }
                    }
                }
            }
            
            CompareToOldAreas(areas);

            // An old area survives only if CompareToOldAreas put that same object into the new
            // list. An area that merely passed its values on through MoveValuesTo is still removed
            // here.
            foreach (var a in cave.data.areas)
            {
                if (a != null && !areas.Contains(a))
                {
                    a.RemoveArea();
                }
            }
            
            cave.data.areas = areas;
        }

        /// <summary>
        /// Returns true when the fill stays enclosed. A wall, or a tile already in this area,
        /// closes that direction. A null neighbour, a tile visited by an earlier fill, or a tile
        /// that cannot be on an area makes the fill fail. Example: a 2x2 floor ringed by walls
        /// collects four tiles and returns true.
        /// </summary>
        private bool IsPartOfAnArea(List<Tile> areaTiles, Tile tile)
        {
            if (tile == null)
            {
                return false;
            }

            // Walls are checked first, so they count as borders and are never marked visited or
            // added to an area. A wall still being built closes the area but makes it
            // non-producing.
            if (tile.IsWall())
            {
                if (tile.data.buildWall)
                {
                    areaProducing = false;
                }

                return true;
            }
            
            if (areaTiles.Contains(tile))
            {
                return true;
            }
            
            if (!tile.data.visited)
            {
                tile.data.visited = true;

                if (tile.CanBeOnArea())
                {
                    areaTiles.Add(tile);
                    // The && chain short-circuits. After the first failing direction, the
                    // remaining neighbours are not visited by this fill.
                    return IsPartOfAnArea(areaTiles, tileMap.GetTile(tile.data.pos.x - 1, tile.data.pos.y - 1))
                           && IsPartOfAnArea(areaTiles, tileMap.GetTile(tile.data.pos.x - 1, tile.data.pos.y))
                           && IsPartOfAnArea(areaTiles, tileMap.GetTile(tile.data.pos.x - 1, tile.data.pos.y + 1))
                           && IsPartOfAnArea(areaTiles, tileMap.GetTile(tile.data.pos.x + 1, tile.data.pos.y - 1))
                           && IsPartOfAnArea(areaTiles, tileMap.GetTile(tile.data.pos.x + 1, tile.data.pos.y))
                           && IsPartOfAnArea(areaTiles, tileMap.GetTile(tile.data.pos.x + 1, tile.data.pos.y + 1))
                           && IsPartOfAnArea(areaTiles, tileMap.GetTile(tile.data.pos.x, tile.data.pos.y - 1))
                           && IsPartOfAnArea(areaTiles, tileMap.GetTile(tile.data.pos.x, tile.data.pos.y + 1));
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps Area identity across refreshes. An exact match replaces the new area with the old
        /// object. Otherwise the old area sharing the most tiles hands its values over, and on a
        /// tie the first area found keeps them.
        /// </summary>
        private void CompareToOldAreas(List<Area> newAreas)
        {
            if (newAreas != null)
            {
                for (int i = 0; i < newAreas.Count; i++)
                {
                    var producing = newAreas[i].producing;

                    if (cave.data.areas != null)
                    {
                        var sameArea = false;

                        foreach (var curArea in cave.data.areas)
                        {
                            if (newAreas[i].IsSameArea(curArea))
                            {
                                newAreas[i] = curArea;
                                sameArea = true;
                            }
                        }

                        if (!sameArea)
                        {
                            var maxSameTiles = 0;
                            Area similarArea = null;
                            
                            foreach (var curArea in cave.data.areas)
                            {
                                var sameTiles = newAreas[i].CompareWith(curArea);
                                if (sameTiles > 0 && sameTiles > maxSameTiles)
                                {
                                    maxSameTiles = sameTiles;
                                    similarArea = curArea;
                                }
                            }

                            similarArea?.MoveValuesTo(newAreas[i]);
                        }
                    }

                    // The producing flag computed in this pass is restored, because a replaced or
                    // value-receiving area would otherwise carry its old flag.
                    newAreas[i].producing = producing;
                    newAreas[i].VerifyArea();
                }
            }
        }
    }
}
