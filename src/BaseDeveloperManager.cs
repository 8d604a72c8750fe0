/*
 * Lets a developer toggle developerMode on the shared global config at runtime by holding either
 * Ctrl key together with K for more than three seconds.
 */
using UnityEngine;

namespace Game
{
    public abstract class BaseDeveloperManager : BasePersistentSingleton<DeveloperManager>
    {
        #region Variables

        /// <summary>
        /// Seconds the Ctrl+K chord has been held; reset to zero when either key is released and
        /// after each toggle, so toggling back needs a new full hold.
        /// </summary>
        protected float cheatTime = 0;

        #endregion

        #region Events

        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        protected void Update()
        {
            if (BaseInputWrapper.GetKey(UnityEngine.InputSystem.Key.LeftCtrl) || BaseInputWrapper.GetKey(UnityEngine.InputSystem.Key.RightCtrl))
            {
                if (BaseInputWrapper.GetKey(UnityEngine.InputSystem.Key.K))
                {
                    // Unscaled time keeps the hold counting even while the time scale is zero.
                    cheatTime += Time.unscaledDeltaTime;
                    if (cheatTime > 3.0f)
                    {
                        GHub.configGlobal.developerMode = !GHub.configGlobal.developerMode;
                        cheatTime = 0.0f;
                    }
                }
                else
                {
                    cheatTime = 0.0f;
                }
            }
            else
            {
                cheatTime = 0.0f;
            }
        }

        #endregion
    }
}
