/*
 * Forge kinds: normal, item or farm.
 */
namespace Game
{
	public enum ForgeType
	{
		normal, item, farm
	}
}
