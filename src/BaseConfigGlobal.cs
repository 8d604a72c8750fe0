/*
 * Editor asset of global switches: platform overrides, the scaleDownAndroid gate for the device
 * manager's resolution change, and developer and demo flags; developerMode is also flipped at
 * runtime by a Ctrl+K hold.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "BaseConfigGlobal", menuName = "Config/Global/BaseGlobal")]
    public class BaseConfigGlobal : ScriptableObject
    {
        [Header("Force Platformas")]
        public bool forceMobile;
        public bool forceAndroid;
        public bool forceIOS;
        public bool forceSwitch;
        public bool forcePC;

        [Header("Resolucion")]
        public bool scaleDownAndroid;

        [Header("Developer Tools")]
        public bool developerMode;
        public bool demoMode;
    }
}
