/*
 * Asset for one notification. It holds an icon, a translated description, a linked help entry and
 * an ordered list of instruction assets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "NotificationSpec", menuName = "Spec/Level/Notifications/Single")]
    public class NotificationSpec : BaseSpec
    {

        [Header("Notification")]
        public Sprite icon;
        public Translation descriptionTran;


        [Header("Help")]
        public HelpSpec helpSpec;


        [Header("Instructions")]
        public List<InstructionSpec> instructionSpecs;
    }
}
