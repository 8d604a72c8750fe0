/*
 * Saves an expedition's name, status and three completion flags into a serializable record, and
 * applies them back onto an Expedition with the same name. When the saved status is EXPLORED, Load
 * also unlocks the expedition and cleans its entrance.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MatchData_Expedition
    {
        public string id = "";
        public ExpeditionStatus status;
        public bool shortCompleted = false;
        public bool mediumCompleted = false;
        public bool longCompleted = false;

        /// <summary>
        /// Returns false only for a null expedition or an exception, which is logged.
        /// </summary>
        public bool Save(Expedition expedition)
        {
            try
            {
                if (expedition != null)
                {
                    id = expedition.name;
                    status = expedition.status;
                    shortCompleted = expedition.shortCompleted;
                    mediumCompleted = expedition.mediumCompleted;
                    longCompleted = expedition.longCompleted;
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Save MatchData_Expedition");
            }
            return false;
        }

        public bool Load(Expedition expedition)
        {
            try
            {
                if (expedition != null)
                {
                    // Both UNLOCKED and EXPLORED unlock the expedition. Any other saved status
                    // skips this step, though the completion flags below are still applied.
                    switch (status)
                    {
                        case ExpeditionStatus.UNLOCKED:
                        case ExpeditionStatus.EXPLORED:
                            expedition.UnlockExpedition(true);
                            break;
                    }
                    // Only EXPLORED sets the status directly on the expedition; for UNLOCKED the
                    // status is left to whatever UnlockExpedition does.
                    if (status == ExpeditionStatus.EXPLORED)
                    {
                        expedition.status = ExpeditionStatus.EXPLORED;
                        expedition.entrance.Clean(true);
                    }
                    expedition.shortCompleted = shortCompleted;
                    expedition.mediumCompleted = mediumCompleted;
                    expedition.longCompleted = longCompleted;
                    return true;
                }
            }
            catch (Exception exception)
            {
                exception.LogError("Error Load MatchData_Expedition");
            }
            return false;
        }
    }
}
