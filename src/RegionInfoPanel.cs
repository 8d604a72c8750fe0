using UnityEngine;
namespace Game
{
	public class RegionInfoPanel : MonoBehaviour
	{
		public void SelectDifficulty(RegionDifficulty difficulty) { throw new System.NotImplementedException(); }
	}
}
