/*
 * Rune colours: blue, orange or yellow, with empty meaning no rune.
 */
namespace Game
{
	public enum RuneType
	{
		empty, blue, orange, yellow
	}
}
