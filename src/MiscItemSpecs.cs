/*
 * Asset listing miscellaneous item specs, with an empty entry and named slots for six specific
 * items under one inspector header.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "MiscItemSpecs", menuName = "Spec/Level/Items/Misc/List")]
    public class MiscItemSpecs : BaseSpecList<MiscItemSpec>
    {
        public MiscItemSpec empty;

        [Header("Other")]
        public MiscItemSpec scroll;
        public MiscItemSpec relic;
        public MiscItemSpec rareScroll;
        public MiscItemSpec monsterJunk;
        public MiscItemSpec fangs;
        public MiscItemSpec workerCore;
    }
}
