/*
 * Serializable per-tile record: grid position, type, feature flags, attached lava, egg and door,
 * area membership, and derived flags. TileMapBuild and TileMapAreas rewrite the derived flags on
 * every map refresh.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class TileData
    {
        public Vector2Int pos = Vector2Int.zero;
        public TileType type;

        public Cave cave;
        public bool isUnconstructable;
        public bool isMetal;
        public bool isPortal;
        public bool isDebris;
        public bool isLight;
        public bool isBeacon;
        public bool isEditable;
        public bool isConnectedToLight;
        public bool isLightConductor;
        public int closeToWallsCount;
        /// <summary>
        /// Scratch mark for the area flood fill. UpdateAreas clears it on every tile before each
        /// pass, so it carries nothing between refreshes.
        /// </summary>
        public bool visited;
        
        public TileLava lava;
        
        public UnitEgg egg;
        public Door door;
        
        public Area belongsToArea;
        public bool claimed;
        public AreaTaskSpec savedTaskSpec;

        public bool buildWall;
        public bool demolishWall;
        /// <summary>
        /// Each of these four is true only when a straight run of at least one unblocked tile ends
        /// at a wall, light or beacon in that direction.
        /// </summary>
        public bool leftBuildTo;
        public bool rightBuildTo;
        public bool upBuildTo;
        public bool downBuildTo;
        public bool previewBuild;
    }
}
