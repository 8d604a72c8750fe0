/*
 * Floating damage number that grows with the damage, drifts for about 0.6 seconds of hub time and
 * then destroys itself.
 */
using TMPro;
using UnityEngine;

namespace Game
{
	public class UnitDamageText : MonoBehaviour
	{
		LevelHub Hub => LevelHub.Instance;

		[SerializeField]
		TextMeshPro textMesh;

		float time;
		Vector2 scale;

		public void Init(Color color, float damage)
		{
			textMesh.sortingOrder = Hub.configLevel.enemyParams.orderEnd + 1;
			scale = Hub.configLevel.distanceParams.TileScale;
			// Damage 50 gives 1.5 times the tile scale. The text is rounded up, so 12.1 reads 13.
			transform.SetLocalScale(scale * (1 + (damage / 100)));
			textMesh.color = color;
			textMesh.SetText(Mathf.CeilToInt(damage).ToString());
			time = 0.6f;
		}

		void Update()
		{
			if (time >= 0)
			{
				time -= Hub.DeltaTime;
				transform.SetLocalPosY(Hub.DeltaTime * scale.y, true);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
