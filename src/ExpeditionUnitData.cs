/*
 * Describes one battle unit, friendly or enemy, whose stats come from its weapon and armor plus
 * adjustments. The constructor computes the stats and starts health at the full value. Later
 * adjustments take effect through UpdateCurrentStats, and GetDescription lists the result.
 */
using UnityEngine;

namespace Game
{
	public class ExpeditionUnitData
	{
		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		public bool friendly;
		public ExpeditionBattleStats adjustStats = new ExpeditionBattleStats();
		public ExpeditionBattleStats currentStats = new ExpeditionBattleStats();
		public Worker worker;
		public float health;

		public ArmorSpec armorSpec;
		public WeaponSpec weaponSpec;
		public bool startOnField;
		public Vector2Int startPosition = Vector2Int.zero;

		public ExpeditionUnitData(bool friendly, ArmorSpec armorSpec, WeaponSpec weaponSpec)
		{
			this.friendly = friendly;
			this.armorSpec = armorSpec;
			this.weaponSpec = weaponSpec;

			UpdateCurrentStats();
			// Health is set only here, so later recomputing does not refill it.
			health = currentStats.health;
		}

		public float GetDifficulty()
		{
			return weaponSpec.difficulty + armorSpec.difficulty;
		}

		public void UpdateCurrentStats()
		{
			// Enemies scale health, power, defense and speed by the difficulty stats factor;
			// friendlies use 1. Adjustments are added after scaling. Example: an enemy with weapon
			// plus armor health 10, factor 1.5 and adjustment 2 gets 17.
			float healthFactor = friendly ? 1 : Hub.configLevel.difficultyParams.expedition_statsFactor.Get();
			currentStats.health = healthFactor * (weaponSpec.stats.health + armorSpec.stats.health) + adjustStats.health;
			float powerFactor = friendly ? 1 : Hub.configLevel.difficultyParams.expedition_statsFactor.Get();
			currentStats.power = powerFactor * (weaponSpec.stats.power + armorSpec.stats.power) + adjustStats.power;
			float defenseFactor = friendly ? 1 : Hub.configLevel.difficultyParams.expedition_statsFactor.Get();
			currentStats.defense = defenseFactor * (weaponSpec.stats.defense + armorSpec.stats.defense) + adjustStats.defense;
			float speedFactor = friendly ? 1 : Hub.configLevel.difficultyParams.expedition_statsFactor.Get();
			currentStats.speed = speedFactor * (weaponSpec.stats.speed + armorSpec.stats.speed) + adjustStats.speed;

			// Range and splash are never scaled by difficulty.
			currentStats.range = weaponSpec.stats.range + armorSpec.stats.range + adjustStats.range;
			currentStats.splash = weaponSpec.stats.splash + armorSpec.stats.splash + adjustStats.splash;
		}

		/// <summary>
		/// Clears adjustments and recomputes, leaving health unchanged.
		/// </summary>
		public void ResetAdjustStats()
		{
			adjustStats = new ExpeditionBattleStats();
			UpdateCurrentStats();
		}

		public string GetDescription()
		{
			// Zero stats are left out; each listed stat starts with a newline.
			string str = "";
			if (currentStats.health != 0)
			{
				str += "\n" + Hub.configText.stats_healthTran.GetText() + ": " + currentStats.health;
			}
			if (currentStats.power != 0)
			{
				str += "\n" + Hub.configText.stats_powerTran.GetText() + ": " + currentStats.power;
			}
			if (currentStats.defense != 0)
			{
				str += "\n" + Hub.configText.stats_defenseTran.GetText() + ": " + currentStats.defense;
			}
			if (currentStats.speed != 0)
			{
				str += "\n" + Hub.configText.stats_speedTran.GetText() + ": " + currentStats.speed;
			}
			if (currentStats.range != 0)
			{
				str += "\n" + Hub.configText.stats_rangeTran.GetText() + ": " + currentStats.range;
			}
			if (currentStats.splash != 0)
			{
				str += "\n" + Hub.configText.stats_splashRangeTran.GetText() + ": " + currentStats.splash;
			}
			return str.CleanString();
		}
	}
}
