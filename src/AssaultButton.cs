/*
 * One option button on the assault panel. When the panel accepts its spec, it shows the icon, a
 * lock while the option is locked, and how much of the spec's resource is currently available.
 * Presses go to the panel's SelectOption. The tooltip gives the option's name in bold and, when
 * the spec has a resource, adds that resource's production text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
    public class AssaultButton : MonoBehaviour, IBaseTooltipFiller {
        public AssaultSpec assaultSpec;

        [SerializeField] private AssaultPanel assaultPanel;

        [SerializeField] private Image selectedImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private Image lockImage;
        [SerializeField] private TextMeshProUGUI availableText;
        [SerializeField] private InputListener inputListener;

        private LevelHub Hub => LevelHub.Instance;

        public void UpdateButton(AssaultSpec selectedSpec, ResourceSet currentAvailable) {
            if (assaultPanel.CanOptionBeOnPanel(assaultSpec)) {
                iconImage.sprite = assaultSpec.icon;
                lockImage.gameObject.SetActive(!assaultPanel.IsOptionUnlocked(assaultSpec));
                // currentAvailable must be non-null. The number shown is its quantity of this
                // spec's resource.
                availableText.text = currentAvailable.GetQuantity(assaultSpec.resourceSpec).ToString();
                if (assaultSpec == selectedSpec) {
                    selectedImage.gameObject.SetActive(true);
                    // The selection highlight is tinted by the caves' production state for this
                    // resource, the same value the tooltip reports.
                    var productionValue = Hub.cavesLogic.IsProducingResource(assaultSpec.resourceSpec);
                    selectedImage.color = Hub.configUI.colorParams.GetMarkerColor(productionValue);
                }
                else {
                    selectedImage.gameObject.SetActive(false);
                }
            }
            else {
                // Rejected specs hide the whole button.
                gameObject.SetActive(false);
            }
        }

        public void Press() {
            assaultPanel.SelectOption(assaultSpec);
        }

        public void SetGamepadImmediate() {
            inputListener.SetGamepadImmediate();
        }

        public bool ShouldShowTooltip() {
            return assaultSpec != null;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual) {
            var tooltip = (BaseTooltipVisualLabel)tooltipVisual;
            var labelText = "<b>" + assaultSpec.labelTran.GetText() + "</b>";
            if (assaultSpec != null && assaultSpec.resourceSpec) {
                var productionValue = Hub.cavesLogic.IsProducingResource(assaultSpec.resourceSpec);
                var resourceProducingText = Hub.textLogic.GetResourceProducingText(assaultSpec.resourceSpec, true, productionValue);
                // The production line is added only when the text logic returns a non-empty
                // string.
                if (resourceProducingText.Length > 0) {
                    labelText = $"{labelText}\n{resourceProducingText}";
                }
            }

            tooltip.FillTooltip(labelText);
        }
    }
}
