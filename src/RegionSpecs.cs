/*
 * List asset of regions, plus a named field for each of five regions.
 */
using UnityEngine;

namespace Game
{
	[CreateAssetMenuAttribute(fileName = "RegionSpecs", menuName = "Spec/MainMenu/Regions/List")]
	public class RegionSpecs : BaseSpecList<RegionSpec>
	{
		public RegionSpec forest;

		public RegionSpec ice;

		public RegionSpec desert;
		
		public RegionSpec lava;
		
		public RegionSpec dark;
	}
}
