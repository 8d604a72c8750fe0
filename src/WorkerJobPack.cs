/*
 * Caches the queries made while assigning a job: tile lists, containers that hold, take or produce
 * a resource, containers on an area task, and idle workers filtered by carried resources. On the
 * first use of a key, each getter either fetches from cavesLogic or scans workersIdle. After that
 * it returns the same list, so callers share one snapshot and any change to a returned list shows
 * in later calls. Nothing here clears the caches, and a null spec yields null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class WorkerJobPack
	{
		public WorkerJobSpec job;
		public int importance;
		public Worker foundWorker;
		public bool producingWallMaterials;

		public List<WorkerJobSpec> activeJobs = new List<WorkerJobSpec>();
		public WorkerJobCount currentJobCount = new WorkerJobCount();

		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		private List<Tile> _constructionTiles;
		private List<Tile> _debrisTiles;
		private List<Tile> _lavaTiles;

		/// <summary>
		/// Each tile list is fetched once, on first access, and reused for the life of the pack.
		/// </summary>
		public List<Tile> ConstructionTiles => _constructionTiles ?? (_constructionTiles = Hub.cavesLogic.GetTilesWithConstruction());
		public List<Tile> DebrisTiles => _debrisTiles ?? (_debrisTiles = Hub.cavesLogic.GetDebrisTiles());
		public List<Tile> LavaTiles => _lavaTiles ?? (_lavaTiles = Hub.cavesLogic.GetLavaTiles());

		private Dictionary<ResourceSpec, List<ResourceContainer>> resources = new Dictionary<ResourceSpec, List<ResourceContainer>>();
		private Dictionary<ResourceSpec, List<ResourceContainer>> inputs = new Dictionary<ResourceSpec, List<ResourceContainer>>();
		private Dictionary<ResourceSpec, List<ResourceContainer>> outputs = new Dictionary<ResourceSpec, List<ResourceContainer>>();
		private Dictionary<AreaTaskSpec, List<ResourceContainer>> tasks = new Dictionary<AreaTaskSpec, List<ResourceContainer>>();

		public List<ResourceContainer> GetResources(ResourceSpec resourceSpec)
		{
			if (resourceSpec != null)
			{
				if (resources.ContainsKey(resourceSpec))
					return resources[resourceSpec];
				var s = Hub.cavesLogic.GetContainersWithResource(resourceSpec, true);
				resources.Add(resourceSpec, s);
				return s;
			}

			return null;
		}

		public List<ResourceContainer> GetTask(AreaTaskSpec taskSpec)
		{
			if (taskSpec != null)
			{
				if (tasks.ContainsKey(taskSpec))
					return tasks[taskSpec];
				var s = Hub.cavesLogic.GetContainersOnTask(taskSpec, true);
				tasks.Add(taskSpec, s);
				return s;
			}

			return null;
		}

		public List<ResourceContainer> GetInputs(ResourceSpec resourceSpec)
		{
			if (resourceSpec != null)
			{
				if (inputs.ContainsKey(resourceSpec))
					return inputs[resourceSpec];
				var s = Hub.cavesLogic.GetInputContainers(resourceSpec, true);
				inputs.Add(resourceSpec, s);
				return s;
			}

			return null;
		}

		public List<ResourceContainer> GetOutputs(ResourceSpec resourceSpec)
		{
			if (resourceSpec != null)
			{
				if (outputs.ContainsKey(resourceSpec))
					return outputs[resourceSpec];
				var s = Hub.cavesLogic.GetOutputResources(resourceSpec);
				outputs.Add(resourceSpec, s);
				return s;
			}

			return null;
		}


		private Dictionary<ResourceSpec, List<Worker>> hasResource = new Dictionary<ResourceSpec, List<Worker>>();
		private Dictionary<ResourceSpec, List<Worker>> notHasResource = new Dictionary<ResourceSpec, List<Worker>>();
		private Dictionary<ResourceSpec, Dictionary<ResourceSpec, List<Worker>>> hasBothResource = new Dictionary<ResourceSpec, Dictionary<ResourceSpec, List<Worker>>>();

		/// <summary>
		/// workersIdle feeds every worker filter below; fill it before the first query, since
		/// filtered lists are cached and not rebuilt when it changes.
		/// </summary>
		public List<Worker> workersIdle = new List<Worker>();
		public List<Worker> workersNeedRechargeLow = new List<Worker>();
		public List<Worker> workersNeedRechargeVeryLow = new List<Worker>();
		
		public List<Worker> GetWorkersHas(ResourceSpec resourceSpec)
		{
			if (resourceSpec != null)
			{
				if (hasResource.ContainsKey(resourceSpec))
					return hasResource[resourceSpec];
				var s = new List<Worker>();
				// With freeResources on, Has is always true, so this returns every idle worker and
				// GetWorkersNotHas returns an empty list.
				foreach (var worker in workersIdle)
				{
					if (worker.data.Has(resourceSpec))
					{
						s.Add(worker);
					}
				}

				hasResource.Add(resourceSpec, s);
				return s;
			}

			return null;
		}

		public List<Worker> GetWorkersNotHas(ResourceSpec resourceSpec)
		{
			if (resourceSpec != null)
			{
				if (notHasResource.ContainsKey(resourceSpec))
					return notHasResource[resourceSpec];
				var s = new List<Worker>();
				foreach (var worker in workersIdle)
				{
					if (!worker.data.Has(resourceSpec))
					{
						s.Add(worker);
					}
				}

				notHasResource.Add(resourceSpec, s);
				return s;
			}

			return null;
		}

		public List<Worker> GetWorkerHasBoth(ResourceSpec resource1, ResourceSpec resource2)
		{
			// Null specs, or the same spec passed twice, yield null.
			if (resource1 != null && resource2 != null && resource1 != resource2)
			{
				// The reversed key order, resource2 then resource1, is looked up only when
				// resource1 has no inner dictionary of its own.
				if (hasBothResource.ContainsKey(resource1))
				{
					if (hasBothResource[resource1].ContainsKey(resource2))
					{
						return hasBothResource[resource1][resource2];
					}
				}
				else if (hasBothResource.ContainsKey(resource2)
					&& hasBothResource[resource2].ContainsKey(resource1))
				{
					return hasBothResource[resource2][resource1];
				}

				var s = new List<Worker>();
				foreach (var worker in workersIdle)
				{
					if (worker.data.Has(resource1) && worker.data.Has(resource2))
					{
						s.Add(worker);
					}
				}

				// The new list goes under whichever spec already has an inner dictionary, checking
				// resource1 first; otherwise a new one is made for resource1. For example, after
				// (A,B) is stored under A then B, a call with (B,A) finds it through the reversed
				// lookup above.
				if (hasBothResource.ContainsKey(resource1))
				{
					hasBothResource[resource1].Add(resource2, s);
				}
				else if (hasBothResource.ContainsKey(resource2))
				{
					hasBothResource[resource2].Add(resource1, s);
				}
				else
				{
					hasBothResource.Add(resource1, new Dictionary<ResourceSpec, List<Worker>>());
					hasBothResource[resource1].Add(resource2, s);
				}

				return s;
			}

			return null;
		}

		/// <summary>
		/// Workers carrying resource1 but not resource2; the list is rebuilt on each call and not
		/// cached.
		/// </summary>
		public List<Worker> GetWorkerHasFirst(ResourceSpec resource1, ResourceSpec resource2)
		{
			if (resource1 != null && resource2 != null && resource1 != resource2)
			{
				var s = new List<Worker>();
				foreach (var worker in workersIdle)
				{
					if (worker.data.Has(resource1) && !worker.data.Has(resource2))
					{
						s.Add(worker);
					}
				}

				// Only reserves an empty inner dictionary for resource1, which makes later
				// GetWorkerHasBoth calls with resource1 first look up and store under resource1.
				if (!hasBothResource.ContainsKey(resource1))
				{
					hasBothResource.Add(resource1, new Dictionary<ResourceSpec, List<Worker>>());
				}

				return s;
			}

			return null;
		}
	}
}
