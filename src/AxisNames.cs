/*
 * Identifies one of the two 2D axes, X or Y.
 */
namespace Game
{
	public enum AxisNames
	{
		X, Y
	}
}
