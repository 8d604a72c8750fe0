/*
 * Save spec asset with a text default, empty unless set in the asset; GetString stores it verbatim
 * when the Id is missing.
 */
namespace Game
{
    [UnityEngine.CreateAssetMenu(fileName = "BaseSaveStringSpec", menuName = "Spec/Global/Data/SaveData/BaseString")]
    public class BaseSaveStringSpec : BaseSaveSpec
    {
        [UnityEngine.SerializeField]
        private string defaultValue = "";
        public string DefaultValue { get { return defaultValue; } }

        public override string GetDefaultValueString()
        {
            return defaultValue;
        }
    }
}
