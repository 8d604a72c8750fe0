/*
 * How a resource is produced: mined, combined, forged, from expeditions, or none.
 */
namespace Game
{
	public enum ResourceProduction
	{
		none, mined, combined, forged, expeditions
	}
}
