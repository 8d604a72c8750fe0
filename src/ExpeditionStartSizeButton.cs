/*
 * A button for one expedition size. It forwards presses to the start group panel unless locked,
 * and the panel sets its selected, completed and locked marks on every update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    
    public class ExpeditionStartSizeButton : MonoBehaviour
    {

        #region Serialized

        [SerializeField]
        private ExpeditionStartGroupPanel startGroup = default;

        /// <summary>
        /// Size passed to SelectSize; the value set in the inspector replaces this default.
        /// </summary>
        [SerializeField]
        private ExpeditionSize expeditionSize = ExpeditionSize.MEDIUM;

        [SerializeField]
        private Image selectedImage = default;

        [SerializeField]
        private Image completedImage = default;

        [SerializeField]
        private Image lockedImage = default;

        [SerializeField]
        private InputListener inputListener = default;
        #endregion

        #region Public

        public void Show(bool selected, bool completed, bool locked)
        {
            // Cached so Press can ignore input while locked; it stays false until Show is first
            // called.
            this.locked = locked;
            
            selectedImage.gameObject.SetActive(selected);
            completedImage.gameObject.SetActive(completed);
            lockedImage.gameObject.SetActive(locked);
        }

        public void Press()
        {
            if (!locked)
                startGroup.SelectSize(expeditionSize);
        }

        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }

        #endregion

        #region Private

        private bool locked;

        #endregion
    }
}
