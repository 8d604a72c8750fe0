/*
 * Keeps the current UI language code, reads it lazily from save data and writes changes back
 * there. ChangeLanguage stores the new code and then makes every found BaseTranslationLabel
 * refresh its text. In the editor or in developer mode, pressing L switches between EN and ES.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Game
{
    public abstract class BaseLanguageManager : BasePersistentSingleton<LanguageManager>
    {
        #region Events

        protected string language = "EN";
        /// <summary>
        /// False until the first GetTranslationLanguage call reads the saved setting; after that
        /// the cached language field is returned without touching save data.
        /// </summary>
        protected bool languageInitialized = false;

        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;
        
        protected void Update()
        {
            if (Application.isEditor || GHub.configGlobal.developerMode)
            {
                if (BaseInputWrapper.GetKeyDown(Key.L))
                {
                    this.SetNextLanguage();
                }
            }
        }

        public virtual void ChangeLanguage(string l)
        {
            // Skips the save write and label refresh when the language is already active.
            if (GetTranslationLanguage() != l)
            {
                BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetString(GHub.saveSpecs.settings_language, l);
                this.language = l;

                // FindObjectsByType without an include-inactive argument returns only active
                // objects, so inactive labels are not refreshed here.
                foreach (BaseTranslationLabel l2 in FindObjectsByType<BaseTranslationLabel>(FindObjectsSortMode.None))
                {
                    l2.UpdateText();
                }
            }
        }

        public virtual string GetTranslationLanguage()
        {
            if (!this.languageInitialized)
            {
                // A saved setting wins; otherwise the save data's Get is given the system-based
                // default, ES or EN.
                this.language = BasePersistentSingleton<SaveManager>.Instance.GetSaveData().Contains(GHub.saveSpecs.settings_language.Id) ?
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().GetString(GHub.saveSpecs.settings_language) :
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().Get(GHub.saveSpecs.settings_language.Id, GetDefaultLanguage());

                this.languageInitialized = true;
            }

            return this.language;
        }

        protected virtual string GetDefaultLanguage()
        {
            string defaultLanguage;

            if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                defaultLanguage = "ES";
            }
            else
            {
                defaultLanguage = "EN";
            }

            return defaultLanguage;
        }

        public virtual void SetPreviousLanguage()
        {
            string newLanguage;

            // Only EN and ES are handled, so this and SetNextLanguage both toggle: EN gives ES and
            // any other code gives EN.
            if (GetTranslationLanguage() == "EN")
            {
                newLanguage = "ES";
            }
            else
            {
                newLanguage = "EN";
            }

            this.ChangeLanguage(newLanguage);
        }

        public virtual void SetNextLanguage()
        {
            string newLanguage;

            if (GetTranslationLanguage() == "EN")
            {
                newLanguage = "ES";
            }
            else
            {
                newLanguage = "EN";
            }

            this.ChangeLanguage(newLanguage);
        }

        #endregion
    }
}
