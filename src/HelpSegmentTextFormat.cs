/*
 * Help segment text formats: paragraph, title, or appended to the previous segment.
 */
namespace Game
{
	public enum HelpSegmentTextFormat
	{
		PARAGRAPH, TITLE, APPENDED_TO_LAST
	}
}
