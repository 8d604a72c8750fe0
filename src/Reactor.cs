/*
 * Runs one cave reactor, friendly or dark, through building, fuel burning, cannon charging and
 * firing, health regeneration and damage, and keeps its sprites in step with that state. Init sets
 * built state, level and fuel spec for its side. After that, UpdateStructure does the per-tick
 * logic: RegenerateHealth, then Consume, which may call Shoot. Update repaints every frame through
 * UpdateSprite. Friendly reactors charge only while a delivered fuel unit burns; dark reactors
 * charge on their own and fire when a friendly siege golem is in range.
 */
namespace Game {

    using System.Collections.Generic;
    
    using UnityEngine;
    using UnityEngine.UI;

    public class Reactor : Structure, IBaseTooltipFiller {

        [Header("Misc")]
        [HideInInspector] public ReactorSpec reactorSpec;
        
        [Header("Health")]
        [SerializeField] private GameObject healthBack = null;
        [SerializeField] private GameObject healthImage = null;
        
        [Header("Fuel Button")]
        [SerializeField] private SpriteRenderer borderRenderer = null;
        [SerializeField] private GameObject fuelButton = null;
        [SerializeField] private SpriteRenderer progressImage = null;
        [SerializeField] private SpriteRenderer fuelIcon = null;
        [SerializeField] private SpriteRenderer selectableImage = null;
        [SerializeField] private GameObject boostEffect = null;
        [SerializeField] private SpriteRenderer warningRenderer = null;

        [Header("Main Sprites")]
        [SerializeField] private bool additive = false;
        [SerializeField] private List<ReactorGroup> reactorLevel = null;
        [SerializeField] private GameObject workingEffect = null;
        [SerializeField] private Animator animator = null;
        [SerializeField] private GameObject cracks = null;
        [SerializeField] private ParticleElement destroyEffect = null;

        [Header("Platform")]
        [SerializeField] private ReactorPlatform reactorPlatform = null;
        public ReactorActionButton reactorAction;
        
        /// <summary>
        /// Current health. RegenerateHealth and TakeDamage clamp it to 0..GetMaxHealth, and when
        /// TakeDamage brings it to 0 the reactor goes to cave.DestroyReactor.
        /// </summary>
        [HideInInspector] public float health = 0f;
        /// <summary>
        /// consuming is true while a fuel unit burns, and consumeTime is what remains of that unit.
        /// rechargeTime counts down to the next shot; at 0 or below the cannon is ready.
        /// </summary>
        [HideInInspector] public bool consuming = false;
        [HideInInspector] public float consumeTime = 0f;
        [HideInInspector] public float rechargeTime = 0f;

        /// <summary>
        /// Game time since the last half-health camera alert; TakeDamage alerts again only after it
        /// passes 60.
        /// </summary>
        private float lastZoomedInAlert = 0f;
        
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;
        
        public override void Init(Cave cave) {
            base.Init(cave);

            inputListener.SetInteractable(false);
            // A friendly reactor starts built only when the cave has no dark reactor and is marked
            // as pre-built. It always starts at level 0 with the empty spec, so no fuel is chosen
            // yet.
            if (friendly) {
                built = !cave.caveSpec.hasDarkReactor && cave.caveSpec.friendlyReactorBuilt;
                level = 0;
                reactorSpec = Hub.reactorSpecs.empty;

            } else {
                // Dark reactors take their level and fuel spec from the cave's dark reactor spec,
                // so they can charge and fire without any input.
                built = cave.caveSpec.hasDarkReactor;
                level = cave.caveSpec.darkReactorSpec.reactor_level;
                reactorSpec = cave.caveSpec.darkReactorSpec.reactor_reactorSpec;
            }
            // Health is set only after friendly, level and spec are settled, because GetMaxHealth
            // branches on the side.
            health = GetMaxHealth();
            warningRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;

            UpdateStructure();
            UpdateSprite();
        }

        public override void UpdateStructure() {
            // A hidden reactor is deactivated, which also stops Unity calling Update on it.
            // Health, charging and repaint then all pause until the cave shows it again.
            if (cave.ShowReactor(friendly)) {
                gameObject.SetActive(true);
                base.UpdateStructure();
                
                lastZoomedInAlert += Hub.DeltaTime;
                RegenerateHealth();
                Consume();

            } else {
                gameObject.SetActive(false);
            }
        }

        private void Update() {
            // Runs every frame, apart from the ticked UpdateStructure. Taps are accepted only
            // while this reactor's cave is the selected one, and the repaint keeps the charge and
            // health bars current.
            inputListener.SetInteractable(Hub.cavesLogic.selectedCave == cave);
            UpdateSprite();
        }
        
        public override void UpdateSprite() {
            // healthPercent is the fraction of max health. For example, 50 of 200 gives 0.25: that
            // shows cracks (at or below 0.9) and the damaged sprite and platform (above 0 but not
            // above 0.5).
            float healthPercent = health/GetMaxHealth();
            
            // An unbuilt reactor shows only the selectable marker, and only for the friendly side.
            // It also clears consuming, so no burning carries over.
            if (!built) {
                ShowContainers(false);
                healthBack.SetActive(false);
                fuelIcon.gameObject.SetActive(false);
                reactorAction.gameObject.SetActive(false);
                selectableImage.gameObject.SetActive(friendly);
                warningRenderer.gameObject.SetActive(false);
                
                cracks.SetActive(false);
                workingEffect.SetActive(false);
                consuming = false;
                borderRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;
                
            } else {
                healthBack.SetActive(health < GetMaxHealth());
                
                if (friendly) {
                    ShowContainers(true);
                    
                    if (reactorSpec == null || reactorSpec == Hub.reactorSpecs.empty) {
                        fuelIcon.gameObject.SetActive(false);
                        selectableImage.gameObject.SetActive(true);
                        reactorAction.gameObject.SetActive(false);
                        warningRenderer.gameObject.SetActive(false);
                        
                        borderRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;
                    } else {
                        fuelIcon.gameObject.SetActive(true);
                        fuelIcon.sprite = reactorSpec.icon;
                        selectableImage.gameObject.SetActive(false);
                        reactorAction.gameObject.SetActive(true);
                        // The charge shown is 1 - rechargeTime/bullet_rechargeTime, clamped to
                        // 0..1. With 3 of 12 seconds left the button is 0.75 full, and when it
                        // reaches 1 it switches to its ready look.
                        reactorAction.ShowActionButton(Mathf.Clamp01(1 - rechargeTime/reactorSpec.bullet_rechargeTime));
                        // numResources comes from the cave's production check for this fuel's
                        // resource, and it decides both the warning sign and the border colour.
                        int numResources = Hub.cavesLogic.IsProducingResource(reactorSpec.resourceSpec, cave);
                        warningRenderer.gameObject.SetActive(Hub.configUI.colorParams.ShowWarningSign(numResources));
                        borderRenderer.color = Hub.configUI.colorParams.GetMarkerColor(numResources, true, true);
                    }

                } else {
                    ShowContainers(false);
                    fuelButton.SetActive(false);
                    reactorAction.gameObject.SetActive(false);
                }
                
                // Only the x scale changes, so the health bar shrinks sideways in proportion to
                // healthPercent.
                healthImage.transform.localScale = new Vector3(healthPercent, healthImage.transform.localScale.y, healthImage.transform.localScale.z);
                if (cracks != null) {
                    cracks.SetActive(healthPercent <= 0.9f);
                }
                if (consuming) {
                    if (!workingEffect.activeSelf) {
                        workingEffect.SetActive(true);
                    }
                } else {
                    workingEffect.SetActive(false);
                }
            }
            
            if (reactorPlatform != null) {
                reactorPlatform.ShowPlatform(built ? healthPercent : 0);
            }
            // In additive mode every group up to the current level stays visible, stacking.
            // Otherwise only the group at the current level shows. An unbuilt reactor passes 0, so
            // each group shows its destroyed sprite.
            for (int i = 0; i < reactorLevel.Count; i++) {
                if (reactorLevel[i] != null) {
                    if (additive) {
                        reactorLevel[i].ShowReactor(i <= level, built ? healthPercent : 0);
                    } else {
                        reactorLevel[i].ShowReactor(i == level, built ? healthPercent : 0);
                    }
                }
            }

            if (reactorPlatform != null) {
                reactorPlatform.gameObject.SetActive(friendly);
            }
            // The boost effect shows while the reactor's own boost timer runs or while its fuel
            // resource is boosted; with no spec, null is passed as the resource.
            boostEffect.SetActive(boostedTime > 0f || Hub.resourceLogic.IsBoosted(reactorSpec != null ? reactorSpec.resourceSpec : null));
        }
        
        public override void Build() {
            // Building does nothing unless the cost is affordable, and the cost is subtracted
            // before any state changes.
            if (!built) {
                if(Hub.State.resourceSet.HasAvailable(this.GetBuildCost())) {
                    Hub.resourceLogic.SubstractCostResources(this.GetBuildCost());
                    built = true;
                    level = 0;
                    // Timers and health restart as for a fresh reactor. The ChangeReactor call
                    // below then sets rechargeTime to the full bullet_rechargeTime, so a newly
                    // built cannon starts uncharged.
                    consumeTime = 0;
                    rechargeTime = 0;
                    boostedTime = 0;
                    lastZoomedInAlert = 0f;
                    consuming = false;
                    health = GetMaxHealth();
                    // With autoBuild the energy fuel is chosen at once; otherwise the reactor
                    // panel opens so a fuel can be picked.
                    if (Hub.levelLogic.autoBuild) {
                        ChangeReactor(Hub.reactorSpecs.energy);
                    } else {
                        Hub.uiLogic.ShowReactorPanel(this, true);
                    }
                    UpdateSprite();
                    
                    Hub.UpdateQueue.caves = true;
                    Hub.UpdateQueue.idleWorkers = true;
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_buildReactor);
                }
            }
        }

        /// <summary>
        /// Recomputed on every call, so a rune change takes effect at once. Friendly max health is
        /// reactor_health raised by the orange rune's reactor_value percent: 200 with a value of 25
        /// gives 250. Dark max health is the spec health times the difficulty stats factor and the
        /// cave's darkReactorFactor: 100 × 1.5 × 2 gives 300.
        /// </summary>
        public float GetMaxHealth() {
            if (friendly) {
                float multiplier = 1f;
                RuneSpec rune = GetRunePack().GetRune(RuneType.orange);
                if (rune != null) {
                    multiplier = 1 + rune.reactor_value/100f;
                }
                return Hub.configLevel.caveParams.reactor_health * multiplier;
            
            } else {
                return cave.caveSpec.darkReactorSpec.reactor_health * Hub.configLevel.difficultyParams.darkReactor_statsFactor.Get() * cave.caveSpec.darkReactorFactor;
            }
        }
        
        /// <summary>
        /// Regains a share of max health per second, scaled by the cave's darkReactorFactor on both
        /// sides. With a rate of 0.01, max 200 and factor 1, that is 2 health per second. The clamp
        /// stops the total from overshooting the maximum.
        /// </summary>
        private void RegenerateHealth() {
            float maxHealth = GetMaxHealth(); 
            if (health < maxHealth) {
                if (friendly) {
                    health += Hub.DeltaTime * (Hub.configLevel.caveParams.reactor_regeneratePerSecond * maxHealth * cave.caveSpec.darkReactorFactor);
                } else {
                    health += Hub.DeltaTime * (cave.caveSpec.darkReactorSpec.reactor_regenerate * maxHealth * cave.caveSpec.darkReactorFactor);
                }
                health = Mathf.Clamp(health, 0, maxHealth);
            }
        }
        
        /// <summary>
        /// Charging runs only while the reactor is built, has a real fuel spec and still has time
        /// left to recharge. Once rechargeTime reaches 0, consuming is cleared and no more fuel is
        /// taken until a shot resets the timer.
        /// </summary>
        private void Consume() {
            if (built && reactorSpec != null && reactorSpec != Hub.reactorSpecs.empty && rechargeTime > 0f) {
                // Dark reactors charge without fuel; friendly ones charge only while a fuel unit
                // is burning.
                if (consuming || !friendly) {
                    float multiplier = 1f;
                    // The multiplier speeds up both timers. A yellow rune value of 50 gives 1.5,
                    // so a 0.02 step takes 0.03 off each.
                    if (friendly) {
                        var rune = GetRunePack().GetRune(RuneType.yellow);
                        if (rune != null) {
                            multiplier = 1 + rune.reactor_value/100f;
                        }
                    } else { 
                        multiplier = cave.caveSpec.darkReactorSpec.reactor_chargeFactor * cave.caveSpec.darkReactorFactor;
                    } 
                    rechargeTime -= Hub.DeltaTime * multiplier;
                    consumeTime -= Hub.DeltaTime * multiplier;
                    progressImage.transform.SetLocalRotationZ(-Hub.DeltaTime*60, true);
                    
                    // Once the fuel unit is spent, the next tick looks for another one in the
                    // input containers.
                    if (consumeTime <= 0f) {
                        consuming = false;
                    }
                } else {
                    // Takes at most one unit per tick, from the first input container that holds
                    // this fuel's resource, and flags idle workers so they can refill it.
                    foreach (var inputContainer in GetAllInputContainers()) {
                        if (inputContainer.HasResource(reactorSpec.resourceSpec)) {
                            Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.reactor_consume, cave, (Vector2)transform.position);
                            inputContainer.ClearResource();
                            Hub.UpdateQueue.idleWorkers = true;
                            consuming = true;
                            consumeTime = reactorSpec.consumeTime;
                            Hub.State.CompleteNotification(Hub.notificationSpecs.forest_reactorEnergy);
                            break;
                        }
                    }
                }
            } else {
                consuming = false;
            }

            // Dark reactors fire on their own once charged and a friendly siege golem is in range.
            // Friendly ones fire only through ReactorActionButton.
            if (!friendly && rechargeTime <= 0f && IsGolemOnRange()) {
                Shoot();
            }
        }

        /// <summary>
        /// Switching fuel drops any burning unit, restarts the charge from the full
        /// bullet_rechargeTime, and retargets the first input group to the new resource. Choosing
        /// the current spec again does nothing. The argument must be non-null, since its recharge
        /// time is read.
        /// </summary>
        public void ChangeReactor(ReactorSpec reactorSpec) {
            if (this.reactorSpec != reactorSpec) {
                this.reactorSpec = reactorSpec;
                
                consuming = false;
                rechargeTime = reactorSpec.bullet_rechargeTime;
                boostedTime = 0;
                UpdateSprite();
                SetMaterials();
                Hub.UpdateQueue.allWorkers = true;
            }
        }

        /// <summary>
        /// Only the first input group is retargeted; the empty spec leaves the containers as they
        /// are.
        /// </summary>
        private void SetMaterials() {
            if (reactorSpec != null && reactorSpec != Hub.reactorSpecs.empty) {
                inputGroups[0].ChangeResourceSpec(reactorSpec.resourceSpec, true);
            }
        }

        public void TakeDamage(float damage) {
            // Damage is ignored once health is 0, so a destroyed reactor is not destroyed a second
            // time.
            if (health > 0f) {
                health -= damage;
                health = Mathf.Clamp(health, 0, GetMaxHealth());

                if (animator != null && animator.gameObject.activeInHierarchy) {
                    animator.SetTrigger("HitTrigger");
                }
                UpdateSprite();

                if (health > 0f) {
                    if (friendly) {
                        Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.reactor_damaged, cave, (Vector2)transform.position);
                    } else {
                        Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.reactor_darkDamaged, cave, (Vector2)transform.position);
                    }

                    // Alert zoom in
                    if (friendly && lastZoomedInAlert > 60 && health <= GetMaxHealth()*0.5f) {
                        // A friendly reactor at or below half health moves the camera to itself
                        // and resets speedFactor to 1, at most once per 60 of the alert timer.
                        // With max 200, a hit down to 100 qualifies if the last alert was more
                        // than 60 ago.
                        Hub.uiLogic.cameraLogic.GoToCavePos(cave, (Vector2)transform.position);
                        Hub.State.speedFactor = 1f;
                        lastZoomedInAlert = 0f;
                    }

                } else {
                    if (friendly) {
                        Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.reactor_destroyed, cave, (Vector2)transform.position);
                    } else {
                        Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.reactor_darkDestroyed, cave, (Vector2)transform.position);
                    }
                    Hub.particlesLogic.SpawnStaticParticle(null, destroyEffect, true, (Vector2)transform.position);
                    
                    // At zero health the destroy sound and particle play before the cave removes
                    // the reactor.
                    cave.DestroyReactor(this);
                }
            }
        }
        
        /// <summary>
        /// Only friendly reactors respond to taps: unbuilt ones open the build panel and built ones
        /// open the reactor panel.
        /// </summary>
        public override void Press() {
            if (friendly) {
                if (!built) {
                    Hub.uiLogic.ShowBuildStructurePanel(this);    
                } else {
                    Hub.uiLogic.ShowReactorPanel(this);
                }
            }
        }

        public override void UpdateContainers() {
        }

        public void Shoot() {
            // Fires only when charged. rechargeTime is reset first, then a bullet is spawned at
            // the cannon spawn point of the current level's group. The bullet is added to the
            // cave's bullet list, and it removes itself in KillBullet.
            if (rechargeTime <= 0f) {
                
                rechargeTime = reactorSpec.bullet_rechargeTime;

                var bullet = Instantiate(reactorSpec.bulletPrefab).GetComponent<ReactorBullet>();
                bullet.transform.position = reactorLevel[level].cannonSpawnPoint.position;
                
                if (reactorPlatform != null) {
                    reactorPlatform.Shoot();
                }
                
                cave.data.bullets.Add(bullet);

                // Friendly power is raised by the blue rune's turret_value percent, so 20 gives
                // 1.2. Dark power is the difficulty stats factor times the spec damage factor
                // times the cave's darkReactorFactor.
                float power = 1f;
                if (friendly) {
                    RuneSpec rune = GetRunePack().GetRune(RuneType.blue);
                    if (rune != null) {
                        power = 1 + rune.turret_value/100f;
                    }

                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_cannon);
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(GHub.SaveSpecs.progress_shootCannon, true);
                    BasePersistentSingleton<SocialManager>.Instance.CheckAchievements();
                } else {
                    power = Hub.configLevel.difficultyParams.darkReactor_statsFactor.Get() * cave.caveSpec.darkReactorSpec.reactor_damageFactor * cave.caveSpec.darkReactorFactor;
                }
                
                // Direction -1 sends bullets fired here toward negative x.
                bullet.Init(-1, cave, power);
            }
        }

        private bool IsGolemOnRange() {
            // Range is bullet_range in tiles times the tile width, so 5 tiles of 0.64 gives 3.2.
            // Only UnitSieger units with a friendly spec count, and their distance must be
            // strictly below the range.
            float range = reactorSpec.bullet_range * Hub.configLevel.distanceParams.tileSize.x;
            foreach (var unit in cave.data.units) {
                UnitSieger golem = unit as UnitSieger;
                if (golem != null && golem.data.unitSpec.friendly && Vector2.Distance(golem.transform.GetPosXY(), transform.GetPosXY()) < range) {
                    return true;
                }
            }
            return false;
        }
        
        public bool ShouldShowTooltip() {
            return friendly;
        }
        
        /// <summary>
        /// Unbuilt reactors show the build hint. With a fuel whose resource is set, the text is the
        /// bold label, the first input group's filled over total containers (such as 2/4), and the
        /// production text when that is not empty. Without such a fuel, the select-fuel hint shows.
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual) {
            BaseTooltipVisualLabel tooltipVisualLabel = ((BaseTooltipVisualLabel) tooltipVisual);

            string text;
            if (!built) {
                text = Hub.configText.marker_buildReactorTran.GetText();
            } else {
                if (reactorSpec && reactorSpec.resourceSpec) {
                    text = "<b>" + reactorSpec.labelTran.GetText() + "</b>";
                    if (inputGroups.Count > 0) {
                        text = text + " <b>" + inputGroups[0].GetFilledCount() + "/" + inputGroups[0].containers.Count + "</b>";
                    }
                    int numResources = Hub.cavesLogic.IsProducingResource(reactorSpec.resourceSpec, cave);
                    string altText = Hub.textLogic.GetResourceProducingText(reactorSpec.resourceSpec, true, numResources, cave);
                    if (altText.Length > 0) {
                        text = text + "\n" + altText;
                    }
                } else {
                    text = Hub.configText.marker_selectFuelTran.GetText();
                }
            }
            tooltipVisualLabel.FillTooltip(text);
        }
        
        public override bool NeedsInput() {
            // Asks for input only for built friendly reactors with a real fuel, using the same
            // spec checks Consume uses.
            return built && friendly && reactorSpec != null && reactorSpec != Hub.reactorSpecs.empty;
        }
    }
}
