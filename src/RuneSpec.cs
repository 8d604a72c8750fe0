/*
 * Rune item asset holding a separate value and description for each structure kind, Forge, Turret
 * or Reactor, chosen by testing the structure's runtime type.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "RuneSpec", menuName = "Spec/Level/Items/Runes/Single")]
    public class RuneSpec : ItemSpec
    {
        #region Fields

        // Serialized

        public RuneType type;

        [Header("Forge")]
        public float forge_value;
        public Translation forge_descriptionTran;

        [Header("Turret")]
        public float turret_value;
        public Translation turret_descriptionTran;

        [Header("Reactor")]
        public float reactor_value;
        public Translation reactor_descriptionTran;

        #endregion

        #region Methods

        // Getters

        public string GetDescription(Structure structure)
        {
            // Checks run in this order, so a type matching more than one returns the first; a null
            // or other structure yields an empty string. The value replaces {v0} through
            // float.ToString in the current culture, so 1.5 may read "1,5".
            if (structure is Forge) { return forge_descriptionTran.GetText().Replace("{v0}", forge_value.ToString()); }
            if (structure is Turret) { return turret_descriptionTran.GetText().Replace("{v0}", turret_value.ToString()); }
            if (structure is Reactor) { return reactor_descriptionTran.GetText().Replace("{v0}", reactor_value.ToString()); }

            return "";
        }

        public float GetValue(Structure structure)
        {
            // Same type order as GetDescription; an unmatched or null structure gives 0.
            if (structure is Forge) { return forge_value; }
            if (structure is Turret) { return turret_value; }
            if (structure is Reactor) { return reactor_value; }

            return 0;
        }
        
        #endregion
    }
}
