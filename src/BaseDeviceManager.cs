/*
 * Tracks which kind of input the player is using and sets up display settings at startup. Awake
 * picks a default device from the platform, then each Update replaces it with whatever input
 * arrived that frame, so the last device used wins. Start sets the sleep timeout and target frame
 * rate and, on Android with scaleDownAndroid set, may lower the resolution.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    public abstract class BaseDeviceManager : BasePersistentSingleton<DeviceManager>
    {
        #region Variables

        public BaseInputDevice currentInputDevice;
        /// <summary>
        /// Defaults to xbox; gamepad detection, console defaults and keyboard or mouse input change
        /// it, while touch input keeps the last brand.
        /// </summary>
        public BaseInputBrand currentInputBrand = BaseInputBrand.xbox;

        #endregion

        #region Events

        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        protected override void Awake()
        {
            base.Awake();
            this.GetDefaultInputDevice();
        }

        protected virtual void Update()
        {
            this.DetectCurrentInputDevice();
        }

        protected void Start()
        {
            if (!GHub.IsSwitch)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }

            Application.targetFrameRate = GHub.IsMobile ? 30 : 60;

            try
            {
                if (GHub.IsAndroid && GHub.configGlobal.scaleDownAndroid)
                {
                    // Height divided by dpi gives the screen height in inches: above four inches
                    // targets 1080 lines, else 720. For example 1440 px at 500 dpi is 2.88 inches,
                    // so target 720, and a 3200 by 1440 screen becomes round(720 × 3200 / 1440) =
                    // 1600 by 720, keeping the aspect ratio.
                    int targetNormalHeight = Screen.height / Screen.dpi > 4.0f ? 1080 : 720;
                    if (Screen.height > targetNormalHeight)
                    {
                        float res = (float)Screen.width / (float)Screen.height;
                        Screen.SetResolution(Mathf.RoundToInt((float)(targetNormalHeight) * res), targetNormalHeight, true);
                        GHub.ResizeWrapper();
                    }
                }
            }
            catch
            {
                Debug.Log("Error changing resoultions");
            }
        }

        #endregion

        #region Methods

        protected virtual void GetDefaultInputDevice()
        {
            if (GHub.IsPhone)
            {
                this.currentInputDevice = BaseInputDevice.touch;
            }
            else if (GHub.IsSwitch || Application.isConsolePlatform)
            {
                this.currentInputDevice = BaseInputDevice.gamepad;
                this.currentInputBrand = GHub.IsSwitch ? BaseInputBrand.playstation : BaseInputBrand.xbox;
            }
            else
            {
                this.currentInputDevice = BaseInputDevice.mouseKeyboard;
            }
        }

        protected virtual void DetectCurrentInputDevice()
        {
            // Checks run in priority order: a gamepad button beats a new single touch, which beats
            // keys, mouse buttons or mouse movement; with no input at all the previous device
            // stays.
            if (BaseInputWrapper.GetGamepadAnyButtonDown())
            {
                this.currentInputDevice = BaseInputDevice.gamepad;
                this.currentInputBrand = DetectCurrentGamepadBrand();
            }
            else if (BaseInputWrapper.GetTouchCount() == 1 && BaseInputWrapper.GetTouch(0).phase == BaseTouchPhase.began)
            {
                this.currentInputDevice = BaseInputDevice.touch;
            }
            else if (BaseInputWrapper.GetAnyKeyDown() || BaseInputWrapper.GetAnyMouseButtonDown() || BaseInputWrapper.GetMousePositionDelta().magnitude > 0)
            {
                this.currentInputDevice = BaseInputDevice.mouseKeyboard;
                this.currentInputBrand = BaseInputBrand.pc;
            }
        }

        protected virtual BaseInputBrand DetectCurrentGamepadBrand()
        {
            return BaseInputBrand.xbox;
        }

        #endregion
    }
}
