/*
 * One node in the upgrade tree, standing for a given level of an upgrade spec. ShowSelected
 * redraws it in one of three states: bought, available with requirements met, or unavailable. It
 * also draws the selection and pin marks read from the owning UpgradePanel. Press hands selection
 * to the panel, which redraws every button and opens the detail view.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Game
{
  public class UpgradeButton : MonoBehaviour
  {
    public UpgradeSpec upgradeSpec;
    /// <summary>
    /// Lower values rank first when UpgradePanel picks a default button to focus.
    /// </summary>
    public int recommended;
    public int level;
    public List<UpgradeButton> requiredUpgrades;

    public RectTransform rectTransform;
    public UpgradeRegionGroup upgradeRegionGroupPanel;

    [SerializeField] private Image backgroundImage;
    [SerializeField] private Image selectedImage;
    [SerializeField] private Image icon;

    [SerializeField] private UpgradePanel upgradePanel;
    [SerializeField] private GameObject trackMark;

    [SerializeField] private GameObject boughtImage;
    [SerializeField] private GameObject unavailableImage;
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private ResourceBoardPanel priceBoardPanel;

    [SerializeField] private InputListener inputListener;

    public string levelText = "";
    
    private LevelHub Hub { get { return LevelHub.Instance; } }



    public void ShowSelected(bool isSelected)
    {
      titleText.text = upgradeSpec.labelTran.GetText().Replace("{lvl}", levelText.ToString());

      icon.sprite = upgradeSpec.icon;

      // The button counts as bought once the owned level reaches its level: a level-2 button shows
      // as bought when the upgrade is at level 2 or higher.
      if (level <= Hub.upgradesLogic.GetUpgradeLevel(upgradeSpec))
      {
        priceBoardPanel.SetResources("", null, null, false, false);

        backgroundImage.color = Hub.configUI.colorParams.boughtColor;

        boughtImage.SetActive(true); unavailableImage.SetActive(false);
      }
      else
      {
        if (HasRequirement())
        {
          ResourceSet cost = upgradeSpec.GetCost(level);
          priceBoardPanel.SetResources("", cost, Hub.State.resourceSet, false, true);

          backgroundImage.color = Hub.configUI.colorParams.availableColor;

          boughtImage.SetActive(false); unavailableImage.SetActive(false);
        }
        else
        {
          priceBoardPanel.SetResources("", null, null, false, true);

          backgroundImage.color = Hub.configUI.colorParams.unavailableColor;

          unavailableImage.SetActive(true); boughtImage.SetActive(false);
        }
      }

      if (isSelected) { selectedImage.gameObject.SetActive(true); }
      else { selectedImage.gameObject.SetActive(false); }

      trackMark.SetActive(upgradePanel.trackingUpgrade == this);
    }



    public void Press()
    {
      // Selection is stored on the panel rather than here, so UpdatePanel can compare every button
      // against it.
      upgradePanel.selectedButton = this;
      upgradePanel.UpdatePanel();
      upgradePanel.ShowDetailPanel();
    }

    public bool IsUnlocked() { return Hub.upgradesLogic.IsUpgradeUnlocked(upgradeSpec, level); }
    public bool HasRequirement()
    {
      // Requirements are alternatives: an empty list passes, and one unlocked required button is
      // enough.
      if (requiredUpgrades.Count <= 0) { return true; }
      foreach (UpgradeButton ub in requiredUpgrades) { if (ub.IsUnlocked()) { return true; } }
      return false;
    }



    /// <summary>
    /// Moves gamepad focus to this button; UpgradePanel calls it when focusing and the detail panel
    /// calls it when it closes.
    /// </summary>
    public void SetGamepadImmediate() { inputListener.SetGamepadImmediate(); }
  }
}
