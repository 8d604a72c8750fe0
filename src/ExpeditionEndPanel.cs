/*
 * Shows a confirmation panel for leaving an expedition. It lists the carried resources that will
 * remain afterwards. Confirming opens the parent panel's summary as a defeat and hides this panel;
 * declining only hides it.
 */
using UnityEngine;

namespace Game
{
    public class ExpeditionEndPanel : MonoBehaviour
    {
        [SerializeField]
        ExpeditionPanel expeditionPanel;

        [SerializeField]
        ResourceBoardPanel boardPanel;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Show(bool show, ResourceSet finalReward)
        {
            if (show)
            {
                // Copies only resources flagged keepAfterExpedition that have a positive quantity.
                // For example, a set with 3 of a kept resource and 0 of another shows just the 3.
                ResourceSet newFinal = new ResourceSet();
                foreach (ResourceSetElement element in finalReward.GetAll())
                {
                    if (element.ResourceSpec.keepAfterExpedition && element.Quantity > 0)
                    {
                        newFinal.Add(element.ResourceSpec, element.Quantity);
                    }
                }
                boardPanel.SetResources(Hub.configText.expedition_endBoardLabelTran.GetText(), newFinal);

                gameObject.TransitionIn();
            }
            else
            {
                gameObject.TransitionOut();
            }
        }

        public void PressYes()
        {
            expeditionPanel.ShowSummaryPanel(false);
            // Passing null is fine here, because the hide branch never reads finalReward.
            Show(false, null);
        }

        public void PressNo()
        {
            HidePanel();
        }

        public void HidePanel()
        {
            Show(false, null);
        }
    }
}
