/*
 * Full view of a single postcard, opened from the gallery. Show(true) stores the spec, shows the
 * card's image and label when it is unlocked or a lock image otherwise, sets the arrows and
 * restarts the animation. Next and previous step through the order of Hub.postcardSpecs' list by
 * calling Show again. Show(false) hands gamepad focus back to the gallery thumb of the postcard
 * last shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class PostcardPanel : MonoBehaviour
    {
        [SerializeField] private GalleryPanel galleryPanel;
        
        [SerializeField] private Image postcardImage;
        [SerializeField] private Image lockImage;

        [SerializeField] private TextMeshProUGUI postcardLabel;

        [SerializeField] private Animator animator;

        [SerializeField] private GameObject previousArrow;
        [SerializeField] private GameObject nextArrow;
        
        private PostcardSpec postcardSpec;
        
        private MainMenuHub Hub => MainMenuHub.Instance;
        
        private GlobalHub GHub => GlobalHub.Instance;

        
        public void Show(bool show, PostcardSpec postcardSpec)
        {
            if (show)
            {
                this.postcardSpec = postcardSpec;
                
                //Check if unlocked
                if (GHub.ConfigGlobal.unlockAllPostcards || SaveManager.Instance.GetSaveData().GetBool(postcardSpec.unlockedSpec))
                {
                    lockImage.gameObject.SetActive(false);
                    postcardImage.gameObject.SetActive(true);
                    postcardImage.sprite = postcardSpec.image;
                    postcardLabel.text = postcardSpec.labelTran.GetText();
                }
                else
                {
                    // Locked postcards clear the sprite and label so nothing of the previous card
                    // is left behind.
                    lockImage.gameObject.SetActive(true);
                    postcardImage.gameObject.SetActive(false);
                    postcardImage.sprite = null;
                    postcardLabel.text = "";
                }
                
                ShowArrows();
                gameObject.TransitionIn(false);
                // The trigger fires on every Show(true), arrow steps included, so each card
                // replays the animation.
                animator.SetTrigger("StartAnimation");
            }
            else
            {
                // Focus returns only once, because the spec is cleared after use; a second hide,
                // such as GalleryPanel.HideAll calling Show(false, null), only runs the
                // transition.
                if (this.postcardSpec != null)
                {
                    galleryPanel.SetGamepadImmediate(this.postcardSpec);
                    this.postcardSpec = null;
                }
                
                gameObject.TransitionOut();
            }
        }
        
        
        private void Update()
        {
            if (!gameObject.IsOnTransitionOut() && 
                !gameObject.IsOnTransitionIn() &&
                GHub.inputLogic.ShouldReactToCancel())
            {
                PressBack();
            }
        }

        
        private void ShowArrows()
        {
            previousArrow.SetActive(postcardSpec.canSeePrevious);
            nextArrow.SetActive(postcardSpec.canSeeNext);
        }
        

        public void PressBack()
        {
            SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
            galleryPanel.ShowMain();
        }


        public void PressNext()
        {
            SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
            // canSeeNext is the only guard on index + 1, so it must be set only on specs that have
            // a following entry in the list. canSeePrevious plays the same role for index - 1.
            if (postcardSpec.canSeeNext)
            {
                var list = Hub.postcardSpecs.GetList();
                var index = list.IndexOf(postcardSpec);
                Show(true, list[index + 1]);
            }
        }
        
        
        public void PressPrevious()
        {
            SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
            if (postcardSpec.canSeePrevious)
            {
                var list = Hub.postcardSpecs.GetList();
                var index = list.IndexOf(postcardSpec);
                Show(true, list[index - 1]);
            }
        }
    }
}
