/*
 * Shifts a layer from its start position in proportion to the camera's offset from the parallax
 * center. The offset is clamped to half the config size on each axis, then scaled by depth and
 * movement and divided by lossyScale. ParallaxManager fills in the manager field. Start disables
 * the element when it has no manager, no moving axis, or a zero depth.
 */
using UnityEngine;

namespace Game
{
	public class ParallaxElement : MonoBehaviour
	{
		public ParallaxManager parallaxManager;

		[SerializeField] private float parallaxDepth = 0;
		[SerializeField] private bool moveX = true;
		[SerializeField] private bool moveY = true;

		private Transform parallaxCenter;

		private Vector2 startPos = Vector2.zero;

		private Vector2 size = Vector2.zero;
		private Vector2 movement = Vector2.zero;

		private void Start()
		{
			if (parallaxManager != null && (moveX || moveY) && parallaxDepth != 0)
			{
				startPos = transform.GetLocalPosXY();

				parallaxCenter = parallaxManager.parallaxCenter;
				size = parallaxManager.parallaxConfig.size;
				movement = parallaxManager.parallaxConfig.movement;
			}
			else
            {
				enabled = false;
			}
		}

		private void LateUpdate()
		{
			Vector2 cameraPos = parallaxManager.parallaxCamera.transform.GetPosXY();

			Vector2 actualPos = new Vector2()
			{
				x = moveX ? Mathf.Clamp(cameraPos.x - parallaxCenter.position.x, -size.x / 2, size.x / 2) : 0,
				y = moveY ? Mathf.Clamp(cameraPos.y - parallaxCenter.position.y, -size.y / 2, size.y / 2) : 0
			};

			// Example: a camera offset of 4, depth 0.5, movement 1 and scale 1 moves the layer 2
			// units from its start.
			transform.SetLocalPosXY(startPos + actualPos * parallaxDepth * movement / transform.lossyScale);
		}
	}
}
