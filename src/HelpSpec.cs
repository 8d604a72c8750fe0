/*
 * Data asset for one help topic: its translated title, icon and the segments HelpPanel stacks into
 * its description.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "HelpSpec", menuName = "Spec/Level/Help/Single")]
    public class HelpSpec : BaseSpec
    {
        public Translation titleTran;
        public Sprite icon;
        public List<HelpSegmentSpec> helpSegments;
    }
}
