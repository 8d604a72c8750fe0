using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// HUD panel that creates one shortcut button per cave, in the order caves are added, and
    /// routes numbered shortcuts to them.
    /// </summary>
    public class ShortcutsPanel : MonoBehaviour
    {
        [SerializeField] private GameObject shortcutButtonPrefab = default;

        /// <summary>
        /// The UI buttons to go to caves
        /// </summary>
        [HideInInspector] public List<ShortcutButton> shortcutButtons = new List<ShortcutButton>();

        public void Show(bool show)
        {
            if (show) this.gameObject.TransitionIn();
            else this.gameObject.TransitionOut(true);
        }

        public void AddShortcut(Cave cave)
        {
            ShortcutButton shortcutButton = Instantiate(this.shortcutButtonPrefab, this.transform).GetComponent<ShortcutButton>();
            shortcutButton.assignedCave = cave;
            shortcutButton.shortcutsPanel = this;
            shortcutButton.iconImage.sprite = cave.caveSpec.shortcutIcon;
            this.shortcutButtons.Add(shortcutButton);

            // The number is taken after adding, so buttons are numbered 1, 2, 3 and so on, in the
            // order they were added.
            shortcutButton.assignedNumber = this.shortcutButtons.Count;
        }

        public void GoToCave(int n)
        {
            foreach (ShortcutButton shortcutButton in this.shortcutButtons)
            {
                // Every button carrying number n is selected. An n with no matching button does
                // nothing.
                if (shortcutButton.assignedNumber == n) shortcutButton.Select();
            }
        }

        public ShortcutButton GetCaveShortcut(Cave cave)
        {
            foreach (ShortcutButton shortcutButton in this.shortcutButtons)
            {
                // Returns the first button assigned to the cave, or null if the cave has no
                // shortcut.
                if (shortcutButton.assignedCave == cave) return shortcutButton;
            }
            return null;
        }
    }
}
