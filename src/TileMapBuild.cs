/*
 * Recomputes the per-tile derived flags that TileMap.UpdateTileMap reads. Each pass scans the
 * whole grid and writes the result into tile.data. The light pass clears every tile, then
 * flood-fills from the cave's portal tile through conductor tiles. The path pass looks along each
 * row and column for a run that can be built across to a wall, light or beacon. ClearPreviewTiles
 * drops preview marks and redraws the affected tiles.
 */
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Game
{
    public class TileMapBuild
    {
        private Cave cave;
        private TileMap tileMap;
        
        public void Init(Cave cave, TileMap tileMap)
        {
            this.cave = cave;
            this.tileMap = tileMap;
        }
        
        /// <summary>
        /// Caches IsLightConductor per tile. ConnectToLight reads this cached flag, so this pass
        /// must run first.
        /// </summary>
        public void UpdateTilesLightConductorState()
        {
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    var tile = tileMap.GetTile(x, y);
                    if (tile != null)
                    {
                        tile.data.isLightConductor = tile.IsLightConductor();
                    }
                }
            }
        }
        
        public void UpdateTilesConnectedToLightState()
        {
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    var tile = tileMap.GetTile(x, y);
                    if (tile != null)
                    {
                        // Clearing first is required. The fill below only ever sets the flag, and
                        // it stops at tiles already marked.
                        tile.data.isConnectedToLight = false;
                    }
                }
            }

            // With no portal tile, nothing gets connected.
            ConnectToLight(cave.data.portalTile);
        }

        /// <summary>
        /// Recursive four-way fill. It stops at missing tiles, non-conductors, walls being built
        /// and tiles already connected. That last check also ends the recursion, whose depth can
        /// reach the number of connected tiles.
        /// </summary>
        private void ConnectToLight(Tile tile)
        {
            if (tile != null 
                && tile.data.isLightConductor 
                && !tile.data.buildWall 
                && !tile.data.isConnectedToLight)
            {
                tile.data.isConnectedToLight = true;

                var t = tileMap.GetTile(tile.data.pos.x - 1, tile.data.pos.y);
                ConnectToLight(t);
                
                t = tileMap.GetTile(tile.data.pos.x + 1, tile.data.pos.y);
                ConnectToLight(t);
                
                t = tileMap.GetTile(tile.data.pos.x, tile.data.pos.y - 1);
                ConnectToLight(t);
                
                t = tileMap.GetTile(tile.data.pos.x, tile.data.pos.y + 1);
                ConnectToLight(t);
            }
        }

        /// <summary>
        /// For each tile, walks outward in all four directions. Every pass is bounded by the map
        /// width plus height, so the whole update costs about width × height × (width + height).
        /// </summary>
        public void UpdateTilesPathToBuild()
        {
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    var tile = tileMap.GetTile(x, y);
                    if (tile != null)
                    {
                        Tile next;
                        int canBuild;
                        
                        tile.data.rightBuildTo = false;
                        canBuild = 0;
                        // Example: scanning from x = 2, the empty unblocked tile at x = 3 makes
                        // canBuild 1. A wall at x = 4 then sets rightBuildTo. If the wall were at
                        // x = 3, canBuild would be 0 and the flag would stay false.
                        for (int i = x + 1; i < cave.data.tileMapSize.x; i++)
                        {
                            next = tileMap.GetTile(i, y);
                            if (next == null)
                            {
                                break;
                            }
                            
                            // Wall, light and beacon tiles end the run before IsBlocked is
                            // checked, so they count as a target whatever IsBlocked would say
                            // about them.
                            if(next.data.type == TileType.wall || next.data.isLight || next.data.isBeacon)
                            {
                                if (canBuild > 0)
                                {
                                    tile.data.rightBuildTo = true;
                                }
                                break;
                            }

                            // A blocked tile, like a missing one, ends the run with no target, so
                            // the flag stays false.
                            if (next.IsBlocked())
                            {
                                break;
                            }

                            canBuild++;
                        }
                        
                        tile.data.leftBuildTo = false;
                        canBuild = 0;
                        for (int i = x - 1; i >= 0; i--)
                        {
                            next = tileMap.GetTile(i, y);
                            if (next == null)
                            {
                                break;
                            }
                            
                            if(next.data.type == TileType.wall || next.data.isLight || next.data.isBeacon)
                            {
                                if (canBuild > 0)
                                {
                                    tile.data.leftBuildTo = true;
                                }
                                break;
                            }

                            if (next.IsBlocked())
                            {
                                break;
                            }

                            canBuild++;
                        }
                        
                        tile.data.upBuildTo = false;
                        canBuild = 0;
                        for (int i = y + 1; i < cave.data.tileMapSize.y; i++)
                        {
                            next = tileMap.GetTile(x, i);
                            if (next == null)
                            {
                                break;
                            }

                            if(next.data.type == TileType.wall || next.data.isLight || next.data.isBeacon)
                            {
                                if (canBuild > 0)
                                {
                                    tile.data.upBuildTo = true;
                                }
                                break;
                            }

                            if (next.IsBlocked())
                            {
                                break;
                            }

                            canBuild++;
                        }
                        
                        tile.data.downBuildTo = false;
                        canBuild = 0;
                        for (int i = y - 1; i >= 0; i--)
                        {
                            next = tileMap.GetTile(x, i);
                            if (next == null)
                            {
                                break;
                            }
                        
                            if(next.data.type == TileType.wall || next.data.isLight || next.data.isBeacon)
                            {
                                if (canBuild > 0)
                                {
                                    tile.data.downBuildTo = true;
                                }
                                break;
                            }

                            if (next.IsBlocked())
                            {
                                break;
                            }

                            canBuild++;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Caches GetCloseToWallsCount on each tile's data.
        /// </summary>
        public void UpdateTilesCanBuildAloneState()
        {
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    var tile = tileMap.GetTile(x, y);
                    if (tile != null)
                    {
                        tile.data.closeToWallsCount = tile.GetCloseToWallsCount();
                    }
                }
            }
        }

        /// <summary>
        /// Caches IsEditable on each tile's data.
        /// </summary>
        public void UpdateTilesEditableState()
        {
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    var tile = tileMap.GetTile(x, y);
                    if (tile != null)
                    {
                        tile.data.isEditable = tile.IsEditable();
                    }
                }
            }
        }

        /// <summary>
        /// Only tiles still marked as previews are touched. Each one redraws itself and its side
        /// tiles, so neighbours that depend on it refresh as well.
        /// </summary>
        public void ClearPreviewTiles()
        {
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    var tile = tileMap.GetTile(x, y);
                    if (tile != null && tile.data.previewBuild)
                    {
                        tile.data.previewBuild = false;
                        tile.UpdateTile();
                        tile.UpdateSideTiles();
                    }
                }
            }
        }
    }
}
