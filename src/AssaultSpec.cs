/*
 * Asset for one assault element: the resource charged, the gating upgrade, panel text and icon,
 * and the elemental type given to queued units.
 */
using UnityEngine;

namespace Game {
  [CreateAssetMenu(fileName = "AssaultSpec", menuName = "Spec/Level/Assaults/Single")]
  public class AssaultSpec : BaseSpec {
    [Header("Spec")]
    public ResourceSpec resourceSpec;
    public UpgradeSpec upgradeSpec;

    [Header("UI")]
    public Translation labelTran;
    public Translation descriptionTran;
    public Sprite icon;

    [Header("Values")]
    public ElementalTypeSpec elementalType;
  }
}
