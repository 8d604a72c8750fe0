/*
 * Global config asset adding three debug flags that GlobalHub.GetDeveloperInfo reports in
 * developer mode.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ConfigGlobal", menuName = "Config/Global/Global")]
    public class ConfigGlobal : BaseConfigGlobal
    {
        public bool loadMatch;
        public bool unlockAllWorlds;
        public bool unlockAllPostcards;
    }
}
