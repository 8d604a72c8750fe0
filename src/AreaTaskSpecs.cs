/*
 * A list asset that also holds every area task in named slots, so code can refer to a task by its
 * slot instead of by searching the list.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "AreaTaskSpecs", menuName = "Spec/Level/AreaTasks/List")]
    public class AreaTaskSpecs : BaseSpecList<AreaTaskSpec>
    {
        [Header("Misc")]
        public AreaTaskSpec empty = null;
        
        [Header("Mined")]
        public AreaTaskSpec crystal = null;
        public AreaTaskSpec stone = null;
        public AreaTaskSpec wood = null;
        public AreaTaskSpec iron = null;
        public AreaTaskSpec coal = null;

        [Header("Combined")]
        public AreaTaskSpec research = null;
        public AreaTaskSpec energy = null;
        public AreaTaskSpec ammo = null;
        public AreaTaskSpec part = null;
        public AreaTaskSpec bomb = null;
        public AreaTaskSpec supply = null;
        public AreaTaskSpec tools = null;
        public AreaTaskSpec iceBomb = null;
        public AreaTaskSpec bullet = null;
        public AreaTaskSpec fertilizer = null;

        public AreaTaskSpec flamethrower = null;
        public AreaTaskSpec cannonBall = null;
        public AreaTaskSpec advancedResearch = null;
        public AreaTaskSpec laser = null;
    }
}
