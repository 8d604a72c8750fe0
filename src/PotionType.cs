namespace Game
{
	/// <summary>
	/// Potion kinds; empty means an empty slot.
	/// </summary>
	public enum PotionType
	{
		empty, health, power, defense, speed, damage, revive
	}
}
