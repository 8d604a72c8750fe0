/*
 * Drives an orthographic camera. Moving, dragging, zooming and wheel input each act only when
 * their flag allows, and each successful change then calls BindCamera. BindCamera clamps the zoom,
 * then keeps the visible half-extents inside the configured X and Y bounds, centring the view when
 * it is larger than those bounds. ResetCamera restores the start zoom and position and runs on
 * Awake.
 */
using UnityEngine;

namespace Game
{
	public class RenderTextureCamera : MonoBehaviour
	{
		public Camera cam = default;

		[Header("Move")]
		public bool canMove = default;
		public bool boundX = default; public float leftBound = default; public float rightBound = default;
		public bool boundY = default; public float bottomBound = default; public float topBound = default;
		public float startPosX = default;
		public float startPosY = default;

		[Header("Drag")]
		public bool canDrag = default;
		/// <summary>
		/// RenderTextureImage reads this: accumulated pointer travel must exceed it before drag
		/// deltas reach Drag.
		/// </summary>
		public float dragTolerance = default;

		[Header("Zoom")]
		public bool canZoom = default;
		public bool boundZoom = default; public float zoomMin = default; public float zoomStart = default; public float zoomMax = default;
		public float zoomStep = default;
		public bool canWheel = default;
		public bool canPinch = default; public float pinchStep = default;

		[Header("Press")]
		public float pressMoveTolerance = default;

		public void Awake()
        {
			ResetCamera();
        }

		public void ResetCamera()
        {
			// Forced to orthographic because the bounds math here and the pixel-to-world
			// conversion in RenderTextureImage both use orthographicSize.
			cam.orthographic = true;
			if (canZoom)
            {
				cam.orthographicSize = zoomStart;
			}
			if (canMove)
			{
				cam.transform.SetPosXY(startPosX, startPosY);
			}
			BindCamera();
		}

		public void MoveTo(Vector2 moveTo)
        {
			if (canMove)
            {
				transform.SetPosXY(moveTo);
				BindCamera();
            }
        }

		public void Drag(Vector2 drag)
        {
			if (canDrag)
            {
				transform.SetPosXY(drag, true);
				BindCamera();
			}
		}

		public void ZoomTo(float zoomTo)
        {
			if (canZoom)
			{
				cam.orthographicSize = zoomTo;
				BindCamera();
			}
		}

		public void Wheel(float wheel)
        {
			if (canWheel)
            {
				// Positive wheel input increases orthographicSize, which widens the view;
				// boundZoom may then clamp it.
				cam.orthographicSize += wheel * zoomStep;
				BindCamera();
			}
        }

		public void BindCamera()
        {
			Vector2 camPos = new Vector2(cam.transform.position.x, cam.transform.position.y);

			if (boundZoom)
            {
				cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, zoomMin, zoomMax);
			}
			if (boundX)
            {
				// Half the visible width: orthographicSize is half the visible height, multiplied
				// by aspect.
				float size = cam.orthographicSize * cam.aspect;
				float left = camPos.x - size;
				float right = camPos.x + size;

				float maxSize = rightBound - leftBound;
				// When the view is wider than the bounds, centre it. For example, with bounds 0 to
				// 10 a half-width of 6 exceeds 5, so x becomes 5.
				if (size > maxSize / 2)
                {
					camPos.x = leftBound + maxSize / 2;
				}
				else if (left < leftBound)
                {
					// Shift right so the left edge sits on leftBound. For example, leftBound 0 and
					// a half-width of 3 give x = 3.
					camPos.x = leftBound + size;
				}
				else if (right > rightBound)
                {
					camPos.x = rightBound - size;
				}
            }
			if (boundY)
            {
				// Vertically, the half-extent is orthographicSize itself.
				float size = cam.orthographicSize;
				float up = camPos.y + size;
				float down = camPos.y - size;

				float maxSize = topBound - bottomBound;
				if (size > maxSize / 2)
                {
					camPos.y = bottomBound + maxSize / 2;
				}
				else if (down < bottomBound)
                {
					camPos.y = bottomBound + size;
				}
				else if (up > topBound)
                {
					camPos.y = topBound - size;
				}
			}

			cam.transform.SetPosXY(camPos);
        }
    }
}
