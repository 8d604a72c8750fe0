/*
 * Shows the postcard earned at the end of an expedition. Show saves the postcard as unlocked,
 * fills in its image and label, and starts the animation; PressContinue ends the expedition
 * through the parent panel and hides this one.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Game
{
    public class ExpeditionPostcardPanel : MonoBehaviour
    {
        [SerializeField]
        ExpeditionPanel expeditionPanel;

        [SerializeField]
        Image postcardImage;
        [SerializeField]
        TextMeshProUGUI postcardLabel;

        [SerializeField]
        Animator animator;

        public void Show(bool show, PostcardSpec postcardSpec)
        {
            if (show)
            {
                // The unlock is saved as soon as the postcard is shown, before the player presses
                // continue.
                BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(postcardSpec.unlockedSpec, true);
                postcardImage.sprite = postcardSpec.image;
                postcardLabel.text = postcardSpec.labelTran.GetText();

                gameObject.TransitionIn();

                animator.SetTrigger("StartAnimation");
            }
            else
            {
                gameObject.TransitionOut();
            }
        }

        public void PressContinue()
        {
            expeditionPanel.EndExpedition();
            // Passing null is fine, because the hide branch never reads postcardSpec.
            Show(false, null);
        }
    }
}
