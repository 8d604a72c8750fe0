/*
 * Shows one unit's weapon and armor icons and a health bar. Once Init stores the unit data, Update
 * refreshes the bar every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{

    public class ExpeditionDuelWorkerPanel : MonoBehaviour
    {

        #region Serialized

        [SerializeField]
        private Image healthImage = default;

        [SerializeField]
        private Image weaponImage = default;

        [SerializeField]
        private Image armorImage = default;
        
        #endregion

        #region Public

        public void Init(ExpeditionUnitData unitData)
        {
            // Update keeps refreshing the health bar through this stored reference; it stays null
            // until Init runs, and until then Update does nothing.
            this.unitData = unitData;

            weaponImage.sprite = unitData.weaponSpec.icon;
            armorImage.sprite = unitData.armorSpec.icon;

            UpdateHealth();
        }

        #endregion

        #region Private

        private ExpeditionUnitData unitData;

        private void Update()
        {
            if (unitData != null)
            {
                UpdateHealth();
            }
        }

        private void UpdateHealth()
        {
            // The fill is the unit's current health as a fraction of the health in its current
            // stats.
            healthImage.fillAmount = unitData.health / unitData.currentStats.health;
        }

        #endregion
    }
}
