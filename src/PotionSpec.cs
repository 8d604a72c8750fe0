/*
 * Potion item asset with a friendly flag, a type, use audio and effect, a use cooldown and battle
 * stats. Its full description lists non-zero stats, showing positive health as a percentage, and
 * its short description falls back to ItemSpec.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "PotionSpec", menuName = "Spec/Level/Items/Potions/Single")]
    public class PotionSpec : ItemSpec
    {
        #region Fields

        // Serialized

        public bool friendly;

        public PotionType Type;

        public BaseAudioElement useAudio;
        public ParticleElement useEffect;
        public float useCooldown;

        public ExpeditionBattleStats stats;

        // Properties

        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        #endregion

        #region Methods

        // Getters

        public override string GetDescription(bool full = true)
        {
            // The default full = true applies only when called through a PotionSpec reference; a
            // call through ItemSpec must pass the flag.
            var desc = "";

            if (full)
            {
                // Positive health gets a percent sign, negative health is a plain number and zero
                // is left out: 25 gives "<health label>: 25%" and -10 gives "<health label>: -10".
                // Other stats carry no plus sign.
                if (stats.health > 0) { desc += $"\n{Hub.configText.stats_healthTran.GetText()}: {stats.health}%"; }
                if (stats.health < 0) { desc += $"\n{Hub.configText.stats_healthTran.GetText()}: {stats.health}"; }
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
