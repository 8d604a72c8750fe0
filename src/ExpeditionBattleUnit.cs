/*
 * Drives one combatant on the expedition battle grid. Each frame it adds to its wait time in
 * proportion to its speed, glides toward a chosen next tile, and refreshes its health bar, buff
 * icons and selection outlines. The battle controller picks whose turn it is and calls
 * ExecuteTurn, which either starts an attack coroutine (a lunge plus a projectile) or asks
 * ExpeditionBattleUnits for the first step toward the nearest reachable enemy. Tile occupancy is
 * shared state: SetCurrentTile keeps the tile's currentUnit and this unit's currentTile pointing
 * at each other. Potions are applied through Press or UsePotion, gated by CanPotionBeUsed against
 * the battle's selected potion.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    public class ExpeditionBattleUnit : RenderTextureInteractable, IBaseGamepadCursorFiller, IBaseMouseCursorFiller
    {
        public ExpeditionBattleUnitSpec battleUnitSpec;
        public ExpeditionUnitData unitData;

        public ExpeditionBattleTile currentTile;
        [HideInInspector]
        public ExpeditionBattleTile nextTile;
        [HideInInspector]
        public float waitTime;
        [HideInInspector]
        public bool mouseInsideWorkerPanel;

        [SerializeField]
        private SpriteRenderer mainSpriteRenderer;
        [SerializeField]
        private SpriteRenderer selectableSpriteRenderer;
        [SerializeField]
        private SpriteRenderer selectedSpriteRenderer;
        [SerializeField]
        private SpriteRenderer overSpriteRenderer;

        [SerializeField]
        private ExpeditionBattleHealthbar healthbar;
        [SerializeField]
        private ExpeditionBattleUnitBuffs buffs;

        private ExpeditionBattle expeditionBattle;

        private LevelHub Hub { get => BaseSingleton<LevelHub>.Instance; }
        private GlobalHub GHub { get => BaseSingleton<GlobalHub>.Instance; }

        #region Init

        /// <summary>
        /// Stats are recomputed before the health bar is coloured and the tile is set. Update runs
        /// once at the end so the bar, buffs, facing and outlines are right before the first frame.
        /// The unit's spec comes from its weapon, so the weapon decides sprites, side and
        /// projectile.
        /// </summary>
        public void Init(ExpeditionBattle expeditionBattle, RenderTextureImage renderTextureImage, ExpeditionUnitData unitData, ExpeditionBattleTile tile)
        {
            this.Init(renderTextureImage);

            this.expeditionBattle = expeditionBattle;
            this.battleUnitSpec = unitData.weaponSpec.battleUnitSpec;
            this.unitData = unitData;
            unitData.UpdateCurrentStats();
            waitTime = 0;

            healthbar.Init(battleUnitSpec.friendly ? Color.green : Color.red);

            SetCurrentTile(tile);
            Update();
        }

        protected override void Update()
        {
            // Does nothing until Init has set expeditionBattle.
            if (expeditionBattle != null)
            {
                base.Update();
                // The bar fill is health over max health, so 30 health out of 120 shows a quarter.
                healthbar.Show(true, unitData.health / unitData.currentStats.health);
                buffs.Show(true, unitData);

                // Wait time and movement advance only during a running battle and only for a
                // living unit on the field. Benched or dead units keep their wait time frozen.
                if (expeditionBattle.battleStarted && !expeditionBattle.battleEnded && IsAlive() && !IsBenched())
                {
                    waitTime += Hub.BattleDeltaTime * unitData.currentStats.speed;
                    Move();
                }

                inputListener.SetInteractable(IsSelectable());

                selectableSpriteRenderer.gameObject.SetActive(IsSelectable());
                // Outlines also light up when the tile under the unit is selected or hovered, not
                // just the unit itself.
                selectedSpriteRenderer.gameObject.SetActive(IsSelected() || currentTile.IsSelected());
                overSpriteRenderer.gameObject.SetActive(IsOver() || currentTile.IsOver());
            }
        }

        /// <summary>
        /// The old tile is cleared only if it still points at this unit, so a tile another unit has
        /// already claimed is left alone. ResetPos then snaps the transform and picks the facing
        /// again.
        /// </summary>
        public void SetCurrentTile(ExpeditionBattleTile tile)
        {
            if (currentTile != null && currentTile.currentUnit == this)
                currentTile.currentUnit = null;
            currentTile = tile;
            currentTile.currentUnit = this;

            ResetPos();
        }

        /// <summary>
        /// Stopping coroutines can interrupt an attack lunge or the damage flash midway. So a
        /// pending move is committed to its tile and the red tint is cleared.
        /// </summary>
        public void ResetCoroutines()
        {
            StopAllCoroutines();
            if (nextTile != null)
            {
                SetCurrentTile(nextTile);
                nextTile = null;
            }

            mainSpriteRenderer.color = Color.white;
        }

        /// <summary>
        /// Snaps to the tile centre and faces the target GetUnitOnAttackRange would choose, or the
        /// side's default direction when no target is in range.
        /// </summary>
        public void ResetPos()
        {
            transform.SetPosXY(currentTile.transform.GetPosXY());

            var unit = expeditionBattle.battleUnits.GetUnitOnAttackRange(this, battleUnitSpec.friendly);
            if (unit != null)
                LookAt(unit.transform);
            else
                LookAt(null);
        }

        #endregion

        #region Functions

        public bool IsAlive()
        {
            return unitData.health > 0;
        }

        public bool IsBenched()
        {
            return currentTile != null && currentTile.type == ExpeditionBattleTileType.bench;
        }

        /// <summary>
        /// Dead units ignore hits. Damage is scaled by one minus defense over 100 and clamped to
        /// 0..1000, so a hit of 1500 against 0 defense deals 1000. A surviving unit flashes red; a
        /// killed one goes to RemoveUnit, which benches friendly units and destroys enemies.
        /// </summary>
        public void TakeDamage(float damage)
        {
            if (unitData.health > 0)
            {
                var realDamage = Mathf.Clamp(damage * (1 - unitData.currentStats.defense / 100), 0, 1000);
                healthbar.SpawnDamageText(battleUnitSpec.friendly ? Color.red : Color.white, realDamage);
                unitData.health -= realDamage;
                if (unitData.health > 0)
                    StartCoroutine("TakeDamageCoroutine");
                else
                    expeditionBattle.battleUnits.RemoveUnit(this);
            }
        }

        /// <summary>
        /// Tints halfway (0.5) toward red and back, each half taking a quarter of turnTotalTime in
        /// battle time. With turnTotalTime 2 the speed is 0.5 / 0.5 = 1, so each half lasts 0.5
        /// seconds.
        /// </summary>
        private IEnumerator TakeDamageCoroutine()
        {
            var colorChange = 0.5f;
            var speed = colorChange / (expeditionBattle.turnTotalTime * 0.25f);
            var step = 0f;
            var red = new Color(0.85f, 0.36f, 0.36f);
            while (step <= colorChange)
            {
                mainSpriteRenderer.color = Color.Lerp(Color.white, red, step);
                step += Hub.BattleDeltaTime * speed;
                yield return null;
            }
            step = colorChange;
            while (step >= 0)
            {
                mainSpriteRenderer.color = Color.Lerp(Color.white, red, step);
                step -= Hub.BattleDeltaTime * speed;
                yield return null;
            }
            // Final reset, because the loop can end with step slightly below 0.
            mainSpriteRenderer.color = Color.white;
        }

        /// <summary>
        /// Lunges 0.1 units toward the target's tile over a quarter turn, spawns the projectile at
        /// the peak, then slides back over another quarter turn. The target tile is captured at the
        /// start, so the lunge direction stays fixed even if the target moves.
        /// </summary>
        private IEnumerator DoDamageCoroutine(ExpeditionBattleUnit target)
        {
            var targetTile = target.currentTile;
            var distance = 0.1f;
            var speed = distance / (expeditionBattle.turnTotalTime * 0.25f);
            var step = 0f;

            LookAt(targetTile.transform);

            while (step <= distance)
            {
                transform.SetPosXY(Vector2.MoveTowards(currentTile.transform.position, targetTile.transform.position, step));
                step += Hub.BattleDeltaTime * speed;
                yield return null;
            }

            // This coroutine applies no damage itself; it only hands the attacker and the target
            // to the projectile's Init.
            var projectile = Instantiate(unitData.weaponSpec.battleUnitSpec.projectilePrefab, expeditionBattle.battleParticles.transform);
            projectile.GetComponent<ExpeditionBattleProjectile>().Init(expeditionBattle, this, target);

            step = distance;
            while (step >= 0)
            {
                transform.SetPosXY(Vector2.MoveTowards(currentTile.transform.position, targetTile.transform.position, step));
                step -= Hub.BattleDeltaTime * speed;
                yield return null;
            }

            // Re-centres the unit on its tile and refreshes its facing after the lunge.
            ResetPos();
        }

        /// <summary>
        /// Resets wait time, then attacks the chosen in-range target. When no target is in range it
        /// sets nextTile to the first step of the shortest path; that stays null when no path
        /// exists, so the unit stands still. Passing the unit's own friendly flag as considerHealth
        /// makes friendly units pick the weakest enemy in range, while enemies pick the closest.
        /// </summary>
        public void ExecuteTurn()
        {
            if (IsAlive() && !IsBenched())
            {
                waitTime = 0;
                var target = expeditionBattle.battleUnits.GetUnitOnAttackRange(this, battleUnitSpec.friendly);
                if (target != null)
                    Attack(target);
                else
                    nextTile = expeditionBattle.battleUnits.GetShortestPathToUnit(this);
            }
        }

        /// <summary>
        /// Targets must be alive, on the field and on the other side. Without diagonals a target
        /// must share a row or column; then both axis gaps must be within range. With range 2 from
        /// (1,1), a target at (3,2) is in range only when diagonals are allowed, while one at (3,1)
        /// is in range either way.
        /// </summary>
        public bool InAttackRange(ExpeditionBattleUnit target)
        {
            if (target != null && target.IsAlive() && !target.IsBenched())
            {
                if (battleUnitSpec.friendly != target.battleUnitSpec.friendly)
                {
                    if (expeditionBattle.allowDiagonals || currentTile.pos.x == target.currentTile.pos.x || currentTile.pos.y == target.currentTile.pos.y)
                    {
                        if (Mathf.Abs(currentTile.pos.x - target.currentTile.pos.x) <= unitData.currentStats.range
                                && Mathf.Abs(currentTile.pos.y - target.currentTile.pos.y) <= unitData.currentStats.range)
                            return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Actions

        /// <summary>
        /// Speed is the tile-to-tile distance divided by turnTotalTime, so any single step takes
        /// one turn of battle time whatever the tile spacing. Within 0.01 units the unit commits
        /// nextTile, which snaps it into place and updates tile occupancy.
        /// </summary>
        private void Move()
        {
            if (nextTile != null)
            {
                var speed = Vector2.Distance(currentTile.transform.position, nextTile.transform.position) / expeditionBattle.turnTotalTime;
                transform.SetPosXY(Vector2.MoveTowards(transform.position, nextTile.transform.position, Hub.BattleDeltaTime * speed));
                LookAt(nextTile.transform);

                if (Vector2.Distance(transform.position, nextTile.transform.position) < 0.01f)
                {
                    SetCurrentTile(nextTile);
                    nextTile = null;
                }
            }
        }

        private void Attack(ExpeditionBattleUnit target)
        {
            if (target != null)
                StartCoroutine("DoDamageCoroutine", target);
        }

        #endregion

        #region LookAt

        /// <summary>
        /// The direction defaults to right for friendly units and left for enemies; with a target
        /// it is the normalised offset. Dead units show the dead sprite and benched units the right
        /// sprite regardless. A component under 0.3 counts as zero, so (0.2, 0.98) picks up, (0.97,
        /// 0.24) picks right and (0.7, 0.7) picks up-right.
        /// </summary>
        private void LookAt(Transform target)
        {
            var targetPos = battleUnitSpec.friendly ? Vector2.right : Vector2.left;
            if (target != null)
            {
                targetPos = target.GetPosXY() - transform.GetPosXY();
                targetPos.Normalize();
            }

            if (!IsAlive())
                SetSprite(battleUnitSpec.deadSprite);
            else if (IsBenched())
                SetSprite(battleUnitSpec.rightSprite);
            else if (Mathf.Abs(targetPos.x) < 0.3f)
                SetSprite(targetPos.y > 0 ? battleUnitSpec.upSprite : battleUnitSpec.downSprite);
            else if (Mathf.Abs(targetPos.y) < 0.3f)
                SetSprite(mainSpriteRenderer.sprite = targetPos.x > 0 ? battleUnitSpec.rightSprite : battleUnitSpec.leftSprite);
            else if (targetPos.x > 0)
                SetSprite(mainSpriteRenderer.sprite = targetPos.y > 0 ? battleUnitSpec.upRightSprite : battleUnitSpec.downRightSprite);
            else if (targetPos.x < 0)
                SetSprite(mainSpriteRenderer.sprite = targetPos.y > 0 ? battleUnitSpec.upLeftSprite : battleUnitSpec.downLeftSprite);
        }

        /// <summary>
        /// All four renderers share the sprite so the selectable, selected and hover overlays match
        /// the unit's current pose.
        /// </summary>
        private void SetSprite(Sprite sprite)
        {
            mainSpriteRenderer.sprite = sprite;
            selectableSpriteRenderer.sprite = sprite;
            selectedSpriteRenderer.sprite = sprite;
            overSpriteRenderer.sprite = sprite;
        }

        #endregion

        #region Interactions

        public bool IsSelectable()
        {
            return CanPotionBeUsed(expeditionBattle.selectedPotion);
        }

        /// <summary>
        /// A potion applies only before the battle ends, only with a spec other than the empty one,
        /// and only when its side flag matches the unit's. Health needs a wounded living unit.
        /// Speed, power and defense need a living unit whose adjustment differs from the potion's
        /// value, so the same buff cannot be applied twice. Revive needs a dead unit; any other
        /// type needs a living one.
        /// </summary>
        public bool CanPotionBeUsed(ExpeditionPotion potion)
        {
            if (!expeditionBattle.battleEnded && potion != null && potion.potionSpec != null && potion.potionSpec != Hub.potionSpecs.empty)
            {
                var potionSpec = potion.potionSpec;
                if (potionSpec.friendly == battleUnitSpec.friendly)
                {
                    return potionSpec.Type switch {
                        PotionType.health => IsAlive() && unitData.health < unitData.currentStats.health,
                        PotionType.speed => IsAlive() && unitData.adjustStats.speed != potionSpec.stats.speed,
                        PotionType.power => IsAlive() && unitData.adjustStats.power != potionSpec.stats.power,
                        PotionType.defense => IsAlive() && unitData.adjustStats.defense != potionSpec.stats.defense,
                        PotionType.revive => !IsAlive(),
                        _ => IsAlive(),
                    };
                }
            }
            return false;
        }

        public bool IsSelected()
        {
            // A selectable unit counts as selected when its tile is the grid's selected tile or
            // when it is hovered.
            return IsSelectable() && (currentTile == expeditionBattle.battleGrid.selectedTile || IsOver());
        }
        
        public bool IsOver()
        {
            return inputListener.hovering || mouseInsideWorkerPanel;
        }

        #endregion

        #region Potions

        /// <summary>
        /// Expects a selected potion with a spec; Press checks IsSelectable first. Health adds a
        /// percentage of max health, capped at max: max 120 with a 25 potion restores 30. Revive
        /// sets health to that percentage of max and refreshes facing so the dead sprite is
        /// replaced. Stat potions replace the adjustment rather than add to it.
        /// </summary>
        public void UsePotion()
        {
            var potionSpec = expeditionBattle.selectedPotion.potionSpec;
            switch (potionSpec.Type)
            {
                case PotionType.health:
                    unitData.health = Mathf.Clamp(unitData.health + unitData.currentStats.health * potionSpec.stats.health / 100, 0, unitData.currentStats.health);
                    break;
                case PotionType.revive:
                    unitData.health = Mathf.Clamp(unitData.currentStats.health * potionSpec.stats.health / 100, 0, unitData.currentStats.health);
                    ResetPos();
                    break;
                case PotionType.power:
                    unitData.adjustStats.power = potionSpec.stats.power;
                    break;
                case PotionType.defense:
                    unitData.adjustStats.defense = potionSpec.stats.defense;
                    break;
                case PotionType.speed:
                    unitData.adjustStats.speed = potionSpec.stats.speed;
                    break;
                case PotionType.damage:
                    TakeDamage(-potionSpec.stats.health);
                    break;
            }
            // Recomputes current stats so the new adjustment takes effect.
            unitData.UpdateCurrentStats();
            if (potionSpec.useEffect != null)
            {
                var particle = Hub.particlesLogic.SpawnFollowParticle(expeditionBattle.battleParticles.transform, potionSpec.useEffect, false, transform);
                Hub.particlesLogic.SetParticleSpeed(particle.gameObject, true, 1);
            }
            Hub.audioLogic.PlaySoundOnUI(potionSpec.useAudio);

            // Clearing the spec marks the potion as used; the selectedPotion reference itself
            // remains.
            expeditionBattle.selectedPotion.potionSpec = null;
        }

        public override void OnFillerPress(BasePointerState pointerState, bool doublePress)
        {
            Press();
        }

        public void Press()
        {
            if (IsSelectable())
                UsePotion();
        }

        #endregion

        #region Cursors

        public bool ShouldChangeGamepadCursor()
        {
            return true;
        }

        /// <summary>
        /// Shows the potion cursor whenever a potion object is selected, even one whose spec has
        /// been cleared.
        /// </summary>
        public BaseGamepadCursorSpec GetGamepadCursorToShow()
        {
            if (expeditionBattle.selectedPotion == null)
                return GHub.ConfigInput.GamepadCursorSpecs.pointer;
            else
                return GHub.ConfigInput.GamepadCursorSpecs.potion;
        }

        public bool ShouldChangeMouseCursor()
        {
            return true;
        }

        public BaseMouseCursorSpec GetMouseCursorToShow()
        {
            if (expeditionBattle.selectedPotion == null)
                return GHub.configInput.mouseCursorSpecs.pointer;
            else
                return GHub.ConfigInput.MouseCursorSpecs.potion;
        }
        #endregion
    }
}
