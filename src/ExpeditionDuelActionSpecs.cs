/*
 * Asset listing every duel action spec, with named fields so code can reach specific actions, such
 * as the damage variants, stun, burn, slow and dodge, without searching the list.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ExpeditionDuelActionSpecs", menuName = "Spec/Level/Expeditions/DuelActions/List")]
    public class ExpeditionDuelActionSpecs : BaseSpecList<ExpeditionDuelActionSpec>
    {
        public ExpeditionDuelActionSpec damage_single;
        public ExpeditionDuelActionSpec damage_double;
        public ExpeditionDuelActionSpec damage_triple;
        public ExpeditionDuelActionSpec damage_quad;
        public ExpeditionDuelActionSpec stun;
        public ExpeditionDuelActionSpec burn;
        public ExpeditionDuelActionSpec slow;
        public ExpeditionDuelActionSpec dodge;
    }
}
