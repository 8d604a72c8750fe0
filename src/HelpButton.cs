/*
 * Is one entry in the help panel's list. Press asks the panel to select this button's spec.
 * UpdateSelected refreshes the icon and title from the spec, and shows the highlight only when the
 * passed spec is this button's own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class HelpButton : MonoBehaviour
    {
        public HelpSpec helpSpec;

        [SerializeField]
        HelpPanel helpPanel;
        [SerializeField]
        Image selectedImage;
        [SerializeField]
        Image iconImage;
        [SerializeField]
        TextMeshProUGUI titleText;
        [SerializeField]
        InputListener inputListener;

        public void UpdateSelected(HelpSpec selected)
        {
            iconImage.sprite = helpSpec.icon;
            titleText.text = helpSpec.titleTran.GetText();

            // Compares specs by reference, so passing null clears the highlight.
            selectedImage.gameObject.SetActive(selected == helpSpec);
        }

        public void Press()
        {
            helpPanel.SelectButton(helpSpec);
        }

        /// <summary>
        /// Forwards to the input listener.
        /// </summary>
        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }
    }
}
