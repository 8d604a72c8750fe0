/*
 * Touch phases from began through moved or stationary to ended, plus none.
 */
namespace Game
{
	public enum BaseTouchPhase
	{
		none, began, moved, stationary, ended
	}
}
