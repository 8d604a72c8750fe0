using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// HUD button for one game speed factor, where 0 means paused. Every frame it highlights itself
    /// when the level's speed matches its factor. Pressing it sets the speed, and pressing pause
    /// while paused restores the last non-zero speed.
    /// </summary>
    public class SpeedButton : MonoBehaviour, IBaseTooltipFiller
    {
        [SerializeField] float speedFactor = 1;
        [SerializeField] private Image selectedImage = default;
        [SerializeField] private GameObject pausedText = default;
        [SerializeField] private GameObject previousSpeedButton = default;
        [SerializeField] private GameObject nextSpeedButton = default;

        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Show(bool show)
        {
            if (show) this.gameObject.TransitionIn();
            else this.gameObject.TransitionOut(true);
        }

        private void Update()
        {
            if (this.Hub.State.speedFactor == this.speedFactor)
            {
                if (this.speedFactor == 0) this.pausedText.SetActive(true);
                else this.pausedText.SetActive(false);
                
                this.selectedImage.gameObject.SetActive(true);
                // The gamepad "previous" arrow is hidden at the slowest speed (0) and the "next"
                // arrow is hidden from 2x upward.
                this.previousSpeedButton.SetActive(this.GHub.IsGamepad && this.speedFactor > 0);
                this.nextSpeedButton.SetActive(this.GHub.IsGamepad && this.speedFactor < 2f);
            }
            else
            {
                this.pausedText.SetActive(false);
                this.selectedImage.gameObject.SetActive(false);
                this.previousSpeedButton.SetActive(false);
                this.nextSpeedButton.SetActive(false);
            }
        }

        public void Press()
        {
            // The pause button acts as a toggle. For example, at 2x pressing pause sets the speed
            // to 0 and keeps lastSpeedFactor at 2, and pressing it again restores 2x.
            if (this.speedFactor == 0 && this.Hub.State.speedFactor == 0) this.Hub.State.speedFactor = this.Hub.State.lastSpeedFactor;
            else
            {
                this.Hub.State.speedFactor = this.speedFactor;
                // Only non-zero speeds are remembered, so unpausing never restores 0.
                if (this.speedFactor > 0) this.Hub.State.lastSpeedFactor = this.speedFactor;
            }
        }

        public bool ShouldShowTooltip() => true;

        /// <summary>
        /// The tooltip shows the translated speed text followed by the factor, for example "...
        /// 2x".
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual) => ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip(this.Hub.configText.hud_speedTran.GetText() + " " + this.speedFactor + "x");
    }
}
