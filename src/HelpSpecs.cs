/*
 * List asset of help topics that also exposes named references to individual topics, so code can
 * check for one specific topic.
 */
namespace Game
{
    using System.Collections.Generic;
    using UnityEngine;

    [CreateAssetMenu(fileName = "HelpSpecs", menuName = "Spec/Level/Help/List")]
    public class HelpSpecs : BaseSpecList<HelpSpec>
    {
        public HelpSpec camera_shortcuts;
        public HelpSpec walls_rooms;
        public HelpSpec resources;
        public HelpSpec workers_priority;
        public HelpSpec beacons_caves;
        public HelpSpec reactors;
        public HelpSpec turrets_attacks;
        public HelpSpec upgrades;
        public HelpSpec expeditions;
        public HelpSpec tremors_lava;
        public HelpSpec forges;
        public HelpSpec golems_assaults;
        /// <summary>
        /// HelpPanel compares selectedSpec against this reference to show a controller layout
        /// instead of segments.
        /// </summary>
        public HelpSpec gamepad_controls;
    }
}
