/*
 * Gives a transform an idle float by running separate X and Y timers back and forth between zero
 * and a randomly picked period. Each timer is eased through SmoothStep into an offset from the
 * starting local position. Awake draws periods, amplitudes, start phase and direction from the
 * FloatingMotionConfig ranges, and Update recomputes the offset every frame. Without a config
 * nothing moves.
 */
using UnityEngine;

namespace Game
{
	public class FloatingMotion : MonoBehaviour
	{
		[SerializeField] private FloatingMotionConfig config;

		private Vector3 origin;

		private Vector2 time;
		private Vector2 moveFactor;

		private Vector2 currentTime;
		private Vector2Int dir;

		private void Awake()
		{
			if (config != null)
            {
				origin = transform.localPosition;

				time.x = config.timeRange.GetRandom();
				time.y = config.timeRange.GetRandom();
				moveFactor.x = config.xFactorRange.GetRandom();
				moveFactor.y = config.yFactorRange.GetRandom();

				currentTime.x = Random.Range(0f, time.x);
				currentTime.y = Random.Range(0f, time.y);
				dir.x = (Random.value < 0.5f ? -1 : 1);
				dir.y = (Random.value < 0.5f ? -1 : 1);

				UpdatePosition();
			}
		}

		private void Update()
		{
			UpdatePosition();
		}

		private void UpdatePosition()
		{
			// The period is used as a divisor below, so a non-positive period on either axis turns
			// motion off.
			if (config != null && time.x > 0f && time.y > 0f)
			{
				currentTime.x = currentTime.x + dir.x * Time.deltaTime;
				if (currentTime.x < 0f || currentTime.x > time.x)
				{
					dir.x = (dir.x == 1 ? -1 : 1);
					// Reverse and clamp back into [0, period] so the timer bounces. For example,
					// with period 2 a time of 2.1 clamps to 2 and then counts down.
					currentTime.x = Mathf.Clamp(currentTime.x, 0f, time.x);
				}

				currentTime.y = currentTime.y + dir.y * Time.deltaTime;
				if (currentTime.y < 0f || currentTime.y > time.y)
				{
					dir.y = (dir.y == 1 ? -1 : 1);
					currentTime.y = Mathf.Clamp(currentTime.y, 0f, time.y);
				}

				// Dividing by lossyScale offsets the object's own scaling, so the swing in local
				// space matches moveFactor.
				float resultX = origin.x + Mathf.SmoothStep(-moveFactor.x, moveFactor.x, currentTime.x / time.x) / transform.lossyScale.x;
				float resultY = origin.y + Mathf.SmoothStep(-moveFactor.y, moveFactor.y, currentTime.y / time.y) / transform.lossyScale.y;

				transform.SetLocalPosXY(resultX, resultY);
			}
		}
    }
}
