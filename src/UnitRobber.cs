/*
 * Robber enemy that walks to the nearest resource container no other robber is heading for, stands
 * there for the grab time and steals the resource. After stealing it may drop an egg or turn the
 * tile into debris. UpdateUnit moves it each frame after UpdateTarget picks or drops the target.
 * Once the robber carries its quota or has idled too long without a target, it walks back to its
 * spawn point and is killed without sound. The target is public so other robbers can avoid it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class UnitRobber : Unit
	{
		LevelHub Hub => LevelHub.Instance;

		[HideInInspector]
		public ResourceContainer targetContainer;

		[SerializeField]
		SpriteRenderer resourceRenderer;

		int resourceCount;
		float grabTime;
		bool playedSound;
		float waitIdle;

		public override void Init(Cave cave, UnitSpec unitSpec, ElementalTypeSpec unitElement, Vector2 spawnPos)
		{
			resourceRenderer.sprite = null;
			grabTime = 0;

			base.Init(cave, unitSpec, unitElement, spawnPos);
		}

		public override void UpdateUnit()
		{
			base.UpdateUnit();

			if (!data.dead)
			{
				// While frostTime is positive, speed is multiplied by the configured slow factor.
				float speed = data.currentStats.speed * (data.frostTime > 0 ? Hub.configLevel.caveParams.elementalType_frostSlow : 1);

				UpdateTarget();

				if (targetContainer != null)
				{
					int dir = transform.position.x < targetContainer.transform.position.x ? 1 : -1;
					// Flipping the sign of the scale while keeping its size turns the body and the
					// carried sprite toward the target.
					partsContainer.transform.SetLocalScaleX(dir * Mathf.Abs(partsContainer.transform.localScale.x));
					resourceRenderer.transform.SetLocalScaleX(dir * Mathf.Abs(resourceRenderer.transform.localScale.x));

					transform.position = Vector2.MoveTowards(transform.position, targetContainer.transform.position, Hub.DeltaTime * speed);

					// Grab time builds only while the robber stands within 0.01 of the container,
					// and restarts if it is moved off.
					if (Vector2.Distance(transform.position, targetContainer.transform.position) < 0.01f)
					{
						grabTime += Hub.DeltaTime;

						if (grabTime >= Hub.configLevel.enemyParams.robber_grabResourceTime)
						{
							StealResource();
							grabTime = 0;
							// StealResource, SpawnEgg and DestroyWall read targetContainer, so it
							// is cleared only afterwards. The next UpdateTarget then picks a new
							// one.
							targetContainer = null;
						}
					}
					else
					{
						grabTime = 0;
					}
				}
				else
				{
					// Idle time grows only while there is no target and is never reset here, so
					// once past the limit the robber stops looking.
					waitIdle += Hub.DeltaTime;

					if (waitIdle > Hub.configLevel.enemyParams.robber_maxIdleTime || resourceCount >= data.unitSpec.StealResourceCount)
					{
						int dir = transform.position.x < data.spawnPos.x ? 1 : -1;
						partsContainer.transform.SetLocalScaleX(dir * Mathf.Abs(partsContainer.transform.localScale.x));
						resourceRenderer.transform.SetLocalScaleX(dir * Mathf.Abs(resourceRenderer.transform.localScale.x));

						transform.position = Vector2.MoveTowards(transform.position, data.spawnPos, Hub.DeltaTime * speed);

						if (Vector2.Distance(transform.position, data.spawnPos) < 0.01f)
						{
							Kill(false);
						}
					}
				}
			}
		}

		public override void UpdateTarget()
		{
			// A target that another robber emptied is replaced. A null result leaves the robber
			// idle.
			if (waitIdle < Hub.configLevel.enemyParams.robber_maxIdleTime && resourceCount < data.unitSpec.StealResourceCount)
			{
				if (targetContainer == null || !targetContainer.HasAnyResource())
				{
					targetContainer = FindClosestContainerWithResource();
				}
			}
			else
			{
				targetContainer = null;
			}
		}

		void StealResource()
		{
			resourceRenderer.sprite = targetContainer.ResourceSpec.icon;
			targetContainer.ClearResource();
			Hub.UpdateQueue.resources = true;
			data.cave.shouldUpdateCave = true;
			resourceCount++;

			if (!playedSound)
			{
				playedSound = true;
				Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.enemy_steal.GetRandomElement(), data.cave, transform.position);
			}

			SpawnEgg();
			DestroyWall();
		}

		void SpawnEgg()
		{
			// Random.value lies in 0 to 1, so a chance of 0.25 spawns an egg on about one steal in
			// four.
			if (data.unitSpec.spawnEggs && Random.value < Hub.configLevel.enemyParams.robber_eggChance)
			{
				Tile tile = targetContainer.GetComponentInParent<Tile>();

				if (tile != null)
				{
					// The egg uses the forest element, sits at the tile's position and is linked
					// to the tile before Init.
					UnitEgg unitEgg = (UnitEgg)Hub.unitsLogic.SpawnUnit(data.cave, Hub.unitSpecs.egg, Hub.elementalTypeSpecs.forest, tile.transform.position);
					tile.data.egg = unitEgg;
					unitEgg.Init(tile, true);
				}
			}
		}

		void DestroyWall()
		{
			if (data.unitSpec.destroyWalls && Random.value < Hub.configLevel.enemyParams.robber_destroyChance)
			{
				Tile tile = targetContainer.GetComponentInParent<Tile>();

				if (tile != null)
				{
					// Marks the container's tile as debris and registers it with the cave, with an
					// effect and sound at the robber's position.
					tile.data.isDebris = true;
					data.cave.data.tilesWithDebris.Add(tile);
					Hub.particlesLogic.SpawnStaticParticle(null, Hub.configParticles.cave_debrisEffect, true, transform.position);
					Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.cave_debris, data.cave, transform.position);
				}
			}
		}

		ResourceContainer FindClosestContainerWithResource()
		{
			List<ResourceContainer> validRobberTargets = new List<ResourceContainer>();

			foreach (Unit unit in data.cave.data.units)
			{
				// Containers already chosen by other robbers are excluded, so robbers spread out.
				if (unit is UnitRobber otherRobber && otherRobber != this && otherRobber.targetContainer != null)
				{
					validRobberTargets.Add(otherRobber.targetContainer);
				}
			}

			float distance = 0;
			ResourceContainer find = null;

			foreach (KeyValuePair<ResourceSpec, List<ResourceContainer>> pair in data.cave.data.GetAllTilesWithResource())
			{
				foreach (ResourceContainer resourceContainer in pair.Value)
				{
					if (!validRobberTargets.Contains(resourceContainer) && resourceContainer.HasAnyResource() && resourceContainer.canBeStealed)
					{
						float tileDistance = Vector2.Distance(resourceContainer.transform.GetPosXY(), transform.GetPosXY());

						// The null check lets the first valid container seed the search, so the
						// starting distance of 0 never wins.
						if (find == null || tileDistance < distance)
						{
							find = resourceContainer;
							distance = tileDistance;
						}
					}
				}
			}

			return find;
		}

		protected override void KillInvoke()
		{
			int robbersAmount = 0;

			foreach (Unit unit in data.cave.data.units)
			{
				if (unit is UnitRobber)
				{
					robbersAmount += 1;
				}
			}

			// Completes the robbers notification when the cave's unit list holds at most one
			// robber, then runs the base kill handling.
			if (robbersAmount <= 1)
			{
				Hub.State.CompleteNotification(Hub.notificationSpecs.forest_robbers);
			}

			base.KillInvoke();
		}
	}
}
