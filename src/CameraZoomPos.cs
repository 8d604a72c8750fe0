/*
 * Plain holder that pairs a camera zoom value with a 2D position.
 */
using UnityEngine;

namespace Game
{
	public class CameraZoomPos
	{
		public float zoom = default;
		public Vector2 pos = default;
	}
}
