/*
 * Steps through a list of InstructionSpec pages one at a time, filling title, description and
 * image, and closes itself after the last page. Each new page locks the continue button for two
 * seconds, counted in unscaled time. Update counts that delay down each frame, and PressNext only
 * advances once the button is interactable again.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class InstructionsPanel : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI instructionsTitle;
        [SerializeField] private TextMeshProUGUI instructionsDesctiption;
        [SerializeField] private Image instructionsImage;
        [SerializeField] private InputListener continueButton;
        private List<InstructionSpec> instructionSpecs;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        /// <summary>
        /// Index of the page on screen; it is reset to 0 on each Show(true).
        /// </summary>
        private int n;
        private float waitToContinue;
        public void Show(bool show, List<InstructionSpec> instructionSpecs)
        {
            if (show)
            {
                this.n = 0;
                this.instructionSpecs = instructionSpecs;
                this.gameObject.TransitionIn();
                this.FillInstructions();

            }
            else
            {
                this.instructionSpecs = null;
                this.gameObject.TransitionOut(true);
            }
        }

        private void Update()
        {
            // Keeps the button disabled on every frame while the delay lasts, then enables it once
            // the delay reaches zero or below.
            if (this.waitToContinue > 0)
            {
                this.waitToContinue -= this.Hub.UnscaledDeltaTime;
                this.continueButton.SetInteractable(false);
            }
            else
            {
                this.continueButton.SetInteractable(true);
            }
        }

        private void FillInstructions()
        {
            // Running past the end or reaching a null entry closes the panel; with two pages, the
            // second PressNext sets n to 2 and closes it.
            if (this.n < this.instructionSpecs.Count && this.instructionSpecs[this.n] != null)
            {
                // Each page restarts the two-second lock so a fast double press can't skip a page.
                this.waitToContinue = 2;
                this.continueButton.SetInteractable(false);
                InstructionSpec spec = this.instructionSpecs[this.n];
                this.instructionsTitle.text = this.Hub.textLogic.FillHelpText(spec.titleTran.GetText());
                this.instructionsDesctiption.text  = this.Hub.textLogic.FillHelpText(spec.descriptionTran.GetText());
                this.instructionsImage.sprite = spec.image;
            }
            else
            { 
                this.Show(false, null);
            }
        }
        
        public void PressNext()
        {
            if(this.continueButton.IsInteractable())
            {
                this.n++;
                this.FillInstructions();
            }
        }
    }
}
