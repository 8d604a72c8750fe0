/*
 * Root save record for a level. Save walks the hub's caves and expeditions, keeps a record for
 * each non-null one that is not LOCKED, then saves the global values. Load matches each stored
 * cave and expedition record to the live object by name, applies it, and finishes with the global
 * values. Child records catch their own exceptions and report through a bool, which is ignored
 * here, so a failed child does not stop the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_Level
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        /// <summary>
        /// Set to Application.version on save; Load does not read it.
        /// </summary>
        public string version = "";
        public List<MatchData_Cave> caves = new List<MatchData_Cave> ();
        public List<MatchData_Expedition> expeditions = new List<MatchData_Expedition> ();
        public MatchData_Values values = new MatchData_Values();

        /// <summary>
        /// Appends to the lists, so a fresh instance is needed for each save. Returns true even
        /// when some caves or expeditions were skipped because their Save returned false.
        /// </summary>
        public bool Save()
        {
            try
            {
                version = Application.version;
                
                foreach (Cave cave in Hub.cavesLogic.caves)
                {
                    if (cave != null)
                    {
                        if (cave.data.status != CaveStatus.LOCKED)
                        {
                            MatchData_Cave caveData = new MatchData_Cave();
                            if (caveData.Save(cave))
                            {
                                caves.Add(caveData);
                            }
                        }
                    }
                }
                
                foreach (Expedition expedition in Hub.expeditionsLogic.expeditions)
                {
                    if (expedition != null)
                    {
                        if (expedition.status != ExpeditionStatus.LOCKED)
                        {
                            MatchData_Expedition expeditionData = new MatchData_Expedition();
                            if (expeditionData.Save(expedition))
                            {
                                expeditions.Add(expeditionData);
                            }
                        }
                    }
                }
                
                values.Save();
                
                return true;
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_Level");
            }
            return false;
        }

        public bool Load()
        {
            try
            {
                // Each record is compared with every live cave, so a record whose id matches no
                // cave name is dropped. If names repeat, every match gets the same record applied.
                foreach (MatchData_Cave caveData in caves)
                {
                    foreach (Cave cave in Hub.cavesLogic.caves)
                    {
                        if (caveData.id == cave.name)
                        {
                            caveData.Load(cave);
                        }
                    }
                }
                
                foreach (MatchData_Expedition expeditionData in expeditions)
                {
                    foreach (Expedition expedition in Hub.expeditionsLogic.expeditions)
                    {
                        if (expeditionData.id == expedition.name)
                        {
                            expeditionData.Load(expedition);
                        }
                    }
                }
                
                // The global values are applied after all caves and expeditions.
                values.Load();
                
                return true;
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_Level");
            }
            return false;
        }
    }
}
