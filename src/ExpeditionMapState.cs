/*
 * Serializable expedition map states, split into expedition-level and room-level phases.
 */
namespace Game
{
	[System.Serializable]
	public enum ExpeditionMapState
	{
		EXPEDITION_START, EXPEDITION_DESTINATION, EXPEDITION_DEFEAT, EXPEDITION_COMPLETED,
		ROOM_DECISION, ROOM_BATTLE, ROOM_SUCCESS, ROOM_FAILED
	}
}
