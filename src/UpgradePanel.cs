/*
 * Runs the upgrade screen. Opening it disables the world camera, refreshes the region groups,
 * picks a button to focus and scrolls that button to the centre. Closing it restores the camera
 * and hides the detail view. selectedButton and trackingUpgrade live here and are read by
 * UpgradeButton and UpgradeDetailPanel. UpdatePanel recomputes the resources usable for research
 * and redraws every button, and it runs after each selection, purchase or pin change. BuyUpgrade
 * spends resources through the resource logic and completes a matching notification for certain
 * upgrades.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace Game
{
  public class UpgradePanel : MonoBehaviour
  {
    [SerializeField] private ResourceBoardPanel avalilabeBoardPanel;
    [SerializeField] private UpgradeDetailPanel detailPanel;

    [SerializeField] private List<UpgradeRegionGroup> regionGroups;
    [SerializeField] private List<UpgradeButton> upgradeButtons;

    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private RectTransform viewPortTransform;
    [SerializeField] private RectTransform contentTransform;

    [SerializeField] private BaseGamepadScrollCenterOnSelected gamepadScroll;

    [HideInInspector] public UpgradeButton trackingUpgrade;

    [HideInInspector] public UpgradeButton selectedButton;

    [HideInInspector] public bool hasOpenedPanel = false;

    private UpgradeSpec showUpgradeSpec;

    private LevelHub Hub { get { return LevelHub.Instance; } }



    public void Show(bool show, UpgradeSpec upgradeSpec = null, bool immediate = false)
    {
      if (show)
      {
        detailPanel.gameObject.SetActive(false);

        // The HUD update is queued only the first time the panel is opened.
        if (!hasOpenedPanel) { hasOpenedPanel = true;  Hub.UpdateQueue.HUD = true; }

        if (immediate) { gameObject.SetActive(true); }
        else
        {
          // The camera is changed only on animated transitions; an immediate show or hide leaves
          // it as it is.
          if (Hub.uiLogic.cameraLogic.cam.enabled) { Hub.uiLogic.cameraLogic.cam.enabled = false; }

          gameObject.TransitionIn(false, false); 
        }

        foreach (UpgradeRegionGroup urgp in regionGroups) { urgp.Show(); }

        // When the object is active, focusing waits one frame in a coroutine. The spec is kept in
        // showUpgradeSpec because this named StartCoroutine call passes no argument. An inactive
        // object cannot start a coroutine, so in that case focusing runs at once.
        if (gameObject.activeInHierarchy)
        {
          showUpgradeSpec = upgradeSpec;
          StartCoroutine("ShowFocusUpgradeCoroutine");
        }
        else { ShowFocusUpgrade(upgradeSpec); }

        UpdatePanel();
      }
      else
      {
        if (immediate) { gameObject.SetActive(false); }
        else
        {
          if (!Hub.uiLogic.cameraLogic.cam.enabled) { Hub.uiLogic.cameraLogic.cam.enabled = true; }

          gameObject.TransitionOut();
        }

        detailPanel.Show(false);
      }
    }

    IEnumerator ShowFocusUpgradeCoroutine()
    {
      yield return null;

      ShowFocusUpgrade(showUpgradeSpec);

      UpdatePanel();
    }
    /// <summary>
    /// Chooses the focus button in priority order. First comes the button whose spec equals the
    /// requested one, then the tracked button. Otherwise it takes the button, in an allowed region,
    /// that is not yet unlocked, meets its requirements and has the lowest recommended value below
    /// 100. If still nothing is selected, the last button in an allowed region is used.
    /// selectedButton is not cleared first, so a previous selection stays when the loop picks
    /// nothing.
    /// </summary>
    private void ShowFocusUpgrade(UpgradeSpec upgradeSpec)
    {
      UpgradeButton lastAvailableButton = null;
      int lastRecommanded = 100;
      foreach (UpgradeButton ub in upgradeButtons)
      {
        if (upgradeSpec != null)
        {
          if (upgradeSpec == ub.upgradeSpec) { selectedButton = ub; break; }
        }
        else if (trackingUpgrade != null)
        {
          if (trackingUpgrade == ub) { selectedButton = ub; break; }
        }
        else
        {
          if (ub.upgradeRegionGroupPanel.regionFlags <= Hub.configRegionPack.regionSpec.regionFlag)
          {
            if (!ub.IsUnlocked() && ub.HasRequirement())
            {
              if (ub.recommended < lastRecommanded)
              {
                selectedButton = ub;
                lastRecommanded = ub.recommended;
              }
            }
          }
        }


        if (ub.upgradeRegionGroupPanel.regionFlags <= Hub.configRegionPack.regionSpec.regionFlag)
        { 
          lastAvailableButton = ub;
        }
      }

      if (selectedButton == null) { selectedButton = lastAvailableButton; }

      selectedButton.SetGamepadImmediate();

      RectTransform buttonTransform = selectedButton.rectTransform;
      RectTransform panelTransform = selectedButton.upgradeRegionGroupPanel.rectTransform;
      // This offset puts the button's centre at the viewport's horizontal centre: with viewport
      // width 800, group x 1000, button x 200 and width 100, x = 400 - (1000 + 200 + 50) = -850.
      float newmeterX = ((viewPortTransform.sizeDelta.x / 2) -
                         (panelTransform.anchoredPosition.x + buttonTransform.anchoredPosition.x + (buttonTransform.sizeDelta.x / 2)));
      contentTransform.anchoredPosition = new Vector2(newmeterX, contentTransform.anchoredPosition.y);
      scrollRect.StopMovement();
    }

    public void UpdatePanel()
    {
      ResourceSet availableResources = new ResourceSet();
      // Only resources flagged for research and currently shown in the HUD are listed, each with
      // its held quantity.
      foreach (ResourceSpec rs in Hub.resourceSpecs.GetList()) { if (rs.usedOnResearch && Hub.resourceLogic.IsInHudResources(rs)) { availableResources.Add(rs, Hub.State.resourceSet.GetQuantity(rs)); } }
      avalilabeBoardPanel.SetResources(Hub.configText.expedition_availableTran.GetText(), availableResources, null, true, true);

      foreach (UpgradeButton ub in upgradeButtons) { ub.ShowSelected(ub == selectedButton); }
    }

    public void ShowDetailPanel()
    {
      // While the gamepad scroll is drag-moving, the detail view is left unchanged.
      if (!gamepadScroll.dragMoving)
      {
        if (selectedButton != null && selectedButton.HasRequirement()) { detailPanel.Show(true); }
        else { detailPanel.Show(false); }
      }
    }
    public void BuyUpgrade()
    {
      if (selectedButton != null && selectedButton.HasRequirement())
      {
        if (Hub.resourceLogic.BuyUpgrade(selectedButton.upgradeSpec, selectedButton.level))
        {
          // A bought upgrade is no longer pinned.
          if (selectedButton == trackingUpgrade) { trackingUpgrade = null; }

          Hub.UpdateQueue.HUD = true;
          UpdatePanel();
          detailPanel.Show(false);

          if (selectedButton.upgradeSpec == Hub.upgradeSpecs.turretOvercharge) { Hub.State.CompleteNotification(Hub.notificationSpecs.ice_turretOvercharge); }
          else if (selectedButton.upgradeSpec == Hub.upgradeSpecs.golemPotions) { Hub.State.CompleteNotification(Hub.notificationSpecs.ice_golemPotions); }
          else if (selectedButton.upgradeSpec == Hub.upgradeSpecs.structurePotions_2) { Hub.State.CompleteNotification(Hub.notificationSpecs.desert_forgePotions_2); }
          else if (selectedButton.upgradeSpec == Hub.upgradeSpecs.structurePotions_3) { Hub.State.CompleteNotification(Hub.notificationSpecs.lava_forgePotions_3); }
          else if (selectedButton.upgradeSpec == Hub.upgradeSpecs.structureSmith_2) { Hub.State.CompleteNotification(Hub.notificationSpecs.lava_forgeSmith_2); }
          else if (selectedButton.upgradeSpec == Hub.upgradeSpecs.structureSmith_3) { Hub.State.CompleteNotification(Hub.notificationSpecs.dark_forgeSmith_3); }
        }
      }
    }
    public void TrackUpgrade()
    {
      if (selectedButton != null && selectedButton.HasRequirement())
      {
        trackingUpgrade = trackingUpgrade == selectedButton ? null : selectedButton;
        UpdatePanel();
        detailPanel.Show(false);
      }
    }

    public void HidePanel() { Show(false, null, false); }
    /// <summary>
    /// Cancel first closes the detail view, and closes the whole panel only when the detail view is
    /// not active.
    /// </summary>
    public void ReactToCancel() { if (detailPanel.gameObject.activeSelf) { detailPanel.HidePanel(); } else { Show(false, null, false); } }

    public List<UpgradeButton> GetButtons() { return upgradeButtons; }
  }
}
