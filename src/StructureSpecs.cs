/*
 * Asset that lists the structure specs and exposes named fields for direct access to specific
 * entries, grouped in the inspector under forges, farms and smiths.
 */
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName="StructureSpecs", menuName = "Spec/Level/Structures/List")]
	public class StructureSpecs : BaseSpecList<StructureSpec>
	{
		public StructureSpec empty;
		public StructureSpec turret;
		public StructureSpec	reactor;
		[Header("Forges")]
		public StructureSpec	forgeSteel;
		public StructureSpec	forgeGolem;
		public StructureSpec	forgeWater;
		public StructureSpec	forgeOil;
		public StructureSpec	forgeUranium;
		public StructureSpec	forgeDarkCrystal;
		[Header("Farm")]
		public StructureSpec	farmFlower;
		public StructureSpec	farmFruit;
		public StructureSpec	farmMagicDust;
		[Header("Smiths")]
		public StructureSpec	smithPotions;
		public StructureSpec	smithWeapons;
	}
}
