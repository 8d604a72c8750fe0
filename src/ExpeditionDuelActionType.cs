/*
 * Duel action effects: damage, dodge, stun, burn or slow.
 */
namespace Game
{
	public enum ExpeditionDuelActionType
	{
		damage, dodge, stun, burn, slow
	}
}
