/*
 * Asset for one elemental type, holding its translated label and the colour used for its damage.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ElementalTypeSpec", menuName = "Spec/Level/ElementalTypes/Single")]
    public class ElementalTypeSpec : BaseSpec
    {
        public Translation labelTran;

        public Color damageColor = Color.white;
    }
}
