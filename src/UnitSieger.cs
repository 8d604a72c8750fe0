/*
 * Sieger enemy that walks along x toward a reactor, using the dark reactor when its spec is
 * friendly; on reaching it, the sieger deals its power as damage and dies. It is also a potion
 * target. UpdateUnit limits hover state to the selected cave and drives the health bar, buff
 * icons, resistance area and cursor flag from it. CanUsePotion decides whether the potion selected
 * in the panel would change anything, and UsePotion applies it and refreshes current stats.
 * IsCloseToUnitWithElement feeds the resistance icons.
 */
using UnityEngine;

namespace Game
{
	public class UnitSieger : Unit, IBaseMouseCursorFiller, IBaseInputEventFiller, IBaseGamepadCursorFiller
	{
		LevelHub Hub => LevelHub.Instance;
		GlobalHub GHub => GlobalHub.Instance;

		[SerializeField]
		InputListener inputListener;

		[SerializeField]
		UnitBuffs unitBuffs;

		[SerializeField]
		UnitResistanceArea unitResistanceArea;

		public GameObject centerPos;
		public Transform kamikasePosition;

		public bool overClosest;
		public bool over;

		Reactor reactor;
		bool changeCursor;

		public override void Init(Cave cave, UnitSpec unitSpec, ElementalTypeSpec unitElement, Vector2 spawnPos)
		{
			base.Init(cave, unitSpec, unitElement, spawnPos);

			unitResistanceArea.Init(this);
		}

		public override void UpdateUnit()
		{
			base.UpdateUnit();

			// reactor stays null until UpdateTarget assigns it. The else branch hides all
			// interaction UI while the unit is dead or has no reactor.
			if (!data.dead && reactor != null)
			{
				bool validCave = Hub.cavesLogic.selectedCave == data.cave;
				bool canUsePotion = CanUsePotion();
				inputListener.SetInteractable(validCave);
				// Hover flags are cleared whenever this cave is not the selected one.
				over = over && validCave;
				overClosest = overClosest && validCave;

				healthbar.Show(true, data.health / data.currentStats.health, overClosest);
				changeCursor = overClosest && canUsePotion;
				unitBuffs.Show(overClosest, this);
				unitResistanceArea.Show(overClosest);
				centerPos.SetActive(canUsePotion || over);

				float speed = 0;

				int dir = transform.position.x > reactor.transform.position.x ? -1 : 1;
				// Knockback overrides walking with a negative speed, pushing the unit away from
				// the reactor. Otherwise speed is current speed slowed by frost: 2 with slow 0.5
				// gives 1 unit per second.
				speed = data.knockbackTime > 0 ? -Hub.configLevel.caveParams.elementalType_knockbackSpeed : (data.currentStats.speed * (data.frostTime > 0 ? Hub.configLevel.caveParams.elementalType_frostSlow : 1));

				partsContainer.transform.SetLocalScaleX(dir * Mathf.Abs(partsContainer.transform.localScale.x));
				transform.SetPosX(Hub.DeltaTime * speed * dir, true);

				// Contact happens once the reactor's x reaches kamikasePosition's x in the walking
				// direction.
				if (dir == 1 && reactor.transform.position.x <= kamikasePosition.position.x || dir == -1 && reactor.transform.position.x >= kamikasePosition.position.x)
				{
					reactor.TakeDamage(data.currentStats.power);
					effectAnimator.SetTrigger("KamikazeTrigger");
					Hub.audioLogic.PlaySoundOnCave(data.unitSpec.crashAudio.GetRandomElement(), data.cave, transform.position);
					Kill(false);
				}
			}
			else
			{
				healthbar.Show(false, 1, false);
				inputListener.SetInteractable(false);
				over = false;
				overClosest = false;
				changeCursor = false;
				unitBuffs.Show(false, this);
				unitResistanceArea.Show(false);
				centerPos.SetActive(false);
			}
		}

		public override void UpdateTarget()
		{
			// Friendly siegers attack the dark reactor, and others attack the cave's reactor.
			reactor = data.unitSpec.friendly ? data.cave.data.darkReactor : data.cave.data.reactor;
		}

		public override void Kill(bool playSound)
		{
			base.Kill(playSound);
		}

		protected override void KillInvoke()
		{
			int siegersAmount = 0;

			foreach (Unit unit in data.cave.data.units)
			{
				if (unit is UnitSieger)
				{
					siegersAmount += 1;
				}
			}

			if (siegersAmount <= 1)
			{
				Hub.State.CompleteNotification(Hub.notificationSpecs.forest_siegers);
			}

			base.KillInvoke();
		}

		public bool CanUsePotion()
		{
			PotionSpec selectedPotionSpec = Hub.uiLogic.activeCanvas.golemPotionsPanel.selectedPotionSpec;

			// Using a potion needs this cave selected, a selected potion, a living unit and
			// matching friendliness.
			if (Hub.cavesLogic.selectedCave == data.cave && selectedPotionSpec != null && !data.dead && selectedPotionSpec.friendly == data.unitSpec.friendly)
			{
				switch (selectedPotionSpec.Type)
				{
					case PotionType.health: return data.health < data.currentStats.health;
					// A stat potion is refused when the adjustment already equals its value, so
					// the same potion twice does nothing. Types not listed, such as revive or
					// damage, always pass.
					case PotionType.speed: return data.adjustStats.speed != selectedPotionSpec.stats.speed;
					case PotionType.power: return data.adjustStats.power != selectedPotionSpec.stats.power;
					case PotionType.defense: return data.adjustStats.defense != selectedPotionSpec.stats.defense;
					default: return true;
				}
			}

			return false;
		}

		public void UsePotion(PotionSpec potionSpec)
		{
			// The check uses the potion selected in the panel, not the potionSpec argument.
			if (CanUsePotion())
			{
				switch (potionSpec.Type)
				{
					case PotionType.health:
						// Heals a percentage of max health: max 200 with potion 25 adds 50,
						// clamped to 200.
						data.health = Mathf.Clamp(data.health + data.currentStats.health * potionSpec.stats.health / 100, 0, data.currentStats.health);
						break;
					case PotionType.revive:
						// Revive sets health to the percentage outright instead of adding to it.
						data.health = Mathf.Clamp(data.currentStats.health * potionSpec.stats.health / 100, 0, data.currentStats.health);
						break;
					case PotionType.power:
						// Stat potions replace the adjustment rather than stack.
						data.adjustStats.power = potionSpec.stats.power;
						break;
					case PotionType.defense:
						data.adjustStats.defense = potionSpec.stats.defense;
						break;
					case PotionType.speed:
						data.adjustStats.speed = potionSpec.stats.speed;
						break;
					case PotionType.damage:
						TakeDamage(-potionSpec.stats.health, Hub.elementalTypeSpecs.forest, isPisoned: true);
						break;
				}

				// Recomputes current stats so a new adjustment takes effect. data.health is left
				// unchanged.
				data.UpdateCurrentStats();

				if (potionSpec.useEffect != null)
				{
					GameObject particle = Hub.particlesLogic.SpawnFollowParticle(null, potionSpec.useEffect, false, hitPosition.transform, Vector2.zero).gameObject;
					Hub.particlesLogic.SetParticleSpeed(particle, false, 1);
				}

				Hub.audioLogic.PlaySoundOnUI(potionSpec.useAudio);
			}
		}

		public bool IsCloseToUnitWithElement(ElementalTypeSpec elementalType)
		{
			// Range is given in tiles: 2 tiles at width 1.5 gives 3 world units, measured on x
			// only. The loop does not skip this unit, so it can match its own element.
			float distance = Hub.configLevel.caveParams.elementalType_resistanceShareDistance * Hub.configLevel.distanceParams.tileSize.x;

			foreach (Unit unit in data.cave.data.units)
			{
				if (unit is UnitSieger unitSieger && !unitSieger.data.dead && unit.data.elementalTypeSpec == elementalType)
				{
					if (Mathf.Abs(transform.position.x - unit.transform.position.x) <= distance)
					{
						return true;
					}
				}
			}

			return false;
		}

		public void Press()
		{
			// The potion goes to the sieger the units logic finds under the cursor in this cave,
			// which can differ from this one.
			UnitSieger unitSieger = Hub.unitsLogic.GetSiegerUnderCursor(data.cave);
			Hub.uiLogic.activeCanvas.golemPotionsPanel.UsePotion(unitSieger);
		}

		public bool ShouldChangeMouseCursor()
		{
			return changeCursor;
		}

		public BaseMouseCursorSpec GetMouseCursorToShow()
		{
			return GHub.ConfigInput.MouseCursorSpecs.potion;
		}

		public void OnFillerEnter(BasePointerState pointerState)
		{
			// Hover registers only for the selected cave, when the camera allows interaction and
			// the pointer is not over UI.
			if (Hub.cavesLogic.selectedCave == data.cave && Hub.uiLogic.cameraLogic.canInteractNow && !pointerState.IsHoveringOverAnyUI())
			{
				Hub.unitsLogic.MouseOverSieger(data.cave);
			}
		}

		public void OnFillerExit(BasePointerState pointerState)
		{
			if (Hub.cavesLogic.selectedCave == data.cave)
			{
				Hub.unitsLogic.MouseExitSieger(data.cave);
			}
		}

		public void OnFillerDown(BasePointerState pointerState)
		{
		}

		public void OnFillerUp(BasePointerState pointerState)
		{
		}

		public void OnFillerPress(BasePointerState pointerState, bool doublePress)
		{
		}

		public bool ShouldChangeGamepadCursor()
		{
			return changeCursor;
		}

		public BaseGamepadCursorSpec GetGamepadCursorToShow()
		{
			return GHub.ConfigInput.GamepadCursorSpecs.potion;
		}
	}
}
