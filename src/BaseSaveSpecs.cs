/*
 * Asset listing save specs, with direct fields for the settings entries so code can reach them
 * without searching the list.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "SaveSpecs", menuName = "Spec/Global/Data/SaveData/BaseList")]
    public class BaseSaveSpecs : BaseSpecList<BaseSaveSpec>
    {
        [Header("Settings")]
        public BaseSaveStringSpec settings_version;
        public BaseSaveStringSpec settings_language;
        public BaseSaveFloatSpec settings_soundVolume;
        public BaseSaveFloatSpec settings_musicVolume;
        public BaseSaveBoolSpec settings_screenFull;
        public BaseSaveBoolSpec settings_skipIntro;
        public BaseSaveBoolSpec settings_confineCursor;
    }
}
