/*
 * Runs one cave of a level through three states. A locked cave is made available by UnlockCave; an
 * unlocked cave is explored by CreateInnerCave, which builds its tile map and gathers the layout's
 * structures, doors, mines and markers into data; an explored cave has all of those ticked by
 * Update every frame. Entering, leaving and demolishing set Hub.cavesLogic.selectedCave or raise
 * flags on Hub.UpdateQueue for other code to act on, instead of refreshing the view directly. The
 * glowing flag is shared by the pointer hover handlers and UpdateVisibility. Reactor state in data
 * decides whether building is allowed, which reactor and big turrets are shown, and where
 * GetZoomInPosition points the camera.
 */
namespace Game
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    /// <summary>
    /// Implements the tooltip and pointer-event filler interfaces; the handlers at the end of the
    /// class are those hooks.
    /// </summary>
    public class Cave : MonoBehaviour, IBaseTooltipFiller, IBaseInputEventFiller {
        public CaveSpec caveSpec;
        public TileMap tileMap;
        public GameObject squareMask;
        public GameObject blackPanel;
        public Entrance entrance;
        public GameObject panPosition;
        public List<Transform> heistSpawnPos = new List<Transform>();

        [HideInInspector]
        public CaveData data = new CaveData();

        [HideInInspector]
        public bool shouldUpdateCave;

        [HideInInspector]
        public bool checkOnSiege;

        [SerializeField]
        InputListener inputListener;

        [SerializeField]
        GameObject innerCave;

        [SerializeField]
        GameObject topGradient;

        /// <summary>
        /// Written by LeaveCave and read back by GetZoomInPosition. Vector2.zero also means
        /// "nothing saved", so a saved position exactly at the origin is treated as unsaved.
        /// </summary>
        Vector2 savedCameraPos = Vector2.zero;
        float savedCameraZoom;
        /// <summary>
        /// Hover highlight. OnFillerEnter sets it; exit, enter, leave and DisableCave clear it.
        /// UpdateVisibility shows it on the entrance glow only while this cave is neither selected
        /// nor the camera's target.
        /// </summary>
        bool glowing;

        LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        /// <summary>
        /// Only explored caves do work per frame; locked and unlocked ones are skipped entirely.
        /// discoveredTime grows by the level hub's DeltaTime, not Unity's Time.deltaTime, and only
        /// while CanBuild holds and the cave has been both entered and built in.
        /// </summary>
        void Update() {
            if (data.status == CaveStatus.EXPLORED) {
                if (CanBuild() && data.caveEntered && data.hasBuilt) {
                    data.discoveredTime += Hub.DeltaTime;
                }

                foreach (Area area in data.areas)
                    area.UpdateArea();

                foreach (Structure structure in data.structures)
                    structure.UpdateStructure();

                foreach (ForgeMarker forgeMarker in data.forgeMarkers)
                    forgeMarker.UpdateMarker();

                foreach (Door door in data.doors)
                    door.UpdateDoor();

                foreach (Mine mine in data.mines)
                    mine.UpdateMine();

                if (data.assaultMarker != null)
                    data.assaultMarker.UpdateMarker();

                // Bullets and lava tiles are walked from the end, so if Move or UpdateLava removes
                // the current element from its list, the elements still to be visited keep their
                // indices and none is skipped.
                for (int i = data.bullets.Count - 1; i >= 0; i--)
                    data.bullets[i].Move();

                for (int i = data.lavaTiles.Count - 1; i >= 0; i--)
                    data.lavaTiles[i].UpdateLava();
            }
        }

        /// <summary>
        /// The flag is cleared first, then the tile map is refreshed before the resource index is
        /// rebuilt, so the index reflects the tiles as they are after the refresh.
        /// </summary>
        public void UpdateCave() {
            shouldUpdateCave = false;
            tileMap.UpdateTileMap();
            UpdateContainersForResources();
        }

        /// <summary>
        /// Rebuilds data's resource-to-container index from scratch. Each tile container of a
        /// qualifying area is indexed under that area's task resource. Each output container of a
        /// friendly structure is indexed under its group's resource. Cast throws
        /// InvalidCastException if any output container is not a StructureResourceContainer.
        /// </summary>
        void UpdateContainersForResources() {
            // Reference containers per resource for faster resource gathering
            data.ClearContainersForResource();

            foreach (Area area in data.areas) {
                // An area qualifies only when it is active and its task is non-null, is not the
                // empty task spec, and names a resource; UpdateProducingResources applies the same
                // test.
                if (area.active && area.task != null && area.task != Hub.areaTaskSpecs.empty && area.task.resourceSpec != null) {
                    foreach (Tile tile in area.tiles)
                        data.AddToContainersForResource(area.task.resourceSpec, tile.container);
                }
            }

            foreach (Structure structure in data.structures) {
                if (structure.friendly) {
                    foreach (StructureResourceContainer container in structure.GetAllOutputContainers().Cast<StructureResourceContainer>()) {
                        if (container.group.resourceSpec != null)
                            data.AddToContainersForResource(container.group.resourceSpec, container);
                    }
                }
            }
        }

        /// <summary>
        /// Registers the resources this cave currently produces and returns true if at least one
        /// AddProducingResource call reported a new entry. Unlocked mines count with no further
        /// check. Areas and forges count only when IsProducingAllMaterials returns more than zero.
        /// The method only adds entries and never removes any.
        /// </summary>
        public bool UpdateProducingResources() {
            bool changed = false;

            foreach (Mine mine in data.mines) {
                if (mine.IsUnlocked() && data.AddProducingResource(mine.ResourceSpec))
                    changed = true;
            }

            foreach (Area area in data.areas) {
                if (area.active && area.task != null && area.task != Hub.areaTaskSpecs.empty && area.task.resourceSpec != null) {
                    // Any positive return counts as producing; zero or a negative value leaves the
                    // resource unregistered.
                    if (Hub.resourceLogic.IsProducingAllMaterials(area.task.resourceSpec, this) > 0) {
                        if (data.AddProducingResource(area.task.resourceSpec))
                            changed = true;
                    }
                }
            }

            foreach (Structure structure in data.structures) {
                if (structure.friendly) {
                    // For a forge, only the first entry of resourceSpecs is tested, but on success
                    // the whole list is registered in one call. A forge whose list is empty is
                    // skipped before indexing.
                    if (structure is Forge forge && forge.forgeSpec != null && forge.forgeSpec != Hub.forgeSpecs.empty) {
                        if (forge.forgeSpec.resourceSpecs.Count > 0) {
                            if (Hub.resourceLogic.IsProducingAllMaterials(forge.forgeSpec.resourceSpecs[0], this) > 0) {
                                if (data.AddProducingResource(forge.forgeSpec.resourceSpecs))
                                    changed = true;
                            }
                        }
                    }
                }
            }

            return changed;
        }

        /// <summary>
        /// tileMap.Init must run before InitStructures, because InitStructures searches
        /// tileMap.layout's children.
        /// </summary>
        void GenerateTileMap() {
            tileMap.Init(this);
            InitStructures();
        }

        /// <summary>
        /// Passing true to GetComponent(s)InChildren includes inactive objects. Each component
        /// found is stored in data and then has Init called on it. Reactors are also added to
        /// data.structures. A friendly reactor goes into data.reactor and a non-friendly one into
        /// data.darkReactor, so a later reactor of the same kind overwrites an earlier one.
        /// </summary>
        void InitStructures() {
            data.portal = tileMap.layout.GetComponentInChildren<Portal>(true);
            if (data.portal != null)
                data.portal.Init();

            data.beacon = tileMap.layout.GetComponentInChildren<Beacon>(true);
            if (data.beacon != null)
                data.beacon.Init(data.beaconTile);

            data.structures = new List<Structure>();
            foreach (Structure structure in tileMap.layout.GetComponentsInChildren<Structure>(true)) {
                if (structure is Reactor reactor) {
                    if (reactor.friendly)
                        data.reactor = reactor;
                    else
                        data.darkReactor = reactor;
                }

                data.structures.Add(structure);
                structure.Init(this);
            }

            data.forgeMarkers = new List<ForgeMarker>();
            foreach (ForgeMarker forgeMarker in tileMap.layout.GetComponentsInChildren<ForgeMarker>(true)) {
                data.forgeMarkers.Add(forgeMarker);
                forgeMarker.Init(this);
            }

            data.doors = new List<Door>();
            foreach (Door door in tileMap.layout.GetComponentsInChildren<Door>(true)) {
                data.doors.Add(door);
                // Costs are assigned in discovery order. The door is added before Count - 1 is
                // read, so the first door gets doorCosts[0], the second doorCosts[1], and so on.
                // doorCosts needs at least as many entries as the layout has doors, or the
                // indexing fails.
                door.Init(this, caveSpec.doorCosts[data.doors.Count - 1]);
            }

            data.mines = new List<Mine>();
            foreach (Mine mine in tileMap.layout.GetComponentsInChildren<Mine>(true)) {
                data.mines.Add(mine);
                mine.Init(this);
            }

            data.siegeSpawn = tileMap.layout.GetComponentInChildren<SiegeSpawn>(true);
            if (data.siegeSpawn != null)
                data.siegeSpawn.Init(this);

            data.assaultMarker = tileMap.layout.GetComponentInChildren<AssaultMarker>(true);
            if (data.assaultMarker != null)
                data.assaultMarker.Init(this);

            // Without a ReactorPack in the layout, data.siegeZoomPos keeps whatever value it
            // already had.
            ReactorPack pack = tileMap.layout.GetComponentInChildren<ReactorPack>(true);
            if (pack != null)
                data.siegeZoomPos = pack.siegeZoomPos.position;
        }

        /// <summary>
        /// Acts only the first time for each cave, guarded by hasBeaconFilled. With immediate true,
        /// the save request and the boss progress update are skipped and Clean receives true. The
        /// notifications, the persistent progress flag and the achievement check still run.
        /// </summary>
        public void LightBeacon(bool immediate) {
            if (!data.hasBeaconFilled) {
                data.hasBeaconFilled = true;

                if (!immediate) {
                    Hub.State.saveGame = true;
                    if (caveSpec == Hub.caveSpecs.cave_boss)
                        Hub.cavesLogic.UpdateProgress();
                }

                if (data.beacon != null)
                    data.beacon.TurnOn();
                entrance.Clean(immediate);

                // cave_1 to cave_3 complete the matching reachBeacon notification for all five
                // regions, cave_4 completes only the forest one, and the boss cave completes the
                // destroyBoss notifications.
                if (caveSpec == Hub.caveSpecs.cave_1) {
                    // Tutorial progress update
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_reachBeacon_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.ice_reachBeacon_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.desert_reachBeacon_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.lava_reachBeacon_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.dark_reachBeacon_1);
                } else if (caveSpec == Hub.caveSpecs.cave_2) {
                    // Tutorial progress update
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_reachBeacon_2);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.ice_reachBeacon_2);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.desert_reachBeacon_2);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.lava_reachBeacon_2);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.dark_reachBeacon_2);
                } else if (caveSpec == Hub.caveSpecs.cave_3) {
                    // Tutorial progress update
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_reachBeacon_3);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.ice_reachBeacon_3);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.desert_reachBeacon_3);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.lava_reachBeacon_3);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.dark_reachBeacon_3);
                } else if (caveSpec == Hub.caveSpecs.cave_4) {
                    // Tutorial progress update
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_reachBeacon_4);
                } else if (caveSpec == Hub.caveSpecs.cave_boss) {
                    // Tutorial progress update
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_destroyBoss);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.ice_destroyBoss);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.desert_destroyBoss);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.lava_destroyBoss);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.dark_destroyBoss);
                }

                // The progress flag is written through SaveManager's save data, and achievements
                // are rechecked right after so they can see it.
                BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(GHub.SaveSpecs.progress_lightBeacon, true);
                BasePersistentSingleton<SocialManager>.Instance.CheckAchievements();
            }
        }

        /// <summary>
        /// The inner cave is shown while this cave is selected or is the target of a camera
        /// transition. Otherwise the inner cave, mask and panel are hidden and only the hover glow
        /// may show.
        /// </summary>
        public void UpdateVisibility() {
            bool isSelected = Hub.cavesLogic.selectedCave == this;
            bool isTarget = Hub.uiLogic.cameraLogic.onCaveTransition == this;

            // InnerCave
            if (isSelected || isTarget) {
                entrance.cover.glow.SetActive(false);
                innerCave.SetActive(true);
                if (!Hub.uiLogic.cameraLogic.onCameraTransition) { // Don't show during a transition
                    squareMask.SetActive(true);
                    blackPanel.SetActive(false);
                } // Value is set at the end of the transition or when fully zoomed-in
            } else {
                entrance.cover.glow.SetActive(glowing);
                innerCave.SetActive(false);
                squareMask.SetActive(false);
                blackPanel.SetActive(false);
            }

            // Clickable
            // It has to be unlocked (so we don't use the Exit button -> ContextInfo <- which is always active) and no cave is selected
            inputListener.SetInteractable(data.status != CaveStatus.LOCKED && Hub.cavesLogic.selectedCave == null);
        }

        /// <summary>
        /// Order matters. CreateInnerCave explores an unlocked cave first, so GetZoomInPosition can
        /// read reactor, portal and zoom positions from the freshly filled data before the camera
        /// is sent to them.
        /// </summary>
        public void Press() {
            CreateInnerCave();
            CameraZoomPos zoomPos = GetZoomInPosition();
            Hub.uiLogic.cameraLogic.GoToCavePos(this, zoomPos.pos, zoomPos.zoom, true);
        }

        /// <summary>
        /// Acts only on a locked cave, so calls after the first do nothing. With immediate true,
        /// the activation sound is skipped and Activate receives true as well.
        /// </summary>
        public void UnlockCave(bool immediate) {
            if (data.status == CaveStatus.LOCKED) {
                entrance.Activate(immediate);
                data.status = CaveStatus.UNLOCKED;
                gameObject.SetActive(true);
                if (!immediate)
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.world_activateCave);
                Hub.UpdateQueue.caves = true;
                Hub.UpdateQueue.visibility = true;
            }
        }

        /// <summary>
        /// Ignored while any cave, this one included, is selected. Setting selectedCave here is
        /// what disables clicks on caves in UpdateVisibility and GetZoomInPosition's "selected"
        /// branches.
        /// </summary>
        public void EnterCave() {
            if (Hub.cavesLogic.selectedCave == null) {
                data.caveEntered = true;

                // Tutorial progress update
                if (caveSpec == Hub.caveSpecs.cave_1) {
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_enterCave_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.ice_enterCave_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.desert_enterCave_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.lava_enterCave_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.dark_enterCave_1);
                } else if (caveSpec == Hub.caveSpecs.cave_2) {
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_enterCave_2);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.ice_enterCave_2);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.desert_enterCave_2);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.lava_enterCave_2);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.dark_enterCave_2);
                } else if (caveSpec == Hub.caveSpecs.cave_3) {
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_enterCave_3);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.ice_enterCave_3);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.desert_enterCave_3);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.lava_enterCave_3);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.dark_enterCave_3);
                } else if (caveSpec == Hub.caveSpecs.cave_4) {
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_enterCave_4);
                } else if (caveSpec == Hub.caveSpecs.cave_boss) {
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_enterCave_boss);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.ice_enterCave_boss);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.desert_enterCave_boss);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.lava_enterCave_boss);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.dark_enterCave_boss);
                }

                Hub.cavesLogic.selectedCave = this;
                Hub.uiLogic.HidePanels();
                Hub.UpdateQueue.visibility = true;
                Hub.UpdateQueue.HUD = true;
                Hub.UpdateQueue.caves = true;
                Hub.UpdateQueue.idleWorkers = true;
                glowing = false;

                // Workers are granted on the first entry that finds addedWorkers false. A spec
                // with newWorkers of zero or less grants nothing and leaves the flag false.
                if (!data.addedWorkers && caveSpec.newWorkers > 0) {
                    data.addedWorkers = true;
                    Hub.workersLogic.AddNewWorkers(caveSpec.newWorkers);
                    Hub.resourceLogic.AddToHudResources(Hub.resourceSpecs.worker);
                    Hub.UpdateQueue.resources = true;
                }
            }
        }

        /// <summary>
        /// Turns an unlocked cave into an explored one exactly once, because status becomes
        /// EXPLORED before the tile map is generated. A locked or already explored cave is left
        /// unchanged.
        /// </summary>
        public void CreateInnerCave() {
            // In demo mode, the forest region's cave_4 only shows the demo end panel, whatever its
            // status; nothing is explored.
            if (GHub.configGlobal.demoMode && Hub.configRegionPack.regionSpec.regionFlag == RegionFlags.forest && caveSpec == Hub.caveSpecs.cave_4) {
                Hub.uiLogic.ShowDemoEndPanel();
                return;
            }

            if (data.status == CaveStatus.UNLOCKED) {
                // Activate global upgrades related to forest region
                if (Hub.configRegionPack.regionSpec.regionFlag == RegionFlags.forest) {
                    // Exploring cave_2 or cave_3 in the forest region unlocks a global upgrade.
                    if (caveSpec == Hub.caveSpecs.cave_2)
                        Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourceEnergy, 1);
                    if (caveSpec == Hub.caveSpecs.cave_3)
                        Hub.upgradesLogic.UnlockUpgrade(Hub.upgradeSpecs.resourceResearch, 1);
                }

                data.status = CaveStatus.EXPLORED;
                GenerateTileMap();
                Hub.situationsLogic.InitCaveSituationValues(this, false);
                if (caveSpec.hasShortcut) {
                    Hub.uiLogic.activeCanvas.shortcutsPanel.AddShortcut(this);
                    Hub.UpdateQueue.HUD = true;
                }

                // The boss cave hides its top gradient once explored.
                if (caveSpec == Hub.caveSpecs.cave_boss)
                    topGradient.SetActive(false);
            }
        }

        /// <summary>
        /// Camera position and orthographic size are saved before deselecting, so the next
        /// GetZoomInPosition while not selected can restore them. Storing the transform position in
        /// a Vector2 drops its z component.
        /// </summary>
        public void LeaveCave() {
            if (Hub.cavesLogic.selectedCave == this) {
                savedCameraPos = Hub.uiLogic.cameraLogic.transform.position;
                savedCameraZoom = Hub.uiLogic.cameraLogic.cam.orthographicSize;
                Hub.cavesLogic.selectedCave = null;
                Hub.uiLogic.HidePanels();
                Hub.UpdateQueue.visibility = true;
                Hub.UpdateQueue.HUD = true;
                Hub.UpdateQueue.caves = true;
                glowing = false;
            }
        }

        public void DisableCave() {
            glowing = false;
            Hub.UpdateQueue.visibility = true;
        }

        /// <summary>
        /// Building needs two things: no built dark reactor, and a built friendly reactor when the
        /// spec has one. Example: with both reactors in the spec and darkReactor.built true, the
        /// result is false; after DestroyReactor clears that flag, it depends only on
        /// data.reactor.built. With hasFriendlyReactor set, data.reactor must be non-null.
        /// </summary>
        public bool CanBuild() {
            return (!caveSpec.hasDarkReactor || data.darkReactor == null || !data.darkReactor.built)
                && (!caveSpec.hasFriendlyReactor || data.reactor.built);
        }

        /// <summary>
        /// Small turrets always show; big turrets follow ShowReactor for the same side.
        /// </summary>
        public bool ShowTurret(bool friendly, bool bigTurret) {
            return !bigTurret || ShowReactor(friendly);
        }

        /// <summary>
        /// The dark reactor shows while the spec has one and it is built, or not yet found (null).
        /// The friendly reactor shows only when the spec has one and no built dark reactor remains.
        /// Example: dark built gives dark true and friendly false; dark destroyed gives dark false
        /// and friendly true. Both can be true only while data.darkReactor is null.
        /// </summary>
        public bool ShowReactor(bool friendly) {
            if (!friendly)
                return caveSpec.hasDarkReactor && (data.darkReactor == null || data.darkReactor.built);
            return caveSpec.hasFriendlyReactor && (!caveSpec.hasDarkReactor || data.darkReactor == null || !data.darkReactor.built);
        }

        /// <summary>
        /// Both branches first kill units, remove situations, hide context panels and move the
        /// camera to the reactor. Losing the dark reactor clears its built flag, which lets
        /// CanBuild and ShowReactor favour the friendly side, and wins the game in the boss cave.
        /// Losing any other reactor clears resources, turrets and the friendly reactor but keeps
        /// walls and forges, then damages walls by 10 and reinitialises situations.
        /// </summary>
        public void DestroyReactor(Reactor reactor) {
            Hub.unitsLogic.KillUnits(this);
            Hub.situationsLogic.RemoveSituations(this);
            Hub.uiLogic.HideContextPanels();
            Hub.uiLogic.cameraLogic.GoToCavePos(this, reactor.transform.position, 0f, true);
            if (reactor == data.darkReactor) {
                data.darkReactor.built = false;
                if (caveSpec == Hub.caveSpecs.cave_boss)
                    Hub.levelLogic.WinGame(this);
            } else {
                DemolishAll(true, false, true, true, false);
                Hub.cavesLogic.DamageWalls(this, 10);
                Hub.situationsLogic.InitCaveSituationValues(this, true);
            }
        }

        /// <summary>
        /// Visits every coordinate below data.tileMapSize and skips null tiles. Whatever the
        /// arguments, demolishWall is cleared on every tile and tiles flagged buildWall lose their
        /// wall. clearWalls removes plain walls but keeps metal and unconstructable ones.
        /// </summary>
        public void DemolishAll(bool clearResources, bool clearWalls, bool destroyTurrets, bool destroyReactor, bool destroyForges) {
            for (int x = 0; x < data.tileMapSize.x; x++) {
                for (int y = 0; y < data.tileMapSize.y; y++) {
                    Tile tile = tileMap.GetTile(x, y);
                    if (tile != null) {
                        tile.data.demolishWall = false;
                        if (tile.data.buildWall)
                            tile.DestroyWall();
                        if (clearResources && tile.container.HasAnyResource())
                            tile.container.ClearResource();
                        if (clearWalls && tile.data.type == TileType.wall && !tile.data.isMetal && !tile.data.isUnconstructable)
                            tile.DestroyWall();
                    }
                }
            }

            foreach (Structure structure in data.structures) {
                if (structure is Forge forge) {
                    // The single | evaluates both bools and gives the same result as ||. A forge's
                    // resources are cleared when either flag is set, and destroying it resets its
                    // level to 0 before DemolishForge runs.
                    if (clearResources | destroyForges)
                        forge.ClearContainerResources();

                    if (destroyForges) {
                        forge.level = 0;
                        forge.DemolishForge();
                    }
                } else if (structure is Turret turret) {
                    // Only friendly turrets and reactors are changed; enemy ones, including the
                    // dark reactor, keep their state.
                    if (turret.friendly) {
                        if (clearResources | destroyTurrets)
                            turret.ClearContainerResources();

                        if (destroyTurrets) {
                            turret.built = false;
                            turret.level = 0;
                            turret.runePack.ClearRunes();
                            turret.turretSpec = Hub.turretSpecs.empty;
                        }
                    }
                } else if (structure is Reactor reactorFriendly) {
                    if (reactorFriendly.friendly) {
                        if (clearResources | destroyReactor)
                            reactorFriendly.ClearContainerResources();
                        if (destroyReactor) {
                            reactorFriendly.built = false;
                            reactorFriendly.level = 0;
                            reactorFriendly.boostedTime = 0;
                            reactorFriendly.runePack.ClearRunes();
                            reactorFriendly.reactorSpec = Hub.reactorSpecs.empty;
                        }
                    }
                }
            }

            // Tile, structure and resource changes above affect caves, workers, resources and unit
            // targets, so all four refresh flags are raised.
            Hub.UpdateQueue.caves = true;
            Hub.UpdateQueue.allWorkers = true;
            Hub.UpdateQueue.resources = true;
            Hub.UpdateQueue.unitTargets = true;
        }

        /// <summary>
        /// Takes the first matching case in priority order: siege, lava, heist, shown dark reactor,
        /// unbuilt friendly reactor, restore or centre when not selected, and otherwise the current
        /// camera spot. Example: not selected and no reactors in the spec, after LeaveCave saved
        /// (3,4) with size 5, returns (3,4) and zoom 5.
        /// </summary>
        public CameraZoomPos GetZoomInPosition() {
            CameraZoomPos cameraZoomPos = new CameraZoomPos();
            bool isSelected = Hub.cavesLogic.selectedCave == this;
            bool targetSiege = isSelected || checkOnSiege;

            // The siege view needs this cave to be selected or to carry checkOnSiege, an active
            // siege or miniSiege, and a friendly reactor that exists and is shown.
            if (targetSiege &&
                (Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.siege, this) || Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.miniSiege, this)) &&
                data.reactor != null && ShowReactor(true)) {
                checkOnSiege = false;
                cameraZoomPos.pos = data.siegeZoomPos;
                cameraZoomPos.zoom = Hub.ConfigCamera.cameraParams.inner_zoomFar;
            } else if (isSelected && Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.lava, this)) {
                cameraZoomPos.pos = data.centerZoomPos;
                cameraZoomPos.zoom = Hub.ConfigCamera.cameraParams.inner_zoomFar;
            } else if (isSelected && (Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.heist, this) || Hub.situationsLogic.IsUnderSituation(Hub.situationSpecs.miniHeist, this))) {
                cameraZoomPos.pos = data.centerZoomPos;
                cameraZoomPos.zoom = Hub.ConfigCamera.cameraParams.inner_zoomFar;
            } else if (data.darkReactor != null && ShowReactor(false)) { // Zoom to reactor or center it
                if (data.reactor != null && ShowReactor(true) && !data.reactor.built) { // Show own reactor if not built
                    cameraZoomPos.pos = data.reactor.transform.position;
                    cameraZoomPos.zoom = Hub.ConfigCamera.cameraParams.inner_zoomClose;
                } else {
                    cameraZoomPos.pos = data.siegeZoomPos;
                    cameraZoomPos.zoom = Hub.ConfigCamera.cameraParams.inner_zoomFar;
                }
            } else if (data.reactor != null && ShowReactor(true) && !data.reactor.built) { // Show own reactor if not built
                cameraZoomPos.pos = data.reactor.transform.position;
                cameraZoomPos.zoom = Hub.ConfigCamera.cameraParams.inner_zoomClose;
            } else if (!isSelected) {
                // On the first visit nothing is saved, so the camera centres on the portal, or on
                // centerLowZoomPos when there is no portal, with close zoom.
                if (savedCameraPos != Vector2.zero) { // Restore last position
                    cameraZoomPos.pos = savedCameraPos;
                    cameraZoomPos.zoom = savedCameraZoom;
                } else { // Center
                    cameraZoomPos.pos = data.portal != null ? (Vector2)data.portal.transform.position : data.centerLowZoomPos;
                    cameraZoomPos.zoom = Hub.ConfigCamera.cameraParams.inner_zoomClose;
                }
            } else {
                // When the cave is selected and nothing special applies, the camera keeps its
                // current position and only the zoom changes to far.
                cameraZoomPos.pos = Hub.uiLogic.cameraLogic.transform.position;
                cameraZoomPos.zoom = Hub.ConfigCamera.cameraParams.inner_zoomFar;
            }

            return cameraZoomPos;
        }

        /// <summary>
        /// Returns the first non-null enemy unit whose spec is marked siege, or null when there is
        /// none.
        /// </summary>
        public Unit GetSiegeUnit() {
            if (data.units.Count > 0) {
                foreach (Unit unit in data.units) {
                    if (unit != null && !unit.data.unitSpec.friendly && unit.data.unitSpec.siege)
                        return unit;
                }
            }
            return null;
        }

        /// <summary>
        /// Any non-null enemy unit without the siege mark counts here, so the result is the first
        /// such unit in data.units, or null.
        /// </summary>
        public Unit GetHeistUnit() {
            if (data.units.Count > 0) {
                foreach (Unit unit in data.units) {
                    if (unit != null && !unit.data.unitSpec.friendly && !unit.data.unitSpec.siege)
                        return unit;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the tile of the first non-null lava entry, or null if there is none; the result
        /// is also null when that entry's tile is null.
        /// </summary>
        public Tile GetLavaTile() {
            if (data.lavaTiles.Count > 0) {
                foreach (TileLava lava in data.lavaTiles) {
                    if (lava != null)
                        return lava.tile;
                }
            }
            return null;
        }

        public void SetGamepadImmediate() {
            inputListener.SetGamepadImmediate();
        }

        // EventFiller

        public bool ShouldShowTooltip() {
            // Tooltips appear only after the cave has been entered at least once, and never while
            // a gamepad is in use.
            return data.caveEntered && !GHub.IsGamepad;
        }

        /// <summary>
        /// The cast throws InvalidCastException unless the visual is a TooltipVisualCave. The
        /// tooltip is filled from this cave's shortcut entry.
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual) {
            ((TooltipVisualCave)tooltipVisual).FillTooltip(Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(this));
        }

        /// <summary>
        /// Hover lights the cave only once the game has started, while no cave is selected, the
        /// cave is not locked, the camera allows interaction and the pointer is not over UI. The
        /// !glowing guard stops the sound from repeating while the glow is already on.
        /// </summary>
        public void OnFillerEnter(BasePointerState pointerState) {
            if (!glowing && Hub.State.gameStarted && Hub.cavesLogic.selectedCave == null && data.status != CaveStatus.LOCKED) {
                if (Hub.uiLogic.cameraLogic.canInteractNow && !pointerState.IsHoveringOverAnyUI()) {
                    glowing = true;
                    Hub.UpdateQueue.visibility = true;
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.ui_mouseOverCave);
                }
            }
        }

        /// <summary>
        /// Clears the glow only if it is set, so no extra visibility update is queued otherwise.
        /// </summary>
        public void OnFillerExit(BasePointerState pointerState) {
            if (glowing && Hub.State.gameStarted) {
                glowing = false;
                Hub.UpdateQueue.visibility = true;
            }
        }

        /// <summary>
        /// Pointer down, up and press are left empty to satisfy the interface.
        /// </summary>
        public void OnFillerDown(BasePointerState pointerState) {
        }

        public void OnFillerUp(BasePointerState pointerState) {
        }

        public void OnFillerPress(BasePointerState pointerState, bool doublePress) {
        }
    }
}
