/*
 * Expedition length options: SHORT, MEDIUM or LONG.
 */
namespace Game
{
	public enum ExpeditionSize
    {
		SHORT, MEDIUM, LONG
    }
}
