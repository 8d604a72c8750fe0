/*
 * Owns the list of potion slots and the shared picker they open. Init enables the first max slots
 * in list order, locks the rest and hides the picker; GetPotions and ClearPotionSlots walk every
 * slot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    
    public class ExpeditionStartPotionSlots : MonoBehaviour
    {

        #region Public

        public ItemSelectPanel potionPanel;

        public List<ExpeditionStartPotionSlot> potionSlots;
        
        public void Init(int max)
        {
            for (int u = 0; u < potionSlots.Count; ++u)
            {
                // For example, max 2 with four slots enables indices 0 and 1.
                potionSlots[u].Init(u < max);
            }

            potionPanel.Show(false, null, null);
        }

        public List<ExpeditionPotion> GetPotions()
        {
            List<ExpeditionPotion> list = new List<ExpeditionPotion>();
            // Every slot yields an entry, including locked and empty ones, so positions in the
            // result match the slot list.
            foreach (ExpeditionStartPotionSlot potionSlot in potionSlots)
            {
                ExpeditionPotion potion = new ExpeditionPotion
                {
                    locked = !potionSlot.isEnabled,
                    potionSpec = potionSlot.potionSpec,
                };
                
                list.Add(potion);
            }
            return list;
        }
        public void ClearPotionSlots(bool returnBack)
        {
            foreach (ExpeditionStartPotionSlot potionSlot in potionSlots)
            {
                potionSlot.ClearPotionSlot(returnBack);
            }
        }

        #endregion




    }
}
