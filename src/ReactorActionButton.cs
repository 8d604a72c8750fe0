/*
 * Cannon button shown over a friendly reactor. Reactor.UpdateSprite feeds it the charge fraction
 * on each repaint, and pressing it calls Reactor.Shoot, which does nothing until rechargeTime
 * reaches 0.
 */
namespace Game {
    
    using UnityEngine;
    using UnityEngine.UI;
    
    public class ReactorActionButton : MonoBehaviour, IBaseTooltipFiller {
        
        [SerializeField] private Reactor reactor = null;
        [SerializeField] private InputListener inputListener = null;
        [SerializeField] private GameObject readyGroup = null;
        [SerializeField] private GameObject chargingGroup = null;
        [SerializeField] private Transform fillMask = null;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        
        /// <summary>
        /// Taps count only while the reactor's cave is selected. A progress of 1 or more shows the
        /// ready group; anything less shows the charging group, with the fill mask scaled to that
        /// fraction.
        /// </summary>
        public void ShowActionButton(float progress) {
            inputListener.SetInteractable(Hub.cavesLogic.selectedCave == reactor.cave);

            if (progress >= 1) {
                chargingGroup.SetActive(false);
                readyGroup.SetActive(true);
            } else {
                fillMask.SetLocalScaleY(progress);
                chargingGroup.SetActive(true);
                readyGroup.SetActive(false);
            }
        }
        
        public void Press() {
            reactor.Shoot();
        }

        public bool ShouldShowTooltip() {
            return true;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual) {
            BaseTooltipVisualLabel tooltipVisualLabel = ((BaseTooltipVisualLabel) tooltipVisual);
            string text = Hub.configText.structures_shootCannon.GetText();
            // Remaining time rounds up, so 2.1 shows as 3. The missing-materials line appears when
            // no fuel is burning, since charging then stands still.
            if (reactor.rechargeTime > 0f) {
                text = text + "\n" + Hub.configText.structures_charging.GetText() + " " + Mathf.CeilToInt(reactor.rechargeTime);
                if (!reactor.consuming) {
                    text = text + "\n" + Hub.configText.resource_materialsMissingTran.GetText();
                }
            } else {
                text = text + "\n" + Hub.configText.structures_ready.GetText();
            }
            tooltipVisualLabel.FillTooltip(text);
        }
    }
}
