/*
 * Data assets for one help segment: an image plus ordered text entries, each with a display format
 * and an optional find-and-replace that HelpSegment applies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "HelpSegmentSpec", menuName = "Spec/Level/Help/HelpSegment")]
    public class HelpSegmentSpec : BaseSpec
    {
        public Sprite image;
        public List<HelpSegmentText> texts;
        /// <summary>
        /// Appended on its own line after all entries when it is not empty.
        /// </summary>
        public string additionalText = "";
        public HelpSegmentDisplay display;
    }

    [System.Serializable]
    public class HelpSegmentText
    {
        public Translation text;
        public HelpSegmentTextFormat format;
        public string replaceFind = "";
        public string replaceReplacement = "";
    }
}
