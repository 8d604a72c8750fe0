/*
 * Fills one help segment from a HelpSegmentSpec: sets its image, joins its translated texts into
 * one rich-text string and sizes its rect to that text. It then places the rect at the given
 * vertical offset and returns the height so HelpPanel can stack the next segment below it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

namespace Game
{
    public class HelpSegment : MonoBehaviour
    {
        [SerializeField]
        private RectTransform rectTransform;
        [SerializeField]
        private Image segmentImage;
        [SerializeField]
        private TextMeshProUGUI segmentText;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        /// <summary>
        /// Returns the height actually applied, which is never below 100.
        /// </summary>
        public float Init(HelpSegmentSpec segmentData, float pos)
        {
            this.segmentImage.sprite = segmentData.image;
            string tmpText = "";
            for (int i = 0; i < segmentData.texts.Count; i++)
            {
                string currText = segmentData.texts[i].format == HelpSegmentTextFormat.TITLE ?
                                    "<b>" + segmentData.texts[i].text.GetText() + "</b>" :
                                    segmentData.texts[i].text.GetText() + " ";
                // A newline follows each entry unless it is the last or the next one is
                // APPENDED_TO_LAST; for example, entries TITLE A, a non-title B and
                // APPENDED_TO_LAST C give "<b>A</b>\nB C ".
                if (i < segmentData.texts.Count - 1 && segmentData.texts[i + 1].format != HelpSegmentTextFormat.APPENDED_TO_LAST)
                {
                    currText += "\n";
                }
                // The replacement runs on this piece only, including any bold tags and newline
                // just added, and only when replaceFind is not blank.
                if(segmentData.texts[i].replaceFind != null && segmentData.texts[i].replaceFind.Trim() != "")
                {
                    currText = currText.Replace(segmentData.texts[i].replaceFind, segmentData.texts[i].replaceReplacement);
                }
                tmpText += currText;
            }
            if (segmentData.additionalText != "") 
            {
                tmpText += '\n' + segmentData.additionalText;
            }
            // The joined text goes through the level's textLogic before display, and its preferred
            // height then drives the rect size.
            this.segmentText.text = this.Hub.textLogic.FillHelpText(tmpText);
            float height = Mathf.Max(this.segmentText.preferredHeight, 100);
            this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, height);
            this.rectTransform.anchoredPosition = new Vector2(0, pos);
            return height;
        }
    }
}
