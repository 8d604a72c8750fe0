/*
 * Recipe asset for a forge: its result resources, an optional required inventory item, and
 * translated UI text whose {lvl} placeholder is filled from the first result's level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ForgeSpec", menuName = "Spec/Level/Structures/Forges/Single")]
    public class ForgeSpec : BaseSpec
    {
        [Header("Structure")]
        public StructureSpec structureSpec;

        [Header("Spec")]
        public List<ResourceSpec> resourceSpecs;
        public UpgradeSpec upgradeSpec;
        public ResourceSpec required;

        [Header("UI")]
        public Translation labelTran;
        public Translation descriptionTran;
        public Sprite icon;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public virtual string GetLabel()
        {
            return resourceSpecs.Count > 0 ? labelTran.GetText().Replace("{lvl}", resourceSpecs[0].level.ToString()) : labelTran.GetText();
        }

        /// <summary>
        /// Adds a production time line when the first result's produceTime is nonzero, and a line
        /// showing one of the required item's emoji when an item is required. Trim drops the
        /// trailing newline when neither line is added. With no results, the raw description is
        /// returned.
        /// </summary>
        public virtual string GetDescription()
        {
            if (resourceSpecs.Count > 0)
            {
                string text = descriptionTran.GetText().Replace("{lvl}", resourceSpecs[0].level.ToString()) + "\n";

                if (resourceSpecs[0].produceTime != 0)
                {
                    text += "\n<b>" + Hub.configText.stats_productionTimeTran.GetText() + ": " + resourceSpecs[0].produceTime + "</b>";
                }
                if (required != null)
                {
                    text += "\n<b>" + Hub.configText.resource_requiresTran.GetText() + ": 1" + Hub.textLogic.GetEmojiChar(required.emojiName) + "</b>";
                }
                return text.Trim();
            }
            return descriptionTran.GetText();
        }
    }
}
