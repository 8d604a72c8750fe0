/*
 * Runs one cave turret. A friendly turret is paid for in Build and given its ammo spec through
 * ChangeTurret, either directly on auto-build or from the turret panel. An enemy turret is marked
 * built in Init, with its level and spec taken from the cave's dark reactor spec. On each
 * UpdateStructure a built turret does the following in order: an enemy turret reloads over time,
 * the overcharge timers tick, one matching resource is pulled from an input container into
 * ammoCount, the containers that still need refilling are flagged, and then it aims at and fires
 * on the nearest hostile unit in range. UpdateSprite runs every frame and draws the build state,
 * ammo counters, overcharge button and effects from the same shared fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Game
{
    /// <summary>
    /// A structure that also fills its own tooltip. It reads ammoCount, cooldown and the overcharge
    /// timers in UpdateStructure, UpdateSprite, FillTooltip and TurretOverchargeButton, so all of
    /// these see one shared state.
    /// </summary>
    public class Turret : Structure, IBaseTooltipFiller
    {
        /// <summary>
        /// Switches four things at once: targeting (siege units for big turrets, non-siege units
        /// for small ones), the unlock check in IsTurretAvailable, the range factor (1 for big, 1.2
        /// for small) and whether the overcharge button can appear.
        /// </summary>
        public bool bigTurret = false;

        /// <summary>
        /// This is 1-based. Enemy turrets read their spec from index turretNumber - 1, and big
        /// turrets are available only while turretNumber does not exceed the unlock count.
        /// </summary>
        public int turretNumber;

        [HideInInspector]
        public TurretSpec turretSpec;

        [SerializeField]
        private GameObject turretPivot = default;
        [SerializeField]
        private GameObject ammoButton = default;
        [SerializeField]
        private SpriteRenderer ammoIcon = default;
        [SerializeField]
        private SpriteRenderer borderRenderer = default;
        [SerializeField]
        private SpriteRenderer selectableImage = default;
        [SerializeField]
        private GameObject ammoCountersContainer = default;
        /// <summary>
        /// UpdateAmmoCounts lights the first ammoCount entries. The tooltip shows the size of this
        /// list as the maximum ammo, not maxAmmo.
        /// </summary>
        [SerializeField]
        private List<TurretAmmoCounter> ammoCounters = default;
        [SerializeField]
        private GameObject turretDestroyed = default;
        /// <summary>
        /// Indexed by level. UpdateSprite activates only the group at that index, and Shoot takes
        /// its bullet spawn point and animation from the same group, so level must stay inside this
        /// list.
        /// </summary>
        [SerializeField]
        private List<TurretGroup> turretLevel = default;
        [SerializeField]
        private GameObject boostEffect = default;
        [SerializeField]
        private GameObject overchargeEffect = default;
        [SerializeField]
        private TurretOverchargeButton overchargeButton = default;
        [SerializeField]
        private SpriteRenderer warningRenderer = default;

        [HideInInspector]
        public float ammoReloadTime;
        [HideInInspector]
        public float cooldown;
        [HideInInspector]
        public int ammoCount;
        [HideInInspector]
        public int maxAmmo = 9;

        [HideInInspector]
        public float overchargeTime;
        [HideInInspector]
        public float overchargeCooldown;

        //Properties
        private LevelHub Hub => LevelHub.Instance;

        /// <summary>
        /// Starts every turret on the empty spec. Enemy turrets are then marked built with full
        /// ammo. At the end the counters are oriented, the structure is updated once and the
        /// visuals are drawn.
        /// </summary>
        public override void Init(Cave cave)
        {
            base.Init(cave);

            inputListener.SetInteractable(false);

            turretSpec = Hub.turretSpecs.empty;

            if (!friendly)
            {
                built = true;

                // The enemy level comes from the dark reactor spec and indexes turretLevel, so it
                // must be a valid index there.
                level = cave.caveSpec.darkReactorSpec.turret_level;
                if (IsTurretAvailable())
                {
                    turretSpec = cave.caveSpec.darkReactorSpec.turret_turretSpecs[turretNumber - 1];
                }
                ammoCount = maxAmmo;
                ammoReloadTime = 0;
            }

            // Normalises the z angle into 0–360. For example, -90 becomes 270, which falls in the
            // 260–280 band, so the ammo counter container is mirrored on X. An angle near 180 gets
            // the same flip.
            var turretAngle = transform.eulerAngles.z % 360;
            if (turretAngle < 0)
            {
                turretAngle = 360 + turretAngle;
            }
            if ((turretAngle > 260 && turretAngle < 280) || (turretAngle > 170 && turretAngle < 190))
            {
                ammoCountersContainer.transform.SetLocalScaleX(ammoCountersContainer.transform.GetLocalScale().x * -1);
            }

            warningRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;

            // Runs the logic once before the first sprite refresh, so the active state and ammo
            // are correct when first drawn.
            UpdateStructure();

            UpdateSprite();
        }

        /// <summary>
        /// Deactivates the whole GameObject when the turret is locked or the cave does not show it.
        /// The order inside matters: Consume runs before SetContainersToFill, so the flag count
        /// already includes the ammo just added, and Attack runs last, so that ammo can be fired in
        /// the same update.
        /// </summary>
        public override void UpdateStructure()
        {
            if (IsTurretAvailable() && cave.ShowTurret(friendly, bigTurret))
            {
                gameObject.SetActive(true);

                base.UpdateStructure();

                if (built)
                {
                    if (!friendly)
                    {
                        AutoReload();
                    }
                    UpdateOverchargeTime();
                    Consume();
                    SetContainersToFill();
                    Attack();
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs every frame. The turret is clickable only in the selected cave, and a friendly
        /// turret additionally needs the cave to allow building.
        /// </summary>
        private void Update()
        {
            inputListener.SetInteractable((!friendly || cave.CanBuild()) && Hub.cavesLogic.selectedCave == cave);

            UpdateSprite();
        }

        /// <summary>
        /// Does nothing if the same spec is passed, so ammo is kept. A real change empties the
        /// magazine, resets cooldown and boost, points the first input group at the new resource
        /// and asks all workers to be reassigned.
        /// </summary>
        public void ChangeTurret(TurretSpec turretSpec)
        {
            if (this.turretSpec != turretSpec)
            {
                this.turretSpec = turretSpec;

                boostedTime = 0;
                cooldown = 0;
                ammoCount = 0;

                UpdateSprite();

                SetMaterials();

                Hub.UpdateQueue.allWorkers = true;
            }
        }

        /// <summary>
        /// The two timers run one after the other, not together. For example, with 5 seconds of
        /// overcharge and a 30-second cooldown, the button is ready again 35 seconds after
        /// Overcharge is called.
        /// </summary>
        private void UpdateOverchargeTime()
        {
            if (overchargeTime > 0)
            {
                overchargeTime -= Hub.DeltaTime;
            }
            else if (overchargeCooldown > 0)
            {
                overchargeCooldown -= Hub.DeltaTime;
            }
        }

        /// <summary>
        /// Only the first input group is retargeted. A null or empty spec leaves the current
        /// resource in place.
        /// </summary>
        private void SetMaterials()
        {
            if (turretSpec != null && turretSpec != Hub.turretSpecs.empty)
            {
                inputGroups[0].ChangeResourceSpec(turretSpec.resourceSpec);
            }
        }

        /// <summary>
        /// Draws one of three states: not built, built with the empty spec, or built with an ammo
        /// spec. Each state sets the counters, icon, border colour, warning sign and overcharge
        /// button. The level groups and effects are then refreshed for all states.
        /// </summary>
        public override void UpdateSprite()
        {
            TurretGroup currentGroup = null;

            ShowContainers(false);

            if (!built)
            {
                ammoCountersContainer.SetActive(false);
                turretDestroyed.SetActive(true);
                // Before the turret is built, the ammo button is shown for enemy turrets, or for
                // friendly ones only when the cave allows building.
                ammoButton.SetActive(!friendly || cave.CanBuild());
                selectableImage.gameObject.SetActive(true);
                ammoIcon.gameObject.SetActive(false);
                overchargeButton.gameObject.SetActive(false);
                warningRenderer.gameObject.SetActive(false);
                borderRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;
            }
            else
            {
                currentGroup = turretLevel[level];
                turretDestroyed.SetActive(false);
                ammoButton.SetActive(true);
                ammoButton.transform.SetRotationZ(0);

                if (turretSpec == null || turretSpec == Hub.turretSpecs.empty)
                {
                    ammoCountersContainer.SetActive(false);
                    selectableImage.gameObject.SetActive(true);
                    ammoIcon.gameObject.SetActive(false);
                    overchargeButton.gameObject.SetActive(false);
                    warningRenderer.gameObject.SetActive(false);
                    borderRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;
                }
                else
                {
                    ammoCountersContainer.SetActive(true);
                    selectableImage.gameObject.SetActive(false);
                    ammoIcon.gameObject.SetActive(true);
                    ammoIcon.sprite = turretSpec.icon;
                    // Passes the recharge progress. For example, if the configured cooldown is 30
                    // and 15 seconds remain, the progress is 0.5. During overcharge the cooldown
                    // is still full, so the progress stays at 0.
                    overchargeButton.ShowOverchargeButton(1f - (overchargeCooldown / Hub.configLevel.caveParams.turret_overchargeCooldown));

                    if (friendly)
                    {
                        // The production state of the ammo resource in this cave drives both the
                        // warning sign and the border colour of friendly turrets.
                        int isProducing = Hub.cavesLogic.IsProducingResource(turretSpec.resourceSpec, cave);
                        warningRenderer.gameObject.SetActive(Hub.configUI.colorParams.ShowWarningSign(isProducing));
                        borderRenderer.color = Hub.configUI.colorParams.GetMarkerColor(isProducing, true, true);

                    }
                    else
                    {
                        warningRenderer.gameObject.SetActive(false);
                        borderRenderer.color = Hub.configUI.colorParams.borderProducingColor;
                    }
                }
            }

            UpdateAmmoCounts();

            // Every group other than the current level is hidden. When the turret is not built,
            // currentGroup is null, so every group is hidden.
            foreach (TurretGroup turretGroup in turretLevel)
            {
                if (currentGroup != turretGroup)
                {
                    turretGroup.gameObject.SetActive(false);
                }
            }

            if (currentGroup != null)
            {
                currentGroup.ShowTurret();
            }

            // The boost effect shows only on friendly turrets, when either the turret's own boost
            // time or a resource boost is active. A null spec passes null to the resource check.
            boostEffect.SetActive(friendly && (boostedTime > 0 || Hub.resourceLogic.IsBoosted(turretSpec != null ? turretSpec.resourceSpec : null)));
            overchargeEffect.SetActive(built && overchargeTime > 0);
        }

        /// <summary>
        /// Does nothing if the turret is already built or the cost cannot be paid. It charges the
        /// cost once and resets the level and all timers. ammoCount is left as it was until
        /// ChangeTurret runs.
        /// </summary>
        public override void Build()
        {
            if (!built && Hub.State.resourceSet.HasAvailable(GetBuildCost()))
            {
                Hub.resourceLogic.SubstractCostResources(GetBuildCost());

                built = true;

                level = 0;
                boostedTime = 0;
                overchargeCooldown = 0;
                overchargeTime = 0;
                cooldown = 0;

                // With auto-build on, the turret is loaded with the ammo spec directly. Otherwise
                // the turret panel opens so an ammo type can be chosen.
                if (Hub.levelLogic.autoBuild)
                {
                    ChangeTurret(Hub.turretSpecs.ammo);
                }
                else
                {
                    Hub.uiLogic.ShowTurretPanel(this, true);
                }

                UpdateSprite();
            }
        }

        /// <summary>
        /// Only a non-empty spec can aim or fire. cooldown grows only while it is below
        /// bullet_cooldown, so a turret with no target stays fully ready and fires as soon as one
        /// comes into range.
        /// </summary>
        private void Attack()
        {
            if (turretSpec != Hub.turretSpecs.empty)
            {
                if (cooldown < turretSpec.bullet_cooldown)
                {
                    float speed = 1;
                    // The yellow rune raises the cooldown speed by its turret_value read as a
                    // percentage. Overcharge then multiplies the result by the configured speed
                    // factor.
                    RuneSpec rune = GetRunePack().GetRune(RuneType.yellow);
                    if (rune != null)
                    {
                        speed = 1 + rune.turret_value / 100;
                    }

                    speed *= overchargeTime > 0 ? Hub.configLevel.caveParams.turret_overchargeSpeedFactor : 1;

                    cooldown += Hub.DeltaTime * speed;
                }

                Unit unit = GetClosestUnit(bigTurret);

                if (unit != null)
                {
                    Vector2 targetPos = unit.transform.position - transform.position;
                    // The Atan2 angle is measured from +x, and the 90 degree offset aligns the
                    // pivot's art with that direction. For example, a target straight to the right
                    // gives 90.
                    float angle = Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg + 90;
                    turretPivot.transform.SetRotationZ(angle);

                    // A shot needs three things: a target, a full cooldown and at least one round.
                    if (cooldown >= turretSpec.bullet_cooldown && ammoCount > 0)
                    {
                        Shoot(unit);
                        cooldown = 0;
                    }
                }
                else
                {
                    ReturnToCenter();
                }
            }
            else
            {
                ReturnToCenter();
            }
        }

        /// <summary>
        /// Called only for enemy turrets. Time accumulates at the rate of the difficulty factor
        /// times darkReactorFactor, and one round is added each time the threshold is reached. Any
        /// time beyond the threshold is dropped. A full magazine keeps the accumulator at 0.
        /// </summary>
        private void AutoReload()
        {
            if (ammoCount < maxAmmo)
            {
                ammoReloadTime +=
                    Hub.DeltaTime * (friendly ? 1 : Hub.configLevel.difficultyParams.darkTurret_statsFactor.Get() * cave.caveSpec.darkReactorFactor);
                if (ammoReloadTime >= cave.caveSpec.darkReactorSpec.turret_reloadTimeFactor * turretSpec.ammoReloadTime * cave.caveSpec.darkReactorFactor)
                {
                    ammoReloadTime = 0;
                    ammoCount++;
                }
            }
            else
            {
                ammoReloadTime = 0;
            }
        }

        /// <summary>
        /// Keeps units in this cave that are not dead and whose friendliness is opposite to this
        /// turret. The siege flag must match the argument. Of these, it returns the nearest unit
        /// strictly inside the range, and if two are equally near, the first one found is kept. It
        /// returns null if none qualify.
        /// </summary>
        private Unit GetClosestUnit(bool siege)
        {
            Unit unit = null;
            float minDistance = 0;

            // The range is in tiles scaled to world units. For example, a bullet_range of 3 with a
            // tile width of 1 gives 3 for a big turret and 3.6 for a small one.
            float range = turretSpec.bullet_range * Hub.configLevel.distanceParams.tileSize.x * (bigTurret ? 1 : 1.2f);

            foreach (Unit u in cave.data.units)
            {
                if (u.data.cave == cave && !u.data.dead && u.data.unitSpec.friendly != friendly)
                {
                    if ((u.data.unitSpec.siege && siege) || (!u.data.unitSpec.siege && !siege))
                    {
                        float currentDistance = Vector2.Distance(transform.position, u.transform.position);

                        if (currentDistance < range)
                        {
                            if (unit == null || currentDistance < minDistance)
                            {
                                unit = u;
                                minDistance = currentDistance;
                            }
                        }
                    }
                }
            }

            return unit;
        }

        /// <summary>
        /// Takes at most one matching resource per update and only while ammo is below maxAmmo. For
        /// example, with a maximum of 9, an ammo count of 7 and an ammoPerResource of 3, the result
        /// is 10, clamped to 9.
        /// </summary>
        private void Consume()
        {
            if (ammoCount < maxAmmo)
            {
                List<ResourceContainer> containers = GetAllInputContainers();
                foreach (ResourceContainer container in containers)
                {
                    if (container.HasResource(turretSpec.resourceSpec))
                    {
                        container.ClearResource();
                        Hub.UpdateQueue.idleWorkers = true;

                        Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.turret_consume, cave, transform.position);

                        ammoCount += turretSpec.ammoPerResource;
                        ammoCount = Mathf.Clamp(ammoCount, 0, maxAmmo);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Flags the number of resources needed to fill up, rounded up, and marks the rest as not
        /// refillable. For example, with 5 missing and 2 ammo per resource, 5 / 2 + 1 = 3
        /// containers are flagged.
        /// </summary>
        private void SetContainersToFill()
        {
            int missing = maxAmmo - ammoCount;
            int increment = 0;

            if (missing > 0)
            {
                increment = missing / turretSpec.ammoPerResource + (missing % turretSpec.ammoPerResource > 0 ? 1 : 0);
                Hub.UpdateQueue.idleWorkers = true;
            }

            List<ResourceContainer> containers = GetAllInputContainers();

            for (int i = 0; i < containers.Count; i++)
            {
                containers[i].canBeRefilled = i < increment;
                containers[i].UpdateContainer();
            }
        }

        /// <summary>
        /// Creates the bullet, pays for it in ammo, registers it with the cave and gives it a power
        /// multiplier. The bullet removes itself from cave.data.bullets when it ends.
        /// </summary>
        private void Shoot(Unit unit)
        {
            TurretBullet turretBullet = Instantiate(turretSpec.bulletPrefab).GetComponent<TurretBullet>();

            // The orange rune gives a turret_value percent chance that the shot uses no ammo. A
            // shot that uses ammo wakes idle workers so the magazine gets refilled.
            RuneSpec rune = GetRunePack().GetRune(RuneType.orange);
            bool doubleAmmo = false;
            if (rune != null && Random.value < rune.turret_value / 100)
            {
                doubleAmmo = true;
            }

            if (!doubleAmmo)
            {
                ammoCount--;
                Hub.UpdateQueue.idleWorkers = true;
            }

            turretBullet.transform.position = turretLevel[level].bulletSpawn.transform.position;
            cave.data.bullets.Add(turretBullet);

            // A friendly turret's power comes from the blue rune percentage, or 1 without it. An
            // enemy turret's power comes from the difficulty factor, the dark reactor damage
            // factor and darkReactorFactor. Overcharge multiplies either result.
            float power = 1;
            if (friendly)
            {
                RuneSpec runeTurret = GetRunePack().GetRune(RuneType.blue);
                if (runeTurret != null)
                {
                    power = 1 + runeTurret.turret_value / 100;
                }
            }
            else
            {
                power = Hub.configLevel.difficultyParams.darkTurret_statsFactor.Get() *
                        cave.caveSpec.darkReactorSpec.turret_damageFactor * cave.caveSpec.darkReactorFactor;
            }

            power *= overchargeTime > 0 ? Hub.configLevel.caveParams.turret_overchargePowerFactor : 1;

            turretBullet.Init(unit, cave, power);

            turretLevel[level].Shoot();
        }

        /// <summary>
        /// Counter i is lit when i is below ammoCount. Counters beyond the list size are not drawn.
        /// </summary>
        private void UpdateAmmoCounts()
        {
            for (int i = 0; i < ammoCounters.Count; i++)
            {
                ammoCounters[i].ShowAvailable(i < ammoCount);
            }
        }

        /// <summary>
        /// Each update eases the pivot's local rotation toward 0 by a fraction of DeltaTime, so the
        /// turret drifts back to rest rather than snapping.
        /// </summary>
        private void ReturnToCenter()
        {
            turretPivot.transform.SetLocalRotationZ(Mathf.LerpAngle(turretPivot.transform.GetLocalRotation().z, 0, Hub.DeltaTime));
        }

        /// <summary>
        /// Small turrets are always available. A big turret is available only while its number does
        /// not exceed the unlock count, which comes from the dark reactor spec for enemy turrets
        /// and from the level config for friendly ones.
        /// </summary>
        public bool IsTurretAvailable()
        {
            if (bigTurret)
            {
                return !friendly
                    ? turretNumber <= cave.caveSpec.darkReactorSpec.turret_unlocked
                    : turretNumber <= Hub.configLevel.caveParams.turret_bigTurretsUnlocked.Get();
            }

            return true;
        }

        /// <summary>
        /// Has no effect for enemy turrets. For friendly ones it opens the build panel before the
        /// turret is built and the turret panel after.
        /// </summary>
        public override void Press()
        {
            if (friendly)
            {
                if (!built)
                {
                    Hub.uiLogic.ShowBuildStructurePanel(this);
                }
                else
                {
                    Hub.uiLogic.ShowTurretPanel(this);
                }
            }
        }

        public override void UpdateContainers()
        {
        }

        /// <summary>
        /// Ignored while recharging. Otherwise it starts the full overcharge time and the full
        /// cooldown that follows it.
        /// </summary>
        public void Overcharge()
        {
            if (overchargeCooldown <= 0)
            {
                overchargeTime = Hub.configLevel.caveParams.turret_overchargeTime;
                overchargeCooldown = Hub.configLevel.caveParams.turret_overchargeCooldown;
            }
        }

        public bool ShouldShowTooltip()
        {
            return friendly;
        }

        /// <summary>
        /// Assumes the visual is a label. A friendly turret shows a build prompt, its ammo status
        /// with production text, or a select-ammo prompt. A built enemy turret shows a plain ammo
        /// line, and an unbuilt one gets empty text.
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel tooltipVisualLabel = (BaseTooltipVisualLabel)tooltipVisual;

            string text = "";

            if (friendly)
            {
                if (!built)
                {
                    text = Hub.configText.marker_buildTurretTran.GetText();
                }
                else if (turretSpec != null && turretSpec.resourceSpec)
                {
                    text = "<b>" + turretSpec.labelTran.GetText() + " " + ammoCount + "/" + ammoCounters.Count +
                           "</b>";
                    int producing = Hub.cavesLogic.IsProducingResource(turretSpec.resourceSpec, cave);
                    string isProducing = Hub.textLogic.GetResourceProducingText(turretSpec.resourceSpec, true,
                        producing, cave);

                    if (isProducing.Length > 0)
                    {
                        text += "\n" + isProducing;
                    }
                }
                else
                {
                    text = Hub.configText.marker_selectAmmoTran.GetText();
                }
            }
            else
            {
                if (built && turretSpec != null && turretSpec.resourceSpec)
                {
                    text = turretSpec.labelTran.GetText() + " " + ammoCount + "/" + ammoCounters.Count;
                }
            }

            tooltipVisualLabel.FillTooltip(text);
        }

        /// <summary>
        /// Only built friendly turrets with a real ammo spec ask for input.
        /// </summary>
        public override bool NeedsInput()
        {
            return built && friendly && turretSpec != null && turretSpec != Hub.turretSpecs.empty;
        }
    }
}
