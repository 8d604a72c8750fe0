/*
 * Builds display text for resources, using TextMeshPro sprite emoji. GetEmojiChar turns
 * comma-separated sprite names into the Unicode characters assigned in the configured sprite
 * asset. The other methods build on it: GetMaterialsNeededText writes recipe lines, FillHelpText
 * replaces placeholders in help strings, and GetResourceProducingText chooses a localized status
 * line from a producing code.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

namespace Game
{
    public class TextLogic : MonoBehaviour
    {
        private LevelHub Hub => LevelHub.Instance;

        // ==== MATERIALS ====
        public string GetEmojiChar(string emojiName)
        {
            string r = "";
            // An empty name gives an empty string.
            if (emojiName.Length > 0)
            {
                foreach (string e in emojiName.Split(','))
                {
                    TMP_SpriteCharacter spriteCharacter;
                    // Every table entry whose name matches is appended, in the order of the names
                    // given; names with no match add nothing.
                    foreach (var i in Hub.configText.spriteAsset.spriteCharacterTable)
                    {
                        spriteCharacter = (TMP_SpriteCharacter) i;
                        if (spriteCharacter.name.Equals(e))
                            r += Char.ConvertFromUtf32((int) spriteCharacter.unicode);
                    }
                }
            }

            return r;
        }

        public string GetMaterialsNeededText(ResourceSpec resourceSpec)
        {
            string s = "";
            if (resourceSpec != null)
            {
                // Despite its name, first becomes true once something has been written, so " + "
                // goes before the second and later materials. For example, 2 of X and 1 of Y for Z
                // gives "2x + 1y = 1z".
                bool first = false;
                foreach (var el in resourceSpec.materials.GetAll())
                {
                    if (el.Quantity > 0)
                    {
                        if (first)
                            s += $" + ";
                        s += $"{el.Quantity}{GetEmojiChar(el.ResourceSpec.emojiName)}";
                        first = true;
                    }
                }

                // The produced resource always counts as one unit.
                s += $" = 1{GetEmojiChar(resourceSpec.emojiName)}";
            }

            return s;
        }

        public string FillHelpText(string s)
        {
            // Strings without a brace skip every replacement.
            if (s.Contains("{"))
            {
                foreach (var resource in Hub.resourceSpecs.GetList())
                {
                    // For each resource, {m_name} becomes its recipe line and {e_name} becomes its
                    // emoji.
                    s = s.Replace("{m_" + resource.emojiName + "}", GetMaterialsNeededText(resource));
                    s = s.Replace("{e_" + resource.emojiName + "}", GetEmojiChar(resource.emojiName));
                }

                s = s.Replace("{e_Plus}", GetEmojiChar(Hub.configText.emoji_plusSign));
                // Building placeholders become cost strings with zero quantities left out.
                s = s.Replace("{m_Wall}", Hub.configLevel.tileParams.wallMaterials.GetResourceString(false, null));
                s = s.Replace("{m_Turret}", Hub.structureSpecs.turret.buildCost.GetResourceString(false, null));
                s = s.Replace("{m_Forge}", Hub.structureSpecs.forgeSteel.buildCost.GetResourceString(false, null));
                s = s.Replace("{m_Reactor}", Hub.structureSpecs.reactor.buildCost.GetResourceString(false, null));
                s = s.Replace("{m_Farm}", Hub.structureSpecs.farmFlower.buildCost.GetResourceString(false, null));
                s = s.Replace("{m_Smith}", Hub.structureSpecs.smithPotions.buildCost.GetResourceString(false, null));
            }

            return s;
        }

        // ==== MATERIALS ====

        public string GetResourceProducingText(ResourceSpec resourceSpec, bool checkProducing, int producing,
            Cave checkCave = null)
        {
            if (resourceSpec != null)
            {
                // Workers get no text, and expedition resources get a fixed line whatever the
                // producing code.
                if (resourceSpec == Hub.resourceSpecs.worker)
                {
                    return "";
                }

                if (resourceSpec.production == ResourceProduction.expeditions)
                {
                    return Hub.configText.resource_expeditionsTran.GetText();
                }

                if (checkProducing)
                {
                    // A code of 0 means nothing is produced: mined resources show the not-mined
                    // text, and the others show the not-producing text followed by where they are
                    // made, the warehouse for combined ones and the forge otherwise.
                    if (producing == 0)
                    {
                        if (resourceSpec.production != ResourceProduction.mined)
                        {
                            return Hub.configText.resource_producingNotTran.GetText() + "\n" +
                                   (resourceSpec.production == ResourceProduction.combined
                                       ? Hub.configText.resource_producedOnWarehouseTran
                                       : Hub.configText.resource_producedOnForgeTran).GetText();
                        }
                        else
                        {
                            return Hub.configText.resource_minedNotTran.GetText();
                        }
                    }
                    else if (checkCave != null && producing == 1)
                    {
                        return (resourceSpec.production == ResourceProduction.mined
                            ? Hub.configText.resource_minedOtherTran
                            : Hub.configText.resource_producingOtherTran).GetText();
                    }
                }
            }

            return "";
        }
    }
}
