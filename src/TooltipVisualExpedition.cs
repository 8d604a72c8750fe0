/*
 * Tooltip for an expedition showing a label plus completion or lock images for its short, medium
 * and long tiers; pressing it forwards to the expedition and closes the tooltip.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Game
{
    public class TooltipVisualExpedition : BaseTooltipVisual
    {
        //Serializable
        [SerializeField]
        private TextMeshProUGUI labelText;
        [SerializeField]
        private Image shortImageCompleted;

        [SerializeField]
        private Image mediumImageCompleted;
        [SerializeField]
        private Image mediumImageLocked;

        [SerializeField]
        private Image longImageCompleted;
        [SerializeField]
        private Image longImageLocked;

        //Private
        private Expedition expedition;
        private LevelHub Hub
        {
            get
            {
                return BaseSingleton<LevelHub>.Instance;
            }
        }

        //Public
        public void FillTooltip(Expedition expedition)
        {
            this.expedition = expedition;
            // The label comes from the expedition panel translation on every fill.
            labelText.text = Hub.configText.panels_expeditionTran.GetText();
            shortImageCompleted.gameObject.SetActive(expedition.shortCompleted);
            mediumImageCompleted.gameObject.SetActive(expedition.mediumCompleted);
            // Medium shows as locked until short is completed, and long until medium is. For
            // example, with only short done, medium is unlocked but not completed and long is
            // still locked.
            mediumImageLocked.gameObject.SetActive(!expedition.shortCompleted);
            longImageCompleted.gameObject.SetActive(expedition.longCompleted);
            longImageLocked.gameObject.SetActive(!expedition.mediumCompleted);
        }

        //Receivers
        public void Press()
        {
            // Uses the expedition stored by the last FillTooltip.
            expedition.Press();
            StopTooltip();
        }
    }
}
