/*
 * A guide step that walks the player through assigning a task to one cave area, pointing at one
 * target at a time. CreateAlerts spawns four repeating alerts, for the cave shortcut, the area
 * marker, the task button and the accept button, then turns them all off. UpdateAlerts then picks
 * the one to activate from the current selection state, and RemoveAlerts stops any that exist.
 * UpdateAlerts and ActivateAlerts read areaTile and all four instances, so CreateAlerts has to run
 * first.
 */
using UnityEngine;

namespace Game
{
  public class GuideStep_AreaTask : GuideStep_Base
  {
    [SerializeField] private AlertVisual alertPrefab;

    [Header("ShortcutButton")]
    [SerializeField] private Cave cave;
    public Translation shortcutDescriptionTran;

    public Translation taskAlertDescriptionTran;

    [Header("Task Marker")]
    [SerializeField] private string taskGuideMarkerId = "";

    [Header("Task Button")]
    [SerializeField] private AreaTaskButton taskButton;
    [SerializeField] private AreaTaskSpec areaTaskSpec;
    public Translation taskButtonAlertDescriptionTran;

    [Header("Task Accept Button")]
    [SerializeField] private GameObject taskAcceptButton;
    public Translation taskAcceptAlertDescriptionTran;


    private Tile areaTile;
    private AlertVisual shortcutAlertInstance;
    private AlertVisual taskAlertInstance;
    private AlertVisual taskButtonAlertInstance;
    private AlertVisual taskAcceptAlertInstance;

    private LevelHub Hub { get { return LevelHub.Instance; } }



    public override void CreateAlerts()
    {
      // Each alert is created only while its field is still null, so calling CreateAlerts again
      // does not spawn duplicates.
      if (shortcutAlertInstance == null)
      {
        ShortcutButton shorcutButton = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(cave);

        shortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shorcutButton.gameObject,
          AlertTime.repeatAlert, shortcutDescriptionTran.GetText(), true);
      }

      if (taskAlertInstance == null)
      {
        // Inactive children are searched too. The first marker with the matching id gives the tile
        // whose area holds the task, and the alert attaches to that area's marker object.
        foreach (GuideMarker guideMarker in cave.transform.GetComponentsInChildren<GuideMarker>(true))
        {
          if (guideMarker.id == taskGuideMarkerId)
          {
            areaTile = cave.tileMap.GetTileAtPos(guideMarker.transform.position);

            taskAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, areaTile.data.belongsToArea.marker.gameObject,
              AlertTime.repeatAlert, taskAlertDescriptionTran.GetText(), true);

            break;
          }
        }
      }

      if (taskButtonAlertInstance == null)
      {
        taskButtonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, taskButton.gameObject,
          AlertTime.repeatAlert, taskButtonAlertDescriptionTran.GetText(), true);
      }

      if (taskAcceptAlertInstance == null)
      {
        taskAcceptAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, taskAcceptButton,
          AlertTime.repeatAlert, taskAcceptAlertDescriptionTran.GetText(), true);
      }

      ActivateAlerts(false, false, false, false);
    }
    public override void UpdateAlerts()
    {
      // The order of checks matters. Once the area already has the target task, every alert is
      // off. Otherwise the shortcut alert shows until this cave is selected, then the area marker
      // until the task panel is open on that area, then the task button until this task is
      // selected, and then the accept button.
      if (areaTile.data.belongsToArea.task == areaTaskSpec) { ActivateAlerts(false, false, false, false); }
      else if (Hub.cavesLogic.selectedCave != cave) { ActivateAlerts(true, false, false, false); }
      else
      {
        if (Hub.uiLogic.activeCanvas.areaTasksPanel.gameObject.activeInHierarchy && Hub.uiLogic.activeCanvas.areaTasksPanel.selected == areaTile.data.belongsToArea)
        {
          if (Hub.uiLogic.activeCanvas.areaTasksPanel.selectedSpec == areaTaskSpec) { ActivateAlerts(false, false, false, true); }
          else { ActivateAlerts(false, false, true, false); }
        }
        else { ActivateAlerts(false, true, false, false); }
      }
    }
    private void ActivateAlerts(bool shortcutButton, bool taskMarker, bool taskButton, bool acceptButton)
    {
      shortcutAlertInstance.isActive = shortcutButton;
      taskAlertInstance.isActive = taskMarker;
      taskButtonAlertInstance.isActive = taskButton;
      taskAcceptAlertInstance.isActive = acceptButton;
    }

    public override void RemoveAlerts()
    {
      if (shortcutAlertInstance != null) { shortcutAlertInstance.StopAlert(); }
      if (taskAlertInstance != null) { taskAlertInstance.StopAlert(); }
      if (taskButtonAlertInstance != null) { taskButtonAlertInstance.StopAlert(); }
      if (taskAcceptAlertInstance != null) { taskAcceptAlertInstance.StopAlert(); }
    }
  }
}
