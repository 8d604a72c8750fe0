/*
 * Asset listing the boolean save entries the game stores. These are settings toggles, main menu
 * postcards, per-level completion with three postcards each for levels 1 to 5, and one-off
 * progress milestones. Each of five regions also gets an entry flag plus clear, caves and
 * expeditions flags at easy, medium and hard. It derives from BaseSaveSpecs and is created from
 * the Spec/Global/Data/SaveData menu; GlobalHub exposes it typed through its SaveSpecs property.
 * The Header attributes only group the fields in the Unity inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "SaveSpecs", menuName = "Spec/Global/Data/SaveData/List")]
    public class SaveSpecs : BaseSaveSpecs
    {
        /// <summary>
        /// Player options kept as persistent boolean entries.
        /// </summary>
        [Header("Settings")]
        public BaseSaveBoolSpec settings_sideScrolling;
        public BaseSaveBoolSpec settings_attackAudioAlerts;

        [Header("MainMenu")]
        public BaseSaveBoolSpec postcard_intro;
        public BaseSaveBoolSpec postcard_ending;

        /// <summary>
        /// Each level block has the same shape: a completion flag plus three postcard flags,
        /// repeated for levels 2 to 5.
        /// </summary>
        [Header("Level 1")]
        public BaseSaveBoolSpec levelCompleted_1;
        public BaseSaveBoolSpec postacard_1_1, postacard_1_2, postacard_1_3;

        [Header("Level 2")]
        public BaseSaveBoolSpec levelCompleted_2;
        public BaseSaveBoolSpec postacard_2_1, postacard_2_2, postacard_2_3;

        [Header("Level 3")]
        public BaseSaveBoolSpec levelCompleted_3;
        public BaseSaveBoolSpec postacard_3_1, postacard_3_2, postacard_3_3;

        [Header("Level 4")]
        public BaseSaveBoolSpec levelCompleted_4;
        public BaseSaveBoolSpec postacard_4_1, postacard_4_2, postacard_4_3;

        [Header("Level 5")]
        public BaseSaveBoolSpec levelCompleted_5;
        public BaseSaveBoolSpec postacard_5_1, postacard_5_2, postacard_5_3;

        /// <summary>
        /// Milestones with no region or difficulty suffix.
        /// </summary>
        [Header("Progress Misc")]
        public BaseSaveBoolSpec progress_welcome;
        public BaseSaveBoolSpec progress_lightBeacon;
        public BaseSaveBoolSpec progress_openDoor;
        public BaseSaveBoolSpec progress_shootCannon;
        public BaseSaveBoolSpec progress_equipRune;
        public BaseSaveBoolSpec progress_completeExpedition;
        public BaseSaveBoolSpec progress_sendGolem;

        /// <summary>
        /// Each region block holds an enter flag, then clear, caves and expeditions flags for easy,
        /// medium and hard, repeated for regions 2 to 5 in the same field order.
        /// </summary>
        [Header("Progress 1")]
        public BaseSaveBoolSpec progress_enterRegion_1;
        public BaseSaveBoolSpec progress_clear_easy_1, progress_clear_medium_1, progress_clear_hard_1;
        public BaseSaveBoolSpec progress_caves_easy_1, progress_caves_medium_1, progress_caves_hard_1;
        public BaseSaveBoolSpec progress_expeditions_easy_1, progress_expeditions_medium_1, progress_expeditions_hard_1;

        [Header("Progress 2")]
        public BaseSaveBoolSpec progress_enterRegion_2;
        public BaseSaveBoolSpec progress_clear_easy_2, progress_clear_medium_2, progress_clear_hard_2;
        public BaseSaveBoolSpec progress_caves_easy_2, progress_caves_medium_2, progress_caves_hard_2;
        public BaseSaveBoolSpec progress_expeditions_easy_2, progress_expeditions_medium_2, progress_expeditions_hard_2;

        [Header("Progress 3")]
        public BaseSaveBoolSpec progress_enterRegion_3;
        public BaseSaveBoolSpec progress_clear_easy_3, progress_clear_medium_3, progress_clear_hard_3;
        public BaseSaveBoolSpec progress_caves_easy_3, progress_caves_medium_3, progress_caves_hard_3;
        public BaseSaveBoolSpec progress_expeditions_easy_3, progress_expeditions_medium_3, progress_expeditions_hard_3;

        [Header("Progress 4")]
        public BaseSaveBoolSpec progress_enterRegion_4;
        public BaseSaveBoolSpec progress_clear_easy_4, progress_clear_medium_4, progress_clear_har_4;
        public BaseSaveBoolSpec progress_caves_easy_4, progress_caves_medium_4, progress_caves_hard_4;
        public BaseSaveBoolSpec progress_expeditions_easy_4, progress_expeditions_medium_4, progress_expeditions_hard_4;

        [Header("Progress 5")]
        public BaseSaveBoolSpec progress_enterRegion_5;
        public BaseSaveBoolSpec progress_clear_easy_5, progress_clear_medium_5, progress_clear_hard_5;
        public BaseSaveBoolSpec progress_caves_easy_5, progress_caves_medium_5, progress_caves_hard_5;
        public BaseSaveBoolSpec progress_expeditions_easy_5, progress_expeditions_medium_5, progress_expeditions_hard_5;
    }
}
