/*
 * Editor asset holding a list of TextMeshPro font assets picked by index for the text formatter.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Game
{
    [CreateAssetMenuAttribute(fileName = "BaseUIValue_Font", menuName = "UI/Value/BaseFont")]
    public class BaseUIValue_Font : ScriptableObject
    {
        #region Variables

        [SerializeField] protected List<TMP_FontAsset> fonts;
        
        #endregion

        #region Methods

        /// <summary>
        /// Past the end the last font is reused, so the list can stop at the last style that
        /// changes; a null or empty list gives null, which the formatter takes as keep the current
        /// font.
        /// </summary>
        public virtual TMP_FontAsset Get(int n)
        {
            if (fonts != null)
            {
                if (n < fonts.Count)
                {
                    return fonts[n];
                }
                else if (fonts.Count > 0)
                {
                    return fonts[fonts.Count - 1];
                }
            }

            return null;
        }

        #endregion
    }
}
