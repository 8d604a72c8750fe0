/*
 * Editor asset holding a list of colours picked by index, with indexes past the end reusing the
 * last entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    [CreateAssetMenu(fileName = "BaseUIValue_Color", menuName = "UI/Value/BaseColor")]
    public class BaseUIValue_Color : ScriptableObject
    {
        #region Variables

        [SerializeField] protected List<Color> colors;
        
        #endregion

        #region Methods

        /// <summary>
        /// Nullable so a null or empty list can return null; n must not be negative, since a
        /// negative value passes the first test and the list indexer throws.
        /// </summary>
        public virtual Color? Get(int n)
        {
            if (colors != null)
            {
                if (n < colors.Count)
                {
                    return colors[n];
                }
                else if (colors.Count > 0)
                {
                    return colors[colors.Count - 1];
                }
            }

            return null;
        }

        #endregion
    }
}
