/*
 * Serializable per-worker state: current action, target and final tile or container, job, energy,
 * work time, and the set of carried resource specs. Has, Pick and Drop manage that set. The
 * level's freeResources flag makes every Has check succeed whatever is carried.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class WorkerData
	{
		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		/// <summary>
		/// A worker counts as busy while a target tile or target container is set; finalTile and
		/// finalContainer are not checked.
		/// </summary>
		public bool Busy => targetTile != null || targetContainer != null;

		public WorkerAction action = WorkerAction.idle;

		public Cave cave;
		public Tile targetTile, finalTile;
		public ResourceContainer targetContainer, finalContainer;
		public WorkerJobSpec job;
		public ResourceSpec actionResource;
		public float energy = 1;
		public float workTime;

		private List<ResourceSpec> carrying = new List<ResourceSpec>();

		public bool Has(ResourceSpec resourceSpec) => Hub.levelLogic.freeResources || carrying.Contains(resourceSpec);

		public bool Has(List<ResourceSpec> resourceSpecs)
		{
			if (Hub.levelLogic.freeResources)
			{
				return true;
			}

			foreach (var item in resourceSpecs)
			{
				if (!Has(item))
				{
					return false;
				}
			}

			return true;
		}

		public void Pick(ResourceSpec resourceSpec)
		{
			if (!carrying.Contains(resourceSpec))
			{
				carrying.Add(resourceSpec);
			}
		}

		public void Pick(List<ResourceSpec> resourceSpecs)
		{
			foreach (var item in resourceSpecs)
			{
				Pick(item);
			}
		}

		public void Drop(ResourceSpec resourceSpec) => carrying.Remove(resourceSpec);

		public void Drop(List<ResourceSpec> resourceSpecs)
		{
			foreach (var item in resourceSpecs)
			{
				Drop(item);
			}
		}
	}
}
