/*
 * Holds the game's shared configuration, spec and input-logic references, and answers platform and
 * input-device questions from them. Each platform flag is true either on the matching Unity
 * runtime platform or when the matching force flag in configGlobal is set, so one build can be
 * made to act as another platform. Input-device flags read the current device from the
 * DeviceManager singleton on every access. On Start the wrapper rect is resized once, using the
 * phone and Switch flags. GetDeveloperInfo turns the same flags into a short diagnostic string.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public abstract class BaseGlobalHub : BaseSingleton<GlobalHub>
    {
        [Header("Configs")]
        public BaseConfigGlobal configGlobal;
        public BaseConfigInput configInput;

        [Header("Specs")]
        public BaseSaveSpecs saveSpecs;
        public BaseAchievementSpecs achievementSpecs;

        [Header("Logics")]
        public BaseInputLogic inputLogic;

        [Header("Wrapper")]
        [SerializeField]
        protected GameObject canvas;
        [SerializeField]
        protected RectTransform wrapperRect;

        /// <summary>
        /// Hidden from the inspector and only read here, by GetDeveloperInfo, as its St_ y or n
        /// marker.
        /// </summary>
        [HideInInspector]
        public bool connectedToSocials;

        /// <summary>
        /// Switch counts as mobile here, as do both phone platforms, so anything gated on IsMobile
        /// applies to them all.
        /// </summary>
        public bool IsMobile { get { return IsPhone || IsSwitch || configGlobal.forceMobile; } } 
        public bool IsAndroid { get { return Application.platform == RuntimePlatform.Android || configGlobal.forceAndroid; } }
        public bool IsIOS { get { return Application.platform == RuntimePlatform.IPhonePlayer || configGlobal.forceIOS; } }
        public bool IsPhone { get { return IsIOS || IsAndroid; } }
        public bool IsSwitch { get { return Application.platform == RuntimePlatform.Switch || configGlobal.forceSwitch; } }
        /// <summary>
        /// Only standalone players count, so running inside the editor reports PC only when forcePC
        /// is set.
        /// </summary>
        public bool IsPC { get { return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.OSXPlayer || configGlobal.forcePC; } }

        /// <summary>
        /// Evaluated on each access, so the result follows whatever device DeviceManager currently
        /// reports.
        /// </summary>
        public bool IsGamepad { get { return BasePersistentSingleton<DeviceManager>.Instance.currentInputDevice == BaseInputDevice.gamepad; } }
        public bool IsMouseKeyboard { get { return BasePersistentSingleton<DeviceManager>.Instance.currentInputDevice == BaseInputDevice.mouseKeyboard; } }
        public bool IsTouch { get { return BasePersistentSingleton<DeviceManager>.Instance.currentInputDevice == BaseInputDevice.touch; } }

        public bool EnableSocials { get { return true; } }

        protected virtual void Start()
        {
            ResizeWrapper();
        }

        public virtual void ResizeWrapper()
        {
            BaseUtility.ResizeWrapper(canvas, wrapperRect, IsPhone, IsSwitch);
        }

        /// <summary>
        /// Flags are appended in a fixed order, each with a leading space. With socials connected,
        /// forcePC and developerMode set on a Windows player, the result is " St_y FPC Dev IsPC".
        /// The Is* entries only appear in developer mode.
        /// </summary>
        public virtual string GetDeveloperInfo()
        {
            string str = "";
            string c = connectedToSocials ? "y" : "n";
            str += " St_" + c;
            if (configGlobal.forceMobile)
            {
                str += " FMobile";
            }
            if (configGlobal.forceAndroid)
            {
                str += " FAndroid";
            }
            if (configGlobal.forceIOS)
            {
                str += " FIOS";
            }
            if (configGlobal.forceSwitch)
            {
                str += " FSwitch";
            }
            if (configGlobal.forcePC)
            {
                str += " FPC";
            }
            if (configGlobal.demoMode)
            {
                str += " Demo";
            }
            if (configGlobal.developerMode)
            {
                str += " Dev";
                if (IsMobile)
                    str += " IsMobile";
                if (IsAndroid)
                    str += " IsAndroid";
                if (IsIOS)
                    str += " IsIOS";
                if (IsPhone)
                    str += " IsPhone";
                if (IsSwitch)
                    str += " IsSwitch";
                if (IsPC)
                    str += " IsPC";
            }
            return str;
        }
    }
}
