namespace Game
{
	/// <summary>
	/// Weapon kinds: none, sword, bow or staff.
	/// </summary>
	public enum WeaponType
	{
		none, sword, bow, staff
	}
}
