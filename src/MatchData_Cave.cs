/*
 * Copies one cave's progress between the live Cave object and a serializable record, and rebuilds
 * the cave from that record. Save always records the cave's flags and timers. For an explored cave
 * it also records its forges, reactors, turrets and non-null tiles, each through its own MatchData
 * type. Load works in a fixed order: unlock the cave, build its interior, apply flags and timers,
 * restore structures and tiles by name or position, then refresh the tile map and area tasks.
 * Every step reads or writes through cave.data, so the order matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_Cave
    {
        /// <summary>
        /// Holds the cave's GameObject name, which MatchData_Level.Load compares with cave.name to
        /// find the cave this record belongs to.
        /// </summary>
        public string id = "";
        public CaveStatus status;
        public bool caveEntered = false;
        public bool hasBuilt = false;
        public bool hasBeaconFilled = false;
        public bool hasDoorOpenend = false;
        public bool addedWorkers = false;
        public float discoveredTime = 0f;
        public float nextHeistTime = 0f;
        public float nextSiegeTime = 0f;
        public float nextLavaTime = 0f;
        public float nextMiniHeistTime = 0f;
        public float nextMiniSiegeTime = 0f;
        public List<MatchData_Forge> forges = new List <MatchData_Forge> ();
        public List<MatchData_Reactor> reactors = new List <MatchData_Reactor> ();
        public List<MatchData_Turret> turrets = new List <MatchData_Turret> ();
        public List<MatchData_Tile> tiles = new List <MatchData_Tile> ();

        /// <summary>
        /// Returns true for any non-null cave, even when some child records fail to save, because
        /// those are simply left out. Returns false on null or on an exception, which is logged.
        /// The lists are appended to, so each save needs a fresh instance, as MatchData_Level.Save
        /// creates.
        /// </summary>
        public bool Save(Cave cave)
        {
            try
            {
                if (cave != null)
                {
                    id = cave.name;
                    caveEntered = cave.data.caveEntered;
                    hasBuilt = cave.data.hasBuilt;
                    hasBeaconFilled = cave.data.hasBeaconFilled;
                    hasDoorOpenend = cave.data.hasDoorOpened;
                    status = cave.data.status;
                    addedWorkers = cave.data.addedWorkers;
                    discoveredTime = cave.data.discoveredTime;
                    nextHeistTime = cave.data.nextHeistTime;
                    nextSiegeTime = cave.data.nextSiegeTime;
                    nextLavaTime = cave.data.nextLavaTime;
                    nextMiniHeistTime = cave.data.nextMiniHeistTime;
                    nextMiniSiegeTime = cave.data.nextMiniSiegeTime;
                    
                    // Only explored caves carry structure and tile records; an unlocked cave keeps
                    // just the flags and timers above.
                    if (status == CaveStatus.EXPLORED)
                    {
                        foreach (Structure structure in cave.data.structures)
                        {
                            // The if/else-if chain saves forges, reactors and turrets only; any
                            // other Structure subtype is skipped, and a child whose Save returns
                            // false is not added.
                            if (structure is Forge forge)
                            {
                                MatchData_Forge forgeData = new MatchData_Forge();
                                if (forgeData.Save(forge))
                                {
                                    forges.Add(forgeData);
                                }
                            }
                            else if (structure is Reactor reactor)
                            {
                                MatchData_Reactor reactorData = new MatchData_Reactor();
                                if (reactorData.Save(reactor))
                                {
                                    reactors.Add(reactorData);
                                }
                            }
                            else if (structure is Turret turret)
                            {
                                MatchData_Turret turretData = new MatchData_Turret();
                                if (turretData.Save(turret))
                                {
                                    turrets.Add(turretData);
                                }
                            }
                        }

                        // A null grid yields no tile records, and null cells are skipped. Each
                        // record stores its own posX/posY, so Load does not depend on the order
                        // the grid is walked.
                        if (cave.data.caveTiles != null)
                        {
                            for (int i = 0; i < cave.data.caveTiles.GetLength(0); i++)
                            {
                                for (int j = 0; j < cave.data.caveTiles.GetLength(1); j++)
                                {
                                    Tile tile = cave.data.caveTiles[i, j];
                                    if (tile != null)
                                    {
                                        MatchData_Tile tileData = new MatchData_Tile();
                                        if (tileData.Save(tile))
                                        {
                                            tiles.Add(tileData);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_Cave");
            }
            return false;
        }

        /// <summary>
        /// Returns true for a non-null cave even if some child loads fail. An exception partway
        /// through is logged and returns false, but the steps already applied stay applied.
        /// </summary>
        public bool Load(Cave cave)
        {
            try
            {
                if (cave != null)
                {
                    // Both UNLOCKED and EXPLORED unlock the cave; any other saved status leaves it
                    // untouched.
                    switch (status)
                    {
                        case CaveStatus.UNLOCKED:
                        case CaveStatus.EXPLORED:
                            cave.UnlockCave(true);
                            break;
                    }
                    // CreateInnerCave runs before everything else in this branch, because the
                    // later steps read cave.data.doors, forgeMarkers, structures and the tile map.
                    if (status == CaveStatus.EXPLORED)
                    {
                        cave.CreateInnerCave();
                        // The beacon and door flags are never copied into cave.data; they are
                        // restored only by calling LightBeacon and OpenDoor on an explored cave.
                        if (hasBeaconFilled)
                        {
                            cave.LightBeacon(true);
                        }
                        if (hasDoorOpenend)
                        {
                            foreach (Door door in cave.data.doors)
                            {
                                door.OpenDoor(true);
                            }
                        }
                    }
                    cave.data.caveEntered = caveEntered;
                    cave.data.hasBuilt = hasBuilt;
                    cave.data.addedWorkers = addedWorkers;
                    cave.data.discoveredTime = discoveredTime;
                    cave.data.nextHeistTime = nextHeistTime;
                    cave.data.nextSiegeTime = nextSiegeTime;
                    cave.data.nextLavaTime = nextLavaTime;
                    cave.data.nextMiniHeistTime = nextMiniHeistTime;
                    cave.data.nextMiniSiegeTime = nextMiniSiegeTime;
                    
                    if (status == CaveStatus.EXPLORED)
                    {
                        // Forges are recreated from their markers by MatchData_Forge.Load. Every
                        // marker whose name equals forgeMarkerId gets one, so two markers with the
                        // same name would each receive a forge.
                        foreach (MatchData_Forge forgeData in forges)
                        {
                            foreach (ForgeMarker forgeMarker in cave.data.forgeMarkers)
                            {
                                if (forgeMarker.name == forgeData.forgeMarkerId)
                                {
                                    forgeData.Load(forgeMarker);
                                }
                            }
                        }
                        
                        // Reactors and turrets are not created here. A record applies only to a
                        // structure already in cave.data.structures with the same name and the
                        // right type, and unmatched records are skipped. The forges added just
                        // above are in this list too, but they fail the type test.
                        foreach (MatchData_Reactor reactorData in reactors)
                        {
                            foreach (Structure structure in cave.data.structures)
                            {
                                if (structure.name == reactorData.id)
                                {
                                    if (structure is Reactor reactor)
                                    {
                                        reactorData.Load(reactor);
                                    }
                                }
                            }
                        }
                        
                        foreach (MatchData_Turret turretData in turrets)
                        {
                            foreach (Structure structure in cave.data.structures)
                            {
                                if (structure.name == turretData.id)
                                {
                                    if (structure is Turret turret)
                                    {
                                        turretData.Load(turret);
                                    }
                                }
                            }
                        }
                        
                        foreach (MatchData_Tile tileData in tiles)
                        {
                            // If there is no tile at the saved coordinates, GetTile's null result
                            // makes that record be skipped.
                            Tile tile = cave.tileMap.GetTile(tileData.posX, tileData.posY);
                            if (tile != null)
                            {
                                tileData.Load(tile);
                            }
                        }
                        
                        // The tile map is refreshed once, after all tile records are applied.
                        // Areas refresh their tasks last, after the tiles have set savedTaskSpec.
                        cave.tileMap.UpdateTileMap();
                        
                        foreach (Area area in cave.data.areas)
                        {
                            area.UpdateSavedTask();
                        }
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_Cave");
            }
            return false;
        }
    }
}
