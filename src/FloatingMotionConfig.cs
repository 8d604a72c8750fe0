/*
 * Asset of ranges from which FloatingMotion draws its per-axis periods and swing amplitudes once,
 * on Awake.
 */
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName = "FloatingMotionConfig", menuName = "Config/Utilities/FloationMotionConfig")]
	public class FloatingMotionConfig : ScriptableObject
	{
		public BaseRange timeRange = default;
		public BaseRange xFactorRange = default;
		public BaseRange yFactorRange = default;
	}
}
