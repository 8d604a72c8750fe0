/*
 * Cave states: locked, unlocked or explored.
 */
namespace Game
{
	public enum CaveStatus
	{
		LOCKED, UNLOCKED, EXPLORED
	}
}
