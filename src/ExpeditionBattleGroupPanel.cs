/*
 * Runs the battle step of an expedition room. Init spawns the expedition's battle prefab in the UI
 * battle container, wires it to the render image, workers and potions, and picks where gamepad
 * focus starts. Fight starts the battle once it can begin and hides the fight and auto-place
 * buttons. EndBattle applies the room's reward or penalty to the map resources, sets the map state
 * and destroys the battle. During a battle, stick presses step the speed, and a selected potion
 * removes the other buttons from gamepad navigation.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game {
  public class ExpeditionBattleGroupPanel : ExpeditionConflictPanel {

    private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

    private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

    /// <summary>
    /// Null when the expedition panel has no map, so callers need test only this value.
    /// </summary>
    private ExpeditionMapData MapData {
      get {
        return expeditionPanel.map != null ? expeditionPanel.map.data : null;
      }
    }

    /// <summary>
    /// Null unless a map, a current room and its data all exist. Init, Fight and EndBattle do
    /// nothing while it is null.
    /// </summary>
    private ExpeditionRoomData RoomData {
      get { return MapData != null && MapData.currentRoom != null && MapData.currentRoom.data != null ? expeditionPanel.map.data.currentRoom.data : null; }
    }

    [SerializeField] private ExpeditionPanel expeditionPanel;

    public RenderTextureImage renderTextureImage;
    public ExpeditionBattlePotionGroup potionGroup;
    public InputListener fightInputListener;
    public InputListener autoPlaceInputListener;
    public List<InputListener> speedButtons;

    [HideInInspector] public ExpeditionBattle expeditionBattle;
    [HideInInspector] public bool battleStarted;

    public void Init() {
      if (RoomData != null) {
        renderTextureImage.renderTextureCamera = Hub.uiLogic.expeditionBattleRenderCamera;
        GameObject battlePrefab = expeditionPanel.expedition.expeditionSpec.battle.gameObject;
        expeditionBattle = Object.Instantiate(battlePrefab, Hub.uiLogic.expeditionBattleContainer.transform).GetComponent<ExpeditionBattle>();
        expeditionBattle.Init(this, renderTextureImage, MapData.expeditionWorkers, expeditionPanel.expedition.expeditionSpec);
        potionGroup.Init(MapData.expeditionPotions);
        fightInputListener.GetParent().SetActive(true);
        autoPlaceInputListener.GetParent().SetActive(true);

        // Until the expeditions notification is completed, focus goes to the first bench slot.
        // After that it goes to Fight if the battle can start, or to Auto-place if not.
        if (!Hub.State.IsNotificationCompleted(Hub.notificationSpecs.forest_expeditions)) {
          expeditionBattle.battleGrid.bench[0].inputListener.SetGamepadImmediate();
        } else if (expeditionBattle.CanStartBattle()) {
          fightInputListener.SetGamepadImmediate();
        } else {
          autoPlaceInputListener.SetGamepadImmediate();
        }

        Hub.uiLogic.expeditionBattleContainer.SetActive(true);
      }
    }

    public void UpdatePanel() {

    }

    private void Update() {
      if (expeditionBattle != null && GHub.IsGamepad) {
        if (expeditionBattle.battleStarted && !expeditionBattle.battleEnded) {
          // Left steps down: from 3 to 2, from 2 to 1, otherwise to 0. Right steps up: from 0 to
          // 1, from 1 to 2, otherwise to 3.
          if (GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_joystickLeft)) {
            if (Hub.State.battleSpeedFactor == 3) {
              ChangeSpeed(2);
            } else if (Hub.State.battleSpeedFactor == 2) {
              ChangeSpeed(1);
            } else {
              ChangeSpeed(0);
            }
          } else if (GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_joystickRight)) {
            if (Hub.State.battleSpeedFactor == 0) {
              ChangeSpeed(1);
            } else if (Hub.State.battleSpeedFactor == 1) {
              ChangeSpeed(2);
            } else {
              ChangeSpeed(3);
            }
          }
        }

        // A selected potion removes the fight, auto-place and speed buttons from gamepad
        // navigation. They return as soon as the selection clears.
        bool potionSelected = potionGroup.selectedPotion != null;
        autoPlaceInputListener.hasGamepadNavigation = !potionSelected;
        fightInputListener.hasGamepadNavigation = !potionSelected;
        foreach (InputListener speedButton in speedButtons) {
          speedButton.hasGamepadNavigation = !potionSelected;
        }
      }
    }

    /// <summary>
    /// A nonzero speed chosen before the battle starts also tries to start it through Fight. The
    /// speed is passed on either way.
    /// </summary>
    public override void ChangeSpeed(float speed) {
      if (speed > 0 && !expeditionBattle.battleStarted && !expeditionBattle.battleEnded) {
        Fight();
      }

      expeditionBattle.ChangeSpeed(speed);
    }

    /// <summary>
    /// Picking a potion clears any selected grid tile, so only one of the two is active.
    /// </summary>
    public override void SelectPotion(ExpeditionPotion expeditionPotion) {
      expeditionBattle.battleGrid.selectedTile = null;
      expeditionBattle.selectedPotion = expeditionPotion;
    }

    public override bool CanPotionBeUsed(ExpeditionPotion potion) {
      return expeditionBattle.battleUnits.CanPotionBeUsed(potion);
    }

    /// <summary>
    /// Tile and potion selections are cleared first, so neither carries into the battle. The sound,
    /// the flag and the hidden buttons follow only if the battle can start.
    /// </summary>
    public void Fight() {
      expeditionBattle.battleGrid.selectedTile = null;
      potionGroup.SelectOption(null);

      if (RoomData != null) {
        if (expeditionBattle.CanStartBattle()) {
          this.battleStarted = true;
          Hub.audioLogic.PlaySoundOnUI(RoomData.roomSpec.info.decideYesAudio);
          if (expeditionBattle.CanStartBattle()) {
            expeditionBattle.StartBattle();
            fightInputListener.GetParent().SetActive(false);
            autoPlaceInputListener.GetParent().SetActive(false);
            expeditionPanel.UpdatePanel();
          }
        }
      }
    }

    /// <summary>
    /// Victory adds the room's reward and marks ROOM_SUCCESS; defeat subtracts the penalty and
    /// marks ROOM_FAILED. The panel refreshes before the battle is destroyed.
    /// </summary>
    public void EndBattle(bool victory) {
      if (RoomData != null) {
        potionGroup.SelectOption(null);
        if (victory) {
          Hub.audioLogic.PlaySoundOnUI(RoomData.roomSpec.info.successAudio);
          MapData.state = ExpeditionMapState.ROOM_SUCCESS;
          if (RoomData.rewardReceived.HasSomething()) {
            MapData.resources.Add(RoomData.rewardReceived);
          }
        } else {
          MapData.state = ExpeditionMapState.ROOM_FAILED;
          Hub.audioLogic.PlaySoundOnUI(RoomData.roomSpec.info.failAudio);
          if (RoomData.penaltyReceived.HasSomething()) {
            MapData.resources.Substract(RoomData.penaltyReceived);
          }
        }
        expeditionPanel.UpdatePanel();
        RemoveBattle();
      }
    }

    /// <summary>
    /// Works with no battle present; it always clears the reference and hides the shared container.
    /// </summary>
    public void RemoveBattle() {
      if (expeditionBattle != null) {
        Destroy(expeditionBattle.gameObject);
      }
      this.expeditionBattle = null;
      Hub.uiLogic.expeditionBattleContainer.SetActive(false);
    }

    /// <summary>
    /// Clears selections, lets the battle place units, then moves gamepad focus to Fight.
    /// </summary>
    public void AutoPlace() {
      this.expeditionBattle.battleGrid.selectedTile = null;
      potionGroup.SelectOption(null);
      expeditionBattle.battleUnits.AutoPlace();
      fightInputListener.SetGamepadImmediate();
    }
  }

}
