/*
 * Asset listing the three expedition specs as named fields.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ExpeditionSpecs", menuName = "Spec/Level/Expeditions/List")]
    public class ExpeditionSpecs : BaseSpecList<ExpeditionSpec>
    {
        public ExpeditionSpec expedition_1;
        public ExpeditionSpec expedition_2;
        public ExpeditionSpec expedition_3;
    }
}
