/*
 * Editor asset holding a list of sprites picked by index for the image formatter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenuAttribute(fileName = "BaseUIValue_Sprite", menuName = "UI/Value/BaseSprite")]
    public class BaseUIValue_Sprite : ScriptableObject
    {
        #region Variables

        [SerializeField] protected List<Sprite> sprites;
        
        #endregion

        #region Methods

        /// <summary>
        /// Returns the nth sprite, falling back to the last one for larger n and to null when the
        /// list is null or empty; a negative n throws from the list indexer.
        /// </summary>
        public virtual Sprite Get(int n)
        {
            if (sprites != null)
            {
                if (n < sprites.Count)
                {
                    return sprites[n];
                }
                else if (sprites.Count > 0)
                {
                    return sprites[sprites.Count - 1];
                }
            }

            return null;
        }

        #endregion
    }
}
