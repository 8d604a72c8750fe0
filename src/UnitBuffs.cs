/*
 * Shows a sieger's status icons while it is alive and hovered. A resistance icon turns on when a
 * living sieger of that element stands within sharing range, and each stat gets a boost or reduce
 * icon from the sign of its adjustment. The active icons from the icons list are then laid out in
 * a centred row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class UnitBuffs : MonoBehaviour
	{
		LevelHub Hub => LevelHub.Instance;

		[SerializeField]
		float distance;

		[SerializeField]
		List<GameObject> icons;

		[SerializeField]
		GameObject iceResistance;

		[SerializeField]
		GameObject desertResistance;

		[SerializeField]
		GameObject fireResistance;

		[SerializeField]
		GameObject darkResistance;

		[SerializeField]
		GameObject speedBoost;

		[SerializeField]
		GameObject speedReduce;

		[SerializeField]
		GameObject defenseBoost;

		[SerializeField]
		GameObject defenseReduce;

		[SerializeField]
		GameObject powerBoost;

		[SerializeField]
		GameObject powerReduce;

		/// <summary>
		/// Hides the whole panel when show is false, the unit is null or the unit is dead. Every
		/// icon is set on each call, so one that no longer applies is switched off.
		/// </summary>
		public void Show(bool show, UnitSieger unitSieger)
		{
			if (show && unitSieger != null && !unitSieger.data.dead)
			{
				gameObject.SetActive(true);

				iceResistance.SetActive(unitSieger.IsCloseToUnitWithElement(Hub.elementalTypeSpecs.ice));
				desertResistance.SetActive(unitSieger.IsCloseToUnitWithElement(Hub.elementalTypeSpecs.stone));
				fireResistance.SetActive(unitSieger.IsCloseToUnitWithElement(Hub.elementalTypeSpecs.fire));
				darkResistance.SetActive(unitSieger.IsCloseToUnitWithElement(Hub.elementalTypeSpecs.dark));

				speedBoost.SetActive(unitSieger.data.adjustStats.speed > 0);
				speedReduce.SetActive(unitSieger.data.adjustStats.speed < 0);

				defenseBoost.SetActive(unitSieger.data.adjustStats.defense > 0);
				defenseReduce.SetActive(unitSieger.data.adjustStats.defense < 0);

				powerBoost.SetActive(unitSieger.data.adjustStats.power > 0);
				powerReduce.SetActive(unitSieger.data.adjustStats.power < 0);

				// Layout reads activeSelf, so it has to run after every SetActive above.
				SetPositions();
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		void SetPositions()
		{
			List<GameObject> visibleIcons = new List<GameObject>();

			foreach (GameObject icon in icons)
			{
				if (icon.activeSelf)
				{
					visibleIcons.Add(icon);
				}
			}

			for (int i = 0; i < visibleIcons.Count; i++)
			{
				// Centres the row on zero: with three visible icons and distance 0.5, the x
				// positions are -0.5, 0 and 0.5.
				visibleIcons[i].transform.SetLocalPosX(((-distance * (visibleIcons.Count - 1) / 2) + (i * distance)));
			}
		}
	}
}
