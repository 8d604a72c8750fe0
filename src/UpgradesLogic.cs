/*
 * Keeps the player's unlocked upgrade levels in Hub.State.upgradesUnlocked, keyed by spec. Init
 * pre-unlocks buttons from region groups ranked below the current region, UnlockUpgrade only ever
 * raises a stored level, and the two queries read those levels back.
 */
using UnityEngine;
namespace Game
{
    public class UpgradesLogic : MonoBehaviour
    {
        private LevelHub Hub => LevelHub.Instance;
        public void Init()
        {
            foreach (var btn in Hub.uiLogic.activeCanvas.upgradePanel.GetButtons())
            {
                // Region flags are compared as enum values, so buttons whose group flag is lower
                // than the current region's are unlocked at their own level.
                if(btn.upgradeRegionGroupPanel.regionFlags < Hub.configRegionPack.regionSpec.regionFlag && !IsUpgradeUnlocked(btn.upgradeSpec, btn.level))
                {
                    UnlockUpgrade(btn.upgradeSpec, btn.level);
                }
            }
        }
        public bool IsUpgradeUnlocked(UpgradeSpec upgradeSpec, int level = 1)
        {
            // A null spec counts as unlocked here, while GetUpgradeLevel reports 0 for it.
            if(upgradeSpec != null)
            {
                foreach (var pair in Hub.State.upgradesUnlocked)
                {
                    if (upgradeSpec == pair.Key)
                    {
                        return pair.Value >= level;
                    }
                }
                return false;
            }
            return true;
        }
        public void UnlockUpgrade(UpgradeSpec upgradeSpec, int level = 1)
        {
            if(upgradeSpec != null)
            {
                if (Hub.State.upgradesUnlocked.ContainsKey(upgradeSpec))
                {
                    // A lower level never overwrites a higher one: with 3 stored, unlocking level
                    // 2 leaves 3.
                    if (Hub.State.upgradesUnlocked[upgradeSpec] < level)
                    {
                        Hub.State.upgradesUnlocked[upgradeSpec] = level;
                    }
                }
                else
                {
                    Hub.State.upgradesUnlocked.Add(upgradeSpec, level);
                }
            }
        }
        public int GetUpgradeLevel(UpgradeSpec upgradeSpec)
        {
            if (upgradeSpec != null)
            {
                foreach (var pair in Hub.State.upgradesUnlocked)
                {
                    if (upgradeSpec == pair.Key)
                    {
                        return pair.Value;
                    }
                }
            }
            return 0;
        }
    }
}
