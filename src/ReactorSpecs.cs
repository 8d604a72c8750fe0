/*
 * Reactor fuel list with named entries. Reactor treats empty as meaning no fuel is chosen and
 * picks energy when auto-building.
 */
namespace Game {
    
    using UnityEngine;

    [CreateAssetMenu(fileName = "ReactorSpecs", menuName = "Spec/Level/Structures/Reactors/List")]
    public class ReactorSpecs : BaseSpecList<ReactorSpec> {
        
        public ReactorSpec empty = null;
        public ReactorSpec energy = null;
        public ReactorSpec coal = null;
        public ReactorSpec oil = null;
        public ReactorSpec uranium = null;
        public ReactorSpec darkCrystal = null;
    }
}
