/*
 * Drives the units in explored caves: it ticks them each frame, refreshes their targets on
 * request, spawns them with a renderer order from a per-cave counter, destroys them, and marks
 * which sieger the pointer hovers. Each cave's cave.data.units list is the shared registry;
 * SpawnUnit adds to it and KillUnit removes from it.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game
{
    public class UnitsLogic : MonoBehaviour
    {
        private LevelHub Hub => LevelHub.Instance;
        private GlobalHub GHub => GlobalHub.Instance;
        private void Update()
        {
            foreach (var cave in Hub.cavesLogic.GetExploredCaves(false))
            {
                // Walks backwards so that a unit leaving the list during its own update doesn't
                // shift the units not yet visited.
                for (int i = cave.data.units.Count - 1; i >= 0 ; i--)
                {
                    cave.data.units[i].UpdateUnit();
                }
            }
        }
        public void UpdateTargets()
        {
            foreach (var cave in Hub.cavesLogic.GetExploredCaves(false))
            {
                for (int i = cave.data.units.Count - 1; i >= 0; i--)
                {
                    cave.data.units[i].UpdateTarget();
                }
            }
        }
        public Unit SpawnUnit(Cave cave, UnitSpec unitSpec, ElementalTypeSpec unitElement, Vector2 spawnPos)
        {
            var entry = Instantiate(unitSpec.GetUnitPrefab(unitElement), transform).GetComponent<Unit>();
            entry.Init(cave, unitSpec, unitElement, spawnPos);
            // The order is assigned after Init and before the unit joins the cave list, and it
            // advances the cave's counter once.
            entry.SetRenderersOrder(GetNextOrder(cave, unitSpec.orderGroup));
            cave.data.units.Add(entry);

            return entry;
        }
        /// <summary>
        /// Splits the enemy order range evenly into groups and hands out slots inside the requested
        /// group. For example, start 0, end 1000 and 4 groups give 250 per group, so group 1 spans
        /// 250–500; with orderPerEnemy 10 and a counter of 3 it returns 280.
        /// </summary>
        private int GetNextOrder(Cave cave, int orderGroup)
        {
            int unitGroupOrderRange = (Hub.configLevel.enemyParams.orderEnd - Hub.configLevel.enemyParams.orderStart) / Hub.configLevel.enemyParams.orderGroups;
            int groupNextOrderStart = Hub.configLevel.enemyParams.orderStart + unitGroupOrderRange * orderGroup;
            int groupNextOrderEnd = groupNextOrderStart + unitGroupOrderRange;
            int nextOrder = groupNextOrderStart + Hub.configLevel.enemyParams.orderPerEnemy * cave.data.currentOrderCount;
            if (nextOrder <= groupNextOrderEnd)
            {
                cave.data.currentOrderCount++;
                return nextOrder;
            }
            else
            {
                // The counter is per cave, not per group, so this reset affects every group. The
                // retry lands on the group start, which fits whenever the range isn't negative, so
                // the recursion goes one level deep.
                cave.data.currentOrderCount = 0;
                return GetNextOrder(cave, orderGroup);
            }
        }
        public void KillUnit(Unit e)
        {
            if (e != null)
            {
                // Only a unit still listed in its cave is destroyed, so a second call for the same
                // unit does nothing.
                if (e.data.cave.data.units.Contains(e))
                {
                    e.data.cave.data.units.Remove(e);
                    Destroy(e.gameObject);
                }
            }
        }
        public bool IsOnAssault()
        {
            foreach (var cave in Hub.cavesLogic.GetExploredCaves(false))
            {
                foreach (var unit in cave.data.units)
                {
                    if(unit.data.unitSpec.friendly)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public void KillUnits(Cave cave)
        {
            for (int i = cave.data.units.Count - 1; i >= 0; i--)
            {
                cave.data.units[i].Kill(false);
            }
        }
        public void KillAllUnits()
        {
            foreach (var cave in Hub.cavesLogic.GetExploredCaves(false))
            {
                for (int i = cave.data.units.Count - 1; i >= 0; i--)
                {
                    cave.data.units[i].Kill(false);
                }
            }
        }
        /// <summary>
        /// There is no distance cutoff: it returns the living sieger nearest the pointer in world
        /// space, or null when the cave has none. The first candidate is taken unconditionally, so
        /// the zero starting distance never blocks it.
        /// </summary>
        public UnitSieger GetSiegerUnderCursor(Cave cave)
        {
            var mousePos = (Vector2)Hub.uiLogic.cameraLogic.cam.ScreenToWorldPoint(GHub.inputLogic.GetPointerState(false).position);
            var distance = 0f;
            UnitSieger closest = null;
            foreach (var u  in cave.data.units)
            {
                if (u is UnitSieger sieger && sieger != null && !sieger.data.dead)
                {
                    var d = Vector2.Distance(mousePos, sieger.centerPos.transform.position);
                    if (closest == null || d < distance)
                    {
                        closest = sieger;
                        distance = d;
                    }
                }
            }
            return closest;
        }
        public void MouseOverSieger(Cave cave)
        {
            var closest = GetSiegerUnderCursor(cave);
            foreach (var u in cave.data.units)
            {
                if (u is UnitSieger sieger && sieger != null && !sieger.data.dead)
                {
                    // Every living sieger is flagged as hovered, while only the one nearest the
                    // pointer gets overClosest.
                    sieger.overClosest = closest == sieger;
                    sieger.over = true;
                }
            }
        }
        public void MouseExitSieger(Cave cave)
        {
            foreach (var u in cave.data.units)
            {
                if (u is UnitSieger sieger && sieger != null && !sieger.data.dead)
                {
                    sieger.overClosest = false;
                    sieger.over = false;
                }
            }
        }
    }
}
