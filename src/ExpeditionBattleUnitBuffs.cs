/*
 * Shows a unit's buff and debuff icons. For a living unit, each of speed, defense and power turns
 * on its boost icon when its adjustment is positive, its reduce icon when negative, and neither at
 * zero. The active icons are then laid out in a centred row. Missing data or a dead unit hides the
 * whole object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ExpeditionBattleUnitBuffs : MonoBehaviour
    {
        [SerializeField]
        private float distance;
        [SerializeField]
        private List<GameObject> icons;

        [SerializeField]
        private GameObject speedBoost;
        [SerializeField]
        private GameObject speedReduce;
        [SerializeField]
        private GameObject defenseBoost;
        [SerializeField]
        private GameObject defenseReduce;
        [SerializeField]
        private GameObject powerBoost;
        [SerializeField]
        private GameObject powerReduce;

        public void Show(bool show, ExpeditionUnitData unitData)
        {
            if (show && unitData != null && unitData.health > 0)
            {
                gameObject.SetActive(true);
                speedBoost.SetActive(unitData.adjustStats.speed > 0);
                speedReduce.SetActive(unitData.adjustStats.speed < 0);
                defenseBoost.SetActive(unitData.adjustStats.defense > 0);
                defenseReduce.SetActive(unitData.adjustStats.defense < 0);
                powerBoost.SetActive(unitData.adjustStats.power > 0);
                powerReduce.SetActive(unitData.adjustStats.power < 0);

                SetPositions();
            }
            else
                gameObject.SetActive(false);
        }

        /// <summary>
        /// Only icons that are in the icons list and active are placed, spaced by distance and
        /// centred on zero: three icons with distance 0.2 land at -0.2, 0 and 0.2.
        /// </summary>
        private void SetPositions()
        {
            var enabledIcons = new List<GameObject>();
            foreach (var icon in icons)
            {
                if (icon.activeSelf)
                    enabledIcons.Add(icon);
            }
            for (int i = 0; i < enabledIcons.Count; i++)
            {
                enabledIcons[i].transform.SetLocalPosX(-(distance * (enabledIcons.Count - 1) / 2f) + i * distance);
            }
        }
    }
}
