using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// One cell of a cave's tile map. Its state lives in data; the layers on the prefab draw it.
    /// </summary>
    public class Tile : MonoBehaviour
    {
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        [HideInInspector] public TileData data = new TileData();
        public TileResourceContainer container;

        [SerializeField] private LayerBuild layerBuild;
        [SerializeField] private LayerCave layerCave;
        [SerializeField] private LayerGuide layerGuide;
        [SerializeField] private LayerTool layerTool;
        [SerializeField] private LayerWall layerWall;
        [SerializeField] private LayerResource layerResource;

        /// <summary>
        /// The container points back to the tile before the layers start, since LayerResource
        /// initialises the container and its update reaches this tile.
        /// </summary>
        public void Init(Cave cave, int x, int y, TileType type)
        {
            data.cave = cave;
            data.pos = new Vector2Int(x, y);
            data.type = type;
            container.tile = this;

            layerBuild.Init(this);
            layerCave.Init(this);
            layerGuide.Init(this);
            layerTool.Init(this);
            layerWall.Init(this);
            layerResource.Init(this);
        }

        public void UpdateTile()
        {
            layerBuild.UpdateSprite();
            layerCave.UpdateSprite();
            layerGuide.UpdateSprite();
            layerTool.UpdateSprite();
            layerWall.UpdateSprite();
            layerResource.UpdateSprite();
        }

        /// <summary>
        /// Neighbours draw their edges and wall joins from this tile, so they are redrawn with it.
        /// </summary>
        public void UpdateSideTiles()
        {
            foreach (var side in GetSideTiles())
            {
                side.UpdateTile();
            }
        }

        public void UpdateResource()
        {
            layerResource.UpdateSprite();
        }

        public List<Tile> GetSideTiles()
        {
            return data.cave.tileMap.GetSideTiles(this);
        }

        /// <summary>
        /// Counts orthogonal neighbours that carry light (walls, light and beacon); reads the
        /// conductor flags of the current map update.
        /// </summary>
        public int GetCloseToWallsCount()
        {
            var count = 0;
            foreach (var side in GetSideTiles())
            {
                if (side.data.isLightConductor)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Only a free empty tile is open: walls, cave and holes, unconstructable tiles and tiles
        /// holding debris, lava, a door or an egg are blocked.
        /// </summary>
        public bool IsBlocked()
        {
            return data.type != TileType.empty || data.isUnconstructable || data.isDebris
                   || data.lava != null || data.door != null || data.egg != null;
        }

        /// <summary>
        /// Walls queued for building count too; they bound an area but keep it from producing.
        /// </summary>
        public bool IsWall()
        {
            return data.type == TileType.wall;
        }

        /// <summary>
        /// Walls can be demolished unless metal or unconstructable. Empty tiles can be built on
        /// when free and either touching a wall or on a run that reaches one.
        /// </summary>
        public bool IsEditable()
        {
            if (data.type == TileType.wall)
            {
                return !data.isMetal && !data.isUnconstructable;
            }

            return !IsBlocked() && (data.closeToWallsCount > 0 || data.leftBuildTo || data.rightBuildTo
                                    || data.upBuildTo || data.downBuildTo);
        }

        /// <summary>
        /// Light runs along walls from the portal to the beacon. A wall still queued for building
        /// is a conductor too, but the light pass stops at it until it is built.
        /// </summary>
        public bool IsLightConductor()
        {
            return data.type == TileType.wall || data.isLight || data.isBeacon;
        }

        /// <summary>
        /// Blocked empty tiles stay in their area; only their container is left out of tasks.
        /// </summary>
        public bool CanBeOnArea()
        {
            return data.type == TileType.empty;
        }

        public void AddToConstructionList()
        {
            if (!Hub.cavesLogic.tilesWithConstruction.Contains(this))
            {
                Hub.cavesLogic.tilesWithConstruction.Add(this);
            }
        }

        /// <summary>
        /// The tile turns into a wall at once and is queued for the workers, who build it.
        /// </summary>
        public void BuildWall()
        {
            data.type = TileType.wall;
            data.buildWall = true;
            data.demolishWall = false;
            data.cave.data.hasBuilt = true;

            AddToConstructionList();
            data.cave.shouldUpdateCave = true;
            Hub.UpdateQueue.allWorkers = true;
            UpdateTile();
        }

        /// <summary>
        /// Clears a built or queued wall; any pending order on it is dropped.
        /// </summary>
        public void DestroyWall()
        {
            data.type = TileType.empty;
            data.buildWall = false;
            data.demolishWall = false;

            data.cave.shouldUpdateCave = true;
            Hub.UpdateQueue.allWorkers = true;
            UpdateTile();
        }

        /// <summary>
        /// Lava only starts on a free tile, so spreading stops at walls, blocked tiles and lava.
        /// It lives on its own object under the tile, which StopLava destroys.
        /// </summary>
        public void StartLava(int maxExpands)
        {
            if (!IsBlocked())
            {
                data.lava = Instantiate(Hub.configLevel.lavaParams.prefab, transform).AddComponent<TileLava>();
                data.lava.Init(this, maxExpands);

                data.cave.shouldUpdateCave = true;
                Hub.UpdateQueue.allWorkers = true;
            }
        }

        /// <summary>
        /// Walls, also those queued for building, open the demolish panel; empty tiles open the
        /// build panel, while the cave can be built in.
        /// </summary>
        public void Press(bool doublePress)
        {
            if (data.isEditable && data.cave.CanBuild())
            {
                if (data.type == TileType.wall)
                {
                    Hub.uiLogic.ShowDemolishPanel(this, doublePress);
                }
                else
                {
                    Hub.uiLogic.ShowBuildWallPanel(this, doublePress);
                }
            }
        }

        public void SetGamepadImmediate()
        {
            layerGuide.SetGamepadImmediate();
        }
    }
}
