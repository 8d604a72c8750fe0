/*
 * Contract that decides whether passive or active gamepad button hints show, and which spec to
 * use.
 */
namespace Game
{
	public interface IBaseGamepadButtonFiller
	{
		bool ShouldShowPassiveGamepadButton();
		bool ShouldShowActiveGamepadButton();
		BaseGamepadButtonSpec GetGamepadButtonToShow();
	}
}
