/*
 * Asset defining one expedition: postcard and context art and text, the defeat screens, the map
 * and the room pools, battle and duel setup with enemy weapons, and the reward for each size.
 * Expedition reads its rewards, ExpeditionDuel draws the duel enemy's weapon from
 * enemyDuelWeaponSpecs, and GetMapLength turns a size into a map length.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ExpeditionSpec", menuName = "Spec/Level/Expeditions/Single")]
    public class ExpeditionSpec : BaseSpec
    {
        public PostcardSpec postcardSpec;

        [Header("Context")]
        public Sprite contextImage;
        public Sprite backImage1;
        public Sprite backImage2;
        public Translation contextTextTran;

        [Header("Misc")]
        public Sprite defeatNoWorkersContextImage;
        public Translation defeatNoWorkersContextTextTran;
        public Sprite defeatNoSupplyContextImage;
        public Translation defeatNoSupplyContextTextTran;
        public Translation defeatButtonTextTran;

        [Header("Maps")]
        public ExpeditionMap map;
        /// <summary>
        /// Lengths per size, read through GetMapLength.
        /// </summary>
        public int shortLength;
        public int mediumLength;
        public int longLength;

        [Header("Rooms")]
        public ExpeditionRoomSpec rooms_empty;
        public ExpeditionRoomSpec rooms_start;
        public ExpeditionRoomSpec rooms_end;
        public List<ExpeditionRoomSpec> rooms_battle;
        public List<ExpeditionRoomSpec> rooms_chest;
        public List<ExpeditionRoomSpec> rooms_risk;
        public List<ExpeditionRoomSpec> rooms_trap;
        public List<ExpeditionRoomSpec> rooms_store;

        [Header("Battle")]
        public BaseRange difficulty;
        public BaseRange battleDifficulty;
        public BaseRangeInt unitCount;
        public ExpeditionBattle battle;
        public List<WeaponSpec> enemyWeaponSpecs;
        public List<WeaponSpec> enemyBattleWeaponSpecs;


        [Header("Duel")]
        public BaseRange duelDifficulty;
        public ExpeditionDuel duel;

        public List<WeaponSpec> enemyDuelWeaponSpecs;  // Armors no necessary for the enemy, since the actual unit armor has no value and the armor speed buff will never be applied

        /// <summary>
        /// Returned by Expedition.GetEndReward for the matching size.
        /// </summary>
        [Header("Rewards")]
        public ResourceSet shortReward;
        public ResourceSet mediumReward;
        public ResourceSet longReward;

        /// <summary>
        /// Unknown sizes give length 0.
        /// </summary>
        public int GetMapLength(ExpeditionSize size)
        {
            switch(size)
            {
                case ExpeditionSize.SHORT:
                    return shortLength;
                case ExpeditionSize.MEDIUM:
                    return mediumLength;
                case ExpeditionSize.LONG:
                    return longLength;
                default:
                    return 0;
            }
        }
    }
}
