/*
 * Expedition room kinds, from start and end to encounters such as duel, store and trap.
 */
namespace Game
{
	public enum ExpeditionRoomType
    {
		empty, start, end, 
		duel, choice, store, battle,
		chest, risk, trap,
    }
}
