/*
 * Holds one expedition's state: the generated rooms, the room the party is in, and the workers,
 * potions and resources it carries. AddWorkers and AddPotions fill it at departure. ReturnWorkers
 * and ReturnInventory settle everything back into the global state at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class ExpeditionMapData
	{
		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		public List<ExpeditionRoom> rooms = new List<ExpeditionRoom>();
		public ExpeditionRoom startRoom;
		public ExpeditionRoom endRoom;
		public ExpeditionRoom storeRoom;
		[HideInInspector] public ExpeditionMapState state;
		[HideInInspector] public Expedition expedition;
		[HideInInspector] public ExpeditionRoom currentRoom;
		[HideInInspector] public ExpeditionSize expeditionSize = ExpeditionSize.MEDIUM;
		[HideInInspector] public ResourceSet resources = new ResourceSet();
		[HideInInspector] public List<ExpeditionUnitData> expeditionWorkers = new List<ExpeditionUnitData>();
		[HideInInspector] public List<ExpeditionPotion> expeditionPotions = new List<ExpeditionPotion>();

		/// <summary>
		/// Attaches a worker from the workers logic to each entry, then keeps the given list
		/// itself.
		/// </summary>
		public void AddWorkers(List<ExpeditionUnitData> expeditionWorkers)
		{
			foreach (var ew in expeditionWorkers)
			{
				ew.worker = Hub.workersLogic.SendWorkerToExpedition();
			}
			this.expeditionWorkers = expeditionWorkers;
		}

		public void AddPotions(List<ExpeditionPotion> potions)
		{
			expeditionPotions = potions;
		}

		public int GetAliveWorkerCount()
		{
			int count = 0;
			foreach (var eu in expeditionWorkers)
			{
				if (eu.health > 0) count++;
			}
			return count;
		}

		/// <summary>
		/// Refunds one unit of each equipped weapon and armor unless it is the empty spec. Workers
		/// at zero health or below are killed; the rest are returned.
		/// </summary>
		public void ReturnWorkers()
		{
			foreach (var eu in expeditionWorkers)
			{
				if (eu.weaponSpec != null && eu.weaponSpec != Hub.weaponSpecs.empty)
				{
					Hub.State.resourceSet.Get(eu.weaponSpec.resourceSpec).Quantity += 1;
				}
				if (eu.armorSpec != null && eu.armorSpec != Hub.armorSpecs.empty)
				{
					Hub.State.resourceSet.Get(eu.armorSpec.resourceSpec).Quantity += 1;
				}

				if (eu.health <= 0)
				{
					Hub.workersLogic.KillExpeditionWorker(eu.worker);
				}
				else
				{
					Hub.workersLogic.ReturnWorkerFromExpedition(eu.worker);
				}
			}
		}

		public void ReturnInventory()
		{
			foreach (var r in resources.GetAll())
			{
				// Only resources flagged to be kept and with a positive amount go back.
				if (r.ResourceSpec.keepAfterExpedition && r.Quantity > 0)
				{
					Hub.resourceLogic.AddToHudResources(r.ResourceSpec);
					Hub.State.resourceSet.Get(r.ResourceSpec).Quantity += r.Quantity;
				}
			}
			foreach (var p in expeditionPotions)
			{
				if (p.potionSpec != null && p.potionSpec != Hub.potionSpecs.empty)
				{
					Hub.State.resourceSet.Get(p.potionSpec.resourceSpec).Quantity += 1;
				}
			}
		}

		/// <summary>
		/// Follows list order, which is generation order minus the removed rooms. Returns null when
		/// the current room has no links.
		/// </summary>
		public ExpeditionRoom GetFirstSelectableRoom()
		{
			foreach (var r in rooms)
			{
				if (r.IsConnectedToCurrentRoom())
				{
					return r;
				}
			}
			return null;
		}
	}
}
