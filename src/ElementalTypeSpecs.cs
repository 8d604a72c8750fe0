/*
 * Asset list of elemental types that also exposes five of them as named fields, so code can refer
 * to each one directly.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ElementalTypeSpecs", menuName = "Spec/Level/ElementalTypes/List")]
    public class ElementalTypeSpecs : BaseSpecList<ElementalTypeSpec>
    {
        public ElementalTypeSpec forest;
        public ElementalTypeSpec ice;
        public ElementalTypeSpec stone;
        public ElementalTypeSpec fire;
        public ElementalTypeSpec dark;
    }
}
