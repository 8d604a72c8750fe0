/*
 * Drives the panel where the player picks an assault element and unit sizes, queues units and
 * launches the attack on the selected marker. Show opens it for a marker, resets the element to
 * forest and clears the queue. Update re-runs UpdatePanel every frame, which refreshes the option
 * and size buttons, the description and the unit count, and closes the panel once no marker is
 * selected. SelectSize adds a unit to the shared AssaultQueue only if the resources left after
 * queued costs cover it. StartAttack deducts the queue's total price and hands the units to the
 * marker.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Game {
  public class AssaultPanel : MonoBehaviour {

    private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

    private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

    /// <summary>
    /// Holds the units picked so far. Its summed cost is subtracted in GetCurrentAvailable, and its
    /// list is handed to the marker on StartAttack.
    /// </summary>
    public AssaultQueue queue;

    [SerializeField] private TMPro.TextMeshProUGUI unitCountText;
    [SerializeField] private TMPro.TextMeshProUGUI descriptionText;
    [SerializeField] private List<AssaultButton> optionsButtons;
    [SerializeField] private List<AssaultSizeButton> sizeButtons;
    [SerializeField] private InputListener startButton;

    /// <summary>
    /// Marker the assault targets. While it is null, UpdatePanel closes the panel, so the panel
    /// only stays open with a marker set.
    /// </summary>
    [HideInInspector] public AssaultMarker selected;
    [SerializeField] private InputListener gamepadLeftButton;
    [SerializeField] private InputListener gamepadRightButton;
    /// <summary>
    /// Element currently shown. Show resets it to forest, and the shoulder buttons step it along
    /// forest, ice, stone, fire, dark.
    /// </summary>
    private AssaultSpec selectedSpec;

    /// <summary>
    /// Opening resets the element, the gamepad focus and the queue, so no units carry over between
    /// openings. Closing hands gamepad focus back to the marker before forgetting it.
    /// </summary>
    public void Show(bool show, AssaultMarker assaultMarker = null) {
      if (show) {
        this.selected = assaultMarker;
        selectedSpec = Hub.assaultSpecs.forest;
        sizeButtons[0].SetGamepadImmediate();
        queue.Clear();
        gameObject.TransitionIn();
        UpdatePanel();
      } else {
        if (selected != null) {
          selected.SetGamepadImmediate();
          selected = null;
        }
        gameObject.TransitionOut();
      }
    }

    private void Update() {
      // Shoulder-button switching and its hints only appear on gamepad once the region flag is
      // past none.
      if (GHub.IsGamepad && Hub.configRegionPack.regionSpec.regionFlag > RegionFlags.none) {
        gamepadLeftButton.gameObject.SetActive(true);
        gamepadRightButton.gameObject.SetActive(true);

        // LB steps toward forest and RB toward dark. The checks are exclusive, so a frame moves at
        // most one step.
        if (GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_LB)) {
          MoveLeft();
        } else if (GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_RB)) {
          MoveRight();
        }
      } else {
        gamepadLeftButton.gameObject.SetActive(false);
        gamepadRightButton.gameObject.SetActive(false);
      }

      // Running this every frame keeps prices, the count and button states in step with resource
      // changes and with selection changes made by MoveRight, which does not refresh the panel
      // itself.
      UpdatePanel();
    }

    private void UpdatePanel() {
      if (selected != null) {
        ResourceSet available = GetCurrentAvailable();

        foreach (AssaultButton assaultButton in optionsButtons) {
          assaultButton.UpdateButton(selectedSpec, available);
        }

        descriptionText.text = "<b>" + selectedSpec.labelTran.GetText() + "</b>\n" + selectedSpec.descriptionTran.GetText();

        if (selectedSpec != null) {
          foreach (AssaultSizeButton sizeButton in sizeButtons) {
            sizeButton.UpdateButton(selectedSpec);
          }
        }

        // Shown as queued over maximum; for example, 3 queued units with a cap of 5 reads "3/5".
        unitCountText.text = queue.GetUnits().Count + "/" + Hub.configLevel.caveParams.assault_spawnMaxCount;

        ResourceSet totalPrice = GetTotalPrice();
        // Start is only interactable while the summed queue price HasSomething.
        startButton.SetInteractable(totalPrice.HasSomething());
      } else {
        // With no marker the panel closes itself. Because Update calls this every frame, clearing
        // selected is enough to hide it.
        Show(false, null);
      }
    }

    /// <summary>
    /// Steps one element back along dark, fire, stone, ice, forest. Forest has no branch, so the
    /// selection stays put at the left end.
    /// </summary>
    private void MoveLeft() {
      if (selectedSpec == Hub.assaultSpecs.dark) {
        selectedSpec = Hub.assaultSpecs.fire;
      } else if (selectedSpec == Hub.assaultSpecs.fire) {
        selectedSpec = Hub.assaultSpecs.stone;
      } else if (selectedSpec == Hub.assaultSpecs.stone) {
        selectedSpec = Hub.assaultSpecs.ice;
      } else if (selectedSpec == Hub.assaultSpecs.ice) {
        selectedSpec = Hub.assaultSpecs.forest;
      }

      UpdatePanel();
    }

    /// <summary>
    /// Steps one element forward along forest, ice, stone, fire, dark, but only if the next element
    /// passes CanOptionBeOnPanel. Otherwise, and at dark, the selection stays put. The change shows
    /// on the next Update refresh.
    /// </summary>
    private void MoveRight() {
      if (selectedSpec == Hub.assaultSpecs.forest && CanOptionBeOnPanel(Hub.assaultSpecs.ice)) {
        selectedSpec = Hub.assaultSpecs.ice;
      } else if (selectedSpec == Hub.assaultSpecs.ice && CanOptionBeOnPanel(Hub.assaultSpecs.stone)) {
        selectedSpec = Hub.assaultSpecs.stone;
      } else if (selectedSpec == Hub.assaultSpecs.stone && CanOptionBeOnPanel(Hub.assaultSpecs.fire)) {
        selectedSpec = Hub.assaultSpecs.fire;
      } else if (selectedSpec == Hub.assaultSpecs.fire && CanOptionBeOnPanel(Hub.assaultSpecs.dark)) {
        selectedSpec = Hub.assaultSpecs.dark;
      }
    }

    /// <summary>
    /// An element is listed when it exists and either needs no upgrade or its upgrade's region
    /// flags do not exceed the current region's flag.
    /// </summary>
    public bool CanOptionBeOnPanel(AssaultSpec assaultSpec) {
      return assaultSpec != null && ((assaultSpec.upgradeSpec == null || assaultSpec.upgradeSpec.regionFlags <= Hub.configRegionPack.regionSpec.regionFlag));
    }

    /// <summary>
    /// An element counts as unlocked when the upgrades logic reports its upgrade at level 1.
    /// </summary>
    public bool IsOptionUnlocked(AssaultSpec assaultSpec) {
      return Hub.upgradesLogic.IsUpgradeUnlocked(assaultSpec.upgradeSpec, 1);
    }

    /// <summary>
    /// Sums the cost of every queued unit into a new set, so an empty queue yields an empty set.
    /// </summary>
    public ResourceSet GetTotalPrice() {
      ResourceSet resourceSet = new ResourceSet();

      foreach (AssaultQueueUnitData unitData in queue.GetUnits()) {
        resourceSet.Add(unitData.cost);
      }

      return resourceSet;
    }

    /// <summary>
    /// Collects the level state's stock of each unlocked element's resource, then subtracts what
    /// the queue already costs. For example, 10 of an element's resource with two queued units
    /// costing 3 each leaves 4.
    /// </summary>
    public ResourceSet GetCurrentAvailable() {
      ResourceSet resourceSet = new ResourceSet();

      foreach (AssaultSpec assaultSpec in Hub.assaultSpecs.GetList()) {
        // Elements with no resource, or still locked, add nothing, so their resource reads as
        // unavailable.
        if (assaultSpec.resourceSpec != null && IsOptionUnlocked(assaultSpec)) {
          resourceSet.Add(assaultSpec.resourceSpec, Hub.State.resourceSet.GetQuantity(assaultSpec.resourceSpec));
        }
      }

      return resourceSet.Substract(GetTotalPrice());
    }

    /// <summary>
    /// The panel only refreshes when the element actually changes.
    /// </summary>
    public void SelectOption(AssaultSpec assaultSpec) {
      if (selectedSpec != assaultSpec) {
        this.selectedSpec = assaultSpec;
        UpdatePanel();
      }
    }

    /// <summary>
    /// The guards run in order. A locked element opens its upgrade panel instead of queueing, and a
    /// full queue ignores the press. Otherwise the unit's cost must fit within what remains after
    /// queued costs, or a warning sound plays.
    /// </summary>
    public void SelectSize(UnitSpec unitSpec) {
      if (selectedSpec != null) {
        if (IsOptionUnlocked(selectedSpec)) {
          if (queue.GetUnits().Count < Hub.configLevel.caveParams.assault_spawnMaxCount) {
            ResourceSet cost = new ResourceSet();
            // The unit size sets the amount and the element sets the resource; for example, a unit
            // costing 5 under ice charges 5 of ice's resource.
            cost.Add(selectedSpec.resourceSpec, unitSpec.cost);

            if (GetCurrentAvailable().HasAvailable(cost)) {
              queue.Add(unitSpec, selectedSpec.elementalType, cost);
            } else {
              BasePersistentSingleton<SoundManager>.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
            }
          }
        } else {
          Hub.uiLogic.ShowUpgradePanel(selectedSpec.upgradeSpec);
        }
      }
    }

    /// <summary>
    /// Resources are only deducted here, at launch; queuing merely reserves them in
    /// GetCurrentAvailable. If the deduction fails, nothing is sent and the warning sound plays.
    /// </summary>
    public void StartAttack() {
      if (Hub.resourceLogic.SubstractCostResources(GetTotalPrice())) {
        // The marker receives the queue's own list. The next Show calls Clear, which assigns a new
        // list instead of emptying this one.
        selected.StartAttack(queue.GetUnits());
        Hub.UpdateQueue.idleWorkers = true;
        Hub.UpdateQueue.resources = true;
        Hub.State.CompleteNotification(Hub.notificationSpecs.forest_assault);
        // Records in save data that an assault was sent, before achievements are rechecked.
        BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(GHub.SaveSpecs.progress_sendGolem, true);
        BasePersistentSingleton<SocialManager>.Instance.CheckAchievements();
        Show(false, null);
      } else {
        BasePersistentSingleton<SoundManager>.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
      }
    }

    public void HidePanel() {
      Show(false, null);
    }

    /// <summary>
    /// Cancel removes the most recently queued unit. The panel only closes once the queue is
    /// already empty.
    /// </summary>
    public void ReactToCancel() {
      if (queue.GetUnits().Count > 0) {
        queue.Remove(queue.GetUnits()[queue.GetUnits().Count - 1]);
        UpdatePanel();
      } else {
        Show(false, null);
      }
    }
  }
}
