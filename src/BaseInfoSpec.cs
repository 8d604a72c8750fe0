/*
 * Base spec that adds an icon plus translated label and description; the getters are virtual so
 * subclasses can change them, and a missing translation gives an empty string rather than null.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class BaseInfoSpec : BaseSpec
    {
        #region Variables

        public Sprite icon;
        public BaseTranslation labelTran;
        public BaseTranslation descriptionTran;

        #endregion

        #region Methods Getters

        public virtual Sprite GetIcon()
        {
            return this.icon;
        }

        public virtual string GetLabel()
        {
            return this.labelTran != null ? this.labelTran.GetText() : "";
        }

        public virtual string GetDescription()
        {
            return this.descriptionTran != null ? this.descriptionTran.GetText() : "";
        }

        #endregion
    }
}
