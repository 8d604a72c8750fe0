/*
 * Stores the spec ids of a structure's runes in order, and writes them back into the same slots on
 * load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_RunePack
    {
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public List<string> runeSpecIds = new List<string> ();

        public bool Save(RunePack runePack)
        {
            try
            {
                if (runePack != null)
                {
                    // Ids are appended, so the list keeps the order of runePack.runes.
                    foreach (RuneSpec runeSpec in runePack.runes)
                    {
                        runeSpecIds.Add(runeSpec.Id);
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_RunePack");
            }
            return false;
        }

        public bool Load(RunePack runePack)
        {
            try
            {
                if (runePack != null)
                {
                    // Only overwrites existing slots and never adds any. With 4 saved ids and 2
                    // slots, slots 0 and 1 are set; with 2 ids and 4 slots, slots 2 and 3 keep
                    // their current runes.
                    for (int i = 0; i < runeSpecIds.Count; i++)
                    {
                        if (runePack.runes.Count > i)
                        {
                            runePack.runes[i] = Hub.runeSpecs.Get(runeSpecIds[i]);
                        }
                    }
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_RunePack");
            }
            return false;
        }
    }
}
