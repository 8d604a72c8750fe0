/*
 * The overcharge control drawn on a turret. Turret.UpdateSprite passes recharge progress into
 * ShowOverchargeButton, pressing it calls Turret.Overcharge, and the tooltip reads the turret's
 * remaining cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TurretOverchargeButton : MonoBehaviour, IBaseTooltipFiller
    {
        [SerializeField]
        private Turret turret = default;
        [SerializeField]
        private InputListener inputListener = default;
        [SerializeField]
        private GameObject readyGroup = default;
        [SerializeField]
        private GameObject chargingGroup = default;
        [SerializeField]
        private Transform fillMask = default;

        //Properties
        private LevelHub Hub => LevelHub.Instance;

        public void ShowOverchargeButton(float progress)
        {
            // Progress is clamped to 0–1, so a value of 1 or more means ready.
            progress = Mathf.Clamp01(progress);

            // Appears only on friendly big turrets once the overcharge upgrade is unlocked, and is
            // clickable only in the selected cave.
            if (turret.friendly && turret.bigTurret && Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.turretOvercharge))
            {
                gameObject.SetActive(true);
                inputListener.SetInteractable(Hub.cavesLogic.selectedCave == turret.cave);

                if (progress >= 1)
                {
                    chargingGroup.SetActive(false);
                    readyGroup.SetActive(true);
                }
                else
                {
                    // While charging, the fill mask's Y scale equals the progress. For example,
                    // 0.25 fills a quarter.
                    fillMask.SetLocalScaleY(progress);
                    chargingGroup.SetActive(true);
                    readyGroup.SetActive(false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void Press()
        {
            turret.Overcharge();
        }
        public bool ShouldShowTooltip()
        {
            return true;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel tooltipVisualLabel = (BaseTooltipVisualLabel)tooltipVisual;

            string text = Hub.configText.structures_overchargeTurret.GetText();

            if (turret.overchargeCooldown > 0)
            {
                // The remaining seconds are rounded up. For example, 12.3 shows 13.
                text += "\n" + Hub.configText.structures_charging.GetText() + " " + Mathf.CeilToInt(turret.overchargeCooldown).ToString();
            }
            else
            {
                text += "\n" + Hub.configText.structures_ready.GetText();
            }

            tooltipVisualLabel.FillTooltip(text);
        }
    }
}
