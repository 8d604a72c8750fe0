/*
 * Save spec asset whose int default, zero unless set in the asset, GetInt stores when its Id has
 * no value.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "BaseSaveIntSpec", menuName = "Spec/Global/Data/SaveData/BaseInt")]
    public class BaseSaveIntSpec : BaseSaveSpec
    {
        [SerializeField]
        private int defaultValue;
        public int DefaultValue { get { return defaultValue; } }

        public override string GetDefaultValueString()
        {
            return defaultValue.ToString();
        }
    }
}
