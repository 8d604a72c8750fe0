/*
 * Owns a cave's tile grid. Init spawns the layout prefab, wires up the areas, build and generate
 * helpers, reads the texture map and sets the zoom anchor positions. UpdateTileMap then runs the
 * derived-state passes in a fixed order before refreshing each tile. The other methods are
 * bounds-checked lookups into cave.data.caveTiles, which all three helpers share through this
 * class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class TileMap : MonoBehaviour
    {
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        [HideInInspector] public CaveLayout layout;
        [HideInInspector] public TileMapBuild build = new TileMapBuild();

        private TileMapAreas areas = new TileMapAreas();
        private TileMapGenerate generate = new TileMapGenerate();
        private Cave cave;
        
        public void Init(Cave cave)
        {
            this.cave = cave;
            var spec = cave.caveSpec.caveLayoutSpec;
            // The layout is parented under the tile map, then placed at local origin and scaled to
            // the configured tile scale. Its guide object is hidden.
            layout = Instantiate(spec.layoutPrefab, cave.tileMap.transform).GetComponent<CaveLayout>();
            layout.transform.SetLocalPosXY(Vector2.zero);
            layout.transform.SetLocalScaleXY(Hub.configLevel.distanceParams.TileScale);
            layout.caveGuide.SetActive(false);

            areas.Init(cave, this);
            build.Init(cave, this);
            generate.Init(cave, this);
            
            // Reading the texture map fills the tile data. The map size check below runs after
            // this call.
            generate.ReadTextureMap(spec.dataLayer.ToArray());
            // Anchors are derived only for a positive size. Example: a 30x18 map gives column 15
            // for all three, with row 12 for high zoom, 6 for low zoom and 9 for the centre.
            // Integer division truncates the rows.
            if (cave.data.tileMapSize.x > 0 && cave.data.tileMapSize.y > 0)
            {
                cave.data.centerHighZoomPos = generate.GetTilePosition(cave.data.tileMapSize.x / 2, cave.data.tileMapSize.y * 2 / 3);
                cave.data.centerLowZoomPos = generate.GetTilePosition(cave.data.tileMapSize.x / 2, cave.data.tileMapSize.y / 3);
                cave.data.centerZoomPos = generate.GetTilePosition(cave.data.tileMapSize.x / 2, cave.data.tileMapSize.y / 2);
            }
            else
            {
                cave.data.centerHighZoomPos = cave.tileMap.transform.position;
                cave.data.centerLowZoomPos = cave.tileMap.transform.position;
                cave.data.centerZoomPos = cave.tileMap.transform.position;
            }
            
            UpdateTileMap();
        }

        /// <summary>
        /// Does nothing until the cave and its tile array exist.
        /// </summary>
        public void UpdateTileMap()
        {
            if (cave != null && cave.data != null && cave.data.caveTiles != null)
            {
                // The order matters. Conductor flags must be set before the light connection fill,
                // which reads them. UpdateTiles runs last so the tile visuals see fresh flags and
                // areas.
                build.UpdateTilesLightConductorState();
                build.UpdateTilesConnectedToLightState();
                build.UpdateTilesCanBuildAloneState();
                build.UpdateTilesPathToBuild();
                build.UpdateTilesEditableState();
                areas.UpdateAreas();
                UpdateTiles();
            }
        }

        private void UpdateTiles()
        {
            // Set when a connected beacon is found while the cave's beacon has not been filled
            // yet. LightBeacon(false) is then called once, after every tile has been updated,
            // rather than once per beacon.
            var lightBeaconShouldFill = false;
            
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    var tile = GetTile(x, y);
                    if (tile != null)
                    {
                        tile.UpdateTile();
                        if (!cave.data.hasBeaconFilled && tile.data.isBeacon && tile.data.isConnectedToLight)
                        {
                            lightBeaconShouldFill = true;
                        }
                    }
                }
            }

            if (lightBeaconShouldFill)
            {
                cave.LightBeacon(false);
            }
        }

        /// <summary>
        /// Returns null outside the grid, before tiles exist, or for a slot cleared by RemoveTile.
        /// Every loop over the map relies on this null to skip holes.
        /// </summary>
        public Tile GetTile(int x, int y)
        {
            if (cave.data.caveTiles == null || x < 0 || y < 0 
                                            || x >= cave.data.tileMapSize.x || y >= cave.data.tileMapSize.y)
            {
                return null;
            }
            return cave.data.caveTiles[x, y];
        }

        /// <summary>
        /// A null tile yields an empty list, not null.
        /// </summary>
        public List<Tile> GetSideTiles(Tile t)
        {
            var tiles = new List<Tile>();
            if (t != null)
            {
                tiles = GetSideTiles(t.data.pos.x, t.data.pos.y);   
            }

            return tiles;
        }

        /// <summary>
        /// Neighbours are returned in the order right, left, up, down. Edge, corner and missing
        /// neighbours are left out, so the list holds zero to four tiles.
        /// </summary>
        public List<Tile> GetSideTiles(int x, int y)
        {
            var tiles = new List<Tile>();
            
            if (cave.data.caveTiles != null && x >= 0 && y >= 0 
                                            && x < cave.data.tileMapSize.x && y < cave.data.tileMapSize.y)
            {
                var tile = GetTile(x + 1, y);
                if (tile != null)
                {
                    tiles.Add(tile);
                }
            
                tile = GetTile(x - 1, y);
                if (tile != null)
                {
                    tiles.Add(tile);
                }
            
                tile = GetTile(x, y + 1);
                if (tile != null)
                {
                    tiles.Add(tile);
                }
            
                tile = GetTile(x, y - 1);
                if (tile != null)
                {
                    tiles.Add(tile);
                }
            }
            return tiles;
        }

        /// <summary>
        /// Does a linear scan of the whole grid, checking each tile's world-space box. The bounds
        /// are inclusive, so a point on a shared edge matches the first tile in scan order (x
        /// outer, y inner). Returns null if no tile contains the point.
        /// </summary>
        public Tile GetTileAtPos(Vector2 pos)
        {
            var tileSize = Hub.configLevel.distanceParams.tileSize;
            for (int x = 0; x < cave.data.tileMapSize.x; x++)
            {
                for (int y = 0; y < cave.data.tileMapSize.y; y++)
                {
                    var tile = GetTile(x, y);
                    if (tile != null
                        && tile.transform.position.x - tileSize.x / 2 <= pos.x
                        && pos.x <= tile.transform.position.x + tileSize.x / 2
                        && tile.transform.position.y - tileSize.y / 2 <= pos.y
                        && pos.y <= tile.transform.position.y + tileSize.y / 2
                    )
                    {
                        return tile;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only clears the grid slot. Later lookups and passes treat the position as empty.
        /// </summary>
        public void RemoveTile(int x, int y)
        {
            if (cave.data.caveTiles != null && x >= 0 && y >= 0 
                                            && x < cave.data.tileMapSize.x && y < cave.data.tileMapSize.y)
            {
                cave.data.caveTiles[x, y] = null;
            }
        }
    }
}
