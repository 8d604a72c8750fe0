/*
 * Help segment layout modes: REGULAR or COMPACT.
 */
namespace Game
{
	public enum HelpSegmentDisplay
	{
		REGULAR, COMPACT
	}
}
