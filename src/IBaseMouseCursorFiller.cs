/*
 * Contract that reports whether to change the mouse cursor and which spec to show.
 */
namespace Game
{
	public interface IBaseMouseCursorFiller
	{
		bool ShouldChangeMouseCursor();
		BaseMouseCursorSpec GetMouseCursorToShow();
	}
}
