/*
 * Gives the rest of the game one entry point for social features backed by a platform component.
 * Awake attaches a Steam platform component to this object, and every public call repeats that
 * setup first, so a failed or destroyed platform is tried again. Each call catches and logs any
 * exception instead of passing it on.
 */
using UnityEngine;

namespace Game
{
    public abstract class BaseSocialManager : BasePersistentSingleton<SocialManager>
    {
        #region Variables

        protected BaseSocialPlatform currentPlatform;

        #endregion

        #region Events

        protected override void Awake()
        {
            base.Awake();
            this.SetCurrentPlatform();
        }

        protected virtual void SetCurrentPlatform()
        {
            try
            {
                // The check uses Unity's null, so a destroyed component counts as missing and a
                // new one is added; otherwise the existing one is kept.
                if (this.currentPlatform == null)
                {
                    this.currentPlatform = this.gameObject.AddComponent<BaseSocialPlatform_Steam>();
                }
            }
            catch (System.Exception e)
            {
                BaseUtility.LogError(e, "Error setting social platform");
            }
        }

        public virtual BaseSocialPlatform GetCurrentPlatform()
        {
            // May return null if adding the component threw, since the error is only logged.
            this.SetCurrentPlatform();
            return this.currentPlatform;
        }

        #endregion

        #region Methods

        public virtual void StartSocials()
        {
            try
            {
                this.SetCurrentPlatform();
                // Guards against setup having failed and left no platform.
                if (this.currentPlatform != null)
                {
                    this.currentPlatform.StartSocials();
                }
            }
            catch (System.Exception e)
            {
                BaseUtility.LogError(e, "Error starting socials");
            }
        }

        public virtual void CheckAchievements()
        {
            try
            {
                this.SetCurrentPlatform();
                if (this.currentPlatform != null)
                {
                    this.currentPlatform.CheckAchievements();
                }
            }
            catch (System.Exception e)
            {
                BaseUtility.LogError(e, "Error checking achievements");
            }
        }

        public virtual void ShowAchievements()
        {
            try
            {
                this.SetCurrentPlatform();
                if (this.currentPlatform != null)
                {
                    this.currentPlatform.ShowAchievements();
                }
            }
            catch (System.Exception e)
            {
                BaseUtility.LogError(e, "Error showing achievements");
            }
        }

        #endregion
    }
}
