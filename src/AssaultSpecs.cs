/*
 * Asset listing the assault elements, with named slots for the five the panel steps through.
 */
using UnityEngine;

namespace Game {
  [CreateAssetMenu(fileName = "AssaultSpecs", menuName = "Spec/Level/Assaults/List")]
  public class AssaultSpecs : BaseSpecList<AssaultSpec> {
    public AssaultSpec forest;
    public AssaultSpec ice;
    public AssaultSpec stone;
    public AssaultSpec fire;
    public AssaultSpec dark;
  }
}
