/*
 * Opens the help panel for the assigned help spec when pressed.
 */
using UnityEngine;

namespace Game {
    public class ViewHelpButton : MonoBehaviour{
        [SerializeField] private HelpSpec helpSpec;
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        public void Press() {
            Hub.uiLogic.ShowHelpPanel(helpSpec);
        }
    }
}
