/*
 * Serializable float interval; GetRandom can return either end, and GetLerp maps l from 0..1 onto
 * it, clamping l.
 */
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class BaseRange
	{
		public float min;
		public float max;

		public virtual float GetRandom()
		{
			return Random.Range(min, max);
		}

		public virtual float GetLerp(float l)
		{
			return Mathf.Lerp(min, max, l);
		}
	}
}
