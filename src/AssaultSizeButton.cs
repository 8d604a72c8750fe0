/*
 * Button for one unit size on the assault panel. It stays hidden until a configured upgrade
 * reaches the required level. When shown, it reads the unit name and its price in the current
 * element's resource, or a research prompt if the element is locked. Pressing forwards the unit to
 * the panel's SelectSize, and the tooltip shows the unit's label and description.
 */
using TMPro;
using UnityEngine;

namespace Game {
  public class AssaultSizeButton : MonoBehaviour, IBaseTooltipFiller {

    private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

    public UnitSpec unitSpec;

    [SerializeField] private AssaultPanel assaultPanel;
    [SerializeField] private TextMeshProUGUI textLabel;
    [SerializeField] private UpgradeSpec upgradeSpec;
    [SerializeField] private InputListener inputListener;
    [SerializeField] private int upgradeLevel;

    public void UpdateButton(AssaultSpec assaultSpec) {
      if (Hub.upgradesLogic.GetUpgradeLevel(upgradeSpec) >= upgradeLevel) {
        gameObject.SetActive(true);
        if (assaultPanel.IsOptionUnlocked(assaultSpec)) {
          ResourceSet cost = new ResourceSet();
          cost.Add(assaultSpec.resourceSpec, unitSpec.cost);
          textLabel.text = unitSpec.labelTran.GetText() + "\n<b>" + cost.GetResourceString(false, assaultPanel.GetCurrentAvailable()) + "</b>";
        } else {
          textLabel.text = Hub.configText.panels_researchTran.GetText();
        }
      } else {
        gameObject.SetActive(false);
      }
    }

    public void SetGamepadImmediate() {
      inputListener.SetGamepadImmediate();
    }

    public void Press() {
      assaultPanel.SelectSize(unitSpec);
    }

    public bool ShouldShowTooltip() {
      return unitSpec != null;
    }

    public void FillTooltip(BaseTooltipVisual tooltipVisual) {
      ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip("<b>" + unitSpec.labelTran.GetText() + "</b>\n" + unitSpec.GetDescription());
    }
  }
}
