/*
 * Shared parallax settings: size caps the camera offset on each axis, and movement scales the
 * resulting shift.
 */
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName = "ParallaxConfig", menuName = "Config/Utilities/Parallax")]
	public class ParallaxConfig : ScriptableObject
	{
		public Vector2 size = Vector2.zero;
		public Vector2 movement = Vector2.zero;
	}
}
