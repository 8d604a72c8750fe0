using UnityEngine;

namespace Game
{
	/// <summary>
	/// Base of every cave unit (robbers, siegers, golems and eggs): stats and health, burn, frost,
	/// knockback and dark timers, damage and death.
	/// </summary>
	public class Unit : MonoBehaviour
	{
		LevelHub Hub => LevelHub.Instance;

		public UnitData data = new UnitData();
		public Transform hitPosition;
		public Sprite guideImage;

		[SerializeField]
		protected UnitHealthbar healthbar;

		[SerializeField]
		protected GameObject partsContainer;

		[SerializeField]
		protected Animator effectAnimator;

		public virtual void Init(Cave cave, UnitSpec unitSpec, ElementalTypeSpec unitElement, Vector2 spawnPos)
		{
			data.cave = cave;
			data.unitSpec = unitSpec;
			data.elementalTypeSpec = unitElement;
			data.spawnPos = spawnPos;
			data.UpdateCurrentStats();
			data.health = data.currentStats.health;

			// Units are drawn at tile scale, like the bullets that hit them.
			transform.SetLocalScaleXY(Hub.configLevel.distanceParams.TileScale);
			transform.SetPosXY(spawnPos);

			healthbar.Init(1, unitSpec.friendly ? Color.green : Color.red);
			Hub.audioLogic.PlaySoundOnCave(unitSpec.spawnAudio.GetRandomElement(), cave, spawnPos);
			// Siegers get their reactor only from UpdateTarget, which runs from this queue.
			Hub.UpdateQueue.unitTargets = true;
		}

		public virtual void UpdateUnit()
		{
			if (!data.dead)
			{
				// Burn deals burnDamage times the burn factor per second, with no defense, text or
				// sound.
				if (data.burnTime > 0)
				{
					data.burnTime -= Hub.DeltaTime;
					data.health -= data.burnDamage * Hub.configLevel.caveParams.elementalType_burnDamage * Hub.DeltaTime;

					if (data.health <= 0)
					{
						Kill(true);
					}
				}

				data.frostTime -= Hub.DeltaTime;
				data.knockbackTime -= Hub.DeltaTime;
				data.darkTime -= Hub.DeltaTime;
			}

			// Siegers show their bar again after this, with the hover state.
			healthbar.Show(!data.dead, data.health / data.currentStats.health, false);
		}

		public virtual void UpdateTarget()
		{
		}

		/// <summary>
		/// Removes the unit straight away, so callers walking the cave's unit list must go
		/// backwards.
		/// </summary>
		public virtual void Kill(bool playSound = false)
		{
			data.dead = true;

			if (playSound)
			{
				Hub.audioLogic.PlaySoundOnCave(data.unitSpec.deadAudio.GetRandomElement(), data.cave, transform.position);
			}

			KillInvoke();
		}

		protected virtual void KillInvoke()
		{
			Hub.unitsLogic.KillUnit(this);
		}

		/// <summary>
		/// Defense and the shared element resistance are percentages, e.g. 40 damage on 25 defense
		/// gives 30; poison goes through both. Dark multiplies what is left. Only direct hits play
		/// the damage sound, so a splash does not stack sounds.
		/// </summary>
		public void TakeDamage(float damage, ElementalTypeSpec elementalType, bool directHit = true, bool isPisoned = false)
		{
			if (!data.dead)
			{
				if (!isPisoned)
				{
					damage *= 1 - data.currentStats.defense / 100;

					// Forest has no resistance, as the resistance icons show.
					if (elementalType != Hub.elementalTypeSpecs.forest && this is UnitSieger sieger && sieger.IsCloseToUnitWithElement(elementalType))
					{
						damage *= 1 - Hub.configLevel.caveParams.elementalType_resistancePercent / 100;
					}
				}

				if (data.darkTime > 0)
				{
					damage *= Hub.configLevel.caveParams.elementalType_darkDamageFactor;
				}

				data.health -= damage;
				healthbar.SpawnDamageText(elementalType.damageColor, damage);

				if (directHit)
				{
					Hub.audioLogic.PlaySoundOnCave(data.unitSpec.damageAudio.GetRandomElement(), data.cave, transform.position);
				}

				if (data.health <= 0)
				{
					Kill(true);
				}
			}
		}

		/// <summary>
		/// A bullet without burn (time 0) leaves a running burn as it is.
		/// </summary>
		public void Burn(float damage, float time)
		{
			if (time > 0)
			{
				data.burnDamage = damage;
				data.burnTime = time;
			}
		}

		// The longer of the running and the new time is kept, so a hit with 0 ends nothing.
		public void Freeze(float time)
		{
			data.frostTime = Mathf.Max(data.frostTime, time);
		}

		public void Knockback(float knockback)
		{
			data.knockbackTime = Mathf.Max(data.knockbackTime, knockback);
		}

		public void ApplyDark(float time)
		{
			data.darkTime = Mathf.Max(data.darkTime, time);
		}

		/// <summary>
		/// Adds the order to each sprite's own order in the prefab, so the parts keep their
		/// layering inside the unit's slot.
		/// </summary>
		public void SetRenderersOrder(int order)
		{
			foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
			{
				spriteRenderer.sortingOrder += order;
			}
		}
	}
}
