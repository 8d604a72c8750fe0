/*
 * Lets the player pick one battle speed through the conflict panel, and shows each frame whether
 * this button's speed is the one in use. When it is, the button lights its selected image and, on
 * gamepad only, shows arrows toward the neighbouring speeds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ExpeditionBattleSpeedButton : MonoBehaviour
    {
        [SerializeField] private ExpeditionConflictPanel expeditionGroupPanel;
        [SerializeField] private Image selectedImage;
        [SerializeField] private float speedFactor = 1f;
        [SerializeField] private GameObject previousSpeedButton;
        [SerializeField] private GameObject nextSpeedButton;

        GlobalHub GHub => GlobalHub.Instance;
        LevelHub Hub => LevelHub.Instance;

        void Update()
        {
            // Exact float equality, so the button lights only when the level's factor matches this
            // button's value exactly.
            if (this.speedFactor == Hub.BattleSpeedFactor)
            {
                selectedImage.gameObject.SetActive(true);
                // The previous arrow hides at speed 0 and the next arrow hides at 3 or above, so
                // the arrows stop at the ends of the range.
                previousSpeedButton.SetActive(GHub.IsGamepad && speedFactor > 0);
                nextSpeedButton.SetActive(GHub.IsGamepad && speedFactor < 3);
            }
            else
            {
                selectedImage.gameObject.SetActive(false);
                previousSpeedButton.SetActive(false);
                nextSpeedButton.SetActive(false);
            }
        }

        public void Press()
        {
            this.expeditionGroupPanel.ChangeSpeed(this.speedFactor);
        }

        public bool ShouldShowTooltip()
        {
            return true;
        }

        /// <summary>
        /// Assumes the tooltip visual is a label; a speedFactor of 2 produces the localized speed
        /// text followed by " 2x".
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip(Hub.configText.hud_speedTran.GetText() + " " + this.speedFactor.ToString() + "x");
        }
    }
}
