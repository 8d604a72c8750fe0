/*
 * Asset data for one structure type: UI icon, texts, build cost, upgrade costs per level, the
 * prefab to spawn and a default spec.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName="StructureSpec", menuName = "Spec/Level/Structures/Single")]
	public class StructureSpec : BaseSpec
	{
		[Header("UI")]
		public Sprite icon;
		public Translation labelTran;
		public Translation descriptionTran;
		public UpgradeSpec upgradeSpec;

		[Header("Values")]
		public ResourceSet buildCost;
		/// <summary>
		/// Entry i is the cost of upgrading from level i.
		/// </summary>
		public List<ResourceSet> upgradeCosts;

		public GameObject structurePrefab;
		public BaseSpec defaultSpec;
	}
}
