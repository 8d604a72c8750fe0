using UnityEngine;
namespace Game
{
	public class RegionsPanel : MonoBehaviour
	{
		public Region selectedRegion;
		public void Show(bool show) { throw new System.NotImplementedException(); }
		public void ShowRegionInfoPanel(Region region, bool zoomLeft) { throw new System.NotImplementedException(); }
	}
}
