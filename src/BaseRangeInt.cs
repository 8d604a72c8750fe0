/*
 * Serializable int interval whose random pick can be min, max or anything between.
 */
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class BaseRangeInt
	{
		public int min;
		public int max;

		public virtual int GetRandom()
		{
			if (max <= min)
			{
				return min;
			}
			// Random.Range excludes its upper int bound, so min 2 and max 5 give 2 to 5.
			return Random.Range(min, max + 1);
		}

		public virtual int GetLerp(float l)
		{
			return Mathf.RoundToInt(Mathf.Lerp(min, max, l));
		}
	}
}
