/*
 * Groups the upgrade buttons of one region and shows an unavailable overlay when its region flag
 * is above the current region's flag.
 */
using UnityEngine;

namespace Game
{
  public class UpgradeRegionGroup : MonoBehaviour
  {
    public RectTransform rectTransform;
    public RegionFlags regionFlags;

    [SerializeField] private GameObject regionUnavalible;

    private LevelHub Hub { get { return LevelHub.Instance; } }



    public void Show() { regionUnavalible.SetActive(regionFlags > Hub.configRegionPack.regionSpec.regionFlag); }
  }
}
