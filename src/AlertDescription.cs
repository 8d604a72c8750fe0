/*
 * Shows a resizable description box: SetText fills the text through Hub.textLogic and fits the box
 * to it, and SetPosition then places the box below or above a pivot, sliding it sideways to keep
 * it on screen. SetPosition reads the size that SetText wrote, so the text must be set first.
 */
using UnityEngine;
using TMPro;

namespace Game
{
    public class AlertDescription : MonoBehaviour
    {
        LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        [SerializeField] RectTransform rectTransform;
        [SerializeField] TextMeshProUGUI descriptionText;
        [SerializeField] RectTransform topPivot;
        [SerializeField] RectTransform bottomPivot;

        /// <summary>
        /// Set by SetPosition to bottomPivot or topPivot; null until the first call.
        /// </summary>
        RectTransform currentPivot = null;

        public string GetText()
        {
            return descriptionText.text;
        }

        public void SetText(string s)
        {
            // The stored text is the filled result, so GetText returns that rather than the raw
            // argument.
            descriptionText.text = Hub.textLogic.FillHelpText(s);

            // Width is capped at 250, plus 10 padding: a preferred width of 400 gives 260, and one
            // of 100 gives 110.
            var w = Mathf.Min(250f , descriptionText.preferredWidth) + 10f;
            rectTransform.sizeDelta = new Vector2(w, rectTransform.sizeDelta.y);
            rectTransform.sizeDelta = new Vector2(w, descriptionText.preferredHeight + 10f);
        }

        public void SetPosition()
        {
            // Uses bottomPivot when a point below it, lower by the box's scaled height plus 30, is
            // still on screen; otherwise uses topPivot.
            currentPivot = BaseUtility.ScreenPosInScreen(new Vector2(bottomPivot.transform.position.x, bottomPivot.transform.position.y - rectTransform.sizeDelta.y * rectTransform.transform.lossyScale.y - 30f)) ? bottomPivot : topPivot;
            rectTransform.anchorMin = currentPivot.anchorMin * 1f;
            rectTransform.anchorMax = currentPivot.anchorMax * 1f;
            rectTransform.pivot = currentPivot.pivot * 1f;

            // Clamp
            var halfW = Mathf.RoundToInt(rectTransform.transform.lossyScale.x * rectTransform.sizeDelta.x / 2);
            // leftInScreen tests the point to the right of the pivot by half the scaled width plus
            // 30, and rightInScreen tests the point to the left of it.
            var leftInScreen = BaseUtility.ScreenPosInScreen(new Vector2(currentPivot.transform.position.x + halfW + 30f, currentPivot.transform.position.y));
            var rightInScreen = BaseUtility.ScreenPosInScreen(new Vector2(currentPivot.transform.position.x - halfW - 30f, currentPivot.transform.position.y));
            if (!leftInScreen || !rightInScreen)
            {
                var checkPos = new Vector2(currentPivot.transform.position.x, currentPivot.transform.position.y);
                var i = 0;
                // Walks outward from the pivot toward the failing side until a point leaves the
                // screen; halfW minus the steps taken is the overlap. For example, halfW 100
                // stopping at i 40 shifts the box 60 back.
                for(i = 0 ; i <= halfW ; i++)
                {
                    checkPos.x = currentPivot.transform.position.x + (!leftInScreen ? i + 30 : -i - 30);
                    if(!BaseUtility.ScreenPosInScreen(checkPos))
                        break;
                }
                var delta = halfW - i;
                rectTransform.transform.position = (Vector2)currentPivot.transform.position + new Vector2(!leftInScreen ? -delta : delta, 0f);
            }
            else
            {
                rectTransform.transform.position = (Vector2)currentPivot.transform.position;
            }
        }
    }
}
