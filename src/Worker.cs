using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// A field worker. WorkerJobsLogic only hands out a job, an action and targets; the worker
	/// walks there (through the portals when the target is in another cave), works for the
	/// action's time, does it, then goes on to its final target or back to idle.
	/// </summary>
	public class Worker : MonoBehaviour
	{
		public WorkerData data = new WorkerData();

		[SerializeField] private List<BaseRendererOrder> renderers = new List<BaseRendererOrder>();
		[SerializeField] private GameObject partsContainer;
		[SerializeField] private SpriteRenderer resourceRenderer;
		[SerializeField] private Animator animator;

		private float idleTime;
		private float flipTime;

		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		/// <summary>
		/// Needs data.cave set before.
		/// </summary>
		public void Init()
		{
			data.energy = Hub.configLevel.workerParams.energyBorn;
			data.job = Hub.workerJobSpecs.idle;
			data.action = WorkerAction.idle;
			// Workers spawned together don't move their parts in step.
			animator.speed = Hub.configLevel.workerParams.animationSalt.GetRandom();
			UpdateSprite();
		}

		public void SetRenderersOrder(int order)
		{
			foreach (var r in renderers)
			{
				r.renderer.sortingOrder = order + r.order;
			}
		}

		public void Work()
		{
			var p = Hub.configLevel.workerParams;

			if (data.Busy)
			{
				var targetCave = data.targetTile != null ? data.targetTile.data.cave : data.targetContainer.cave;
				var targetPos = data.targetTile != null ? data.targetTile.transform.GetPosXY() : data.targetContainer.ReceivePosition.GetPosXY();
				// A target in another cave is reached through this cave's portal tile.
				if (targetCave != data.cave)
				{
					targetPos = data.cave.data.portalTile.transform.GetPosXY();
				}

				if (Vector2.Distance(transform.GetPosXY(), targetPos) > 0.01f)
				{
					Flip(targetPos.x);
					transform.MoveTowards(targetPos, p.speed.Get() * GetSpeedFactor() * Hub.DeltaTime);
					data.energy -= p.energyMoveUseSpeed * Hub.DeltaTime;
				}
				else if (targetCave != data.cave)
				{
					Teleport(targetCave);
				}
				else
				{
					data.energy -= p.energyWorkUseSpeed * Hub.DeltaTime;
					data.workTime -= Hub.DeltaTime;
					if (data.workTime <= 0)
					{
						DoAction();
					}
				}
			}
			else
			{
				data.energy -= p.energyIdleUseSpeed * Hub.DeltaTime;
				// An idle worker asks again for a job every idleTime, so one that got tired while
				// waiting is sent to recharge.
				idleTime += Hub.DeltaTime;
				if (idleTime >= p.idleTime)
				{
					idleTime = 0;
					Hub.UpdateQueue.idleWorkers = true;
				}
			}

			if (data.energy <= p.energyDead)
			{
				Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.worker_dead, data.cave, transform.position);
				Hub.workersLogic.KillWorker(this);
			}
		}

		/// <summary>
		/// Shows the resource of the current action while the worker carries it.
		/// </summary>
		public void UpdateSprite()
		{
			resourceRenderer.sprite = data.actionResource != null && data.Has(data.actionResource) ? data.actionResource.icon : null;
		}

		/// <summary>
		/// Unclaims and drops the target and the final target. Mining never claimed its container.
		/// </summary>
		public void ClearTarget()
		{
			if (data.targetTile != null)
			{
				data.targetTile.data.claimed = false;
				data.targetTile.UpdateTile();
				data.targetTile = null;
			}

			if (data.targetContainer != null)
			{
				if (data.action != WorkerAction.mine)
				{
					data.targetContainer.claimed = false;
					data.targetContainer.UpdateContainer();
				}
				data.targetContainer = null;
			}

			ClearFinalTarget();
		}

		public void ClearFinalTarget()
		{
			if (data.finalTile != null)
			{
				data.finalTile.data.claimed = false;
				data.finalTile.UpdateTile();
				data.finalTile = null;
			}

			if (data.finalContainer != null)
			{
				data.finalContainer.claimed = false;
				data.finalContainer.UpdateContainer();
				data.finalContainer = null;
			}
		}

		/// <summary>
		/// Sets the action and the time it takes once at the target. Mining and refining take the
		/// resource's produceTime, using it its useTime.
		/// </summary>
		public void SetAction(WorkerAction action, ResourceSpec resourceSpec)
		{
			var p = Hub.configLevel.workerParams;
			data.action = action;
			data.actionResource = resourceSpec;
			data.workTime = p.workerActionFactor.Get() * action switch
			{
				WorkerAction.idle => 0,
				WorkerAction.build1Mat or WorkerAction.build2Mat => p.buildTime,
				WorkerAction.demolish => p.demolishTime,
				WorkerAction.pickFirst or WorkerAction.pickSecond or WorkerAction.pickToUse => p.pickTime,
				WorkerAction.deliver => p.deliverTime,
				WorkerAction.use => resourceSpec.useTime,
				_ => resourceSpec.produceTime
			};
		}

		/// <summary>
		/// sameCave keeps only tiles in the worker's cave. Claimed tiles count only if allowed.
		/// </summary>
		public Tile GetClosestTile(Vector3 fromPos, List<Tile> tiles, bool allowClaimed, bool sameCave = false)
		{
			Tile found = null;
			var dist = 0f;
			foreach (var tile in tiles)
			{
				if ((allowClaimed || !tile.data.claimed) && (!sameCave || tile.data.cave == data.cave))
				{
					var d = GetDistanceToPos(fromPos, tile.data.cave, tile.transform.position);
					if (found == null || d < dist)
					{
						found = tile;
						dist = d;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Like GetClosestTile, and only containers at or above the importance count.
		/// </summary>
		public ResourceContainer GetClosestContainer(Vector3 fromPos, List<ResourceContainer> containers, bool allowClaimed, bool sameCave, int importance)
		{
			ResourceContainer found = null;
			var dist = 0f;
			foreach (var container in containers)
			{
				if ((allowClaimed || !container.claimed) && (!sameCave || container.cave == data.cave) && container.importance >= importance)
				{
					var d = GetDistanceToPos(fromPos, container.cave, container.ReceivePosition.position);
					if (found == null || d < dist)
					{
						found = container;
						dist = d;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Straight distance in the worker's cave. To another cave it is the way to this cave's
		/// portal tile plus the way from that cave's portal tile; the hop itself is instant.
		/// </summary>
		public float GetDistanceToPos(Vector3 fromPos, Cave cave, Vector3 toPos)
		{
			if (cave == data.cave)
			{
				return Vector2.Distance(fromPos, toPos);
			}
			return Vector2.Distance(fromPos, data.cave.data.portalTile.transform.position) + Vector2.Distance(cave.data.portalTile.transform.position, toPos);
		}

		private float GetSpeedFactor()
		{
			var p = Hub.configLevel.workerParams;
			return data.energy <= p.energyCritical ? p.energyCriticalSpeedFactor :
				data.energy <= p.energyVeryLow ? p.energyVeryLowSpeedFactor :
				data.energy <= p.energyLow ? p.energyLowSpeedFactor : 1;
		}

		/// <summary>
		/// Faces the way it walks, turning at most once every flipTime.
		/// </summary>
		private void Flip(float targetX)
		{
			flipTime += Hub.DeltaTime;
			var dir = transform.position.x < targetX ? 1 : -1;
			if (flipTime >= Hub.configLevel.workerParams.flipTime && partsContainer.transform.localScale.x * dir < 0)
			{
				flipTime = 0;
				partsContainer.transform.SetLocalScaleX(dir * Mathf.Abs(partsContainer.transform.localScale.x));
			}
		}

		/// <summary>
		/// From this cave's portal tile to the portal tile of the target's cave.
		/// </summary>
		private void Teleport(Cave cave)
		{
			if (data.cave.data.portal != null)
				data.cave.data.portal.Activate();
			data.cave = cave;
			transform.SetPosXY(cave.data.portalTile.transform.GetPosXY());
			if (cave.data.portal != null)
				cave.data.portal.Activate();
			Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.worker_teleport, cave, transform.position);
		}

		/// <summary>
		/// Does the action at the target. A target that lost what the action needs (a container
		/// robbed, a wall cancelled) is left as it is, and the worker goes idle.
		/// </summary>
		private void DoAction()
		{
			var tile = data.targetTile;
			var container = data.targetContainer;
			var resource = data.actionResource;
			var done = true;

			switch (data.action)
			{
				case WorkerAction.pickFirst:
				case WorkerAction.pickSecond:
				case WorkerAction.pickToUse:
				case WorkerAction.mine:
					done = container.HasResource(resource);
					if (done)
					{
						container.Quantity--;
						data.Pick(resource);
						Hub.audioLogic.PlaySoundOnCave(data.action == WorkerAction.mine ? Hub.configAudio.worker_vacuumIn : Hub.configAudio.worker_pick, data.cave, transform.position);
					}
					break;
				case WorkerAction.deliver:
					container.PlaceResource(resource);
					data.Drop(resource);
					Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.worker_deliver, data.cave, transform.position);
					break;
				case WorkerAction.refine1Mat:
				case WorkerAction.refine2Mat:
					container.PlaceResource(resource);
					CompleteNotification(resource);
					data.Drop(resource.materials.GetResourceSpecs());
					Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.worker_refine, data.cave, transform.position);
					break;
				case WorkerAction.use:
					if (container != null)
					{
						// Energy taken from a container recharges the worker.
						done = container.HasResource(resource);
						if (done)
						{
							container.Quantity--;
							data.energy = Hub.configLevel.workerParams.energyRecharged;
							Hub.particlesLogic.SpawnFollowParticle(null, Hub.configParticles.worker_useEnergy, true, transform);
							Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.worker_useEnergy, data.cave, transform.position);
						}
					}
					else if (tile.data.isDebris)
					{
						// A bomb clears the debris.
						tile.data.isDebris = false;
						data.Drop(resource);
						Hub.particlesLogic.SpawnStaticParticle(null, Hub.configParticles.worker_useBomb, true, tile.transform.position);
						Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.worker_useBomb, data.cave, tile.transform.position);
					}
					else if (tile.data.lava != null)
					{
						// Water stops the lava.
						tile.data.lava.StopLava();
						data.Drop(resource);
						Hub.particlesLogic.SpawnStaticParticle(null, Hub.configParticles.worker_useIceBomb, true, tile.transform.position);
						Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.worker_useIce, data.cave, tile.transform.position);
					}
					else
					{
						done = false;
					}
					break;
				case WorkerAction.build1Mat:
				case WorkerAction.build2Mat:
					// The tile is already a wall waiting for its materials.
					done = tile.data.buildWall;
					if (done)
					{
						tile.data.buildWall = false;
						data.Drop(Hub.configLevel.tileParams.wallMaterials.GetResourceSpecs());
						Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.worker_wallBuild, data.cave, tile.transform.position);
					}
					break;
				case WorkerAction.demolish:
					done = tile.data.demolishWall;
					if (done)
					{
						tile.DestroyWall();
						Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.worker_wallDemolished, data.cave, tile.transform.position);
					}
					break;
			}

			if (tile != null)
			{
				tile.data.cave.shouldUpdateCave = true;
			}
			Hub.UpdateQueue.resources = true;

			ResourceSpec nextResource = null;
			var next = done ? GetFinalAction(out nextResource) : WorkerAction.idle;
			if (next != WorkerAction.idle)
			{
				// The final target becomes the target, keeping its claim.
				var finalTile = data.finalTile;
				var finalContainer = data.finalContainer;
				data.finalTile = null;
				data.finalContainer = null;
				ClearTarget();
				data.targetTile = finalTile;
				data.targetContainer = finalContainer;
				SetAction(next, nextResource);
			}
			else
			{
				ClearTarget();
				data.job = Hub.workerJobSpecs.idle;
				SetAction(WorkerAction.idle, null);
				Hub.UpdateQueue.idleWorkers = true;
			}

			UpdateSprite();
		}

		/// <summary>
		/// Completes the task notification of the resource refined into an area's container.
		/// </summary>
		private void CompleteNotification(ResourceSpec resourceSpec)
		{
			var r = Hub.resourceSpecs;
			var n = Hub.notificationSpecs;
			Hub.State.CompleteNotification(resourceSpec == r.crystal ? n.forest_crystalTask :
				resourceSpec == r.stone ? n.forest_stoneTask :
				resourceSpec == r.iron ? n.forest_ironTask :
				resourceSpec == r.wood ? n.forest_woodTask :
				resourceSpec == r.ammo ? n.forest_ammoTask :
				resourceSpec == r.energy ? n.forest_energyTask :
				resourceSpec == r.research ? n.forest_researchTask :
				resourceSpec == r.part ? n.forest_partTask :
				resourceSpec == r.bomb ? n.forest_bombTask :
				resourceSpec == r.supply ? n.forest_supplyTask :
				resourceSpec == r.coal ? n.forest_coalTask :
				resourceSpec == r.fertilizer ? n.ice_fertilizer :
				resourceSpec == r.tool ? n.ice_tools :
				resourceSpec == r.bullet ? n.ice_bullets :
				resourceSpec == r.iceBomb ? n.ice_iceBombs :
				resourceSpec == r.flamethrower ? n.desert_flamethrower :
				resourceSpec == r.advancedResearch ? n.lava_advancedResearch :
				resourceSpec == r.cannonBall ? n.lava_cannonBall :
				resourceSpec == r.laser ? n.dark_laser : null);
		}

		/// <summary>
		/// What to do at the final target with what the worker now carries: build the queued wall,
		/// use the job's item on debris or lava, or deliver or refine the job's resource (energy for
		/// the recharge jobs). Idle when it can't do any of them yet.
		/// </summary>
		private WorkerAction GetFinalAction(out ResourceSpec resource)
		{
			resource = data.job == Hub.workerJobSpecs.rechargingLow || data.job == Hub.workerJobSpecs.rechargingVeryLow ? Hub.resourceSpecs.energy : data.job.resourceSpec;

			if (data.finalTile != null)
			{
				var materials = Hub.configLevel.tileParams.wallMaterials.GetResourceSpecs();
				if (data.finalTile.data.buildWall && data.Has(materials))
				{
					resource = null;
					return materials.Count == 2 ? WorkerAction.build2Mat : WorkerAction.build1Mat;
				}
				if ((data.finalTile.data.isDebris || data.finalTile.data.lava != null) && data.Has(resource))
				{
					return WorkerAction.use;
				}
			}
			else if (data.finalContainer != null)
			{
				if (data.Has(resource))
				{
					return WorkerAction.deliver;
				}
				var materials = resource.materials?.GetResourceSpecs();
				if (materials != null && materials.Count > 0 && data.Has(materials))
				{
					return materials.Count == 2 ? WorkerAction.refine2Mat : WorkerAction.refine1Mat;
				}
			}

			return WorkerAction.idle;
		}
	}
}
