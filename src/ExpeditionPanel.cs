/*
 * Drives the expedition screen. Show stores the expedition and resets the start group, and
 * CreateMap instantiates the map prefab and processes the first room. Each refresh goes through
 * UpdatePanels, which shows at most one group (start, destination, battle or decision), chosen by
 * whether a map exists and by the map's state. ArriveAtRoom and ChooseNewDestination advance that
 * state. EndExpedition returns workers and inventory, records completion when earned, tears down
 * map and battle, and hides the panel. The main camera is disabled while the panel is open and
 * re-enabled on hide, and ReactToCancel routes a cancel input to the innermost open sub-panel or
 * selection before offering to leave.
 */
using UnityEngine;
using Steamworks;

namespace Game
{
    public class ExpeditionPanel : MonoBehaviour
    {
        /// <summary>
        /// Set by Show and cleared on hide; while it is null, UpdatePanels shows no group at all.
        /// </summary>
        [HideInInspector]
        public Expedition expedition;
        /// <summary>
        /// Non-null only between CreateMap and RemoveMap; most methods here use a non-null map as
        /// the test for an expedition being under way.
        /// </summary>
        [HideInInspector]
        public ExpeditionMap map;

        [Header("End Panels")]
        [SerializeField]
        ExpeditionEndPanel endPanel;
        [SerializeField]
        ExpeditionSummaryPanel summaryPanel;
        [SerializeField]
        ExpeditionPostcardPanel postcardPanel;

        [Header("Common")]
        [SerializeField]
        ResourceBoardPanel resourceBoard;
        [SerializeField]
        ExpeditionWorkersPanel workersPanel;

        [Header("Groups")]
        [SerializeField]
        ExpeditionStartGroupPanel startGroup;
        public ExpeditionDestinationGroupPanel destinationGroup;
        [SerializeField]
        ExpeditionDecisionGroupPanel decisionGroup;
        public ExpeditionBattleGroupPanel battleGroup;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        public void Show(bool show, Expedition expedition = null)
        {
            if (show)
            {
                this.expedition = expedition;

                // Hides the end, summary and postcard sub-panels so that nothing left open by a
                // previous expedition is visible when the panel opens.
                startGroup.Init();
                postcardPanel.gameObject.SetActive(false);
                endPanel.gameObject.SetActive(false);
                summaryPanel.gameObject.SetActive(false);

                gameObject.TransitionIn();
                
                // Runs after TransitionIn, so the group matching the current state is chosen on
                // the opened panel.
                UpdatePanel();

                // The main camera stays off while this panel is open; the hide branch turns it
                // back on.
                if (Hub.uiLogic.cameraLogic.cam.enabled)
                {
                    Hub.uiLogic.cameraLogic.cam.enabled = false;
                }
            }
            else
            {
                if (!Hub.uiLogic.cameraLogic.cam.enabled)
                {
                    Hub.uiLogic.cameraLogic.cam.enabled = true;
                }

                // SetGamepadImmediate must run before the reference is cleared, since afterwards
                // there is no expedition to call it on.
                if (this.expedition != null)
                {
                    this.expedition.SetGamepadImmediate();
                    this.expedition = null;
                }

                gameObject.TransitionOut();
            }
        }

        /// <summary>
        /// Requires Show to have set expedition, because the map prefab and its length both come
        /// from expedition.expeditionSpec and the chosen size.
        /// </summary>
        public void CreateMap(ExpeditionSize size)
        {
            destinationGroup.Init();

            GameObject mapAsset = expedition.expeditionSpec.map.gameObject;
            GameObject mapObject = Instantiate(mapAsset, Hub.uiLogic.expeditionMapContainer.transform);
            map = mapObject.GetComponent<ExpeditionMap>();
            // Map data is filled in before InitMap, so the map starts in EXPEDITION_START with the
            // right expedition, size and back-reference.
            map.data.expedition = expedition;
            map.data.state = ExpeditionMapState.EXPEDITION_START;
            map.data.expeditionSize = size;
            map.expeditionPanel = this;
            map.InitMap(expedition.expeditionSpec.GetMapLength(size), destinationGroup.renderTextureImage);
            // Processes the starting room at once, which moves the state on to destination,
            // battle, decision or completion.
            ArriveAtRoom();

            Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.expedition_start);

            Hub.uiLogic.expeditionMapContainer.SetActive(true);
        }

        /// <summary>
        /// Tolerates being called with no map: it only clears the reference and hides the map
        /// container.
        /// </summary>
        public void RemoveMap()
        {
            if (map != null)
            {
                Destroy(map.gameObject);
            }
            // Clearing the reference makes LateUpdate and the other map checks treat the
            // expedition as over.
            map = null;

            Hub.uiLogic.expeditionMapContainer.SetActive(false);
        }

        /// <summary>
        /// Refreshes the resource board every frame from the map's carried resources, with an empty
        /// label; it does nothing before a map exists.
        /// </summary>
        private void LateUpdate()
        {
            ExpeditionMapData mapData = map != null ? map.data : null;
            if (mapData != null)
            {
                resourceBoard.SetResources("", mapData.resources);
            }
        }

        public void UpdatePanel()
        {
            UpdatePanels();

            if (map != null)
            {
                map.UpdatePanel();
            }
        }

        /// <summary>
        /// Hides every group and container first, then turns back on only what the current state
        /// needs, so a state change never leaves the previous group visible.
        /// </summary>
        private void UpdatePanels()
        {
            HideAllGroups();

            resourceBoard.gameObject.SetActive(false);
            workersPanel.gameObject.SetActive(false);

            Hub.uiLogic.expeditionBattleContainer.SetActive(false);
            // The map container stays off here unless the state is EXPEDITION_DESTINATION below.
            Hub.uiLogic.expeditionMapContainer.SetActive(false);

            if (expedition != null)
            {
                // No map yet means the player is still preparing, so only the start group shows.
                if (map == null)
                {
                    startGroup.gameObject.SetActive(true);
                    startGroup.UpdatePanel();
                }
                else if (map != null && map.data != null)
                {
                    ExpeditionMapData mapData = map.data;
                    resourceBoard.gameObject.SetActive(true);
                    workersPanel.gameObject.SetActive(true);
                    workersPanel.Init(mapData.expeditionWorkers);

                    // Only the destination and battle states have their own groups; every other
                    // state, such as ROOM_DECISION, EXPEDITION_COMPLETED or EXPEDITION_DEFEAT,
                    // falls to the decision group.
                    switch (mapData.state)
                    {
                        case ExpeditionMapState.EXPEDITION_DESTINATION:
                            {
                                Hub.uiLogic.expeditionMapContainer.SetActive(true);
                                destinationGroup.gameObject.SetActive(true);
                                destinationGroup.UpdatePanel();
                                break;
                            }
                        case ExpeditionMapState.ROOM_BATTLE:
                            {
                                Hub.uiLogic.expeditionBattleContainer.SetActive(true);
                                battleGroup.gameObject.SetActive(true);
                                battleGroup.UpdatePanel();
                                break;
                            }
                        default:
                            {
                                decisionGroup.gameObject.SetActive(true);
                                decisionGroup.UpdatePanel();
                                break;
                            }
                    }
                }
            }
        }

        private void HideAllGroups()
        {
            startGroup.gameObject.SetActive(false);
            destinationGroup.gameObject.SetActive(false);
            decisionGroup.gameObject.SetActive(false);
            battleGroup.gameObject.SetActive(false);
        }

        /// <summary>
        /// Enters the map's current room and sets the next state from the room type. A room already
        /// explored skips its effects and goes straight to choosing a destination.
        /// </summary>
        public void ArriveAtRoom()
        {
            if (map != null && map.data != null)
            {
                ExpeditionMapData mapData = map.data;

                if (mapData.currentRoom.data.explored)
                {
                    ChooseNewDestination();
                    return;
                }

                Hub.audioLogic.PlaySoundOnUI(mapData.currentRoom.data.roomSpec.info.enterAudio);
                // EnterRoom runs before the room type is read, so room effects apply before the
                // state changes.
                mapData.currentRoom.EnterRoom();

                switch (mapData.currentRoom.data.roomSpec.info.roomType)
                {
                    // An empty room needs no interaction, so travel continues immediately.
                    case ExpeditionRoomType.empty:
                        ChooseNewDestination();
                        break;
                    case ExpeditionRoomType.end:
                        mapData.state = ExpeditionMapState.EXPEDITION_COMPLETED;
                        ResourceSet finalReward = mapData.currentRoom.data.rewardReceived;
                        // The size's end reward is added only if the expedition is not already
                        // complete for this size. For example, a first SHORT clear adds it and a
                        // repeat SHORT clear does not.
                        if (!expedition.IsComplete(mapData.expeditionSize))
                        {
                            finalReward.Add(expedition.GetEndReward(mapData.expeditionSize));
                        }

                        // The final reward is added to the carried resources only when it holds
                        // something.
                        if (finalReward.HasSomething())
                        {
                            mapData.resources.Add(finalReward);
                        }
                        break;
                    // Battle and duel rooms share the battle state and both initialise the battle
                    // group.
                    case ExpeditionRoomType.battle:
                    case ExpeditionRoomType.duel:
                        mapData.state = ExpeditionMapState.ROOM_BATTLE;
                        battleGroup.Init();
                        break;
                    default:
                        mapData.state = ExpeditionMapState.ROOM_DECISION;
                        break;
                }
            }
        }

        /// <summary>
        /// Travel continues only with at least one living worker and at least 1 supply. For
        /// example, 2 living workers and 0 supply lead to EXPEDITION_DEFEAT.
        /// </summary>
        public void ChooseNewDestination()
        {
            if (map != null && map.data != null)
            {
                ExpeditionMapData mapData = map.data;

                int aliveWorkers = mapData.GetAliveWorkerCount();
                if (aliveWorkers > 0 && mapData.resources.GetQuantity(Hub.resourceSpecs.supply) >= 1)
                {
                    destinationGroup.ResizeAndCenterMapContainer();
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.expedition_showMap);
                    mapData.state = ExpeditionMapState.EXPEDITION_DESTINATION;
                }
                else
                {
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.expedition_failed);
                    mapData.state = ExpeditionMapState.EXPEDITION_DEFEAT;
                }
                // The map refreshes in both branches, so either the destination view or the defeat
                // state is shown.
                map.UpdatePanel();
            }
        }

        /// <summary>
        /// Ignored when no map exists. The end panel calls this with false to show a defeat
        /// summary.
        /// </summary>
        public void ShowSummaryPanel(bool victory)
        {
            if (map != null)
            {
                summaryPanel.Show(true, victory, map.data.resources);
            }
        }

        public void ShowPostcardPanel()
        {
            Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.expedition_showPostcard);
            // Requires expedition to be set, because the postcard spec comes from its
            // expeditionSpec.
            postcardPanel.Show(true, expedition.expeditionSpec.postcardSpec);
        }

        /// <summary>
        /// Completion is recorded only when at least one worker is alive and the map state is
        /// EXPEDITION_COMPLETED. Leaving early or after a defeat skips that part, but still returns
        /// inventory and workers.
        /// </summary>
        public void EndExpedition()
        {
            if (map != null && map.data != null)
            {
                ExpeditionMapData mapData = map.data;
                int aliveWorkers = mapData.GetAliveWorkerCount();
                if (aliveWorkers > 0 && 
                    mapData.state == ExpeditionMapState.EXPEDITION_COMPLETED)
                {
                    expedition.status = ExpeditionStatus.EXPLORED;
                    expedition.Complete(map.data.expeditionSize, false);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_expeditions);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.ice_enterExpedition_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.desert_enterExpedition_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.lava_enterExpedition_1);
                    Hub.State.CompleteNotification(Hub.notificationSpecs.dark_enterExpedition_1);
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.expedition_finish);

                    // Sets the save flag for completing an expedition before achievements are
                    // checked, so the check can see it.
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(GHub.SaveSpecs.progress_completeExpedition, true);
                    BasePersistentSingleton<SocialManager>.Instance.CheckAchievements();
                }
                // Runs whenever map data exists, whatever the outcome, so equipment and workers
                // always go back after a started expedition.
                mapData.ReturnInventory();
                mapData.ReturnWorkers();
                startGroup.ClearInventory(false);
            }
            else
            {
                // With no map the expedition never started, so only the start group's inventory is
                // cleared, with the flag set to true.
                startGroup.ClearInventory(true);
            }

            // Flags the resource display for refresh, since returning the inventory changes the
            // stock.
            Hub.UpdateQueue.resources = true;

            RemoveMap();
            battleGroup.RemoveBattle();
            // Hides last; Show(false) calls SetGamepadImmediate and then clears expedition.
            Show(false, null);
        }

        /// <summary>
        /// With a map, this asks for confirmation through the end panel. Before a map exists, it
        /// ends the expedition at once.
        /// </summary>
        public void HidePanel()
        {
            if (map != null && map.data != null)
            {
                ExpeditionMapData mapData = map.data;
                endPanel.Show(true, mapData.resources);
            }
            else
            {
                EndExpedition();
            }
        }

        /// <summary>
        /// Handles a cancel input by closing the innermost open item first. During the expedition
        /// the order is summary, postcard, selected potion, selected battle tile, and then the end
        /// panel is toggled.
        /// </summary>
        public void ReactToCancel()
        {
            if (map != null && map.data != null)
            {
                ExpeditionMapData mapData = map.data;
                if (summaryPanel.gameObject.activeSelf)
                {
                    summaryPanel.PressContinue();
                }
                else if (postcardPanel.gameObject.activeSelf)
                {
                    postcardPanel.PressContinue();
                }
                else if (battleGroup.potionGroup.selectedPotion != null)
                {
                    battleGroup.potionGroup.CancelPotion();
                }
                else if (battleGroup.expeditionBattle != null && battleGroup.expeditionBattle.battleGrid.selectedTile != null)
                {
                    battleGroup.expeditionBattle.battleGrid.selectedTile = null;
                }
                else if (!endPanel.gameObject.activeSelf)
                {
                    endPanel.Show(true, mapData.resources);
                }
                else
                {
                    endPanel.HidePanel();
                }
            }
            else
            {
                // Before the map exists, an open weapon, armor or potion picker closes first; only
                // with none open does cancel end the expedition.
                if (startGroup.workerSlots.weaponPanel.gameObject.activeSelf)
                {
                    startGroup.workerSlots.weaponPanel.HidePanel();
                }
                else if (startGroup.workerSlots.armorPanel.gameObject.activeSelf)
                {
                    startGroup.workerSlots.armorPanel.HidePanel();
                }
                else if (startGroup.potionSlots.potionPanel.gameObject.activeSelf)
                {
                    startGroup.potionSlots.potionPanel.HidePanel();
                }
                else
                {
                    EndExpedition();
                }
            }
        }

        /// <summary>
        /// Marks the expedition explored and completes it as SHORT with the flag set to true,
        /// whatever the map state. It then returns map inventory and workers if a map exists, and
        /// tears down and hides like EndExpedition.
        /// </summary>
        public void ForceWin()
        {
            expedition.status = ExpeditionStatus.EXPLORED;
            expedition.Complete(ExpeditionSize.SHORT, true);
            Hub.State.CompleteNotification(Hub.notificationSpecs.forest_expeditions);
            Hub.State.CompleteNotification(Hub.notificationSpecs.ice_enterExpedition_1);
            Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.expedition_finish);

            if (map != null)
            {
                map.data.ReturnInventory();
                map.data.ReturnWorkers();
            }
            Hub.UpdateQueue.resources = true;

            RemoveMap();
            battleGroup.RemoveBattle();
            Show(false, null);
        }
    }
}
