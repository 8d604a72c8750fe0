/*
 * Save spec asset whose float default GetFloat stores and returns when its Id has no saved value
 * yet.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "BaseSaveFloatSpec", menuName = "Spec/Global/Data/SaveData/BaseFloat")]
    public class BaseSaveFloatSpec : BaseSaveSpec
    {
        [SerializeField]
        private float defaultValue;
        public float DefaultValue { get { return defaultValue; } }

        public override string GetDefaultValueString()
        {
            return defaultValue.ToString();
        }
    }
}
