/*
 * Abstract base component for a structure placed in a cave. It holds the structure's input and
 * output container groups, a rune pack, an upgrade level and a boost timer, and subclasses supply
 * the press, build, sprite and container behaviour. Init ties every container group to its owner
 * and creates a rune pack with 3 passed to its Init. UpdateStructure counts the boost down using
 * the hub's delta time and ends the boost when the time runs out. Costs and titles are read from
 * structureSpec, and Upgrade raises the level up to 3 and then refreshes the structure.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public abstract class Structure : MonoBehaviour
	{
		[HideInInspector]
		public Cave cave;

		public bool built;
		/// <summary>
		/// GetUpgradeCost uses this as an index into structureSpec.upgradeCosts, and Upgrade never
		/// raises it past 3.
		/// </summary>
		public int level;
		public bool friendly;
		public StructureSpec structureSpec;

		[SerializeField]
		protected InputListener inputListener;
		public List<StructureResourceContainerGroup> inputGroups;
		public List<StructureResourceContainerGroup> outputGroups;

		public RunePack runePack;
		/// <summary>
		/// Seconds of boost left; any value above zero means the structure is boosted.
		/// </summary>
		[HideInInspector] public float boostedTime;

		public abstract void Press();
		public abstract void UpdateContainers();
		public abstract void UpdateSprite();
		public abstract void Build();
		public abstract bool NeedsInput();

		/// <summary>
		/// Looks up the shared LevelHub singleton on every access instead of caching it.
		/// </summary>
		private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }


		/// <summary>
		/// The timer only moves while it is positive; when it reaches zero or below, Boost(false,
		/// false) plays the cancel sound and sets it to exactly 0. For example, 0.5 left with a
		/// delta of 0.7 gives -0.2, which is then reset to 0.
		/// </summary>
		public virtual void UpdateStructure()
		{
			if(boostedTime > 0)
			{
				boostedTime -= Hub.DeltaTime;
				if(boostedTime <= 0)
				{
					Boost(false, false);
				}
			}
		}

		/// <summary>
		/// Every group gets this structure as its owner before anything relies on that link, and
		/// any previous rune pack is replaced by a fresh one.
		/// </summary>
		public virtual void Init(Cave cave)
		{
			this.cave = cave;

			foreach(StructureResourceContainerGroup group in inputGroups)
			{
				group.Init(this);
			}

			foreach(StructureResourceContainerGroup group in outputGroups)
			{
				group.Init(this);
			}

			this.runePack = new RunePack();
			this.runePack.Init(3);
		}

		public ResourceSet GetBuildCost()
		{
			return this.structureSpec.buildCost;
		}

		public string GetBuildTitle()
		{
			return this.structureSpec.descriptionTran.GetText();
		}

		public string GetPanelTitle()
		{
			return this.structureSpec.labelTran.GetText();
		}

		/// <summary>
		/// Shows or hides every group object and has each of its containers reset its icon
		/// rotation.
		/// </summary>
		protected void ShowContainers(bool show)
		{
			foreach(StructureResourceContainerGroup group in inputGroups)
			{
				group.gameObject.SetActive(show);

				foreach(StructureResourceContainer container in group.containers)
				{
					container.UpdateRotation();
				}
			}
			foreach(StructureResourceContainerGroup group in outputGroups)
			{
				group.gameObject.SetActive(show);

				foreach(StructureResourceContainer container in group.containers)
				{
					container.UpdateRotation();
				}
			}
		}

		public void ClearContainerResources()
		{
			foreach(StructureResourceContainerGroup group in inputGroups)
			{
				group.ClearResources();
			}
			foreach(StructureResourceContainerGroup group in outputGroups)
			{
				group.ClearResources();
			}
		}

		/// <summary>
		/// Clears the spec on every non-null group by passing a null spec with the flag set to
		/// true.
		/// </summary>
		protected void ClearGroupResourceSpecs()
		{
			foreach(StructureResourceContainerGroup group in inputGroups)
			{
				if(group != null)
					group.ChangeResourceSpec(null, true);
			}
			foreach(StructureResourceContainerGroup group in outputGroups)
			{
				if(group != null)
					group.ChangeResourceSpec(null, true);
			}
		}

		/// <summary>
		/// Builds a new list on each call and skips null groups and null containers; if inputGroups
		/// is null, the list comes back empty.
		/// </summary>
		public List<ResourceContainer> GetAllInputContainers()
		{
			List<ResourceContainer> containers = new List<ResourceContainer>();
			if(this.inputGroups != null)
			{
				foreach(StructureResourceContainerGroup group in this.inputGroups)
				{
					if(group != null)
					{
						foreach(ResourceContainer container in group.containers)
						{
							if(container != null)
								containers.Add(container);
						}
					}
				}
			}
			return containers;
		}

		/// <summary>
		/// A group matches when its resourceSpec == the argument, and a null argument returns an
		/// empty list, so groups without a spec are never matched.
		/// </summary>
		public List<ResourceContainer> GetInputContainers(ResourceSpec resourceSpec)
		{
			List<ResourceContainer> containers = new List<ResourceContainer>();
			if(resourceSpec != null && this.inputGroups != null)
			{
				foreach(StructureResourceContainerGroup group in this.inputGroups)
				{
					if(group != null && group.resourceSpec == resourceSpec)
					{
						foreach(ResourceContainer container in group.containers)
						{
							if(container != null)
								containers.Add(container);
						}
					}
				}
			}
			return containers;
		}

		/// <summary>
		/// Works the same way as GetAllInputContainers, but over outputGroups.
		/// </summary>
		public List<ResourceContainer> GetAllOutputContainers()
		{
			List<ResourceContainer> containers = new List<ResourceContainer>();
			if(this.outputGroups != null)
			{
				foreach(StructureResourceContainerGroup group in this.outputGroups)
				{
					if(group != null)
					{
						foreach(ResourceContainer container in group.containers)
						{
							if(container != null)
								containers.Add(container);
						}
					}
				}
			}
			return containers;
		}

		/// <summary>
		/// Works the same way as GetInputContainers, but over outputGroups.
		/// </summary>
		public List<ResourceContainer> GetOutputContainers(ResourceSpec resourceSpec)
		{
			List<ResourceContainer> containers = new List<ResourceContainer>();
			if(resourceSpec != null && this.outputGroups != null)
			{
				foreach(StructureResourceContainerGroup group in this.outputGroups)
				{
					if(group != null && group.resourceSpec == resourceSpec)
					{
						foreach(ResourceContainer container in group.containers)
						{
							if(container != null)
								containers.Add(container);
						}
					}
				}
			}
			return containers;
		}

		
        public RunePack GetRunePack()
        {
			return this.runePack;
        }

		/// <summary>
		/// Returns the cost of the next upgrade, indexed by the current level. With three entries,
		/// level 1 returns upgradeCosts[1] and level 3 returns null.
		/// </summary>
		public ResourceSet GetUpgradeCost()
		{
			if (this.level >= this.structureSpec.upgradeCosts.Count)
				return null;
			return this.structureSpec.upgradeCosts[this.level];
		}

		public int GetCurrentLevel()
		{
			return this.level;
		}

		/// <summary>
		/// Charges nothing itself. It calls UpdateStructure, which also ticks the boost timer once,
		/// and then UpdateSprite.
		/// </summary>
		public void Upgrade()
		{
			if (this.level >= 3)
				return;
			this.level++;
			this.UpdateStructure();
			this.UpdateSprite();
		}

		/// <summary>
		/// When toggle is true, forceState is recomputed: a structure that is not boosted starts a
		/// boost and a boosted one cancels it. Starting a boost sets the timer to the full
		/// configured time rather than adding to what is left.
		/// </summary>
		public void Boost(bool toggle, bool forceState)
		{
			if(toggle)
				forceState = boostedTime <= 0;
			if(forceState)
			{
				Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_boost);
				// Each start of a boost completes the forest_boost notification.
				Hub.State.CompleteNotification(Hub.notificationSpecs.forest_boost);
				boostedTime = Hub.configLevel.caveParams.resource_boostTime;
			}
			else
			{
				Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_cancelBoost);
				boostedTime = 0;
			}
		}

		/// <summary>
		/// Only the input groups recalculate importance.
		/// </summary>
		public void UpdateImportance()
		{
			foreach(StructureResourceContainerGroup group in inputGroups)
			{
				group.UpdateImportance();
			}
		}

		
		/// <summary>
		/// Forwards to inputListener, so the serialized field has to be assigned.
		/// </summary>
		public void SetGamepadImmediate()
		{
			this.inputListener.SetGamepadImmediate();
		}
	}
}
