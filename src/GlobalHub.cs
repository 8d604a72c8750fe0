/*
 * Global hub that re-exposes its base config and spec fields as the game's own subclasses, and
 * adds debug flag tags to the developer info string.
 */
using UnityEngine;

namespace Game
{
    public class GlobalHub : BaseGlobalHub
    {
        //Getters
        public new ConfigInput ConfigInput { get { return (ConfigInput)configInput; } }
        /// <summary>
        /// Each getter casts the base field, so an assigned asset of another type throws
        /// InvalidCastException.
        /// </summary>
        public new ConfigGlobal ConfigGlobal { get { return (ConfigGlobal)configGlobal; } }
        public new SaveSpecs SaveSpecs { get { return (SaveSpecs)saveSpecs; } }
        public new AchievementSpecs AchievementSpecs { get { return (AchievementSpecs)achievementSpecs; } }

        //Main Methods 
        public override string GetDeveloperInfo()
        {
            // Tags are appended only in developer mode and in a fixed order. For example, with
            // loadMatch and unlockAllPostcards on, the base text is followed by D_LM D_UAP.
            string debugInfo = base.GetDeveloperInfo();
            if (ConfigGlobal.developerMode)
            {
                if (ConfigGlobal.loadMatch)
                {
                    debugInfo += " D_LM";
                }
                if (ConfigGlobal.unlockAllWorlds)
                {
                    debugInfo += " D_UAW";
                }
                if (ConfigGlobal.unlockAllPostcards)
                {
                    debugInfo += " D_UAP";
                }
            }
            return debugInfo;
        }
    }
}
