/*
 * Base class for scene objects shown through a RenderTextureImage that need pointer input. Init
 * spawns an input listener under the image, registers this object as its filler, and positions it.
 * Each Update then moves the listener to this object's projected UI position through
 * GetUIPosition. Destroying the object also destroys its listener, and subclasses override the
 * empty event handlers.
 */
using UnityEngine;

namespace Game
{
	public abstract class RenderTextureInteractable : MonoBehaviour, IBaseInputEventFiller
	{
		[SerializeField] private GameObject inputListenerPrefab;

		public RenderTextureImage renderTextureImage;
		[HideInInspector] public InputListener inputListener;

		public void Init(RenderTextureImage renderTextureImage)
        {
			this.renderTextureImage = renderTextureImage;

			inputListener = Instantiate(inputListenerPrefab, renderTextureImage.transform).GetComponent<InputListener>();
			inputListener.SetFiller(gameObject);
			UpdateInputListenerPosition();
		}

		private void OnDestroy()
		{
			if (inputListener != null)
            {
				Destroy(inputListener.gameObject);
            }
		}

		protected virtual void Update()
        {
			UpdateInputListenerPosition();
		}

		private void UpdateInputListenerPosition()
        {
			// This guard covers Update calls that happen before Init has created the listener.
			if (inputListener != null)
			{
				inputListener.transform.position = renderTextureImage.GetUIPosition(transform.position);
			}
		}

		public virtual void OnFillerEnter(BasePointerState pointerState) { }

		public virtual void OnFillerExit(BasePointerState pointerState) { }

		public virtual void OnFillerDown(BasePointerState pointerState) { }

		public virtual void OnFillerUp(BasePointerState pointerState) { }

		public virtual void OnFillerPress(BasePointerState pointerState, bool doublePress) { }
	}
}
