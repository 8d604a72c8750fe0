/*
 * One potion slot on the setup screen. Init either locks the slot or auto-fills it from the
 * player's stock, first by the slot's remembered potion type and then by any type. A potion placed
 * in the slot leaves stock at once, and clearing with returnBack puts it back. Pressing an enabled
 * slot opens the shared item picker, whose callback stores the choice and remembers its type. The
 * slot also supplies its own tooltip text.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Game
{
    
    public class ExpeditionStartPotionSlot : MonoBehaviour, IBaseTooltipFiller
    {

        #region Private

        private LevelHub Hub => LevelHub.Instance;

        #endregion

        #region Serialized

        [SerializeField]
        private ExpeditionStartPotionSlots potionSlots = default;
        
        [SerializeField]
        private Image potionSlotIcon = default;

        [SerializeField]
        private Image potionSlotSelectIcon = default;

        [SerializeField] 
        private Image potionSlotLockedIcon = default;

        /// <summary>
        /// Fallback that userType is reset to when the picker returns a null or empty potion.
        /// </summary>
        [SerializeField]
        private PotionType preferredType = default;

        /// <summary>
        /// AutoFill searches this type on its first pass; picking a potion updates it.
        /// </summary>
        [SerializeField] 
        private PotionType userType = default;

        [SerializeField]
        private InputListener inputListener = default;
        

        #endregion

        #region Public

        [HideInInspector]
        public bool isEnabled;

        [HideInInspector]
        public PotionSpec potionSpec;
        
        public void Init(bool isEnabled)
        {
            this.isEnabled = isEnabled;

            // The previous potion goes back to stock first, so the count is right before the slot
            // refills.
            ClearPotionSlot(true);

            // The first pass searches only userType. The second pass only acts if the first left
            // the slot empty, because AutoFill skips a slot that already holds a potion.
            AutoFill(true);
            AutoFill(false);

            UpdateButton();
        }
        
        public void UpdateButton()
        {
            if (isEnabled)
            {
                // The empty spec is treated as no potion, the same as null.
                if (potionSpec != null && potionSpec != Hub.potionSpecs.empty)
                {
                    potionSlotSelectIcon.gameObject.SetActive(false);
                    potionSlotIcon.gameObject.SetActive(true);

                    potionSlotIcon.sprite = potionSpec.icon;

                }
                else
                {
                    potionSlotSelectIcon.gameObject.SetActive(true);
                    potionSlotIcon.gameObject.SetActive(false);

                }
                
                potionSlotLockedIcon.gameObject.SetActive(false);
            }
            else
            {
                potionSlotIcon.gameObject.SetActive(false);
                potionSlotSelectIcon.gameObject.SetActive(false);

                potionSlotLockedIcon.gameObject.SetActive(true);
            }
        }

        #endregion

        #region Potion

        public void PressPotion()
        {
            if (isEnabled)
                potionSlots.potionPanel.Show(true, potionSpec, SelectPotion);
        }
        
        /// <summary>
        /// Picker callback. When selected is false the slot keeps its potion but still regains
        /// gamepad focus and redraws.
        /// </summary>
        private void SelectPotion(bool selected, ItemSpec selectedSpec)
        {
            if (selected)
            {
                PotionSpec spec = selectedSpec as PotionSpec;
                // A null or empty choice resets the remembered type to preferredType.
                userType = spec != null && spec != Hub.potionSpecs.empty ? spec.Type : preferredType;
                potionSpec = spec;
            }

            SetGamepadImmediate();

            UpdateButton();
        }

        public void AutoFill(bool onlyPreferred)
        {
            if (isEnabled)
            {
                if (potionSpec == null || potionSpec == Hub.potionSpecs.empty)
                {
                    PotionSpec foundPotionSpec = null;
                    // Among potions of the wanted type with stock above zero, the highest resource
                    // level wins, and ties keep the earlier spec; for example, levels 1, 3, 3 pick
                    // the first 3.
                    foreach (PotionSpec potionSpec in Hub.potionSpecs.GetList())
                    {
                        if (potionSpec.Type == userType || !onlyPreferred)
                        {
                            if (potionSpec.resourceSpec != null && Hub.State.resourceSet.GetQuantity(potionSpec.resourceSpec) > 0)
                            {
                                if (foundPotionSpec == null || foundPotionSpec.resourceSpec.level < potionSpec.resourceSpec.level)
                                    foundPotionSpec = potionSpec;
                            }
                        }
                    }

                    if (foundPotionSpec != null)
                    {
                        potionSpec = foundPotionSpec;
                        // One unit is taken from stock now, so a later slot's AutoFill cannot
                        // claim the same item.
                        Hub.State.resourceSet.Add(potionSpec.resourceSpec, -1);
                    }
                    else
                    {
                        // With no match the slot gets the empty spec, which lets a later AutoFill
                        // pass try again.
                        potionSpec = Hub.potionSpecs.empty;
                    }
                }
            }

            UpdateButton();
        }

        public void ClearPotionSlot(bool returnBack)
        {
            // Only a real potion goes back to stock; null or empty adds nothing.
            if (returnBack && potionSpec != null && potionSpec != Hub.potionSpecs.empty)
                Hub.State.resourceSet.Add(potionSpec.resourceSpec, 1);

            potionSpec = Hub.potionSpecs.empty;

            UpdateButton();
        }
      

        #endregion

        #region Gamepad

        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }
        #endregion

        #region Tooltip

        public bool ShouldShowTooltip()
        {
            return true;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel tooltipLabel = (BaseTooltipVisualLabel) tooltipVisual;

            // Locked text takes priority; otherwise the tooltip shows the potion's name and
            // description, or a prompt to choose one when the slot is empty.
            string description =
                !isEnabled ? Hub.configText.panels_lockedTran.GetText() :
                potionSpec != null && potionSpec != Hub.potionSpecs.empty ?
                "<b>" + potionSpec.GetLabel() + "</b>\n" + potionSpec.GetDescription(true) : Hub.configText.expedition_potionSlotSelectTran.GetText();

            tooltipLabel.FillTooltip(description);
        }
        #endregion


    }
}
