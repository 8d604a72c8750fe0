/*
 * One worker slot on the setup screen, with child armor and weapon slots. A slot can hold a worker
 * only when it is enabled (within the configured count) and available (within the field worker
 * count). AutoFill selects the worker and equips the highest-level armor and weapon in stock,
 * taking each out of stock at once. ClearWorkerSlot deselects the worker and can return the items,
 * and pressing the worker toggles between these two. The armor and weapon buttons open pickers
 * owned by the parent slot list, and UpdateButton redraws all three icons from the current state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ExpeditionStartWorkerSlot : MonoBehaviour, IBaseTooltipFiller
    {

        public ExpeditionStartWorkerSlots workerSlots;
        
        #region Serialized

        [Header("Worker")]
        [HideInInspector]
        public bool selectedWorker;

        [SerializeField]
        private Image icon = default;

        [SerializeField] 
        private Image selectIcon = default;

        [SerializeField] 
        private Image lockedIcon = default;

        [SerializeField]
        private InputListener weaponInputListener = default;

        [SerializeField]
        private InputListener armorInputListener = default;

        public ExpeditionStartWorkerSlotArmor armorSlot;
        
        public ExpeditionStartWorkerSlotWeapon weaponSlot;
        
        #endregion

        #region Public

        [HideInInspector]
        public bool isEnabled;

        [HideInInspector]
        public bool isAvailable;
        
        public void Init(bool isEnabled, bool isAvailable)
        {
            this.isEnabled = isEnabled;
            this.isAvailable = isAvailable;

            // Any previous armor and weapon go back to stock before refilling, so Init can run
            // again without losing items.
            ClearWorkerSlot(true);

            // The second pass only fills an item the first pass left empty, because AutoFill skips
            // items that are already set.
            AutoFill(true);
            AutoFill(false);

            UpdateButton();
        }

        public void UpdateButton()
        {
            if (isEnabled)
            {
                if (selectedWorker)
                {
                    icon.gameObject.SetActive(true);
                    selectIcon.gameObject.SetActive(false);
                }
                else
                {
                    icon.gameObject.SetActive(false);
                    selectIcon.gameObject.SetActive(true);
                }

                lockedIcon.gameObject.SetActive(false);
            }
            else
            {
                icon.gameObject.SetActive(false);
                selectIcon.gameObject.SetActive(false);
                
                lockedIcon.gameObject.SetActive(true);
            }
            
            // The armor and weapon sub-slots are usable only while this slot holds a worker;
            // otherwise both show as locked.
            if (isEnabled && selectedWorker)
            {
                // Only null shows the select prompt here; the empty spec takes the icon branch and
                // shows its own sprite.
                if (armorSlot.armorSpec != null)
                {
                    armorSlot.selectIcon.gameObject.SetActive(false);
                    armorSlot.icon.gameObject.SetActive(true);

                    armorSlot.icon.sprite = armorSlot.armorSpec.icon;
                }
                else
                {
                    armorSlot.icon.gameObject.SetActive(false);
                    armorSlot.selectIcon.gameObject.SetActive(true);

                }
                
                armorSlot.lockedIcon.gameObject.SetActive(false);

                if (weaponSlot.weaponSpec != null)
                {
                    weaponSlot.selectIcon.gameObject.SetActive(false);
                    weaponSlot.icon.gameObject.SetActive(true);

                    weaponSlot.icon.sprite = weaponSlot.weaponSpec.icon;
                }
                else
                {
                    weaponSlot.icon.gameObject.SetActive(false);
                    weaponSlot.selectIcon.gameObject.SetActive(true);

                }
                
                weaponSlot.lockedIcon.gameObject.SetActive(false);
            }
            else
            {
                armorSlot.icon.gameObject.SetActive(false);
                armorSlot.selectIcon.gameObject.SetActive(false);

                armorSlot.lockedIcon.gameObject.SetActive(true);

                weaponSlot.icon.gameObject.SetActive(false);
                weaponSlot.selectIcon.gameObject.SetActive(false);

                weaponSlot.lockedIcon.gameObject.SetActive(true);
            }
        }


        public ExpeditionUnitData CreateExpeditionWorker()
        {
            // Built from the sub-slots' current specs, which may be the empty specs.
            return new ExpeditionUnitData(true, armorSlot.armorSpec, weaponSlot.weaponSpec);
        }
        #endregion

        #region Skin

        public void PressWorker()
        {
            // An unavailable slot only redraws. An available one toggles between cleared, with its
            // items returned to stock, and auto-filled.
            if (isAvailable)
            {
                if (selectedWorker)
                {
                    ClearWorkerSlot(true);
                }
                else
                {
                    AutoFill(true);
                    AutoFill(false);
                }
            }
            
            UpdateButton();
        }

        #endregion

        #region Armor

        public void PressArmor()
        {
            if (selectedWorker && isEnabled)
                workerSlots.armorPanel.Show(true, armorSlot.armorSpec, SelectArmor);
        }
        
        /// <summary>
        /// Picker callback for armor. A null or empty choice resets the remembered type to
        /// preferredType.
        /// </summary>
        private void SelectArmor(bool selected, ItemSpec selectedSpec)
        {
            if (selected)
            {
                ArmorSpec skinSpec = selectedSpec as ArmorSpec;
                armorSlot.userType = skinSpec != null && skinSpec != Hub.armorSpecs.empty ? skinSpec.type : armorSlot.preferredType;
                armorSlot.armorSpec = skinSpec;
            }

            // Gamepad focus returns to the armor button whether or not a choice was made.
            armorInputListener.SetGamepadImmediate();
            UpdateButton();
        }
        #endregion

        #region Weapon

        public void PressWeapon()
        {
            if (selectedWorker && isEnabled)
                workerSlots.weaponPanel.Show(true, weaponSlot.weaponSpec, SelectWeapon);
        }
        
        private void SelectWeapon(bool selected, ItemSpec selectedSpec)
        {
            if (selected)
            {
                WeaponSpec skinSpec = selectedSpec as WeaponSpec;
                // Mirrors SelectArmor: a null or empty weapon resets the remembered type to
                // preferredType.
                weaponSlot.userType = skinSpec != null && skinSpec != Hub.weaponSpecs.empty ? skinSpec.type : weaponSlot.preferredType;
                weaponSlot.weaponSpec = skinSpec;
            }

            weaponInputListener.SetGamepadImmediate();
            UpdateButton();
        }
        #endregion

        #region Funcs

        /// <summary>
        /// Shortcut to the shared level singleton.
        /// </summary>
        private LevelHub Hub => LevelHub.Instance;


        public void AutoFill(bool onlyPreferred)
        {
            // Selection is recomputed on every call, so AutoFill on a locked or unavailable slot
            // deselects it and resets both items to the empty specs.
            selectedWorker = isAvailable && isEnabled;

            if (selectedWorker)
            {
                if (armorSlot.armorSpec == null || armorSlot.armorSpec == Hub.armorSpecs.empty)
                {
                    ArmorSpec foundArmorSpec = null;
                    // Among armor of the remembered type (or any type on the second pass) with
                    // stock above zero, the highest resource level wins and ties keep the earlier
                    // spec; for example, levels 2, 4, 4 pick the first 4.
                    foreach (ArmorSpec armorSpec in Hub.armorSpecs.GetList())
                    {
                        if (armorSpec.type == armorSlot.userType || !onlyPreferred)
                        {
                            if (armorSpec.resourceSpec != null && Hub.State.resourceSet.GetQuantity(armorSpec.resourceSpec) > 0)
                            {
                                if (foundArmorSpec == null || foundArmorSpec.resourceSpec.level < armorSpec.resourceSpec.level)
                                    foundArmorSpec = armorSpec;
                            }
                        }
                    }

                    if (foundArmorSpec != null)
                    {
                        armorSlot.armorSpec = foundArmorSpec;
                        // Taken from stock at once, so later slots see the reduced count.
                        Hub.State.resourceSet.Substract(armorSlot.armorSpec.resourceSpec, 1);
                    }
                    else
                    {
                        armorSlot.armorSpec = Hub.armorSpecs.empty;
                    }
                }

                // The weapon search mirrors the armor search and runs independently, so one item
                // can be found while the other stays empty.
                if (weaponSlot.weaponSpec == null || weaponSlot.weaponSpec == Hub.weaponSpecs.empty)
                {
                    WeaponSpec foundWeaponSpec = null;
                    foreach (WeaponSpec weaponSpec in Hub.weaponSpecs.GetList())
                    {
                        if (weaponSpec.type == weaponSlot.userType || !onlyPreferred)
                        {
                            if (weaponSpec.resourceSpec != null && Hub.State.resourceSet.GetQuantity(weaponSpec.resourceSpec) > 0)
                            {
                                if (foundWeaponSpec == null || foundWeaponSpec.resourceSpec.level < weaponSpec.resourceSpec.level)
                                    foundWeaponSpec = weaponSpec;
                            }
                        }
                    }

                    if (foundWeaponSpec != null)
                    {
                        weaponSlot.weaponSpec = foundWeaponSpec;
                        Hub.State.resourceSet.Substract(weaponSlot.weaponSpec.resourceSpec, 1);
                    }
                    else
                    {
                        weaponSlot.weaponSpec = Hub.weaponSpecs.empty;
                    }
                }
            }
            else
            {
                armorSlot.armorSpec = Hub.armorSpecs.empty;
                weaponSlot.weaponSpec = Hub.weaponSpecs.empty;
            }


            UpdateButton();
        }
        
        public void ClearWorkerSlot(bool returnBack)
        {
            selectedWorker = false;
            
            // Only real items are returned; null and empty specs add nothing.
            if (returnBack && armorSlot.armorSpec != null && armorSlot.armorSpec != Hub.armorSpecs.empty)
                Hub.State.resourceSet.Add(armorSlot.armorSpec.resourceSpec, 1);

            if (returnBack && weaponSlot.weaponSpec != null && weaponSlot.weaponSpec != Hub.weaponSpecs.empty)
                Hub.State.resourceSet.Add(weaponSlot.weaponSpec.resourceSpec, 1);


            armorSlot.armorSpec = Hub.armorSpecs.empty;
            weaponSlot.weaponSpec = Hub.weaponSpecs.empty;
            
            UpdateButton();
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

            string description;
            // Priority order: locked, then no field worker, then a remove hint with the worker's
            // description, else an add hint.
            if (!isEnabled)
                description = Hub.configText.panels_lockedTran.GetText();
            else if (!isAvailable)
                description = Hub.configText.expedition_workerSlotNotAvailableTran.GetText();
            else if (selectedWorker)
            {
                ExpeditionUnitData expeditionWorker = CreateExpeditionWorker();
                description = "<b>" + Hub.configText.expedition_workerSlotRemoveTran.GetText() + "</b>\n" + expeditionWorker.GetDescription();
            }
            else
                description = Hub.configText.expedition_workerSlotAddTran.GetText();
            
            tooltipLabel.FillTooltip(description);
        }
        #endregion


    }
}
