/*
 * Fills a label tooltip and sizes its back panel to the text's preferred size plus 10, with the
 * width capped at 260; e.g. a preferred width of 400 gives 260.
 */
using TMPro;
using UnityEngine;

namespace Game
{
    public class BaseTooltipVisualLabel : BaseTooltipVisual
    {
        [SerializeField] protected TextMeshProUGUI labelText;

        public virtual void FillTooltip(string label)
        {
            labelText.text = label;

            float width = Mathf.Min(250, labelText.preferredWidth) + 10;
            panelBack.sizeDelta = new Vector2(width, panelBack.sizeDelta.y);
            panelBack.sizeDelta = new Vector2(width, labelText.preferredHeight + 10);
        }
    }
}
