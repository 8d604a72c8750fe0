/*
 * Pointer event callbacks for enter, exit, down, up and press, where press also flags double
 * presses. RenderTextureInteractable implements it with empty defaults.
 */
namespace Game
{
	public interface IBaseInputEventFiller
	{
		void OnFillerEnter(BasePointerState pointerState);
		void OnFillerExit(BasePointerState pointerState);
		void OnFillerDown(BasePointerState pointerState);
		void OnFillerUp(BasePointerState pointerState);
		void OnFillerPress(BasePointerState pointerState, bool doublePress);
	}
}
