/*
 * Expedition states: LOCKED, UNLOCKED or EXPLORED, matching CaveStatus.
 */
namespace Game
{
	public enum ExpeditionStatus
    {
		LOCKED, UNLOCKED, EXPLORED
    }
}
