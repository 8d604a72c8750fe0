/*
 * Holds the achievement definitions as one asset made in the Unity editor, with a public field per
 * achievement so each can be assigned in the inspector. The fields sit under inspector headers:
 * each of five biome groups has enter, clear, caves and expeditions entries, each of three
 * difficulty groups has clear, caves and expeditions entries, and a Misc group holds seven
 * separate entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The attribute adds an entry under Spec/Global/Achievements/List to the editor's Create menu,
    /// so the asset is made as a file rather than built in code.
    /// </summary>
    [CreateAssetMenu(fileName = "AchievementSpecs", menuName = "Spec/Global/Achievements/List")]
    public class AchievementSpecs : BaseAchievementSpecs
    {
        [Header("Forest")]
        public BaseAchievementSpec forest_enter;
        public BaseAchievementSpec forest_clear;
        public BaseAchievementSpec forest_caves;
        public BaseAchievementSpec forest_expeditions;

        [Header("Ice")]
        public BaseAchievementSpec ice_enter;
        public BaseAchievementSpec ice_clear;
        public BaseAchievementSpec ice_caves;
        public BaseAchievementSpec ice_expeditions;

        [Header("Desert")]
        public BaseAchievementSpec desert_enter;
        public BaseAchievementSpec desert_clear;
        public BaseAchievementSpec desert_caves;
        public BaseAchievementSpec desert_expeditions;

        [Header("Lava")]
        public BaseAchievementSpec lava_enter;
        public BaseAchievementSpec lava_clear;
        public BaseAchievementSpec lava_caves;
        public BaseAchievementSpec lava_expeditions;

        [Header("Dark")]
        public BaseAchievementSpec dark_enter;
        public BaseAchievementSpec dark_clear;
        public BaseAchievementSpec dark_caves;
        public BaseAchievementSpec dark_expeditions;

        /// <summary>
        /// Difficulty groups have no enter entry, unlike the biome groups above.
        /// </summary>
        [Header("Easy")]
        public BaseAchievementSpec easy_clear;
        public BaseAchievementSpec easy_caves;
        public BaseAchievementSpec easy_expeditions;

        [Header("Medium")]
        public BaseAchievementSpec medium_clear;
        public BaseAchievementSpec medium_caves;
        public BaseAchievementSpec medium_expeditions;

        [Header("Hard")]
        public BaseAchievementSpec hard_clear;
        public BaseAchievementSpec hard_caves;
        public BaseAchievementSpec hard_expeditions;

        [Header("Misc")]
        public BaseAchievementSpec welcome;
        public BaseAchievementSpec light_beacon;
        public BaseAchievementSpec open_door;
        public BaseAchievementSpec shoot_cannon;
        public BaseAchievementSpec equip_rune;
        public BaseAchievementSpec complete_expedition;
        public BaseAchievementSpec send_golem;
    }
}
