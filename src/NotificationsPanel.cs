/*
 * Turns presses on notification buttons into guidance for the player: a camera move to the
 * relevant spot, a pulsing alert on a HUD control, or the help panel. Every frame, Update
 * refreshes each NotificationButton in the list. When a go press arrives, GoButton matches the
 * given NotificationSpec against fields of the hub's spec collection and hands off to one Zoom or
 * ShowAlert method. Most zoom methods look up a cave, frame a target inside it only when the cave
 * is explored and the target exists, and otherwise fall back to the cave's map position. Nothing
 * is cached here; each call reaches the shared LevelHub singleton afresh.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public class NotificationsPanel : MonoBehaviour
    {
        #region Serialized Unity Inspector Fields
        /// <summary>
        /// The one prefab handed to every SpawnVisualAlert call in this class, for both
        /// HUD-anchored and world-anchored alerts.
        /// </summary>
        [SerializeField]AlertVisual alertPrefab;
        /// <summary>
        /// Buttons refreshed in list order on every frame by Update; they are assigned in the
        /// Inspector, not discovered at runtime.
        /// </summary>
        [SerializeField]List<NotificationButton> buttons;
        #endregion

        #region Private Properties
        /// <summary>
        /// Reads the singleton instance on every access rather than storing it, so each zoom and
        /// alert call sees the current hub's caves, state and UI canvas.
        /// </summary>
        LevelHub Hub { get {return BaseSingleton<LevelHub>.Instance;}}
        #endregion

        #region Public Methods
        /// <summary>
        /// True runs the transition-in helper with both extra flags false; false runs the
        /// transition-out helper. The panel itself holds no visibility flag.
        /// </summary>
        public void Show(bool show)
    	{
            if(show){		
                BaseExtensionsUtilities.TransitionIn(gameObject,false,false);
            }
            else{
                BaseExtensionsUtilities.TransitionOut(gameObject);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Unity calls this once per frame while the component is enabled, so each button's own
        /// UpdateButton logic runs every frame.
        /// </summary>
        void Update()
        {
            foreach(NotificationButton button in buttons){
                button.UpdateButton();
            }
        }
        #endregion

        #region Button Methods  
        /// <summary>
        /// Forwards the help spec stored on the notification to the UI logic; the notification
        /// argument is dereferenced, so it must not be null.
        /// </summary>
        public void HelpButton(NotificationSpec notificationSpec)
        {
            Hub.uiLogic.ShowHelpPanel(notificationSpec.helpSpec);
        }

        /// <summary>
        /// Branches are tested top to bottom and the first match wins; a spec that matches no
        /// branch makes the press do nothing. Comparisons use == against the hub's spec fields, so
        /// the argument has to be the same spec the hub exposes. For example, ice_reachBeacon_2
        /// skips the cave-1 groups and lands in the second beacon branch, calling ZoomToBeacon with
        /// cave_2. The numbered groups send the player to caves 1 to 4 and the boss cave; later
        /// groups point at HUD controls instead.
        /// </summary>
        public void GoButton(NotificationSpec notificationSpec)
        {
            // 1
            if(notificationSpec == Hub.notificationSpecs.forest_enterCave_1 ||
                notificationSpec == Hub.notificationSpecs.forest_crystalTask ||
                notificationSpec == Hub.notificationSpecs.forest_stoneTask ||
                notificationSpec == Hub.notificationSpecs.forest_ironTask ||
                notificationSpec == Hub.notificationSpecs.forest_woodTask ||
                notificationSpec == Hub.notificationSpecs.forest_ammoTask ||
                notificationSpec == Hub.notificationSpecs.forest_teleport ||
                notificationSpec == Hub.notificationSpecs.ice_enterCave_1 ||
                notificationSpec == Hub.notificationSpecs.desert_enterCave_1 ||
                notificationSpec == Hub.notificationSpecs.lava_enterCave_1 ||
                notificationSpec == Hub.notificationSpecs.dark_enterCave_1){
                // Cave entry prompts from every world, plus the first-cave task prompts, all frame
                // cave_1 itself.
                ZoomToCave(Hub.caveSpecs.cave_1);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_turret){
                // False asks ZoomToTurret for the first friendly small turret, with no
                // turret-number check.
                ZoomToTurret(Hub.caveSpecs.cave_1,false);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_egg){
                // ZoomToEgg targets the first unit listed in the cave, not a looked-up egg object.
                ZoomToEgg(Hub.caveSpecs.cave_1);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_reachBeacon_1 ||
                notificationSpec == Hub.notificationSpecs.ice_reachBeacon_1 ||
                notificationSpec == Hub.notificationSpecs.desert_reachBeacon_1 ||
                notificationSpec == Hub.notificationSpecs.lava_reachBeacon_1 ||
                notificationSpec == Hub.notificationSpecs.dark_reachBeacon_1){
                // Each world's first beacon prompt maps to the same cave_1 beacon.
                ZoomToBeacon(Hub.caveSpecs.cave_1);           
            }
            // 2
            else if(notificationSpec == Hub.notificationSpecs.forest_enterCave_2 ||
                notificationSpec == Hub.notificationSpecs.forest_energyTask ||
                notificationSpec == Hub.notificationSpecs.forest_rememberResources ||
                notificationSpec == Hub.notificationSpecs.forest_robbers ||
                notificationSpec == Hub.notificationSpecs.ice_enterCave_2 ||
                notificationSpec == Hub.notificationSpecs.desert_enterCave_2 ||
                notificationSpec == Hub.notificationSpecs.lava_enterCave_2 ||
                notificationSpec == Hub.notificationSpecs.dark_enterCave_2){
                // Second-cave entry prompts, plus several forest prompts, frame cave_2 as a whole.
                ZoomToCave(Hub.caveSpecs.cave_2);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_doors){
                // ZoomToDoor picks the first door in cave_2's door list.
                ZoomToDoor(Hub.caveSpecs.cave_2);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_reachBeacon_2 ||
                notificationSpec == Hub.notificationSpecs.ice_reachBeacon_2 ||
                notificationSpec == Hub.notificationSpecs.desert_reachBeacon_2 ||
                notificationSpec == Hub.notificationSpecs.lava_reachBeacon_2 ||
                notificationSpec == Hub.notificationSpecs.dark_reachBeacon_2){
                ZoomToBeacon(Hub.caveSpecs.cave_2);           
            }
            // 3       
            else if(notificationSpec == Hub.notificationSpecs.forest_enterCave_3 ||
                notificationSpec == Hub.notificationSpecs.forest_researchTask ||
                notificationSpec == Hub.notificationSpecs.ice_enterCave_3 ||
                notificationSpec == Hub.notificationSpecs.desert_enterCave_3 ||
                notificationSpec == Hub.notificationSpecs.lava_enterCave_3 ||
                notificationSpec == Hub.notificationSpecs.dark_enterCave_3){
                ZoomToCave(Hub.caveSpecs.cave_3);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_reactorEnergy ||
                notificationSpec == Hub.notificationSpecs.forest_cannon){
                // Both prompts go to the cave_3 reactor; ZoomToReactor falls back to the dark
                // reactor when the regular one is missing.
                ZoomToReactor(Hub.caveSpecs.cave_3);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_siegers || 
                notificationSpec == Hub.notificationSpecs.forest_runes){
                // True restricts the search to a friendly big turret whose turret number is 1.
                ZoomToTurret(Hub.caveSpecs.cave_3,true);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_partTask){
                // Gated task: once level 1 of the upgrade is unlocked, the cave is framed; before
                // that, the player is pointed at the upgrade button instead. The bomb, supply,
                // coal, steel and golem branches below follow the same pattern.
                if(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.resourcePart,1)){
                    ZoomToCave(Hub.caveSpecs.cave_3);
                }
                else{
                    // Anchored to the open-upgrade button on the currently active canvas, so it
                    // follows whichever canvas the UI logic has active.
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.openUpgradeButton.gameObject,AlertTime.singleAlert);
                }
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_newWorker){
                // No unlock check here: the buy-worker button is always highlighted.
                Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.buyNewWorkerButton.gameObject,AlertTime.singleAlert);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_bombTask){
                if(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.resourceBomb,1)){
                    // With bombs unlocked, the target is the first debris tile in cave_3 rather
                    // than the cave centre.
                    ZoomToDebris(Hub.caveSpecs.cave_3);
                }
                else{
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.openUpgradeButton.gameObject,AlertTime.singleAlert);
                }
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_supplyTask){
                if(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.resourceSupply,1)){
                    ZoomToCave(Hub.caveSpecs.cave_3);
                }
                else{
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.openUpgradeButton.gameObject,AlertTime.singleAlert);
                }
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_expeditions ||
                notificationSpec == Hub.notificationSpecs.ice_enterExpedition_1 ||
                notificationSpec == Hub.notificationSpecs.desert_enterExpedition_1 ||
                notificationSpec == Hub.notificationSpecs.lava_enterExpedition_1 ||
                notificationSpec == Hub.notificationSpecs.dark_enterExpedition_1){
                // Expedition prompts go through the expedition logic and a map position rather
                // than a cave.
                ZoomToExpedition(Hub.expeditionSpecs.expedition_1);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_reachBeacon_3 ||
                notificationSpec == Hub.notificationSpecs.ice_reachBeacon_3 ||
                notificationSpec == Hub.notificationSpecs.desert_reachBeacon_3 ||
                notificationSpec == Hub.notificationSpecs.lava_reachBeacon_3 ||
                notificationSpec == Hub.notificationSpecs.dark_reachBeacon_3){
                // Third beacon prompts from every world frame the cave_3 beacon.
                ZoomToBeacon(Hub.caveSpecs.cave_3); 
            }           
            // 4
            else if(notificationSpec == Hub.notificationSpecs.forest_enterCave_4){
                ZoomToCave(Hub.caveSpecs.cave_4);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_buildReactor){
                ZoomToReactor(Hub.caveSpecs.cave_4);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_coalTask){
                // Coal is gated on its upgrade like the other resource tasks, but targets cave_4.
                if(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.resourceCoal,1)){
                    ZoomToCave(Hub.caveSpecs.cave_4);
                }
                else{
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.openUpgradeButton.gameObject,AlertTime.singleAlert);
                }
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_forgeSteel){
                if(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.structureSteel,1)){
                    // Once steel is unlocked, ZoomToStructure looks for a built steel forge, then
                    // for a free forge marker.
                    ZoomToStructure(Hub.caveSpecs.cave_4,Hub.structureSpecs.forgeSteel);
                }
                else{
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.openUpgradeButton.gameObject,AlertTime.singleAlert);
                }
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_forgeGolems){
                if(Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.structureGolems,1)){
                    // Same two-step search as steel, using the golem forge spec.
                    ZoomToStructure(Hub.caveSpecs.cave_4,Hub.structureSpecs.forgeGolem);
                }
                else{
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.openUpgradeButton.gameObject,AlertTime.singleAlert);
                }
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_reachBeacon_4){
                // Only the forest has a fourth beacon prompt.
                ZoomToBeacon(Hub.caveSpecs.cave_4);
            }
            // Boss
            else if(notificationSpec == Hub.notificationSpecs.forest_enterCave_boss ||
                notificationSpec == Hub.notificationSpecs.forest_assault ||
                notificationSpec == Hub.notificationSpecs.forest_destroyBoss ||
                notificationSpec == Hub.notificationSpecs.ice_enterCave_boss ||
                notificationSpec == Hub.notificationSpecs.ice_destroyBoss ||
                notificationSpec == Hub.notificationSpecs.desert_enterCave_boss ||
                notificationSpec == Hub.notificationSpecs.desert_destroyBoss ||
                notificationSpec == Hub.notificationSpecs.lava_enterCave_boss ||
                notificationSpec == Hub.notificationSpecs.lava_destroyBoss ||
                notificationSpec == Hub.notificationSpecs.dark_enterCave_boss ||
                notificationSpec == Hub.notificationSpecs.dark_destroyBoss){
                // Every world's boss entry and destroy prompts, plus the forest assault prompt,
                // frame the assault marker in cave_boss.
                ZoomToAssaultMarker(Hub.caveSpecs.cave_boss);
            }    
            // Misc
            else if(notificationSpec == Hub.notificationSpecs.forest_rememberExpeditions){
                // Points at the expedition button on the active canvas, with no unlock check.
                Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.openExpeditionButton.gameObject,AlertTime.singleAlert);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_boost){
                // The three boost prompts highlight resource labels: research here, supply and
                // worker below; a label that is not found produces no alert.
                ShowAlertOnResourceLabel(Hub.resourceSpecs.research);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_rememberBoost){
                ShowAlertOnResourceLabel(Hub.resourceSpecs.supply);
            }
            else if(notificationSpec == Hub.notificationSpecs.forest_boostConstruction){
                ShowAlertOnResourceLabel(Hub.resourceSpecs.worker);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_inventory){
                // Highlights the inventory button on the active canvas.
                Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.openInventoryButton.gameObject,AlertTime.singleAlert);
            }
            // ICE
            else if(notificationSpec == Hub.notificationSpecs.ice_turretOvercharge){
                // The upgrade-button alerts in the world groups below show only while level 1 of
                // the named upgrade is still locked; once it is unlocked, pressing go has no
                // visible effect.
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.turretOvercharge);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_tools){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceTool);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_bullets){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceBullet);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_fertilizer){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceFertilizer);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_forgeWater){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureWater);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_forgeFlowers){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureFlowers);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_forgePotions_1){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structurePotions_1);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_golemPotions){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.golemPotions);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_iceBombs){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceIce);
            }
            else if(notificationSpec == Hub.notificationSpecs.ice_golemIce){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceGolemIce);
            }
            // DESERT
            else if(notificationSpec == Hub.notificationSpecs.desert_forgeOil){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureOil);
            }
            else if(notificationSpec == Hub.notificationSpecs.desert_flamethrower){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceFlamethrower);
            }
            else if(notificationSpec == Hub.notificationSpecs.desert_forgeFruits){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureFruits);
            }
            else if(notificationSpec == Hub.notificationSpecs.desert_forgeMagicDust){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureMagicDust);
            }
            else if(notificationSpec == Hub.notificationSpecs.desert_forgeSmith_1){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureSmith_1);
            }
            else if(notificationSpec == Hub.notificationSpecs.desert_forgePotions_2){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structurePotions_2);
            }
            else if(notificationSpec == Hub.notificationSpecs.desert_golemDesert){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceGolemDesert);
            }
            // LAVA
            else if(notificationSpec == Hub.notificationSpecs.lava_forgeUranium){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureUranium);
            }
            else if(notificationSpec == Hub.notificationSpecs.lava_advancedResearch){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceAdvancedResearch);
            }
            else if(notificationSpec == Hub.notificationSpecs.lava_cannonBall){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceCannonBall);
            }
            else if(notificationSpec == Hub.notificationSpecs.lava_forgeSmith_2){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureSmith_2);
            }
            else if(notificationSpec == Hub.notificationSpecs.lava_forgePotions_3){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structurePotions_3);
            }
            else if(notificationSpec == Hub.notificationSpecs.lava_golemLava){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceGolemFire);
            }
            // DARK
            else if(notificationSpec == Hub.notificationSpecs.dark_forgeDarkCrystal){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureDarkCrystal);
            }
            else if(notificationSpec == Hub.notificationSpecs.dark_laser){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceLaser);
            }
            else if(notificationSpec == Hub.notificationSpecs.dark_forgeSmith_3){
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.structureSmith_3);
            }
            else if(notificationSpec == Hub.notificationSpecs.dark_golemDark){
                // Final branch; there is no else, so unmatched specs fall through silently.
                ShowAlertOnUpgradeButton(Hub.upgradeSpecs.resourceGolemDark);
            }
        }
        #endregion

        #region Zoom Methods

        /// <summary>
        /// Does nothing when the lookup returns no cave. An explored cave is entered at its stored
        /// low-zoom centre; otherwise the camera moves to the cave's map position.
        /// </summary>
        public void ZoomToCave(CaveSpec caveSpec){
            var cave = Hub.cavesLogic.GetCave(caveSpec);
            if(cave != null){
                if(cave.data.status == CaveStatus.EXPLORED){
                    Hub.uiLogic.cameraLogic.GoToCavePos(cave,cave.data.centerLowZoomPos);
                }
                else{
                    Hub.uiLogic.cameraLogic.GoToMapPos(cave.transform.position);
                    // Gamepad focus is set only in the unexplored branch, where the cave object
                    // itself is what the player acts on next.
                    cave.SetGamepadImmediate();
                }
            }
        }

        /// <summary>
        /// Walks the cave's structure list in order, keeping only items that cast to Turret. A
        /// turret must be friendly and match the requested size, and a big turret must also have
        /// turret number 1. With bigTurret false, the first friendly small turret found is chosen
        /// whatever its number. The first match is framed, given gamepad focus and alerted, and
        /// then the method returns.
        /// </summary>
        public void ZoomToTurret(CaveSpec caveSpec,bool bigTurret){
            var cave = Hub.cavesLogic.GetCave(caveSpec);
            if(cave != null){
                if(cave.data.status == CaveStatus.EXPLORED){
                    foreach(var o in cave.data.structures){
                        var turret = o as Turret;
                        if(turret != null && turret.friendly && turret.bigTurret == bigTurret){
                            if(!bigTurret || turret.turretNumber == 1){
                                Hub.uiLogic.cameraLogic.GoToCavePos(cave,turret.transform.position);
                                turret.SetGamepadImmediate();
                                Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,turret.gameObject,AlertTime.singleAlert);
                                return;
                            }
                        }
                    }
                }

                // Reached when the cave is unexplored or no turret qualified, so the player still
                // lands on the cave's map position.
                Hub.uiLogic.cameraLogic.GoToMapPos(cave.transform.position);
            }        
        }

        public void ZoomToEgg(CaveSpec caveSpec){
            var cave = Hub.cavesLogic.GetCave(caveSpec);
            if(cave != null){
                // The Count check guards the index into units; an explored cave with no units
                // falls back to the map view.
                if(cave.data.status == CaveStatus.EXPLORED && cave.data.units.Count > 0){
                    Hub.uiLogic.cameraLogic.GoToCavePos(cave,cave.data.units[0].transform.position);
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,cave.data.units[0].gameObject,AlertTime.singleAlert);
                }
                else{
                    Hub.uiLogic.cameraLogic.GoToMapPos(cave.transform.position);
                }
            } 
        }

        public void ZoomToBeacon(CaveSpec caveSpec){
            var cave = Hub.cavesLogic.GetCave(caveSpec);
            if(cave != null){
                // Both conditions are needed: unexplored caves and explored caves without a beacon
                // tile both fall back to the map view.
                if(cave.data.status == CaveStatus.EXPLORED && cave.data.beaconTile != null){
                    Hub.uiLogic.cameraLogic.GoToCavePos(cave,cave.data.beaconTile.transform.position);
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,cave.data.beaconTile.gameObject,AlertTime.singleAlert);
                }
                else{
                    Hub.uiLogic.cameraLogic.GoToMapPos(cave.transform.position);
                }
            } 
        }

        public void ZoomToDoor(CaveSpec caveSpec){
            var cave = Hub.cavesLogic.GetCave(caveSpec);        
            if(cave != null){
                // The doors list must be non-empty before doors[0] is read; only the first door is
                // ever targeted.
                if(cave.data.status == CaveStatus.EXPLORED && cave.data.doors.Count > 0){
                    var door = cave.data.doors[0];
                    Hub.uiLogic.cameraLogic.GoToCavePos(cave,door.transform.position);
                    door.SetGamepadImmediate();
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,door.gameObject,AlertTime.singleAlert);
                }
                else{
                    Hub.uiLogic.cameraLogic.GoToMapPos(cave.transform.position);
                }
            } 
        }

        public void ZoomToReactor(CaveSpec caveSpec){
            var cave = Hub.cavesLogic.GetCave(caveSpec);        
            if(cave != null){
                // Prefers the regular reactor and uses the dark reactor only when the regular one
                // is null; if both are null the map fallback runs even for an explored cave.
                Reactor reactor = cave.data.reactor != null ? cave.data.reactor : cave.data.darkReactor;

                if(cave.data.status == CaveStatus.EXPLORED && reactor != null){
                    Hub.uiLogic.cameraLogic.GoToCavePos(cave,reactor.transform.position);
                    reactor.SetGamepadImmediate();
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,reactor.gameObject,AlertTime.singleAlert);
                }
                else{
                    Hub.uiLogic.cameraLogic.GoToMapPos(cave.transform.position);
                }
            } 
        }

        public void ZoomToDebris(CaveSpec caveSpec){
            var cave = Hub.cavesLogic.GetCave(caveSpec);
            if(cave != null){
                // The first entry of tilesWithDebris is the target; an empty list falls back to
                // the map. Unlike doors and reactors, no gamepad focus is set here.
                if(cave.data.status == CaveStatus.EXPLORED && cave.data.tilesWithDebris.Count > 0){
                    Hub.uiLogic.cameraLogic.GoToCavePos(cave,cave.data.tilesWithDebris[0].transform.position);             
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,cave.data.tilesWithDebris[0].gameObject,AlertTime.singleAlert);
                }
                else{
                    Hub.uiLogic.cameraLogic.GoToMapPos(cave.transform.position);
                }
            }
        }
        
        /// <summary>
        /// Works in two passes over an explored cave. The first returns on the first structure
        /// whose spec equals the requested one. The second returns on the first forge marker whose
        /// builtForge is null, whatever spec was asked for. If both passes find nothing, or the
        /// cave is unexplored, the camera moves to the cave's map position.
        /// </summary>
        public void ZoomToStructure(CaveSpec caveSpec, StructureSpec structureSpec){
            var cave = Hub.cavesLogic.GetCave(caveSpec);
            if(cave != null){
                if(cave.data.status == CaveStatus.EXPLORED){
                    foreach(var structure in cave.data.structures){
                        if(structure.structureSpec == structureSpec){          
                            Hub.uiLogic.cameraLogic.GoToCavePos(cave,structure.transform.position);
                            structure.SetGamepadImmediate();
                            Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,structure.gameObject,AlertTime.singleAlert);
                            return;
                        }
                    }

                    foreach(var marker in cave.data.forgeMarkers){
                        if(marker.builtForge == null){
                            Hub.uiLogic.cameraLogic.GoToCavePos(cave,marker.transform.position);
                            marker.SetGamepadImmediate();
                            Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,marker.gameObject,AlertTime.singleAlert);
                            return;
                        }
                    }
                }

                Hub.uiLogic.cameraLogic.GoToMapPos(cave.transform.position);
            }
        }

        /// <summary>
        /// Expeditions stay on the map: no explored check and no cave view, just a map move, focus
        /// and a world alert. A missing expedition makes the call do nothing.
        /// </summary>
        public void ZoomToExpedition(ExpeditionSpec expeditionSpec){
            var expedition = Hub.expeditionsLogic.GetExpedition(expeditionSpec);       
            if(expedition != null){
                Hub.uiLogic.cameraLogic.GoToMapPos(expedition.transform.position);
                expedition.SetGamepadImmediate();
                Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,expedition.gameObject,AlertTime.singleAlert);
            }        
        }

        public void ZoomToAssaultMarker(CaveSpec caveSpec){
            var cave = Hub.cavesLogic.GetCave(caveSpec);
            if(cave != null){
                // The explored branch reads assaultMarker directly, with no separate check that it
                // exists.
                if(cave.data.status == CaveStatus.EXPLORED){
                    Hub.uiLogic.cameraLogic.GoToCavePos(cave,cave.data.assaultMarker.transform.position);
                    cave.data.assaultMarker.SetGamepadImmediate();
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.world,cave.data.assaultMarker.gameObject,AlertTime.singleAlert);
                }
                else{
                    Hub.uiLogic.cameraLogic.GoToMapPos(cave.transform.position);
                }
            }
        }
        #endregion

        #region Show Alert Methods

        /// <summary>
        /// Level 1 is the unlock level checked throughout this class; the alert fires only while
        /// that level is locked.
        /// </summary>
        public void ShowAlertOnUpgradeButton(UpgradeSpec upgradeSpec){
            if(!Hub.upgradesLogic.IsUpgradeUnlocked(upgradeSpec,1)){
                Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,Hub.uiLogic.activeCanvas.openUpgradeButton.gameObject,AlertTime.singleAlert);
            }
        }
        
        /// <summary>
        /// The label is looked up on the active canvas's resource panel; a null result skips the
        /// alert.
        /// </summary>
        public void ShowAlertOnResourceLabel(ResourceSpec resourceSpec){
            var label = Hub.uiLogic.activeCanvas.resourcePanel.GetResourceLabel(resourceSpec);
            if(label != null){
                Hub.alertsLogic.SpawnVisualAlert(alertPrefab,AlertPosition.hud,label.gameObject,AlertTime.singleAlert);
            }
        }
        
        #endregion

        #region Allow Methods

        /// <summary>
        /// Has an effect only on the first call while heists are disallowed: it sets the global
        /// flag and zeroes this cave's next mini-heist time. Later calls change nothing, even for
        /// other caves.
        /// </summary>
        public void AllowHeist(Cave cave){
            if(!Hub.State.allowHeists){
                Hub.State.allowHeists = true;
                cave.data.nextMiniHeistTime = 0;
            }
        } 

        /// <summary>
        /// Zeroes the cave's next mini-siege time only while sieges are still disallowed, and
        /// leaves the flag unset, so it can be repeated until AllowSiege runs; after that it does
        /// nothing.
        /// </summary>
        public void SummonSiege(Cave cave){
            if(!Hub.State.allowSiegers){
                cave.data.nextMiniSiegeTime = 0;
            }
        }

        /// <summary>
        /// Sets the global siege flag and zeroes this cave's timer once. Because the flag is now
        /// set, later SummonSiege and AllowSiege calls make no changes.
        /// </summary>
        public void AllowSiege(Cave cave){
            if(!Hub.State.allowSiegers){
                Hub.State.allowSiegers = true;
                cave.data.nextMiniSiegeTime = 0;
            }
        }

        /// <summary>
        /// Unconditionally sets the fire flag in the hub state; repeat calls leave it true.
        /// </summary>
        public void AllowLava(){
            Hub.State.allowFires = true;
        }

        /// <summary>
        /// Unconditionally sets the tremor flag in the hub state; repeat calls leave it true.
        /// </summary>
        public void AllowTremors(){
            Hub.State.allowTremors = true;
        }
        #endregion
    }
}
