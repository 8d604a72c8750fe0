/*
 * Keeps the ordered list of units chosen for an assault and mirrors it as one spawned row per unit
 * under the container. Add, Remove, Move and Clear all end in UpdateQueue, which destroys and
 * recreates every row, rewrites each unit's index and cancels any drag in progress.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
  public class AssaultQueue : MonoBehaviour {
    public AssaultQueueUnit queueUnitPrefab;

    [SerializeField] private RectTransform container;

    /// <summary>
    /// The unit being dragged by a row. Rows read it to draw markers, and every rebuild resets it.
    /// </summary>
    [HideInInspector] public AssaultQueueUnitData dragging;
    private List<AssaultQueueUnitData> unitsData = new List<AssaultQueueUnitData>();

    public void UpdateQueue() {
      dragging = null;

      container.gameObject.RemoveChilds();

      for (int i = 0; i < unitsData.Count; i++) {
        unitsData[i].index = i;
        AssaultQueueUnit assaultQueueUnit = Object.Instantiate(queueUnitPrefab, container.transform).GetComponent<AssaultQueueUnit>();
        assaultQueueUnit.Init(this, unitsData[i]);
      }
    }

    public List<AssaultQueueUnitData> GetUnits() {
      return unitsData;
    }

    public void Add(UnitSpec unitSpec, ElementalTypeSpec elementalType, ResourceSet cost) {
      AssaultQueueUnitData unitData = new AssaultQueueUnitData() { unitSpec = unitSpec, elementalType = elementalType, cost = cost };

      unitsData.Add(unitData);
      UpdateQueue();
    }

    public void Remove(AssaultQueueUnitData unitData) {
      unitsData.Remove(unitData);
      UpdateQueue();
    }

    /// <summary>
    /// With front set, the unit lands just before `to`; otherwise just after. Removing `from`
    /// shifts later items down, so the target drops by one when `from` is earlier. For example, in
    /// A,B,C,D moving A after C targets 3, becomes 2, and gives B,C,A,D.
    /// </summary>
    public void Move(AssaultQueueUnitData from, AssaultQueueUnitData to, bool front) {
      int indexFrom = unitsData.IndexOf(from);
      int indexTo = unitsData.IndexOf(to) + (front ? 0 : 1);
      if (indexFrom < indexTo) {
        indexTo--;
      }
      unitsData.Remove(from);
      unitsData.Insert(Mathf.Clamp(indexTo, 0, unitsData.Count), from);
      UpdateQueue();
    }

    public void Clear() {
      this.unitsData = new List<AssaultQueueUnitData>();
      UpdateQueue();
    }
  }
}
