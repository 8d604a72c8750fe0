/*
 * Stores the state of one cave tile: its position, its resource container and its wall, debris,
 * egg, construction and area task flags. Load merges this record with the tile as the map
 * generated it, rather than overwriting it. Walls can only be added, debris can only be removed,
 * and an egg can only be killed.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_Tile
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public MatchData_ResourceContainer container = new MatchData_ResourceContainer();
        public int posX = 0;
        public int posY = 0;
        public bool isWall = false;
        public bool isDebris = false;
        public bool hasEgg = false;
        public bool buildWall = false;
        public bool demolishWall = false;
        public bool isUnconstructable = false;
        public string areaTaskId = "";

        public bool Save(Tile tile)
        {
            try
            {
                if (tile != null)
                {
                    container.Save(tile.container);
                    // The position is saved so that MatchData_Cave.Load can fetch the same tile
                    // with GetTile.
                    posX = tile.data.pos.x;
                    posY = tile.data.pos.y;
                    isWall = tile.data.type == TileType.wall;
                    isDebris = tile.data.isDebris;
                    hasEgg = tile.data.egg != null;
                    buildWall = tile.data.buildWall;
                    demolishWall = tile.data.demolishWall;
                    isUnconstructable = tile.data.isUnconstructable;
                    // A task id is stored only when the tile belongs to an area with a task;
                    // otherwise it stays "" and Load skips it.
                    if (tile.data.belongsToArea != null && tile.data.belongsToArea.task != null)
                    {
                        areaTaskId = tile.data.belongsToArea.task.Id;
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_Tile");
            }
            return false;
        }

        public bool Load(Tile tile)
        {
            try
            {
                if (tile != null)
                {
                    container.Load(tile.container);
                    // Turns an empty tile into a wall when it was a wall at save time. A tile that
                    // is already a wall, or of another type, is not changed here.
                    if (isWall && tile.data.type == TileType.empty)
                    {
                        tile.data.type = TileType.wall;
                    }
                    // Build and demolish orders are restored only on tiles that are walls after
                    // the step above; each one adds the tile to the construction list.
                    if (buildWall && tile.data.type == TileType.wall)
                    {
                        tile.data.buildWall = true;
                        tile.AddToConstructionList();
                    }
                    if (demolishWall && tile.data.type == TileType.wall)
                    {
                        tile.data.demolishWall = true;
                        tile.AddToConstructionList();
                    }
                    // Debris stays only if it was present at save time and is present now. Saved
                    // true with the current value false gives false, and saved false with the
                    // current value true also gives false.
                    tile.data.isDebris = isDebris && tile.data.isDebris;
                    tile.data.isUnconstructable = isUnconstructable;
                    
                    // An egg on the tile is killed when the save had none; a saved egg is never
                    // created here.
                    if (tile.data.egg != null && hasEgg == false)
                    {
                        tile.data.egg.Kill();
                    }
                    
                    if (areaTaskId.Length > 0)
                    {
                        // Sets savedTaskSpec, which is later followed by MatchData_Cave.Load
                        // calling UpdateSavedTask on every area.
                        tile.data.savedTaskSpec = Hub.areaTaskSpecs.Get(areaTaskId);
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_Tile");
            }
            return false;
        }
    }
}
