/*
 * Decision slider path shapes: a straight line or a zigzag.
 */
namespace Game
{
	public enum ExpeditionDesicionSliderShape
	{
		line, zigzag
	}
}
