/*
 * Turns pointer drags over a UI rect into drags of a RenderTextureCamera, and converts between the
 * rect's screen positions and the camera's world positions. MouseDown and MouseUp start and stop
 * tracking. Each frame while the pointer is down, movement adds up, and once it passes
 * dragTolerance the world-space delta is passed to Drag.
 */
using UnityEngine;

namespace Game
{
	public class RenderTextureImage : MonoBehaviour
	{
		[SerializeField] private RectTransform rectTransform;
		[SerializeField] public RenderTextureCamera renderTextureCamera;

		private Vector2 mousePosDown = Vector2.zero;
		private bool mouseDown = false;
		private float mouseMoved = 0;

		private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

		private void Update()
		{
			CheckHits();
		}

		private void CheckHits()
		{
			BasePointerState pointerState = GHub.inputLogic.GetPointerState(false);

			if (mouseDown == true)
            {
				// Adds up per-frame movement, because mousePosDown is reset to the current
				// position every frame below.
				mouseMoved += (mousePosDown - pointerState.position).magnitude;															
				if (mouseMoved > renderTextureCamera.dragTolerance)
				{			
					Vector2 mouseDownUIPos = GetWorldMousePosition(mousePosDown);
					Vector2 mouseCurrentUIPos = GetWorldMousePosition(pointerState.position);
					// Last position minus current position, so the delta points opposite to the
					// pointer's motion.
					Vector2 diffMousePos = mouseDownUIPos - mouseCurrentUIPos;

					renderTextureCamera.Drag(diffMousePos);
				}

				// Resetting here makes each frame's delta incremental rather than measured from
				// the original press point.
				mousePosDown = pointerState.position;
			}	
		}

		private Vector2 GetWorldMousePosition(Vector2 mousePos)
		{
			// World units per screen pixel: the visible height (2 × orthographicSize) divided by
			// the rect's on-screen height. For example, size 5 on a 500-pixel rect gives 0.02.
			float unitPerPixel = renderTextureCamera.cam.orthographicSize * 2 / (rectTransform.sizeDelta.y * rectTransform.lossyScale.y);
			Vector2 posFromCenter = mousePos - (Vector2)rectTransform.transform.position;
			return (Vector2)renderTextureCamera.transform.position + posFromCenter * unitPerPixel;
		}

		public Vector2 GetUIPosition(Vector2 worldPos)
        {
			float unitPerPixel = renderTextureCamera.cam.orthographicSize * 2 / (rectTransform.sizeDelta.y * rectTransform.lossyScale.y);
			Vector2 posFromCenter = worldPos - (Vector2)renderTextureCamera.transform.position;
			// Inverse of GetWorldMousePosition: the offset from the camera divided by units per
			// pixel.
			return (Vector2)rectTransform.transform.position + posFromCenter / unitPerPixel;
		}

		public void MouseDown()
        {
			mouseDown = true;
			mouseMoved = 0;
			mousePosDown = GHub.inputLogic.GetPointerState(false).position;
			CheckHits();
		}

		public void MouseUp()
		{
			mouseDown = false;
			CheckHits();
		}

		private void OnEnable()
		{
			// Cleared on enable and on disable, so a release missed while inactive cannot leave
			// dragging stuck on.
			mouseDown = false;
		}

		private void OnDisable()
		{
			mouseDown = false;
		}
	}
}
