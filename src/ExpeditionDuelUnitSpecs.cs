/*
 * Asset listing all duel unit specs, with named fields for the worker variants by weapon, the
 * melee and ranged fiends at three levels each, and the boss, so they can be referenced directly.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ExpeditionDuelUnitSpecs", menuName = "Spec/Level/Expeditions/DuelUnits/List")]
    public class ExpeditionDuelUnitSpecs : BaseSpecList<ExpeditionDuelUnitSpec>
    {
        public ExpeditionDuelUnitSpec worker_empty;
        public ExpeditionDuelUnitSpec worker_sword;
        public ExpeditionDuelUnitSpec worker_bow;
        public ExpeditionDuelUnitSpec worker_staff;
        public ExpeditionDuelUnitSpec fiendMelee_1;
        public ExpeditionDuelUnitSpec fiendMelee_2;
        public ExpeditionDuelUnitSpec fiendMelee_3;
        public ExpeditionDuelUnitSpec fiendRanged_1;
        public ExpeditionDuelUnitSpec fiendRanged_2;
        public ExpeditionDuelUnitSpec fiendRanged_3;
        public ExpeditionDuelUnitSpec fiendBoss;
    }
}
