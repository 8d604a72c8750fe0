/*
 * Three placement options for an alert: world, hud or front.
 */
namespace Game
{
	public enum AlertPosition
	{
		world, hud, front
	}
}
