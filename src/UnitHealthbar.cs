/*
 * World-space health bar that scales its front sprite to the health fraction. It also spawns
 * damage numbers at its own position under the particles container.
 */
using UnityEngine;

namespace Game
{
	public class UnitHealthbar : MonoBehaviour
	{
		LevelHub Hub => LevelHub.Instance;

		[SerializeField]
		GameObject frontPivot;

		[SerializeField]
		SpriteRenderer frontSpriteRenderer;

		[SerializeField]
		UnitDamageText damageTextPrefab;

		[SerializeField]
		SpriteRenderer border;

		public void Init(float mainScale, Color color)
		{
			transform.SetLocalScaleX(mainScale);
			frontSpriteRenderer.color = color;
		}

		public void Show(bool show, float health, bool forceShow)
		{
			// Health is a 0 to 1 fraction. Without forceShow the bar appears only when partly
			// damaged, so full or zero health hides it, and the border shows only when forced.
			if (show && (forceShow || health > 0 && health < 1))
			{
				gameObject.SetActive(true);
				border.gameObject.SetActive(forceShow);
				frontPivot.transform.SetLocalScaleX(health);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		public void SpawnDamageText(Color color, float damage)
		{
			if (damage > 0)
			{
				UnitDamageText damageText = Instantiate(damageTextPrefab, Hub.particlesLogic.transform);
				damageText.transform.SetPosXY(transform.GetPosXY());
				damageText.Init(color, damage);
			}
		}
	}
}
