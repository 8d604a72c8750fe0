/*
 * Editor asset holding a list of BaseRange values chosen by index, used by the text formatter for
 * auto-size limits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenuAttribute(fileName = "BaseUIValue_FloatRange", menuName = "UI/Value/BaseFloatRange")]
    public class BaseUIValue_FloatRange : ScriptableObject
    {
        #region Variables

        [SerializeField] protected List<BaseRange> valueRanges;
        
        #endregion

        #region Methods

        /// <summary>
        /// Returns the entry at n, the last entry when n is past the end, e.g. n = 4 with two
        /// ranges gives the second, and null for a missing or empty list; a negative n throws.
        /// </summary>
        public virtual BaseRange Get(int n)
        {
            if (valueRanges != null)
            {
                if (n < valueRanges.Count)
                {
                    return valueRanges[n];
                }
                else if (valueRanges.Count > 0)
                {
                    return valueRanges[valueRanges.Count - 1];
                }
            }

            return null;
        }

        #endregion
    }
}
