/*
 * Decision slider motion modes: continuous or sideToSide.
 */
namespace Game
{
	public enum ExpeditionDesicionSliderMovement
	{
		continuous, sideToSide
	}
}
