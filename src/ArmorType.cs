/*
 * Armor categories: none, power, defense and speed.
 */
namespace Game
{
	public enum ArmorType
	{
		none, power, defense, speed
	}
}
