/*
 * Fills and shows the detail view for the upgrade button selected in UpgradePanel, or hides the
 * view and returns gamepad focus to that button. The buy and pin buttons start disabled with no
 * price shown. They are enabled, with the cost shown, only when the selected button's requirements
 * are met and the owned level is below the button's level.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Game
{
  public class UpgradeDetailPanel : MonoBehaviour
  {
    [SerializeField] private UpgradePanel upgradePanel;
    
    [SerializeField] private Image upgradeIcon;
    [SerializeField] private TextMeshProUGUI upgradeTitleText;
    [SerializeField] private ResourceBoardPanel priceBoardPanel;
    [SerializeField] private TextMeshProUGUI upgradeDescriptionText;

    [SerializeField] private InputListener upgradeBuyInputListener;
    [SerializeField] private InputListener upgradeTrackInputListener;
    [SerializeField] private TextMeshProUGUI upgradeTrackButtonText;

    private LevelHub Hub { get { return LevelHub.Instance; } }



    public void Show(bool show)
    {
      if (show)
      {
        if (upgradePanel.selectedButton != null)
        {
          UpgradeSpec upgradeSpec = upgradePanel.selectedButton != null ? upgradePanel.selectedButton.upgradeSpec : null;

          upgradeIcon.sprite = upgradeSpec.icon;
          upgradeTitleText.text = upgradeSpec.labelTran.GetText().Replace("{lvl}", upgradePanel.selectedButton.levelText.ToString());
          upgradeDescriptionText.text = upgradeSpec.descriptionTran.GetText().Replace("{lvl}", upgradePanel.selectedButton.levelText.ToString());
          priceBoardPanel.SetResources("", null, null, false, false);

          // The pin button reads unpin when the selected button is already the tracked one.
          upgradeTrackButtonText.text = upgradePanel.selectedButton == upgradePanel.trackingUpgrade ? Hub.configText.upgrades_unpinTran.GetText() : Hub.configText.upgrades_pinTran.GetText();

          // Disabling both first stops a previous selection's enabled state from carrying over.
          upgradeBuyInputListener.SetInteractable(false);
          upgradeTrackInputListener.SetInteractable(false);

          if (upgradePanel.selectedButton.HasRequirement() && Hub.upgradesLogic.GetUpgradeLevel(upgradeSpec) < upgradePanel.selectedButton.level)
          {
            ResourceSet cost = upgradeSpec.GetCost(upgradePanel.selectedButton.level);
            priceBoardPanel.SetResources("", cost, Hub.State.resourceSet, false, true);

            upgradeBuyInputListener.SetInteractable(true);
            upgradeTrackInputListener.SetInteractable(true);
          }
        }

        // The panel transitions in even when nothing is selected, and its contents then stay as
        // they were.
        gameObject.TransitionIn(false, false); 
      }
      else
      {
        gameObject.TransitionOut();

        if (upgradePanel.selectedButton != null) { upgradePanel.selectedButton.SetGamepadImmediate(); }
      }
    }

    public void HidePanel() { Show(false); }
  }
}
