/*
 * Drives one worker's card in the expedition HUD. Init binds the unit data to the portrait, weapon
 * and armor sub-panels. Update then refreshes health and highlight states each frame, and presses
 * and pointer events are forwarded to the battle unit holding the same data. Outside a battle that
 * lookup returns null, so the card is not interactive and its highlights stay off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ExpeditionWorkerPanel : MonoBehaviour, IBaseInputEventFiller
    {
        [SerializeField]
        ExpeditionBattleGroupPanel battleGroup;

        [SerializeField]
        ExpeditionWorkerPanelPortrait portraitPanel;
        [SerializeField]
        ExpeditionWorkerPanelWeapon weaponPanel;
        [SerializeField]
        ExpeditionWorkerPanelArmor armorPanel;
        [SerializeField]
        Image healthImage;
        [SerializeField]
        Image selectableImage;
        [SerializeField]
        Image overImage;

        [SerializeField]
        InputListener inputListener;

        /// <summary>
        /// Null until Init; Update skips all refreshes while it is null.
        /// </summary>
        private ExpeditionUnitData unitData;

        public void Init(ExpeditionUnitData unitData)
        {
            this.unitData = unitData;
            portraitPanel.Init(unitData);
            weaponPanel.Init(unitData);
            armorPanel.Init(unitData);
            UpdateHealth();
            UpdateSelectable();
        }

        private void Update()
        {
            if (unitData != null)
            {
                UpdateHealth();
                UpdateSelectable();
            }
        }

        /// <summary>
        /// Shows the selectable marker and enables input only when the matching battle unit can be
        /// selected; with no battle unit, all three are turned off.
        /// </summary>
        public void UpdateSelectable()
        {
            ExpeditionBattleUnit battleUnit = GetBattleUnit();
            if (battleUnit != null)
            {
                selectableImage.gameObject.SetActive(battleUnit.IsSelectable());
                // The hover highlight shows when either the unit or the tile it stands on is
                // hovered.
                overImage.gameObject.SetActive(battleUnit.IsOver() || battleUnit.currentTile.IsOver());
                inputListener.SetInteractable(battleUnit.IsSelectable());
            }
            else
            {
                inputListener.SetInteractable(false);
                selectableImage.gameObject.SetActive(false);
                overImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Looks the unit up on every call instead of caching it, so the card follows battles being
        /// created or removed.
        /// </summary>
        private ExpeditionBattleUnit GetBattleUnit()
        {
            if (battleGroup != null && battleGroup.expeditionBattle != null)
            {
                return battleGroup.expeditionBattle.battleUnits.GetUnitWithData(unitData);
            }
            return null;
        }

        private void UpdateHealth()
        {
            // The fill is the unit's current health divided by the health in its current stats.
            healthImage.fillAmount = unitData.health / unitData.currentStats.health;
        }

        public void OnPress()
        {
            ExpeditionBattleUnit battleUnit = GetBattleUnit();
            if (battleUnit != null)
            {
                battleUnit.Press();
            }
        }

        public void OnFillerEnter(BasePointerState pointerState)
        {
            ExpeditionBattleUnit battleUnit = GetBattleUnit();
            // Tells the battle unit that the pointer is over its card, and the exit handler clears
            // the flag again.
            if (battleUnit != null)
            {
                battleUnit.mouseInsideWorkerPanel = true;
            }
        }

        public void OnFillerExit(BasePointerState pointerState)
        {
            ExpeditionBattleUnit battleUnit = GetBattleUnit();
            if (battleUnit != null)
            {
                battleUnit.mouseInsideWorkerPanel = false;
            }
        }

        public void OnFillerDown(BasePointerState pointerState)
        {
            //no use
        }

        public void OnFillerUp(BasePointerState pointerState)
        {
            //no use
        }

        public void OnFillerPress(BasePointerState pointerState, bool doublePress)
        {
            //no use
        }
    }
}
