/*
 * Armor item asset holding battle stat bonuses, an armor type and a difficulty value. Its full
 * description lists each non-zero stat as a localized label and a plus-prefixed value, and its
 * short description falls back to ItemSpec's level-substituted text.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ArmorSpec", menuName = "Spec/Level/Items/Armor/Single")]
    public class ArmorSpec : ItemSpec
    {
        #region Fields

        // Serialized

        public ArmorType type;

        public ExpeditionBattleStats stats;
        public float difficulty;

        // Properties

        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        #endregion

        #region Methods

        // Getters

        public override string GetDescription(bool full)
        {
            // Each stat line starts with a newline, so the built text begins with one before
            // BaseUtility.CleanString runs. Zero stats are skipped, so health 20 and power 0
            // yields only "<health label>: +20".
            var desc = "";

            if (full)
            {
                if (stats.health != 0) { desc += $"\n{Hub.configText.stats_healthTran.GetText()}: +{stats.health}"; }
                if (stats.power != 0) { desc += $"\n{Hub.configText.stats_powerTran.GetText()}: +{stats.power}"; }
                if (stats.defense != 0) { desc += $"\n{Hub.configText.stats_defenseTran.GetText()}: +{stats.defense}"; }
                if (stats.speed != 0) { desc += $"\n{Hub.configText.stats_speedTran.GetText()}: +{stats.speed}"; }
                if (stats.range != 0) { desc += $"\n{Hub.configText.stats_rangeTran.GetText()}: +{stats.range}"; }
                if (stats.splash != 0) { desc += $"\n{Hub.configText.stats_splashRangeTran.GetText()}: +{stats.splash}"; }
            }
            else
            {
                desc = base.GetDescription(full);
            }

            return BaseUtility.CleanString(desc);
        }

        #endregion
    }
}
