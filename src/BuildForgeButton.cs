/*
 * Drives one option button of a forge build panel. The panel decides whether the option may appear
 * and whether it is unlocked. The button mirrors that state each time ShowSelected runs, forwards
 * presses to the panel and supplies the option's label as tooltip text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
    public class BuildForgeButton : MonoBehaviour, IBaseTooltipFiller {
        public StructureSpec structureSpec;

        [SerializeField] private BuildForgePanel buildForgePanel;
        [SerializeField] private Image selectedImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private Image lockImage;

        /// <summary>
        /// Hides the whole button when the panel rejects the option. Otherwise it shows the lock
        /// overlay for locked options, and the selection frame only when this spec is the one
        /// passed in.
        /// </summary>
        public void ShowSelected(StructureSpec selectedSpec) {
            if(buildForgePanel.CanOptionBeOnPanel(structureSpec)) {
                gameObject.SetActive(true);
                lockImage.gameObject.SetActive(!buildForgePanel.IsOptionUnlocked(structureSpec));
                iconImage.sprite = structureSpec.icon;
                selectedImage.gameObject.SetActive((structureSpec == selectedSpec));
            } else {
                gameObject.SetActive(false);
            }
        }

        public void Press(bool doubleClick) {
            buildForgePanel.SelectOption(structureSpec, doubleClick);
        }

        public bool ShouldShowTooltip() {
            return structureSpec != null;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual) {
            BaseTooltipVisualLabel tooltipVisualLabel = (BaseTooltipVisualLabel)tooltipVisual;

            tooltipVisualLabel.FillTooltip(structureSpec.labelTran.GetText());
        }
    }
}
