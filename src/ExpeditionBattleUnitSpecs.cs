/*
 * List asset of battle unit specs that also holds named references to particular worker and enemy
 * specs. Code can reach a specific spec through these fields without searching the list.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ExpeditionBattleUnitSpecs", menuName = "Spec/Level/Expeditions/BattleUnits/List")]
    public class ExpeditionBattleUnitSpecs : BaseSpecList<ExpeditionBattleUnitSpec>
    {
        public ExpeditionBattleUnitSpec worker_empty;
        public ExpeditionBattleUnitSpec worker_sword;
        public ExpeditionBattleUnitSpec worker_bow;
        public ExpeditionBattleUnitSpec worker_staff;

        public ExpeditionBattleUnitSpec fiendMelee_1;
        public ExpeditionBattleUnitSpec fiendMelee_2;
        public ExpeditionBattleUnitSpec fiendMelee_3;
        public ExpeditionBattleUnitSpec fiendRanged_1;
        public ExpeditionBattleUnitSpec fiendRanged_2;
        public ExpeditionBattleUnitSpec fiendRanged_3;
        public ExpeditionBattleUnitSpec fiendBoss;
    }
}
