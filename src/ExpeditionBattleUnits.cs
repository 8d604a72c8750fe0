/*
 * Owns every unit in one battle and answers the battle's questions about them. Init spawns the
 * workers onto bench slots or saved field tiles, then builds an enemy team whose weapon difficulty
 * is close to the workers' own. During play it picks the next unit to act by largest wait time,
 * chooses attack targets and first path steps, and reports which side has emptied the field.
 * Between battles it saves or auto-places friendly positions. Dead enemies leave the list, while
 * dead workers are only benched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ExpeditionBattleUnits : MonoBehaviour
    {
        [SerializeField]
        private ExpeditionBattle expeditionBattle;

        private readonly List<ExpeditionBattleUnit> units = new();

        private LevelHub Hub { get => BaseSingleton<LevelHub>.Instance; }


        #region Init

        /// <summary>
        /// Worker i starts on bench tile i unless it is alive and saved as on the field, so the
        /// bench needs a slot for each worker. Only living workers count toward difficulty and team
        /// size. The enemy count lies between max(living - 3, spec min) and min(living + 3, enemy
        /// start tiles, spec max): with 4 living workers, a spec range of 2..6 and 8 start tiles,
        /// that is 2..6. The summed difficulty is scaled by the level config factor, then clamped
        /// to the expedition's range.
        /// </summary>
        public void Init(RenderTextureImage renderTextureImage, List<ExpeditionUnitData> workers, ExpeditionSpec expeditionSpec)
        {
            var difficulty = 0f;
            var workerCountAdded = 0;
            for (int i = 0; i < workers.Count; i++)
            {
                var unitData = workers[i];
                unitData.ResetAdjustStats();

                var unit = Instantiate(workers[i].weaponSpec.battleUnitSpec.unitPrefab, transform);
                var startTile = expeditionBattle.battleGrid.bench[i];
                if (unitData.health > 0)
                {
                    workerCountAdded++;
                    difficulty += unitData.GetDifficulty();
                }
                if (unitData.health > 0 && unitData.startOnField)
                    startTile = expeditionBattle.battleGrid.GetTile(unitData.startPosition.x, unitData.startPosition.y);

                unit.Init(expeditionBattle, renderTextureImage, unitData, startTile);
                units.Add(unit);
            }

            difficulty *= Hub.configLevel.difficultyParams.expedition_difficultyFactor.Get();
            var expeditionWorkerCount = Mathf.Max(workerCountAdded - 3, expeditionSpec.unitCount.min);
            var enemyWorkerCount = Mathf.Min(workerCountAdded + 3, expeditionBattle.battleGrid.enemyStartTiles.Count, expeditionSpec.unitCount.max);

            var finalDifficulty = Mathf.Clamp(difficulty, expeditionSpec.difficulty.min, expeditionSpec.difficulty.max);
            var enemyWeaponSpecs = GetBestUnitCombination(expeditionSpec.enemyWeaponSpecs, finalDifficulty, expeditionWorkerCount, enemyWorkerCount);

            for (int i = 0; i < enemyWeaponSpecs.Count; i++)
            {
                var unitData = new ExpeditionUnitData(false, Hub.armorSpecs.empty, enemyWeaponSpecs[i]);
                unitData.UpdateCurrentStats();

                var unit = Instantiate(unitData.weaponSpec.battleUnitSpec.unitPrefab, transform);
                unit.name = "Enemy" + i;
                // Enemy i takes enemy start tile i.
                unit.Init(expeditionBattle, renderTextureImage, unitData, expeditionBattle.battleGrid.enemyStartTiles[i]);
                units.Add(unit);
            }

            // Runs after all units are spawned, so every unit's facing is computed with the full
            // roster present. During their own Init, workers saw only the units added before them.
            ResetPositons();
        }

        public void ResetPositons()
        {
            foreach (var unit in units)
            {
                unit.ResetCoroutines();
                unit.ResetPos();
            }
        }

        #endregion

        #region GetUnits

        /// <summary>
        /// Returns the living, on-field unit with the largest wait time, keeping the earlier one in
        /// the list on a tie, or null when no unit is on the field.
        /// </summary>
        public ExpeditionBattleUnit GetNextTurnUnit()
        {
            ExpeditionBattleUnit currentTurnUnit = null;
            float shortestTurnTime = 0;
            foreach (var unit in units)
            {
                if (unit.IsAlive() && !unit.IsBenched())
                {
                    if (currentTurnUnit == null || unit.waitTime > shortestTurnTime)
                    {
                        currentTurnUnit = unit;
                        shortestTurnTime = unit.waitTime;
                    }
                }
            }
            return currentTurnUnit;
        }

        /// <summary>
        /// Among the units InAttackRange accepts, with considerHealth the lowest health wins and
        /// grid distance breaks ties; otherwise the nearest wins. Equal candidates keep the earlier
        /// one. A dead or benched attacker gets null.
        /// </summary>
        public ExpeditionBattleUnit GetUnitOnAttackRange(ExpeditionBattleUnit unit, bool considerHealth)
        {
            ExpeditionBattleUnit currentTarget = null;
            if (unit.IsAlive() && !unit.IsBenched())
            {
                var closestUnitPos = 0f;
                var bestUnitHealth = 0f;
                foreach (var target in units)
                {
                    if (unit.InAttackRange(target))
                    {
                        var currentUnitPos = Vector2Int.Distance(unit.currentTile.pos, target.currentTile.pos);
                        if (currentTarget == null || (considerHealth && (target.unitData.health < bestUnitHealth || (target.unitData.health == bestUnitHealth && currentUnitPos < closestUnitPos))
                                    || (!considerHealth && currentUnitPos < closestUnitPos)))
                        {
                            currentTarget = target;
                            bestUnitHealth = currentTarget.unitData.health;
                            closestUnitPos = currentUnitPos;
                        }
                    }
                }
            }
            return currentTarget;
        }

        /// <summary>
        /// For each living, on-field opponent the grid supplies a path to within the unit's range.
        /// The shortest path wins, straight-line grid distance breaks ties, and its first tile is
        /// returned. Opponents with no path or an empty path are skipped, so null means no move
        /// this turn.
        /// </summary>
        public ExpeditionBattleTile GetShortestPathToUnit(ExpeditionBattleUnit unit)
        {
            ExpeditionBattleTile nextTile = null;
            if (unit.IsAlive() && !unit.IsBenched())
            {
                ExpeditionBattleUnit currentTarget = null;
                var closestUnitPath = 0;
                var closestUnitPos = 0f;
                foreach (var target in units)
                {
                    if (target.IsAlive() && !target.IsBenched() && target.battleUnitSpec.friendly != unit.battleUnitSpec.friendly)
                    {
                        var path = expeditionBattle.battleGrid.GetClosestRangePath(unit.currentTile, target.currentTile, unit.unitData.currentStats.range);
                        if (path != null && path.Count > 0)
                        {
                            var currentUnitPos = Vector2Int.Distance(unit.currentTile.pos, target.currentTile.pos);
                            if (currentTarget == null || path.Count < closestUnitPath || (path.Count == closestUnitPath && currentUnitPos < closestUnitPos))
                            {
                                currentTarget = target;
                                closestUnitPath = path.Count;
                                closestUnitPos = currentUnitPos;
                                nextTile = path[0];
                            }
                        }
                    }
                }
            }
            return nextTile;
        }

        #endregion

        #region Setup

        /// <summary>
        /// Only living friendly units on the field keep a saved position. Every other unit, enemies
        /// included, is marked to start on the bench next time.
        /// </summary>
        public void SavePositions()
        {
            foreach (var unit in units)
            {
                if (unit.battleUnitSpec.friendly && unit.IsAlive() && !unit.IsBenched())
                {
                    unit.unitData.startOnField = true;
                    unit.unitData.startPosition.x = unit.currentTile.pos.x;
                    unit.unitData.startPosition.y = unit.currentTile.pos.y;
                }
                else
                {
                    unit.unitData.startOnField = false;
                    unit.unitData.startPosition = Vector2Int.zero;
                }
            }
        }

        /// <summary>
        /// All friendly units are benched first so the tiles are free. Then each living worker
        /// takes the first empty tile from the preset list for its weapon type, with sword tiles as
        /// the fallback for any other type. A worker whose list is full, and any dead worker, stays
        /// on the bench.
        /// </summary>
        public void AutoPlace()
        {
            foreach (var unit in units)
            {
                if (unit.battleUnitSpec.friendly)
                    expeditionBattle.battleGrid.PlaceOnBench(unit);
            }

            foreach (var unit in units)
            {
                if (unit.battleUnitSpec.friendly && unit.IsAlive())
                {
                    switch (unit.unitData.weaponSpec.type)
                    {
                        case WeaponType.bow:
                            PlaceOnEmptyTile(expeditionBattle.battleGrid.autoPlaceBowTiles, unit);
                            break;
                        case WeaponType.staff:
                            PlaceOnEmptyTile(expeditionBattle.battleGrid.autoPlaceStaffTiles, unit);
                            break;
                        default:
                            PlaceOnEmptyTile(expeditionBattle.battleGrid.autoPlaceSwordTiles, unit);
                            break;
                    }
                }
            }
        }

        private void PlaceOnEmptyTile(List<ExpeditionBattleTile> tiles, ExpeditionBattleUnit unit)
        {
            foreach (var tile in tiles)
            {
                if (tile.currentUnit == null)
                {
                    unit.SetCurrentTile(tile);
                    break;
                }
            }
        }

        #endregion

        #region EndTurn

        /// <summary>
        /// Returns 2 when no friendly unit is alive on the field, 1 when no enemy is, and 0
        /// otherwise. The friendly check comes first, so an empty field returns 2.
        /// </summary>
        public int AnyTeamWon()
        {
            bool friendlyUnitsOnField = false;
            bool enemyUnitsOnField = false;
            foreach (var unit in units)
            {
                if (unit.IsAlive() && !unit.IsBenched())
                {
                    if (unit.battleUnitSpec.friendly)
                        friendlyUnitsOnField = true;
                    else
                        enemyUnitsOnField = true;
                }
            }
            if (!friendlyUnitsOnField)
                return 2;
            if (!enemyUnitsOnField)
                return 1;
            return 0;
        }

        #endregion

        #region Logic

        /// <summary>
        /// Friendly units are benched and stay in the list, so their data can still be saved.
        /// Enemies are detached from their tile, removed from the list and destroyed.
        /// </summary>
        public void RemoveUnit(ExpeditionBattleUnit unit)
        {
            if (unit != null)
            {
                if (unit.battleUnitSpec.friendly)
                    expeditionBattle.battleGrid.PlaceOnBench(unit);
                else
                {
                    if (unit.currentTile != null)
                    {
                        unit.currentTile.currentUnit = null;
                        unit.currentTile = null;
                    }
                    units.Remove(unit);
                    Destroy(unit.gameObject);
                }
            }
        }

        /// <summary>
        /// Counts the living, non-benched units on one side.
        /// </summary>
        public int GetTotalUnitsOnField(bool friendly)
        {
            int count = 0;
            foreach (var unit in units)
            {
                if (unit.IsAlive() && !unit.IsBenched() && unit.battleUnitSpec.friendly == friendly)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Makes 100 random attempts. Each draws a team size from quantityMin to quantityMax
        /// inclusive and fills it from the round robin. A pick over its maxPerBattle redoes the
        /// slot while some weapon still has room. Null picks are skipped without a redo, so a team
        /// can come out smaller. The team whose summed difficulty is nearest the target is kept:
        /// with target 10, a team summing 11 beats one summing 8, and the earliest attempt wins
        /// ties.
        /// </summary>
        private List<WeaponSpec> GetBestUnitCombination(List<WeaponSpec> weaponSpecs, float difficulty, int quantityMin, int quantityMax)
        {
            List<WeaponSpec> combination = null;
            var difference = 0f;

            var randomizer = new BaseRandomizer(weaponSpecs.Count);
            for (int j = 0; j < 100; j++)
            {
                var finalDifficulty = 0f;
                var weapons = new List<WeaponSpec>();
                var quantity = Random.Range(quantityMin, quantityMax + 1);
                for (int i = 0; i < quantity; i++)
                {
                    var weaponSpec = weaponSpecs[randomizer.GetRoundRobin()];

                    if (weaponSpec != null)
                    {
                        // This counts occurrences in the picks so far. Once no weapon is below
                        // maxPerBattle, the team stops growing.
                        var maxAllowed = 0;
                        foreach (var weapon in weapons)
                        {
                            if (weaponSpec == weapon)
                                maxAllowed++;
                        }

                        if (maxAllowed < weaponSpec.maxPerBattle)
                        {
                            weapons.Add(weaponSpec);
                            finalDifficulty += weaponSpec.difficulty;
                        }
                        else if (CanAddAnyWeapon(weaponSpecs, weapons))
                            i--;
                        else
                            break;
                    }
                }

                var dif = Mathf.Abs(finalDifficulty - difficulty);
                if (combination == null || dif < difference)
                {
                    combination = weapons;
                    difference = dif;
                }
            }
            return combination;
        }

        /// <summary>
        /// True if any non-null weapon appears in the team fewer times than its maxPerBattle.
        /// </summary>
        private bool CanAddAnyWeapon(List<WeaponSpec> weaponSpecs, List<WeaponSpec> weapons)
        {
            foreach (var spec in weaponSpecs)
            {
                if (spec != null && weapons.FindAll(w => w == spec).Count < spec.maxPerBattle)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches by reference, so only the same data object that was passed to Init is found.
        /// </summary>
        public ExpeditionBattleUnit GetUnitWithData(ExpeditionUnitData unitData)
        {
            foreach (var unit in units)
            {
                if (unit.unitData == unitData)
                    return unit;
            }
            return null;
        }

        /// <summary>
        /// True if at least one unit accepts the potion, so a potion with no valid target on either
        /// side reports false.
        /// </summary>
        public bool CanPotionBeUsed(ExpeditionPotion potion)
        {
            foreach (var unit in units)
            {
                if (unit != null && unit.CanPotionBeUsed(potion))
                    return true;
            }

            return false;
        }

        #endregion
    }
}
