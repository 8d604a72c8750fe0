/*
 * Save spec asset whose bool default GetBool stores and returns when its Id has no saved value
 * yet.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "BaseSaveBoolSpec", menuName = "Spec/Global/Data/SaveData/BaseBool")]
    public class BaseSaveBoolSpec : BaseSaveSpec
    {
        [SerializeField]
        private bool defaultValue;
        public bool DefaultValue { get { return defaultValue; } }

        public override string GetDefaultValueString()
        {
            return defaultValue.ToString();
        }
    }
}
