/*
 * One option button on the area task panel. It asks the panel whether its spec may appear, then
 * shows the icon, a lock while the spec's upgrade is not unlocked, and a highlight when it matches
 * the panel's selection. Presses are forwarded back to the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
    public class AreaTaskButton : MonoBehaviour, IBaseTooltipFiller {
        public AreaTaskSpec areaTaskSpec;

        [SerializeField] private AreaTaskPanel areaTaskPanel;

        [SerializeField] private Image selectedImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private Image lockImage;
        [SerializeField] private InputListener inputListener;

        public void UpdateButton(AreaTaskSpec selectedSpec) {
            if (areaTaskPanel.CanOptionBeOnPanel(areaTaskSpec)) {
                iconImage.sprite = areaTaskSpec.icon;
                lockImage.gameObject.SetActive(!areaTaskPanel.IsOptionUnlocked(areaTaskSpec));
                selectedImage.gameObject.SetActive(selectedSpec == areaTaskSpec);
            }
            else {
                // Specs the panel rejects, including a null spec, hide the whole button.
                gameObject.SetActive(false);
            }
        }

        public void Press(bool doubleClick) {
            areaTaskPanel.SelectOption(areaTaskSpec, doubleClick);
        }

        public void SetGamepadImmediate() {
            inputListener.SetGamepadImmediate();
        }

        public bool ShouldShowTooltip() {
            return areaTaskSpec != null;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual) {
            // The cast has no check, so the tooltip visual passed in must be a
            // BaseTooltipVisualLabel.
            var tooltip = (BaseTooltipVisualLabel)tooltipVisual;
            tooltip.FillTooltip(areaTaskSpec.labelTran.GetText());
        }
    }
}
