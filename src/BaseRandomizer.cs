/*
 * Picks indices in [0, divs) either at random without repeats until every index is used, or by
 * cycling from a random start; the static helpers return random values shaped by an exponential
 * curve.
 */
using UnityEngine;

namespace Game
{
	public class BaseRandomizer
	{
		public int divs = 4;
		protected bool[] used;
		protected int currentCount;
		protected int lastRobin = -1;

		public BaseRandomizer(int divisions)
		{
			divs = divisions;
			used = new bool[divs];
			Reset();
		}

		public virtual void Reset()
		{
			currentCount = Random.Range(0, divs);
			lastRobin = -1;
			for (int i = 0; i < divs; i++)
			{
				used[i] = false;
			}
		}

		public virtual int GetRandomDivision()
		{
			if (AllUsed())
			{
				Reset();
			}

			while (divs > 0)
			{
				// Draws until it hits an unused index; the AllUsed reset above guarantees one
				// exists.
				int n = Random.Range(0, divs);
				if (!used[n])
				{
					used[n] = true;
					return n;
				}
			}

			return 0;
		}

		public virtual int GetOrderedDivision()
		{
			// Example with divs 4 and a start of 2: calls return 3, 0, 1, 2, 3.
			currentCount++;
			if (currentCount == divs)
			{
				currentCount = 0;
			}
			return currentCount;
		}

		public virtual int GetRoundRobin()
		{
			if (AllUsed())
			{
				Reset();
			}

			while (divs > 0)
			{
				int n = Random.Range(0, divs);
				if (!used[n] && n != lastRobin)
				{
					used[n] = true;
					lastRobin = n;
					return n;
				}
			}

			return 0;
		}


		protected virtual bool AllUsed()
		{
			for (int i = 0; i < divs; i++)
			{
				if (!used[i])
				{
					return false;
				}
			}
			return true;
		}

		public static float GetCummulativeDistributionHigh(float f)
		{
			// With f = 2 the result lies between 0 and 1 - e^-2, about 0.86; the Low variant below
			// gives between about 0.14 and 1.
			return 1 - Mathf.Exp(-Random.Range(0, f));
		}

		public static float GetCummulativeDistributionLow(float f)
		{
			return Mathf.Exp(-Random.Range(0, f));
		}
	}
}
