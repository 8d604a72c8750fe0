/*
 * Holds a count per job spec and reports the smallest and largest count. On an empty dictionary
 * GetMin returns Int32.MaxValue and GetMax returns 0.
 */
using System;
using System.Collections.Generic;

namespace Game
{
	[Serializable]
	public class WorkerJobCount
	{
		public Dictionary<WorkerJobSpec, int> counts = new Dictionary<WorkerJobSpec, int>();

		public int GetMin()
		{
			int min = Int32.MaxValue;
			foreach (var count in counts)
			{
				min = Math.Min(count.Value, min);
			}
			return min;
		}

		public int GetMax()
		{
			int max = 0;
			foreach (var count in counts)
			{
				max = Math.Max(count.Value, max);
			}
			return max;
		}
	}
}
