/*
 * Serializable per-unit state: live health, status timers, and stat adjustments that
 * UpdateCurrentStats folds into the unit spec's base values.
 */
using System;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class UnitData
	{
		public Cave cave;
		public UnitSpec unitSpec;
		public float health;
		public bool dead;

		public ElementalTypeSpec elementalTypeSpec;

		public float burnTime;
		public float burnDamage;

		public float frostTime;
		public float knockbackTime;
		public float darkTime;

		public void UpdateCurrentStats()
		{
			currentStats.health = unitSpec.Health + adjustStats.health;
			currentStats.power = unitSpec.Power + adjustStats.power;
			currentStats.defense = unitSpec.stats.defense + adjustStats.defense;
			// The speed adjustment is a fraction, not an addition: base 2 with adjustment -0.25
			// gives 1.5. The other stats simply add.
			currentStats.speed = unitSpec.Speed * (1 + adjustStats.speed);
		}

		public Vector2 spawnPos = Vector2.zero;

		public UnitStats currentStats = new UnitStats();
		public UnitStats adjustStats = new UnitStats();
	}
}
