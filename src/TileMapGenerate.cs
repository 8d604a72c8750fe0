/*
 * Builds a cave's tile grid from a two-dimensional layer of map cells. For each non-empty cell it
 * creates a tile prefab under the tile map layer, positions it, stores it in cave.data.caveTiles
 * and applies cell-specific setup: portal, beacon, metal wall, debris, resource, egg or door. Init
 * must run first, because every method reads the cave and tile map it stores. Columns are centred
 * on x and rows grow upward from y = 0. Placement uses the sprite size in local space, while
 * GetTilePosition returns world positions using the configured tile size.
 */
using UnityEngine;

namespace Game {
    public class TileMapGenerate {
        Cave cave;
        TileMap tileMap;

        LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        public void Init(Cave cave, TileMap tileMap) {
            this.cave = cave;
            this.tileMap = tileMap;
        }

        public void ReadTextureMap(TiledTileType[,] layer) {
            // An empty layer returns early and leaves the existing cave data unchanged.
            if (layer.GetLength(0) <= 0 || layer.GetLength(1) <= 0)
                return;

            // The first index is the column (x) and the second is the row (y). Any previous
            // caveTiles array is replaced.
            cave.data.tileMapSize = new Vector2Int(layer.GetLength(0), layer.GetLength(1));
            cave.data.caveTiles = new Tile[cave.data.tileMapSize.x, cave.data.tileMapSize.y];

            for (int i = 0; i < cave.data.tileMapSize.x; i++) {
                for (int j = 0; j < cave.data.tileMapSize.y; j++) {
                    // Null or nil cells stay null in caveTiles, so readers of the grid must expect
                    // holes.
                    if (layer[i, j] == null || layer[i, j].tileType == TileType.nil) {
                        continue;
                    }

                    Tile tile = CreateTileAtPos(i, j, layer[i,j].tileType);
                    tile.transform.SetLocalScaleXY(Vector2.one);

                    cave.data.caveTiles[i, j] = tile;

                    // Only one portal tile and one beacon tile are recorded, so a later light or
                    // beacon cell replaces the earlier reference.
                    if (layer[i, j] == TiledTileType.light) {
                        tile.data.isLight = true;
                        tile.data.isPortal = true;

                        cave.data.portalTile = tile;
                    } else if (layer[i, j] == TiledTileType.beacon) {
                        tile.data.isBeacon = true;
                        cave.data.beaconTile = tile;

                    } else if (layer[i, j] == TiledTileType.wall) {
                        tile.data.isMetal = true;
                    } else if (layer[i, j] == TiledTileType.debris) {
                        tile.data.isDebris = true;
                        cave.data.tilesWithDebris.Add(tile);
                    } else if (layer[i, j] == TiledTileType.crystal) {
                        // A tile holding a resource is also marked as unconstructable.
                        tile.container.PlaceResource(Hub.resourceSpecs.crystal);
                        tile.data.isUnconstructable = true;
                    } else if (layer[i, j] == TiledTileType.stone) {
                        tile.container.PlaceResource(Hub.resourceSpecs.stone);
                        tile.data.isUnconstructable = true;

                    } else if (layer[i, j] == TiledTileType.unconstructable) {
                        tile.data.isUnconstructable = true;
                    } else if (layer[i, j] == TiledTileType.egg) {
                        // Eggs always spawn with the forest elemental type. The cast expects the
                        // spawned unit to be a UnitEgg, and the egg and the tile then reference
                        // each other.
                        UnitEgg egg = (UnitEgg)Hub.unitsLogic.SpawnUnit(cave, Hub.unitSpecs.egg, Hub.elementalTypeSpecs.forest, tile.transform.position);
                        tile.data.egg = egg;
                        egg.Init(tile);
                    } else if (layer[i, j] == TiledTileType.door) {
                        // The door is created under the structures layer rather than under the
                        // tile, so it is placed at the tile's XY. The door and the tile then
                        // reference each other.
                        Door door = GameObject.Instantiate(Hub.configLevel.tileParams.doorPrefab , tileMap.layout.structuresLayer.transform).GetComponent<Door>();
                        door.transform.SetPosXY(tile.transform.GetPosXY());
                        door.transform.SetLocalScaleXY(Vector2.one);
                        tile.data.door = door;
                        door.tile = tile;
                    }
                }
            }
        }

        Tile CreateTileAtPos(int x, int y, TileType type) {
            Tile tile = GameObject.Instantiate(Hub.configRegionPack.tilePrefab, tileMap.layout.tileMapLayer.transform).GetComponent<Tile>();
            tile.transform.SetLocalPosXY(GetTileLocalPosition(x, y));
            tile.Init(cave, x, y, type);

            return tile;
        }

        Vector2 GetTileLocalPosition(int x, int y) {
            float width = Hub.configLevel.distanceParams.tileSpriteSize.x;
            float height = Hub.configLevel.distanceParams.tileSpriteSize.y;

            // With width 1 and tileMapSize.x 10, column 0 sits at -5 and column 9 at 4. Each row
            // is placed at y times the height.
            return new Vector2(-width * cave.data.tileMapSize.x / 2 + x * width, y * height);
        }

        public Vector2 GetTilePosition(int x, int y) {
            float width = Hub.configLevel.distanceParams.tileSize.x;
            float height = Hub.configLevel.distanceParams.tileSize.y;
            // Same layout as GetTileLocalPosition, but it uses tileSize and is offset by the
            // layer's world position.
            float tempTileMapPosX = -width * cave.data.tileMapSize.x / 2;

            return (Vector2)tileMap.layout.tileMapLayer.transform.position + new Vector2(tempTileMapPosX + x * width, y * height);
        }
    }
}
