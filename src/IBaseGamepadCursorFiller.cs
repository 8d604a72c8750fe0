/*
 * Contract that reports whether to swap the gamepad cursor and which cursor spec to show.
 */
namespace Game
{
	public interface IBaseGamepadCursorFiller
	{
		bool ShouldChangeGamepadCursor();
		BaseGamepadCursorSpec GetGamepadCursorToShow();
	}
}
