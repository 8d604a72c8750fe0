/*
 * Base for item assets: a localized label and description, an icon and an optional resource link
 * whose level fills the {lvl} placeholder.
 */
using UnityEngine;

namespace Game
{
    public abstract class ItemSpec : BaseSpec
    {
        #region Fields

        // Serialized

        [Header("Item")]
        public Translation labelTran;
        public Translation descriptionTran;
        public Sprite icon;
        public ResourceSpec resourceSpec;

        #endregion

        #region Methods

        // Getters

        public virtual string GetLabel()
        {
            // With a linked resource of level 2, "Tier {lvl}" becomes "Tier 2"; without a link the
            // text comes back with the placeholder left in.
            if (resourceSpec != null)
            {
                return labelTran.GetText().Replace("{lvl}", resourceSpec.level.ToString());
            }

            return labelTran.GetText();
        }

        /// <summary>
        /// The full flag is unused here; the subclasses use it to choose between a stat listing and
        /// this text.
        /// </summary>
        public virtual string GetDescription(bool full)
        {
            if (resourceSpec != null)
            {
                return descriptionTran.GetText().Replace("{lvl}", resourceSpec.level.ToString());
            }

            return descriptionTran.GetText();
        }

        #endregion
    }
}
