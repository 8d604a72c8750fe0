/*
 * Shows the result screen at the end of an expedition. Show chooses the title, side sprites and
 * sound by outcome, and lists only the resources kept afterwards. PressContinue either opens the
 * postcard or ends the expedition.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ExpeditionSummaryPanel : MonoBehaviour
    {
        [SerializeField]
        ExpeditionPanel expeditionPanel;

        [SerializeField]
        ResourceBoardPanel boardPanel;
        [SerializeField]
        TextMeshProUGUI titleText;
        [SerializeField]
        Image sideImage1;
        [SerializeField]
        Image sideImage2;
        [SerializeField]
        Sprite victory1Sprite;
        [SerializeField]
        Sprite victory2Sprite;
        [SerializeField]
        Sprite defeat1Sprite;
        [SerializeField]
        Sprite defeat2Sprite;

        [SerializeField]
        BaseAudioElement victorySound;
        [SerializeField]
        BaseAudioElement defeatSound;

        /// <summary>
        /// Remembered from Show, because PressContinue needs the outcome later.
        /// </summary>
        private bool victory;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Show(bool show, bool victory, ResourceSet finalReward)
        {
            if (show)
            {
                this.victory = victory;
                if (victory)
                {
                    titleText.text = Hub.configText.expedition_summaryExpeditionVictoryTran.GetText();
                    sideImage1.sprite = victory1Sprite;
                    sideImage2.sprite = victory2Sprite;
                    Hub.audioLogic.PlaySoundOnUI(victorySound);
                }
                else
                {
                    titleText.text = Hub.configText.expedition_summaryExpeditionDefeatTran.GetText();
                    sideImage1.sprite = defeat1Sprite;
                    sideImage2.sprite = defeat2Sprite;
                    Hub.audioLogic.PlaySoundOnUI(defeatSound);
                }

                // Applies the same filter as the end panel: only keepAfterExpedition resources
                // with a positive quantity are listed.
                ResourceSet newFinal = new ResourceSet();
                foreach (ResourceSetElement element in finalReward.GetAll())
                {
                    if (element.ResourceSpec.keepAfterExpedition && element.Quantity > 0)
                    {
                        newFinal.Add(element.ResourceSpec, element.Quantity);
                    }
                }
                boardPanel.SetResources(Hub.configText.expedition_summaryBoardLabelTran.GetText(), newFinal);

                gameObject.TransitionIn();
            }
            else
            {
                gameObject.TransitionOut();
            }
        }

        public void PressContinue()
        {
            // The postcard appears only on a victory when the expedition has not been completed at
            // any size. This check runs before EndExpedition records completion, so a first win
            // shows the postcard, whose continue button then ends the expedition; later wins end
            // it directly.
            if (victory && !expeditionPanel.expedition.IsCompletedAny())
            {
                expeditionPanel.ShowPostcardPanel();
            }
            else
            {
                expeditionPanel.EndExpedition();
            }
            // Hides after the branch; null is fine, because the hide branch reads neither victory
            // nor finalReward.
            Show(false, false, null);
        }
    }
}
