/*
 * Level-wide coordinator for the Expedition entrances. It spreads unlocks from each expedition to
 * the caves and expeditions connected to its entrance, bulk-completes all expeditions, refreshes
 * visibility, looks expeditions up by spec, and suggests the least-completed available one.
 * UpdateProgress, called after every completion, records region progress flags for the current
 * difficulty once every size of every expedition is done, and then checks achievements.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ExpeditionsLogic : MonoBehaviour
    {
        private LevelHub Hub => LevelHub.Instance;

        public List<Expedition> expeditions;

        /// <summary>
        /// Only targets that are still locked are touched: they are unlocked if forceAll is set or
        /// the owning expedition is EXPLORED, and disabled otherwise. A disabled expedition keeps
        /// LOCKED status, so if another explored expedition later in the list shares it, that one
        /// still unlocks it; once unlocked it no longer matches the LOCKED check.
        /// </summary>
        public void UnlockExpeditions(bool forceAll, bool immediate)
        {
            foreach (Expedition expedition in expeditions)
            {
                foreach (Cave connectedCave in expedition.entrance.connectedCaves)
                {
                    if (connectedCave.data.status == CaveStatus.LOCKED)
                    {
                        if (forceAll || expedition.status == ExpeditionStatus.EXPLORED)
                        {
                            connectedCave.UnlockCave(immediate);
                        }
                        else
                        {
                            connectedCave.DisableCave();
                        }
                    }
                }

                foreach (Expedition connectedExpedition in expedition.entrance.connectedExpeditions)
                {
                    if (connectedExpedition.status == ExpeditionStatus.LOCKED)
                    {
                        if (forceAll || expedition.status == ExpeditionStatus.EXPLORED)
                        {
                            connectedExpedition.UnlockExpedition(immediate);
                        }
                        else
                        {
                            connectedExpedition.DisableExpedition();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// completeAll is true, so every size of every expedition is marked. Each Complete call
        /// also saves and re-runs UpdateProgress.
        /// </summary>
        public void CompleteExpeditions()
        {
            foreach (Expedition expedition in expeditions)
            {
                expedition.Complete(ExpeditionSize.SHORT, true);
            }
        }

        /// <summary>
        /// Null entries in the list are skipped.
        /// </summary>
        public void UpdateVisibility()
        {
            foreach (Expedition expedition in expeditions)
            {
                if (expedition != null)
                {
                    expedition.UpdateVisibility();
                }
            }
        }

        /// <summary>
        /// Matches by spec reference and returns the first hit; a null spec or no match gives null.
        /// </summary>
        public Expedition GetExpedition(ExpeditionSpec expeditionSpec)
        {
            if (expeditionSpec != null)
            {
                foreach (Expedition expedition in expeditions)
                {
                    if (expedition != null && expedition.expeditionSpec == expeditionSpec)
                    {
                        return expedition;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Among UNLOCKED or EXPLORED expeditions, picks the lowest completion value. The strict
        /// less-than keeps the earlier entry on ties: with A at 3, B at 1 and C at 0, C is chosen.
        /// Returns null if none is available.
        /// </summary>
        public Expedition GetRecommendedExpedition()
        {
            Expedition expedition = null;

            foreach (Expedition expeditionInList in expeditions)
            {
                if(expeditionInList != null)
                {
                    ExpeditionStatus status = expeditionInList.status;
                    if (status == ExpeditionStatus.UNLOCKED || status == ExpeditionStatus.EXPLORED)
                    {
                        if (expedition == null || GetCompletedValue(expeditionInList) < GetCompletedValue(expedition))
                        {
                            expedition = expeditionInList;
                        }
                    }
                }
            }

            return expedition;
        }

        /// <summary>
        /// Scores the largest size completed, not the number completed: short and long done gives
        /// 3.
        /// </summary>
        private int GetCompletedValue(Expedition expedition)
        {
            if (expedition.longCompleted)
            {
                return 3;
            }
            else if (expedition.mediumCompleted)
            {
                return 2;
            }
            else if (expedition.shortCompleted)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Progress counts as complete only if every expedition has all three sizes done; an empty
        /// list also counts as complete.
        /// </summary>
        public void UpdateProgress()
        {
            bool complete = true;
            foreach(Expedition expedition in expeditions)
            {
                if (!expedition.shortCompleted || !expedition.mediumCompleted || !expedition.longCompleted)
                {
                    complete = false;
                }
            }

            // The easy flag is set on any difficulty, medium on NORMAL or HARD, and hard only on
            // HARD, so finishing on HARD sets all three.
            if (complete)
            {
                // Completed easy : completed all expeditions in easy mode
                BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_expeditions_easy, true);

                // Completed medium : completed all expeditions in medium or hard mode
                RegionDifficulty difficulty = BasePersistentSingleton<StateManager>.Instance.difficulty;
                if (difficulty == RegionDifficulty.NORMAL || difficulty == RegionDifficulty.HARD)
                {
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_expeditions_medium, true);
                }

                // Completed hard : completed all expeditions in hard mode
                if (BasePersistentSingleton<StateManager>.Instance.difficulty == RegionDifficulty.HARD)
                {
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.progress_expeditions_hard, true);
                }
            }

            // Achievements are checked on every call, whether or not progress is complete.
            BasePersistentSingleton<SocialManager>.Instance.CheckAchievements();
        }
    }
}
