using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Shows lives as a fixed row of images. The first CurrentLives images get the active sprite
    /// and the rest get the inactive one.
    /// </summary>
    public class BaseLivesCounterUI : MonoBehaviour
    {


        public Sprite activeLife;
        public Sprite inactiveLife;
        public List<Image> lifeImages;

        /// <summary>
        /// Setting CurrentLives refreshes the images at once. The value is not clamped: a negative
        /// value shows all lives inactive, and a value above the image count shows all of them
        /// active.
        /// </summary>
        protected int _currentLives = 3;
        public int CurrentLives
        {
            get
            {
                return _currentLives;
            }
            set
            {
                _currentLives = value;
                UpdateLives();
            }
        }

        protected virtual void Start()
        {
            // Start repaints so the initial value shows even if the setter was never called.
            UpdateLives();
        }

        protected virtual void UpdateLives()
        {
            for (int i = 0; i < lifeImages.Count; i++)
            {
                lifeImages[i].sprite = i < CurrentLives ? activeLife : inactiveLife;
            }
        }

    }
}
