/*
 * Weapon item asset tying an attack type to battle and duel unit specs, with stats, a per-battle
 * maximum and a difficulty value. Its full description lists non-zero stats as localized labels
 * with their raw values, and its short description falls back to ItemSpec.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "WeaponSpec", menuName = "Spec/Level/Items/Weapons/Single")]
    public class WeaponSpec : ItemSpec
    {
        #region Fields

        // Serialized

        public WeaponType type;

        public ExpeditionBattleAttackType attackType;

        public ExpeditionBattleUnitSpec battleUnitSpec;
        public ExpeditionDuelUnitSpec duelUnitSpec;

        public ExpeditionBattleStats stats;
        public float maxPerBattle;
        public float difficulty;

        // Properties

        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        #endregion

        #region Methods

        // Getters

        public override string GetDescription(bool full)
        {
            // Unlike armor, values carry no plus sign: power 12 gives "<power label>: 12" and
            // power -3 gives "<power label>: -3". Each line starts with a newline before
            // CleanString runs.
            var desc = "";

            if (full)
            {
                if (stats.health != 0) { desc += $"\n{Hub.configText.stats_healthTran.GetText()}: {stats.health}"; }
                if (stats.power != 0) { desc += $"\n{Hub.configText.stats_powerTran.GetText()}: {stats.power}"; }
                if (stats.defense != 0) { desc += $"\n{Hub.configText.stats_defenseTran.GetText()}: {stats.defense}"; }
                if (stats.speed != 0) { desc += $"\n{Hub.configText.stats_speedTran.GetText()}: {stats.speed}"; }
                if (stats.range != 0) { desc += $"\n{Hub.configText.stats_rangeTran.GetText()}: {stats.range}"; }
                if (stats.splash != 0) { desc += $"\n{Hub.configText.stats_splashRangeTran.GetText()}: {stats.splash}"; }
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
