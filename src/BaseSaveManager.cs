/*
 * Owns the single save data object and writes it to disk periodically. Awake creates it, so it
 * exists before any Start runs; Start applies the saved music and sound volumes; Update saves
 * about every five seconds of real time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Game
{
    public abstract class BaseSaveManager : BasePersistentSingleton<SaveManager>
    {
        #region Variables

        protected BaseSaveData saveData;
        protected float saveTime = 0;
        #endregion

        #region Events

        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        protected override void Awake()
        {
            base.Awake();
            this.GetSaveData();
        }

        protected void Start()
        {
            BasePersistentSingleton<SoundManager>.Instance.SetMusicVolume(BasePersistentSingleton<SaveManager>.Instance.GetSaveData().GetFloat(GHub.saveSpecs.settings_musicVolume));
            BasePersistentSingleton<SoundManager>.Instance.SetSoundVolume(BasePersistentSingleton<SaveManager>.Instance.GetSaveData().GetFloat(GHub.saveSpecs.settings_soundVolume));
        }

        protected void Update()
        {
            if (this.saveData != null)
            {
                // The frame that saves adds no time, so a save happens on the first frame after
                // more than five unscaled seconds, then the count restarts from zero.
                if (this.saveTime > 5.0f)
                {
                    this.saveTime = 0;
                    this.saveData.SaveToDisk();
                }
                else
                {
                    this.saveTime += Time.unscaledDeltaTime;
                }
            }
        }

        public virtual BaseSaveData GetSaveData()
        {
            if (this.saveData == null)
            {
                // Created lazily with the app version stored, so callers never get null.
                this.saveData = new BaseSaveData();
                this.saveData.SetString(GHub.saveSpecs.settings_version, Application.version);
            }

            return this.saveData;
        }

        #endregion
    }
}
